namespace Uefi
{
    /// <summary>
    /// An image opcode; it belongs to the formset, form, option or statement that encloses it.
    /// </summary>
    public class FormImage : EfiIfr
    {
        public FormImage(EFI_IFR_IMAGE image) : base(image.Header)
        {
        }
    }
}
