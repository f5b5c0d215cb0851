/*
 * Two packed checksum bytes, Header first and File second.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FFS_INTEGRITY_CHECK_CHECKSUM {
        public byte     Header;
        public byte     File;
    }
}
