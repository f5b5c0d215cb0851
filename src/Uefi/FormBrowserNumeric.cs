/*
 * Builds a numeric question from any of the four width-specific opcode forms. Each constructor
 * tags the HiiValue with the matching width of 8, 16, 32 or 64 bits. It then widens the opcode's
 * minimum, maximum and step into ulong properties, so range checks can use one type for every
 * width. The original width stays readable from HiiValue.Type.
 */
namespace Uefi
{
    //
    // browser Numeric class
    //
    public class FormBrowserNumeric : FormBrowserQuestion
    {
        public enum IfrNumericType
        {
            EFI_IFR_NUMERIC_SIZE_1 = 0x0, // Unsigned integer is 1 byte
            EFI_IFR_NUMERIC_SIZE_2 = 0x1, // Unsigned integer is 2 bytes
            EFI_IFR_NUMERIC_SIZE_4 = 0x2, // Unsigned integer is 4 bytes

            EFI_IFR_NUMERIC_SIZE_8 = 0x3  // Unsigned integer is 8 bytes
            // Bit 4 is used for bit field, bit 5 and bit 6 are reserved.
        }

        /// <summary>
        /// Mask for the two size bits of a flags byte: flags &amp; 0x03 picks one IfrNumericType
        /// value. For example, 0x12 &amp; 0x03 = 0x2, the 4-byte size, and the bit-field bit 4 is
        /// dropped.
        /// </summary>
        public const byte EFI_IFR_NUMERIC_SIZE = 0x03;

        /// <summary>
        /// All three hold values widened to ulong. An 8-bit maximum of 255 reads as 255, with
        /// nothing left to show the source width.
        /// </summary>
        public ulong Minimum { get; internal set; }
        public ulong Maximum { get; internal set; }
        public ulong Step { get; internal set; }

        public FormBrowserNumeric(EFI_IFR_NUMERIC_U8 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        public FormBrowserNumeric(EFI_IFR_NUMERIC_U16 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        public FormBrowserNumeric(EFI_IFR_NUMERIC_U32 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32;
            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        /// <summary>
        /// The 64-bit form copies its values with no widening.
        /// </summary>
        public FormBrowserNumeric(EFI_IFR_NUMERIC_U64 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;
            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }
    }
}
