/*
 * Packed 20-byte extension entry: the 4-byte entry header followed by a format GUID.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE {
        public EFI_FIRMWARE_VOLUME_EXT_ENTRY    Hdr;
        public Guid                             FormatType;
    }
}
