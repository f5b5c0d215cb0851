/*
 * One packed extended microcode signature entry: a processor signature followed by a 32-bit
 * processor flag and a 32-bit checksum, with no padding.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CPU_MICROCODE_EXTENDED_TABLE {
        public CPU_MICROCODE_PROCESSOR_SIGNATURE    ProcessorSignature;
        public uint                                 ProcessorFlag;
        public uint                                 Checksum;
    }
}
