namespace Uefi
{
    /// <summary>
    /// Extended opcodes under the Tiano GUID (FormBrowserGuid.EfiIfrTianoGuid).
    /// </summary>
    public enum EfiIfrGuid
    {
        EFI_IFR_EXTEND_OP_LABEL = 0x0,
        EFI_IFR_EXTEND_OP_BANNER = 0x1,
        EFI_IFR_EXTEND_OP_TIMEOUT = 0x2,
        EFI_IFR_EXTEND_OP_CLASS = 0x3,
        EFI_IFR_EXTEND_OP_SUBCLASS = 0x4
    }

    /// <summary>
    /// Extended opcodes under the Framework GUID (FormBrowserGuid.EfiIfrFrameworkGuid).
    /// </summary>
    public enum EfiIfrFrameworkGuid
    {
        EFI_IFR_EXTEND_OP_OPTIONKEY = 0x0,
        EFI_IFR_EXTEND_OP_VAREQNAME = 0x1
    }
}
