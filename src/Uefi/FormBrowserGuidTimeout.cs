/*
 * Wraps a timeout extension opcode, hands its GUID header to the base class, and exposes the
 * stored TimeOut value.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_TIMEOUT
    //
    public class FormBrowserGuidTimeout : FormBrowserGuid
    {
        private EFI_IFR_GUID_TIMEOUT mIfrGuidTimeout;

        public FormBrowserGuidTimeout(EFI_IFR_GUID_TIMEOUT ifr) : base(ifr.Header)
        {
            mIfrGuidTimeout = ifr;
        }

        public ushort TimeOut { get { return mIfrGuidTimeout.TimeOut; } }
    }
}
