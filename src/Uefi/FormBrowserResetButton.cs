/*
 * Wraps a reset-button statement and keeps the whole opcode so that its default store id can be
 * read.
 */
namespace Uefi
{
    public class FormBrowserResetButton : FormBrowserStatement
    {
        private EFI_IFR_RESET_BUTTON mIfrResetButton;

        public FormBrowserResetButton(EFI_IFR_RESET_BUTTON ifr) : base(ifr.Header, ifr.Statement)
        {
            mIfrResetButton = ifr;
        }

        public ushort DefaultId { get { return mIfrResetButton.DefaultId; } }
    }
}
