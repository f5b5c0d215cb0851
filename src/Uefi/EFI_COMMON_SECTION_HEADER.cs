/*
 * Packed 4-byte section header: a 24-bit little-endian size held in three bytes, then a one-byte
 * type.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_COMMON_SECTION_HEADER {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[]    Size;
        public byte      Type;
    }
}
