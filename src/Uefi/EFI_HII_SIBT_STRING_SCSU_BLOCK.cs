/*
 * Packed 2-byte block: the block type and the first byte of StringText.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_STRING_SCSU_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte [] StringText;
    }
}
