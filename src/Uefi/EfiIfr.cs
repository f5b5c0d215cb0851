namespace Uefi
{
    /// <summary>
    /// One parsed IFR opcode. The parser keeps every opcode in its IfrList as an EfiIfr, and
    /// END and unknown opcodes stay plain EfiIfr objects.
    /// </summary>
    public class EfiIfr
    {
        private EFI_IFR_OP_HEADER mHeader;

        public EfiIfr(EFI_IFR_OP_HEADER header)
        {
            mHeader = header;
        }

        /// <summary>
        /// The raw opcode byte as the parser's enum. Bytes with no name still convert.
        /// </summary>
        public EfiIfrParser.OpCode OpCode { get { return (EfiIfrParser.OpCode)mHeader.OpCode; } }

        /// <summary>
        /// 1 when the opcode opens a scope that a later END closes, else 0.
        /// </summary>
        public byte Scope { get { return mHeader.Scope; } }
    }
}
