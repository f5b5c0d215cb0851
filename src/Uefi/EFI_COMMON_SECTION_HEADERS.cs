/*
 * Holds one standard and one extended section header side by side, not overlapped.
 */
namespace Uefi {
    public struct EFI_COMMON_SECTION_HEADERS {
        public EFI_COMMON_SECTION_HEADER  SectionHeader;
        public EFI_COMMON_SECTION_HEADER2 SectionHeader2;
    }
}
