/*
 * Packed 3-byte block: type, font identifier, and a one-element StringText that marks the start of
 * the text.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_STRING_SCSU_FONT_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        public byte                    FontIdentifier;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte [] StringText;
    }
}
