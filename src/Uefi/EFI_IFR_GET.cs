/*
 * Get opcode: the header, a 16-bit VarStoreId and VarStoreInfo, then a one-byte VarStoreType,
 * packed without padding.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GET {
        public EFI_IFR_OP_HEADER        Header;
        public ushort                   VarStoreId;
        public ushort                   VarStoreInfo;
        public byte                     VarStoreType;
    }
}
