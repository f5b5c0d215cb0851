/*
 * Wraps a name-equality extension opcode, hands its GUID header to the base class, and exposes the
 * question id and name id it carries.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_VAREQNAME
    //
    public class FormBrowserGuidVarEqName : FormBrowserGuid
    {
        private EFI_IFR_GUID_VAREQNAME mIfrGuidVarEqName;

        public FormBrowserGuidVarEqName(EFI_IFR_GUID_VAREQNAME ifr) : base(ifr.Header)
        {
            mIfrGuidVarEqName = ifr;
        }

        public ushort QuestionId { get { return mIfrGuidVarEqName.QuestionId; } }
        public ushort NameId { get { return mIfrGuidVarEqName.NameId; } }
    }
}
