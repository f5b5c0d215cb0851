/*
 * One-byte string block made up of the block type alone.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_SIBT_END_BLOCK {
        public EFI_HII_STRING_BLOCK    Header;
    }
}
