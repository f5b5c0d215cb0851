namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One write in the queue; NumberOfWrites records, each followed by PrivateDataSize bytes,
    /// come after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FAULT_TOLERANT_WRITE_HEADER {
        /// <summary>
        /// Bit 0 HeaderAllocated, bit 1 WritesAllocated, bit 2 Complete.
        /// </summary>
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Pad1;
        public Guid CallerId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Pad2;
        public ulong NumberOfWrites;
        public ulong PrivateDataSize;
    }
}
