/*
 * Packed 3-byte string block: the block type and a 16-bit SkipCount.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_SKIP2_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public ushort                  SkipCount;
    }
}
