/*
 * Packed 40-byte layout of one queued write record: a flags byte, seven pad bytes, then Lba,
 * Offset, Length and a signed RelativeOffset.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FAULT_TOLERANT_WRITE_RECORD {
        /// <summary>
        /// Bit 0 BootBlockUpdate, bit 1 SpareComplete, bit 2 DestinationComplete.
        /// </summary>
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public byte[] Pad;
        public ulong Lba;
        public ulong Offset;
        public ulong Length;
        public long RelativeOffset;
    }
}
