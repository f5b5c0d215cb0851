/*
 * Builds a one-of question from its 8, 16, 32 or 64-bit opcode forms. Each constructor sets the
 * HiiValue width to match and copies minimum, maximum and step, widened to ulong. The choices are
 * not read here, and the inherited OptionList starts empty.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_ONE_OF
    //
    public class FormBrowserOneOf : FormBrowserQuestion
    {
        /// <summary>
        /// One ulong type serves all four widths, so callers need HiiValue.Type to learn the
        /// original width of these bounds.
        /// </summary>
        public ulong Minimum { get; internal set; }
        public ulong Maximum { get; internal set; }
        public ulong Step { get; internal set; }

        public FormBrowserOneOf(EFI_IFR_ONE_OF_U8 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        public FormBrowserOneOf(EFI_IFR_ONE_OF_U16 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        public FormBrowserOneOf(EFI_IFR_ONE_OF_U32 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }

        public FormBrowserOneOf(EFI_IFR_ONE_OF_U64 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;

            Minimum = ifr.data.MinValue;
            Maximum = ifr.data.MaxValue;
            Step = ifr.data.Step;
        }
    }
}
