/*
 * Wraps a time opcode as a question whose HiiValue is typed as a time, and keeps the opcode's
 * flags byte.
 */
namespace Uefi
{
    //
    // browser Time Class
    //
    public class FormBrowserTime : FormBrowserQuestion
    {
        public FormBrowserTime(EFI_IFR_TIME ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_TIME;
            Flags = ifr.Flags;
        }

        public byte Flags { get; internal set; }
    }
}
