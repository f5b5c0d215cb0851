/*
 * Packed 64-byte firmware volume header: a 16-byte ZeroVector, the file system GUID and a 64-bit
 * FvLength, then signature, attributes, header length, checksum, extension offset, a reserved byte
 * and revision.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FIRMWARE_VOLUME_HEADER {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[]           ZeroVector;
        public Guid             FileSystemGuid;
        public ulong            FvLength;
        public uint             Signature;
        public uint             Attributes;
        public ushort           HeaderLength;
        public ushort           Checksum;
        public ushort           ExtHeaderOffset;
        public byte             Reserved;
        public byte             Revision;
        /// <summary>
        /// Only the first block map entry is part of this struct; any further entries lie in the
        /// raw bytes past offset 64.
        /// </summary>
        public EFI_FV_BLOCK_MAP_ENTRY BlockMap;
    }
}
