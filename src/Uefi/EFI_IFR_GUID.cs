/*
 * GUID opcode: the opcode header followed by a 16-byte Guid.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID {
        public EFI_IFR_OP_HEADER Header;
        public Guid Guid;
    }
}
