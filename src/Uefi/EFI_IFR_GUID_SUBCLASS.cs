/*
 * Subclass extension: the GUID opcode header and a 16-bit SubClass value.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_SUBCLASS {
        public EFI_IFR_GUID_HEADER    Header;
        public ushort                 SubClass;
    }
}
