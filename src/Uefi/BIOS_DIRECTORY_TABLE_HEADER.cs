/*
 * Packed header of four unsigned 32-bit fields, 16 bytes in all, laid out in declaration order.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BIOS_DIRECTORY_TABLE_HEADER {
        public UInt32 BIOSCookie;
        public UInt32 Checksum;
        public UInt32 TotalEntries;
        public UInt32 AdditionalInfo;
    };
}
