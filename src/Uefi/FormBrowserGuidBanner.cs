/*
 * Wraps a banner extension opcode, hands its GUID header to the base, and exposes the title, line
 * number and alignment.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_BANNER
    //
    public class FormBrowserGuidBanner : FormBrowserGuid
    {
        public enum IfrBanner
        {
            EFI_IFR_BANNER_ALIGN_LEFT = 0,
            EFI_IFR_BANNER_ALIGN_CENTER = 1,
            EFI_IFR_BANNER_ALIGN_RIGHT = 2
        }

        private EFI_IFR_GUID_BANNER mIfrGuidBanner;

        public FormBrowserGuidBanner(EFI_IFR_GUID_BANNER ifr) : base(ifr.Header)
        {
            mIfrGuidBanner = ifr;
        }

        public ushort Title { get { return mIfrGuidBanner.Title; } }
        public ushort LineNumber { get { return mIfrGuidBanner.LineNumber; } }
        /// <summary>
        /// The raw byte is cast, so a value outside 0 to 2 yields an unnamed enum value instead of
        /// an error.
        /// </summary>
        public IfrBanner Alignment { get { return (IfrBanner)mIfrGuidBanner.Alignment; } }
    }
}
