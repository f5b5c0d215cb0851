/*
 * Opcode that compares one question, named by its 16-bit ID, against a 16-bit Value.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_EQ_ID_VAL {
        public EFI_IFR_OP_HEADER  Header;
        public ushort             QuestionId;
        public ushort             Value;
    }
}
