/*
 * Packed 8-byte block run; for example, NumBlocks 16 with a Length of 0x1000 covers 0x10000 bytes.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FV_BLOCK_MAP_ENTRY {
        public uint    NumBlocks;
        public uint    Length;
    }
}
