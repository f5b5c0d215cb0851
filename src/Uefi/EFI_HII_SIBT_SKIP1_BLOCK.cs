/*
 * Packed 2-byte string block: the block type and a one-byte SkipCount.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_SKIP1_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public byte                    SkipCount;
    }
}
