/*
 * Packed 13-byte font block: the 4-byte extended header, a font ID, size and style, then FontName.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_FONT_BLOCK {
        public EFI_HII_SIBT_EXT2_BLOCK Header;
        public byte                    FontId;
        public ushort                  FontSize;
        public uint                    FontStyle;
        /// <summary>
        /// SizeConst = 1 marshals only the first name character; the rest of the name lies past the
        /// end of the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public ushort [] FontName;
    }
}
