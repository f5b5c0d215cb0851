/*
 * Wraps the three variable-store declaration forms and keeps only the store id from each. The
 * BrowserStorage field and the NewEfiVarstore flag start as null and false, and callers set them.
 */
namespace Uefi
{
    public class FormSetStorage : EfiIfr
    {
        public BrowserStorage BrowserStorage;

        public FormSetStorage(EFI_IFR_VARSTORE varstore)
            : base(varstore.Header)
        {
            VarStoreId = varstore.VarStoreId;
        }

        public FormSetStorage(EFI_IFR_VARSTORE_NAME_VALUE varstore)
            : base(varstore.Header)
        {
            VarStoreId = varstore.VarStoreId;
        }

        public FormSetStorage(EFI_IFR_VARSTORE_EFI varstore)
            : base(varstore.Header)
        {
            VarStoreId = varstore.VarStoreId;
        }

        public int VarStoreId { get; internal set; }

        public bool NewEfiVarstore { get; set; }
    }
}
