using System;

namespace Uefi
{
    /// <summary>
    /// Decompressor for the EFI standard compression (UEFI specification, Compression Algorithm
    /// Specification) and its Tiano variant, which only widens the position-set count to 5 bits.
    /// The source holds UINT32 CompressedSize, UINT32 OriginalSize and then the bit stream: blocks
    /// of LZ77 codes, each opened by its three canonical Huffman code-length tables.
    /// A damaged stream stops the decoding quietly; the rest of the destination is left as it is.
    /// </summary>
    public class EfiDecompress
    {
        public enum CompressType
        {
            EfiDecompress,
            TianoDecompress
        }

        #region Constants
        private const int NC = 510;         // char and length set: 256 literals + match lengths 3..256
        private const int CBIT = 9;
        private const int NT = 19;          // extra set: code lengths 0..16 and three zero-run codes
        private const int TBIT = 5;
        private const int THRESHOLD = 3;    // shortest match length
        private const int MAXCODEBITS = 16;
        #endregion

        #region Fields
        private byte[] mSource;
        private long mBitPosition;          // next bit to read, counted from the start of mSource
        private long mBitEnd;               // bits past this read as 0

        // A table is the number of codes of each length (index 0 = 1 for a single symbol with an
        // empty code) and the symbols in canonical order.
        private int[] mExtraCount = new int[MAXCODEBITS + 1];
        private int[] mExtraSymbol = new int[NC];
        private int[] mCharCount = new int[MAXCODEBITS + 1];
        private int[] mCharSymbol = new int[NC];
        private int[] mPositionCount = new int[MAXCODEBITS + 1];
        private int[] mPositionSymbol = new int[NC];
        #endregion

        /// <summary>
        /// Decompresses src into dst, up to OriginalSize bytes (or the length of dst if smaller).
        /// </summary>
        public void Decompress(CompressType type, byte[] src, byte[] dst)
        {
            if (src == null || dst == null || src.Length < 8)
            {
                return;
            }
            uint compressedSize = BitConverter.ToUInt32(src, 0);
            uint originalSize = BitConverter.ToUInt32(src, 4);
            int pBit = (type == CompressType.TianoDecompress) ? 5 : 4;
            int np = (type == CompressType.TianoDecompress) ? 0x1F : 14;

            mSource = src;
            mBitPosition = 8 * 8;
            mBitEnd = (8 + Math.Min((long)compressedSize, src.Length - 8)) * 8;

            int outEnd = (int)Math.Min(originalSize, (uint)dst.Length);
            int outPosition = 0;
            int blockLeft = 0;
            while (outPosition < outEnd && mBitPosition <= mBitEnd)
            {
                if (blockLeft <= 0)
                {
                    blockLeft = GetBits(16);
                    if (!ReadPtLen(NT, TBIT, 3, mExtraCount, mExtraSymbol) || !ReadCLen()
                        || !ReadPtLen(np, pBit, -1, mPositionCount, mPositionSymbol))
                    {
                        return;
                    }
                }
                blockLeft--;

                int c = DecodeSymbol(mCharCount, mCharSymbol);
                if (c < 0)
                {
                    return;
                }
                if (c < 256)
                {
                    dst[outPosition++] = (byte)c;
                    continue;
                }
                int length = c - (256 - THRESHOLD);
                int p = DecodeSymbol(mPositionCount, mPositionSymbol);
                if (p < 0)
                {
                    return;
                }
                int distance = (p <= 1) ? p : (1 << (p - 1)) + GetBits(p - 1);
                int from = outPosition - distance - 1;
                if (from < 0)
                {
                    return;
                }
                while (length-- > 0 && outPosition < outEnd)
                {
                    dst[outPosition++] = dst[from++];
                }
            }
        }

        #region Bit stream
        private int GetBit()
        {
            int bit = 0;
            if (mBitPosition < mBitEnd)
            {
                bit = (mSource[mBitPosition >> 3] >> (7 - (int)(mBitPosition & 7))) & 1;
            }
            mBitPosition++;
            return bit;
        }

        private int GetBits(int count)
        {
            int value = 0;
            while (count-- > 0)
            {
                value = (value << 1) | GetBit();
            }
            return value;
        }
        #endregion

        #region Huffman tables
        /// <summary>
        /// Reads the code lengths of the extra set or the position set. A length above 6 is 7 plus
        /// the number of 1 bits after the 3-bit 7; after the length at index special a 2-bit count
        /// of zero lengths follows.
        /// </summary>
        private bool ReadPtLen(int nn, int nbit, int special, int[] count, int[] symbol)
        {
            int n = GetBits(nbit);
            if (n == 0)
            {
                return SetSingle(GetBits(nbit), nn, count, symbol);
            }
            if (n > nn)
            {
                return false;
            }
            int[] lengths = new int[nn];
            int i = 0;
            while (i < n)
            {
                int c = GetBits(3);
                if (c == 7)
                {
                    while (GetBit() == 1)
                    {
                        if (++c > MAXCODEBITS)
                        {
                            return false;
                        }
                    }
                }
                lengths[i++] = c;
                if (i == special)
                {
                    int zeros = GetBits(2);
                    while (zeros-- > 0 && i < nn)
                    {
                        lengths[i++] = 0;
                    }
                }
            }
            return Build(lengths, count, symbol);
        }

        /// <summary>
        /// Reads the code lengths of the char and length set, coded with the extra set:
        /// 0 = one zero length, 1 = 3 + 4 bits zero lengths, 2 = 20 + CBIT bits zero lengths,
        /// otherwise the length plus 2.
        /// </summary>
        private bool ReadCLen()
        {
            int n = GetBits(CBIT);
            if (n == 0)
            {
                return SetSingle(GetBits(CBIT), NC, mCharCount, mCharSymbol);
            }
            if (n > NC)
            {
                return false;
            }
            int[] lengths = new int[NC];
            int i = 0;
            while (i < n)
            {
                int c = DecodeSymbol(mExtraCount, mExtraSymbol);
                if (c < 0)
                {
                    return false;
                }
                if (c > 2)
                {
                    lengths[i++] = c - 2;
                    continue;
                }
                int zeros = (c == 0) ? 1 : (c == 1) ? GetBits(4) + 3 : GetBits(CBIT) + 20;
                while (zeros-- > 0 && i < NC)
                {
                    lengths[i++] = 0;
                }
            }
            return Build(lengths, mCharCount, mCharSymbol);
        }

        /// <summary>
        /// A table of one symbol whose code is empty.
        /// </summary>
        private static bool SetSingle(int value, int nn, int[] count, int[] symbol)
        {
            Array.Clear(count, 0, count.Length);
            count[0] = 1;
            symbol[0] = value;
            return value < nn;
        }

        /// <summary>
        /// Builds a canonical table from code lengths; only a complete prefix code is accepted.
        /// </summary>
        private static bool Build(int[] lengths, int[] count, int[] symbol)
        {
            Array.Clear(count, 0, count.Length);
            foreach (int length in lengths)
            {
                count[length]++;
            }
            count[0] = 0;
            int left = 1;
            int[] next = new int[MAXCODEBITS + 2];
            for (int length = 1; length <= MAXCODEBITS; length++)
            {
                left = (left << 1) - count[length];
                if (left < 0)
                {
                    return false;
                }
                next[length + 1] = next[length] + count[length];
            }
            if (left != 0)
            {
                return false;
            }
            for (int i = 0; i < lengths.Length; i++)
            {
                if (lengths[i] != 0)
                {
                    symbol[next[lengths[i]]++] = i;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one code bit by bit; codes of one length are consecutive and follow the shorter ones.
        /// Returns -1 when no code matches.
        /// </summary>
        private int DecodeSymbol(int[] count, int[] symbol)
        {
            if (count[0] != 0)
            {
                return symbol[0];
            }
            int code = 0;
            int first = 0;
            int index = 0;
            for (int length = 1; length <= MAXCODEBITS; length++)
            {
                code |= GetBit();
                if (code - first < count[length])
                {
                    return symbol[index + code - first];
                }
                index += count[length];
                first = (first + count[length]) << 1;
                code <<= 1;
            }
            return -1;
        }
        #endregion
    }
}
