/*
 * Wraps an action opcode as a question whose value is typed as an action, and keeps the opcode's
 * QuestionConfig value.
 */
namespace Uefi
{
    //
    // Browser Action class
    //
    public class FormBrowserAction : FormBrowserQuestion
    {
        public FormBrowserAction(EFI_IFR_ACTION ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_ACTION;
            QuestionConfig = ifr.QuestionConfig;
        }

        public ushort QuestionConfig { get; internal set; }
    }
}
