/*
 * Packed 8-byte entry pairing a 32-bit ExTokenNumber with two 16-bit fields.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DYNAMICEX_MAPPING {
        public uint      ExTokenNumber;
        public ushort    TokenNumber;
        public ushort    ExGuidIndex;
    }
}
