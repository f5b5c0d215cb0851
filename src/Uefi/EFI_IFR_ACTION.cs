/*
 * Action opcode: the opcode and question headers, then a 16-bit QuestionConfig.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ACTION {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public ushort QuestionConfig;
    }
}
