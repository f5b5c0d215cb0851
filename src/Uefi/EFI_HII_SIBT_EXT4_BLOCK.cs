/*
 * Packed 7-byte extended string block: block type, BlockType2 and a 32-bit Length.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_EXT4_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public byte                    BlockType2;
        public uint                    Length;
    }
}
