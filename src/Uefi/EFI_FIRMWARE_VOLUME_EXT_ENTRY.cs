/*
 * Packed 4-byte extension entry header: a 16-bit entry size, then a 16-bit entry type.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FIRMWARE_VOLUME_EXT_ENTRY {
        public ushort    ExtEntrySize;
        public ushort    ExtEntryType;
    }
}
