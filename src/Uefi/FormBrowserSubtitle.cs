/*
 * Wraps a subtitle statement, hands its headers to the base, and exposes the opcode's flags byte.
 */
namespace Uefi
{
    public class FormBrowserSubtitle : FormBrowserStatement
    {
        private EFI_IFR_SUBTITLE mIfrSubtitle;

        public FormBrowserSubtitle(EFI_IFR_SUBTITLE ifr) : base(ifr.Header, ifr.Statement)
        {
            mIfrSubtitle = ifr;
        }

        public byte Flags { get { return mIfrSubtitle.Flags; } }
    }
}
