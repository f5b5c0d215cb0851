/*
 * Wraps an option-key extension opcode, hands its GUID header to the base, and exposes the
 * question id, the option value and the key value stored with it.
 */
namespace Uefi
{
    //
    // FormPkg.EFI_IFR_GUID_OPTIONKEY
    //
    public class FormBrowserGuidOptionKey : FormBrowserGuid
    {
        private EFI_IFR_GUID_OPTIONKEY mIfrGuidOptionKey;

        public FormBrowserGuidOptionKey(EFI_IFR_GUID_OPTIONKEY ifr) : base(ifr.Header)
        {
            mIfrGuidOptionKey = ifr;
        }

        public ushort QuestionId { get { return mIfrGuidOptionKey.QuestionId; } }
        public EFI_IFR_TYPE_VALUE OptionValue { get { return mIfrGuidOptionKey.OptionValue; } }
        public ushort KeyValue { get { return mIfrGuidOptionKey.KeyValue; } }
    }
}
