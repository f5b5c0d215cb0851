/*
 * Packed 3-byte time: hour, minute and second, one byte each.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_TIME {
        public byte    Hour;
        public byte    Minute;
        public byte    Second;
    }
}
