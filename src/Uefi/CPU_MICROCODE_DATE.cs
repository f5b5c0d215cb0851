namespace Uefi {
    using System.Runtime.InteropServices;

    /// <summary>
    /// The release date in BCD: year in the low 16 bits, then day, then month (0x04152019 is
    /// 2019-04-15).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CPU_MICROCODE_DATE {
        public uint Uint32;

        public uint Year { get { return Uint32 & 0xFFFF; } }
        public uint Day { get { return (Uint32 >> 16) & 0xFF; } }
        public uint Month { get { return Uint32 >> 24; } }
    }
}
