/*
 * Splits a processor signature dword into its CPUID fields by shift and mask: 0x000906EA gives
 * Stepping 0xA, Model 0xE, Family 6, Type 0 and ExtendedModel 9.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    /// <summary>
    /// The CPUID signature: Stepping 3:0, Model 7:4, Family 11:8, Type 13:12, ExtendedModel 19:16,
    /// ExtendedFamily 27:20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CPU_MICROCODE_PROCESSOR_SIGNATURE {
        public uint Uint32;

        public uint Stepping { get { return Uint32 & 0xF; } }
        public uint Model { get { return (Uint32 >> 4) & 0xF; } }
        public uint Family { get { return (Uint32 >> 8) & 0xF; } }
        public uint Type { get { return (Uint32 >> 12) & 0x3; } }
        public uint ExtendedModel { get { return (Uint32 >> 16) & 0xF; } }
        public uint ExtendedFamily { get { return (Uint32 >> 20) & 0xFF; } }
    }
}
