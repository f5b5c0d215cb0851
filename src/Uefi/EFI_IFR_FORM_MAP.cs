/*
 * Form map opcode: the opcode header and a 16-bit FormId.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_FORM_MAP {
        public EFI_IFR_OP_HEADER Header;
        public ushort FormId;
    }
}
