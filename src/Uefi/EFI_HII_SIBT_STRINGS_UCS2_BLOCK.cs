/*
 * Packed 5-byte block holding the block type and a string count; StringText marshals just one
 * 16-bit character of the text that follows.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_STRINGS_UCS2_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public ushort                  StringCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public ushort []               StringText;
    }
}
