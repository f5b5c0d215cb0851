/*
 * Wraps a class extension opcode, hands its GUID header to the base, and exposes the stored Class
 * value.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_CLASS
    //
    public class FormBrowserGuidClass : FormBrowserGuid
    {
        private EFI_IFR_GUID_CLASS mIfrGuidClass;

        public FormBrowserGuidClass(EFI_IFR_GUID_CLASS ifr) : base(ifr.Header)
        {
            mIfrGuidClass = ifr;
        }

        public ushort Class { get { return mIfrGuidClass.Class; } }
    }
}
