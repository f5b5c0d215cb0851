/*
 * Depex section variant whose parsing is inherited unchanged from the base depex class.
 */
namespace Uefi
{
    public class EfiSectionDxeDepex : EfiSectionDepex
    {
        public EfiSectionDxeDepex(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        { 
        }
    }
}
