/*
 * Form set opcode: the header, the form set GUID, 16-bit title and help fields, then one byte of
 * flags.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_FORM_SET {
        public EFI_IFR_OP_HEADER Header;
        public Guid Guid;
        public ushort FormSetTitle;
        public ushort Help;
        public byte Flags;
    }
}
