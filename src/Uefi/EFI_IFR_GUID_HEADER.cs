/*
 * GUID opcode header ending in an ExtendOpCode byte; the constants name the opcode values for two
 * groups of extensions.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_HEADER {
        public const byte EFI_IFR_EXTEND_OP_LABEL = 0;
        public const byte EFI_IFR_EXTEND_OP_BANNER = 1;
        public const byte EFI_IFR_EXTEND_OP_TIMEOUT = 2;
        public const byte EFI_IFR_EXTEND_OP_CLASS = 3;
        public const byte EFI_IFR_EXTEND_OP_SUBCLASS = 4;

        /// <summary>
        /// These values reuse 0 and 1 from the group above, so ExtendOpCode alone cannot tell
        /// OPTIONKEY from LABEL and Guid must be checked first.
        /// </summary>
        public const byte EFI_IFR_EXTEND_OP_OPTIONKEY = 0;
        public const byte EFI_IFR_EXTEND_OP_VAREQNAME = 1;

        public EFI_IFR_OP_HEADER Header;
        public Guid Guid;
        public byte ExtendOpCode;
    }
}
