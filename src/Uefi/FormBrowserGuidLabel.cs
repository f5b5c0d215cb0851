/*
 * Wraps a label extension opcode, hands its GUID header to the base class, and exposes the label
 * Number.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_LABEL
    //
    public class FormBrowserGuidLabel : FormBrowserGuid
    {
        private EFI_IFR_GUID_LABEL mIfrGuidLabel;

        public FormBrowserGuidLabel(EFI_IFR_GUID_LABEL ifr) : base(ifr.Header)
        {
            mIfrGuidLabel = ifr;
        }

        public ushort Number { get { return mIfrGuidLabel.Number; } }
    }
}
