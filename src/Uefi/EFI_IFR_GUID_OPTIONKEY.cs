/*
 * Option key extension: the GUID opcode header, a question ID, the option value and a 16-bit
 * KeyValue.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_OPTIONKEY {
        public EFI_IFR_GUID_HEADER Header;
        public ushort QuestionId;
        public EFI_IFR_TYPE_VALUE OptionValue;
        public ushort KeyValue;
    }
}
