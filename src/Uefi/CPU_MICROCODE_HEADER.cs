/*
 * Packed header of a CPU microcode update, laid out field by field in declaration order with no
 * padding between fields.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CPU_MICROCODE_HEADER {
        public uint                                 HeaderVersion;
        public uint                                 UpdateRevision;
        public CPU_MICROCODE_DATE                   Date;
        public CPU_MICROCODE_PROCESSOR_SIGNATURE    ProcessorSignature;
        public uint                                 Checksum;
        public uint                                 LoaderRevision;
        public uint                                 ProcessorFlags;
        /// <summary>
        /// A DataSize of zero stands for 2000 bytes of update data, and TotalSize is then taken as
        /// 2048, which is the data plus a 48-byte header.
        /// </summary>
        public uint                                 DataSize;
        public uint                                 TotalSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte []                              Reserved;
    }
}
