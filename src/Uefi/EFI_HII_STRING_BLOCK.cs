/*
 * One-byte header shared by every string block struct here: its BlockType.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_STRING_BLOCK {
        public byte BlockType;
    }
}
