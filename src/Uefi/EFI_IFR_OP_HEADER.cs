namespace Uefi {
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every IFR opcode starts with this header: the opcode, then a byte holding the opcode's
    /// length in its low 7 bits and the scope flag in its top bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_OP_HEADER {
        public byte OpCode;
        public byte LengthScope;

        public byte Length {
            get { return (byte)(LengthScope & 0x7F); }
        }

        public byte Scope {
            get { return (byte)(LengthScope >> 7); }
        }
    }
}
