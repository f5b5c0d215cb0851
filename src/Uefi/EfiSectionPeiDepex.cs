/*
 * Depex section variant whose parsing is inherited unchanged from the base depex class.
 */
namespace Uefi
{
    public class EfiSectionPeiDepex : EfiSectionDepex
    {
        public EfiSectionPeiDepex(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
        }
    }
}
