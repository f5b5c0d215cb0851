/*
 * Packed string package header: the package header, two 32-bit offsets, sixteen 16-bit Size
 * entries, LanguageName and one Language byte.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_STRING_PACKAGE_HDR {
        public EFI_HII_PACKAGE_HEADER    Header;
        public uint                      HdrSize;
        public uint                      StringInfoOffset;
        /// <summary>
        /// SizeConst = 16 on a ushort array fixes 32 bytes at this point in the layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public ushort []         Size;
        public ushort                    LanguageName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte [] Language;
    }
}
