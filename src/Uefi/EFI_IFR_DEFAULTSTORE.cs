/*
 * Default store opcode: the opcode header, then two 16-bit fields, DefaultName followed by
 * DefaultId.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_DEFAULTSTORE {
        public EFI_IFR_OP_HEADER Header;
        public ushort DefaultName;
        public ushort DefaultId;
    }
}
