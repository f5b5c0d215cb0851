/*
 * Form opcode: the opcode header, a 16-bit FormId and a 16-bit FormTitle.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_FORM {
        public EFI_IFR_OP_HEADER Header;
        public ushort FormId;
        public ushort FormTitle;
    }
}
