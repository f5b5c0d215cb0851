/*
 * Wraps a date opcode as a question whose HiiValue is typed as a date, and keeps the opcode's
 * flags byte.
 */
namespace Uefi
{
    //
    // browser Data Class
    //
    public class FormBrowserDate : FormBrowserQuestion
    {
        public FormBrowserDate(EFI_IFR_DATE ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_DATE;
            Flags = ifr.Flags;
        }

        public byte Flags { get; internal set; }
    }
}
