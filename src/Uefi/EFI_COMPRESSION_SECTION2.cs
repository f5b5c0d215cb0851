/*
 * Same layout as the compression section, but built on the 8-byte extended header, which makes 13
 * bytes in all.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_COMPRESSION_SECTION2 {
        public EFI_COMMON_SECTION_HEADER2    CommonHeader;
        public uint                          UncompressedLength;
        public byte                          CompressionType;
    }
}
