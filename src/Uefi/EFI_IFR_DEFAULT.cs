/*
 * Default opcode header: a 16-bit DefaultId and a one-byte Type; the default value itself is not
 * part of the struct.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_DEFAULT {
        public EFI_IFR_OP_HEADER         Header;
        public ushort                    DefaultId;
        public byte                      Type;
    }
}
