/*
 * Wraps a default-store declaration and exposes its name string id and its default id from the
 * stored opcode.
 */
namespace Uefi
{
    public class FormSetDefaultStore : EfiIfr
    {
        private EFI_IFR_DEFAULTSTORE mDefaultStore;

        public FormSetDefaultStore(EFI_IFR_DEFAULTSTORE defaultStore)
            : base(defaultStore.Header)
        {
            mDefaultStore = defaultStore;
        }

        public ushort DefaultName { get { return mDefaultStore.DefaultName; } }
        public ushort DefaultId { get { return mDefaultStore.DefaultId; } }
    }
}
