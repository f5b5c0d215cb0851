/*
 * Header of a value-list comparison; ListLength 16-bit values follow it, so a ListLength of 3
 * means 6 more bytes.
 */
namespace Uefi {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_EQ_ID_VAL_LIST {
        public EFI_IFR_OP_HEADER    Header;
        public ushort               QuestionId;
        public ushort               ListLength;
    }
}
