/*
 * Packed 4-byte block holding the block type and a string count; SizeConst = 1 marshals only the
 * first text byte of the strings that follow.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_STRINGS_SCSU_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public ushort                  StringCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte []                 StringText;
    }
}
