namespace Uefi {
    using System.Runtime.InteropServices;

    /// <summary>
    /// A 24-bit package length, header included, then the 8-bit package type (0x02 forms,
    /// 0x04 strings).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_PACKAGE_HEADER {
        public uint LengthType;

        public uint Length {
            get { return LengthType & 0xFFFFFF; }
        }

        public byte Type {
            get { return (byte)(LengthType >> 24); }
        }
    }
}
