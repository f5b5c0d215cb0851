/*
 * Packed 32-byte form of the file header that adds a 64-bit ExtendedSize after State.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FFS_FILE_HEADER2 {
        public Guid                     Name;
        public EFI_FFS_INTEGRITY_CHECK  IntegrityCheck;
        public byte                     Type;
        public byte                     Attributes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[]                   Size;
        public byte                     State;
        /// <summary>
        /// Carries the full file length when the length does not fit in the three Size bytes.
        /// </summary>
        public ulong                    ExtendedSize;
    }
}
