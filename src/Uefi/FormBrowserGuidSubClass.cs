/*
 * Wraps a subclass extension opcode, hands its GUID header to the base class, and exposes the
 * stored SubClass value.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_SUBCLASS
    //
    public class FormBrowserGuidSubClass : FormBrowserGuid
    {
        private EFI_IFR_GUID_SUBCLASS mIfrGuidSubClass;

        public FormBrowserGuidSubClass(EFI_IFR_GUID_SUBCLASS ifr) : base(ifr.Header)
        {
            mIfrGuidSubClass = ifr;
        }

        public ushort SubClass { get { return mIfrGuidSubClass.SubClass; } }
    }
}
