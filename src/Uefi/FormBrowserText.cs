/*
 * Wraps a text statement and exposes its second string id, TextTwo, beside the inherited Prompt
 * and Help.
 */
namespace Uefi
{
    public class FormBrowserText : FormBrowserStatement
    {
        private EFI_IFR_TEXT mIfrText;

        public FormBrowserText(EFI_IFR_TEXT ifr) : base(ifr.Header, ifr.Statement)
        {
            mIfrText = ifr;
        }

        public ushort TextTwo { get { return mIfrText.TextTwo; } }
    }
}
