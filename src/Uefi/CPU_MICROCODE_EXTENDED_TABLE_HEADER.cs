/*
 * Packed 20-byte extended signature table header: a 32-bit count and a 32-bit checksum, then 12
 * reserved bytes fixed by SizeConst.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CPU_MICROCODE_EXTENDED_TABLE_HEADER {
        public uint ExtendedSignatureCount;
        public uint ExtendedChecksum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte [] Reserved;
    }
}
