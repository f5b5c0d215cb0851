namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Heads the fault-tolerant write working block; the write queue of WriteQueueSize bytes
    /// follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER {
        public Guid Signature;
        public uint Crc;
        /// <summary>
        /// Bit 0 WorkingBlockValid, bit 1 WorkingBlockInvalid.
        /// </summary>
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Reserved3;
        public ulong WriteQueueSize;
    }
}
