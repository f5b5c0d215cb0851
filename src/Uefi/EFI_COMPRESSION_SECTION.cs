/*
 * Packed 9-byte compression section header: the 4-byte common header, a 32-bit uncompressed
 * length, then a one-byte compression type.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_COMPRESSION_SECTION {
        public EFI_COMMON_SECTION_HEADER    CommonHeader;
        public uint                         UncompressedLength;
        public byte                         CompressionType;
    }
}
