namespace Uefi {
    using System.Runtime.InteropServices;

    /// <summary>
    /// One 16-byte FIT entry. In the header entry (type 0) Address holds "_FIT_   " and Size the
    /// number of entries, the header included.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIRMWARE_INTERFACE_TABLE_ENTRY {
        public ulong    Address;
        /// <summary>
        /// 24 bits, low byte first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[]   Size;
        public byte     Reserved;
        public ushort   Version;
        /// <summary>
        /// The type in the low 7 bits and the checksum-valid flag in the top bit.
        /// </summary>
        public byte     TypeCv;
        public byte     Checksum;

        public byte Type {
            get { return (byte)(TypeCv & 0x7F); }
        }

        public byte C_V {
            get { return (byte)(TypeCv >> 7); }
        }

        public uint EntrySize {
            get { return (uint)(Size[0] | (Size[1] << 8) | (Size[2] << 16)); }
        }
    }
}
