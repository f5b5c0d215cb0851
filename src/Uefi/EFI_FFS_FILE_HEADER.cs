/*
 * Packed 24-byte firmware file header: name GUID, two checksum bytes, type, attributes, a
 * three-byte Size and State.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FFS_FILE_HEADER {
        public Guid                     Name;
        public EFI_FFS_INTEGRITY_CHECK  IntegrityCheck;
        public byte                     Type;
        public byte                     Attributes;
        /// <summary>
        /// Size is read low byte first, so 0x00, 0x10, 0x00 gives 0x1000, a 4096-byte file.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public byte[]                   Size;
        public byte                     State;
    }
}
