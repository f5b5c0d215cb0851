/*
 * Gray-out-if opcode made up of nothing but the opcode header.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GRAY_OUT_IF {
        public EFI_IFR_OP_HEADER Header;
    }
}
