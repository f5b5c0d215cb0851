/*
 * Packed 4-byte date: a 16-bit year, then a one-byte month and a one-byte day.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_DATE {
        public ushort    Year;
        public byte      Month;
        public byte      Day;
    }
}
