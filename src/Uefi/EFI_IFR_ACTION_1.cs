/*
 * Action opcode with only the opcode and question headers, without a QuestionConfig field.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ACTION_1 {
        public EFI_IFR_OP_HEADER       Header;
        public EFI_IFR_QUESTION_HEADER Question;
    }
}
