/*
 * Banner extension: the GUID opcode header, then a 16-bit Title and LineNumber and a one-byte
 * Alignment.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_BANNER {
        public EFI_IFR_GUID_HEADER Header;
        public ushort    Title;
        public ushort    LineNumber;
        public byte      Alignment;
    }
}
