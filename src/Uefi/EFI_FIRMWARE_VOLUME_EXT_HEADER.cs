/*
 * Packed 20-byte extension header: the volume name GUID followed by a 32-bit size.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FIRMWARE_VOLUME_EXT_HEADER {
        public Guid        FvName;
        public uint        ExtHeaderSize;
    }
}
