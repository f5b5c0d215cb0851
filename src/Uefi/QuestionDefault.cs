/*
 * Wraps a question default opcode. The default class id and the value type are cast from the
 * opcode into enums, while the value bytes start zeroed and are not filled here.
 */
namespace Uefi
{
    public class QuestionDefault : EfiIfr
    {
        public enum HiiDefaultClass
        {
            EFI_HII_DEFAULT_CLASS_STANDARD = 0x0000,
            EFI_HII_DEFAULT_CLASS_MANUFACTURING = 0x0001,
            EFI_HII_DEFAULT_CLASS_SAFE = 0x0002,
            /// <summary>
            /// Each BEGIN/END pair marks an inclusive range. An id such as 0x4001 falls inside one
            /// but has no named member of its own.
            /// </summary>
            EFI_HII_DEFAULT_CLASS_PLATFORM_BEGIN = 0x4000,
            EFI_HII_DEFAULT_CLASS_PLATFORM_END = 0x7FFF,
            EFI_HII_DEFAULT_CLASS_HARDWARE_BEGIN = 0x8000,
            EFI_HII_DEFAULT_CLASS_HARDWARE_END = 0xBFFF,
            EFI_HII_DEFAULT_CLASS_FIRMWARE_BEGIN = 0xC000,
            EFI_HII_DEFAULT_CLASS_FIRMWARE_END = 0xFFFF
        }

        public QuestionDefault(EFI_IFR_DEFAULT def) : base(def.Header)
        {
            Value = new HiiValue();

            DefaultId = (HiiDefaultClass)def.DefaultId;
            Value.Type = (HiiValue.IfrType)def.Type;
        }

        public HiiValue Value { get; internal set; }
        public HiiDefaultClass DefaultId { get; internal set; }

        public FormExpression ValueExpression; //EFI_IFR_DEFAULT -> EFI_IFR_VALUE expression, if any.
    }
}
