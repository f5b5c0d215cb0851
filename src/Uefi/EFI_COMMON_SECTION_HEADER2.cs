/*
 * Packed 8-byte extended section header; when the three Size bytes are all 0xFF, the 32-bit
 * ExtendedSize holds the length instead.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_COMMON_SECTION_HEADER2 {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[]      Size;
        public byte        Type;
        public UInt32      ExtendedSize;
    }
}
