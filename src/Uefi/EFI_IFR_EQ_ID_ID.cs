/*
 * Opcode that compares two questions, naming them by two 16-bit question IDs.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_EQ_ID_ID {
        public EFI_IFR_OP_HEADER Header;
        public ushort QuestionId1;
        public ushort QuestionId2;
    }
}
