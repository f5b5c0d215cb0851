/*
 * Date opcode: the opcode and question headers, then one byte of Flags.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_DATE {
        public EFI_IFR_OP_HEADER        Header;
        public EFI_IFR_QUESTION_HEADER  Question;
        public byte                     Flags;
    }
}
