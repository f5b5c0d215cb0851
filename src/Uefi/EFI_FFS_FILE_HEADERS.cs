/*
 * Keeps one standard and one extended file header side by side, not overlapped.
 */
namespace Uefi {
    public struct EFI_FFS_FILE_HEADERS {
        public EFI_FFS_FILE_HEADER  FileHeader;
        public EFI_FFS_FILE_HEADER2 FileHeader2;
    }
}
