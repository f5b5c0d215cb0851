/*
 * Byte-packed header of an authenticated variable record; Pack = 1 leaves no padding, so StartId
 * sits at offset 0, Attributes at 4, MonotonicCount at 8 and TimeStamp at 16.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AUTHENTICATED_VARIABLE_HEADER {
        public UInt16            StartId;
        public byte              State;
        public byte              Reserved;
        public UInt32            Attributes;
        public UInt64            MonotonicCount;
        public EFI_TIME          TimeStamp;
        public UInt32            PubKeyIndex;
        public UInt32            NameSize;
        public UInt32            DataSize;
        public Guid              VendorGuid;
    };
}
