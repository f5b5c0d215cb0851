/*
 * Packed 5-byte block: type, font identifier and string count; StringText covers only the first
 * text byte, so the rest has to be read from the bytes beyond it.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_STRINGS_SCSU_FONT_BLOCK {
        public EFI_HII_STRING_BLOCK   Header;
        public byte                   FontIdentifier;
        public ushort                 StringCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte [] StringText;
    }
}
