/*
 * Two-byte union: Checksum and Checksum16 both start at offset 0, so they overlay the same bytes.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct EFI_FFS_INTEGRITY_CHECK {
        [FieldOffset(0)]
        public EFI_FFS_INTEGRITY_CHECK_CHECKSUM  Checksum;
        /// <summary>
        /// On a little-endian machine, Header 0x12 and File 0x34 read as Checksum16 0x3412.
        /// </summary>
        [FieldOffset(0)]
        public ushort                            Checksum16;
    }
}
