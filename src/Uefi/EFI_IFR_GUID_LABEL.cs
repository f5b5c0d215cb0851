/*
 * Label extension: the GUID opcode header and a 16-bit label Number.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_LABEL  {
        public EFI_IFR_GUID_HEADER  Header;
        public ushort               Number;
    }
}
