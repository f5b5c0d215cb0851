/*
 * Packed 8-byte extension entry: the 4-byte entry header followed by a 32-bit TypeMask.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FIRMWARE_VOLUME_EXT_ENTRY_OEM_TYPE {
        public EFI_FIRMWARE_VOLUME_EXT_ENTRY    Hdr;
        public uint                             TypeMask;
    }
}
