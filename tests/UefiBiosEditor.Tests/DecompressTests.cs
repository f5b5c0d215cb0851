/*
 * Round-trips data through a small in-test encoder for the EFI and Tiano compression formats and
 * checks that the section parser decodes it. Compress emits greedy LZ77 tokens and a Huffman
 * block, with code lengths from Lengths, codes from Codes and trees from WriteTree. The section
 * helpers then wrap the stream in a compression section or a Tiano GUID-defined section. Parse
 * expects exactly one parsed section. The damage test flips each byte of a good stream in turn and
 * also cuts it short, and requires the parser to finish without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Uefi;
using Xunit;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// EFI standard and Tiano decompression, through compression and GUID-defined sections.
    /// </summary>
    public class DecompressTests
    {
        /// <summary>
        /// Repeated phrases give the greedy search matches of three or more bytes, and the rest
        /// stays literal, so both token kinds and a position tree appear.
        /// </summary>
        static readonly byte[] Text = Encoding.ASCII.GetBytes(
            "Hello, EFI world! Hello, EFI world? 0123456789 abcdefghijklmnopqrstuvwxyz Hello, EFI!");
        static readonly byte[] Repeat = Encoding.ASCII.GetBytes("abcabcabcabcabcabcabcabcabcabcabcabc!");

        [Fact]
        public void EfiCompressedSectionYieldsItsRawSection()
        {
            // pBit 4 selects the 14-symbol position set with a 4-bit count, and charSkew 4 makes
            // the char lengths start at 1..4. The compression section header names standard
            // compression (type 1).
            var compression = (EfiSectionCompression)Parse(CompressionSection(Compress(RawSection(Text), 4, 4)));
            Assert.Equal(Text, Assert.IsType<EfiSectionRaw>(compression.Sections.Single()).SectionData.ToBytes());
        }

        [Fact]
        public void TianoGuidDefinedSectionYieldsItsRawSection()
        {
            // One match, so the position set is the one-symbol form; a balanced char set leaves
            // extra-set length 3 unused, so the zero count after the third length is 1.
            byte[] stream = Compress(RawSection(Repeat), 5, 0);
            // A 24-byte GUID-defined header holds the 4-byte common header, the 16-byte GUID, a
            // 2-byte data offset and 2 attribute bytes. Offset 24 puts the stream straight after
            // the header, and attribute bit 0 marks the section as needing processing.
            byte[] section = Concat(Header(24 + stream.Length, 0x02),
                EfiSectionGuidDefined.TianoCustomDecompressGuid.ToByteArray(),
                BitConverter.GetBytes((ushort)24), BitConverter.GetBytes((ushort)1), stream);
            var guided = (EfiSectionGuidDefined)Parse(section);
            Assert.Equal(Repeat, Assert.IsType<EfiSectionRaw>(guided.Sections.Single()).SectionData.ToBytes());
        }

        [Fact]
        public async Task DamagedStreamStopsQuietly()
        {
            byte[] stream = Compress(RawSection(Text), 4, 4);
            var damaged = new List<byte[]>();
            // Each copy inverts all eight bits of a single byte, so every size field and every bit
            // of the trees is damaged in some copy.
            for (int i = 0; i < stream.Length; i++)
            {
                byte[] copy = (byte[])stream.Clone();
                copy[i] ^= 0xFF;
                damaged.Add(CompressionSection(copy));
            }
            // Cut short: CompressedSize still claims the whole stream.
            damaged.Add(CompressionSection(stream.Take(stream.Length / 2).ToArray()));
            // The parse runs on a worker task so that a decoder stuck in a loop loses the race to
            // the 30-second delay instead of hanging the run. Awaiting the task afterwards
            // rethrows any exception, so the parser must neither hang nor throw.
            var parse = Task.Run(() => damaged.ForEach(section => Parse(section)));
            Assert.Same(parse, await Task.WhenAny(parse, Task.Delay(30000)));
            await parse;
        }

        static EfiSection Parse(byte[] section)
        {
            return EfiSection.ParseSection(section, 0, section.Length).Single();
        }

        static byte[] Header(int size, byte type)
        {
            // Common section header: a 24-bit little-endian size that counts the header itself,
            // then the type byte.
            return new[] { (byte)size, (byte)(size >> 8), (byte)(size >> 16), type };
        }

        static byte[] RawSection(byte[] data)
        {
            // Type 0x19 is a raw section, and its size is the 4 header bytes plus the data.
            return Concat(Header(4 + data.Length, 0x19), data);
        }

        static byte[] CompressionSection(byte[] stream)
        {
            // Compress writes the packed size first and the original size second, so offset 4
            // holds the uncompressed length that the compression section header repeats.
            int original = BitConverter.ToInt32(stream, 4);
            // Size 9 plus the stream covers the 4-byte header, the 4-byte uncompressed length and
            // the 1-byte compression type.
            return Concat(Header(9 + stream.Length, 0x01), BitConverter.GetBytes(original), new byte[] { 0x01 }, stream);
        }

        static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        #region Encoder
        /// <summary>
        /// One block of greedy LZ77 tokens; each set gets a complete prefix code over the symbols it
        /// uses. The extra set is fully skewed; with charSkew 4 the char set starts with lengths 1..4,
        /// so the extra set gets lengths above 6, which take the unary form.
        /// </summary>
        static byte[] Compress(byte[] data, int pBit, int charSkew)
        {
            var tokens = new List<int[]>();     // { char symbol, distance - 1 or -1 for a literal }
            for (int i = 0; i < data.Length;)
            {
                int best = 0, distance = 0;
                // The window reaches 8192 bytes back and matches are capped at 256. A match may
                // run on into the bytes being encoded, because only i + k is bounded.
                for (int j = Math.Max(0, i - 8192); j < i; j++)
                {
                    int k = 0;
                    while (k < 256 && i + k < data.Length && data[j + k] == data[i + k]) k++;
                    // Strict > keeps the earliest, farthest start when lengths tie, and the stored
                    // distance is i - j - 1.
                    if (k > best) { best = k; distance = i - j - 1; }
                }
                // A match of length L becomes char symbol L + 253, so length 3 maps to 256, the
                // first symbol after the byte values, and length 256 maps to 509, the last of the
                // 510.
                tokens.Add(best >= 3 ? new[] { best + 253, distance } : new int[] { data[i], -1 });
                i += best >= 3 ? best : 1;
            }
            int[] cLen = Lengths(tokens.Select(t => t[0]), 510, charSkew);
            // A position symbol is the bit length of distance - 1. pBit 4 gives the 14-entry EFI
            // set; otherwise the set has 0x1F entries.
            int[] pLen = Lengths(tokens.Where(t => t[1] >= 0).Select(t => BitLength(t[1])), pBit == 4 ? 14 : 0x1F, 0);
            // Trailing zero lengths are not sent: nc is one past the last used char symbol.
            int nc = Array.FindLastIndex(cLen, l => l != 0) + 1;
            var cCodes = new List<int[]>();     // char lengths as extra-set symbols { symbol, bits, value }
            for (int i = 0; i < nc;)
            {
                int run = 0;
                while (i + run < nc && cLen[i + run] == 0) run++;
                // A used symbol of length L is sent as extra-set symbol L + 2. Zero runs of 1 or 2
                // send one symbol 0 per zero, runs of 3..18 send symbol 1 with 4 bits, and runs of
                // 20 or more send symbol 2 with 9 bits. A run of 19 fits neither range, so one
                // zero goes out alone and the remaining 18 become symbol 1 with value 15.
                if (run == 0) { cCodes.Add(new[] { cLen[i] + 2, 0, 0 }); i++; }
                else if (run <= 2 || run == 19) { cCodes.Add(new[] { 0, 0, 0 }); i++; }
                else if (run <= 18) { cCodes.Add(new[] { 1, 4, run - 3 }); i += run; }
                else { cCodes.Add(new[] { 2, 9, run - 20 }); i += run; }
            }
            // A skew of 19 is at least the number of symbols, so the lengths run 1, 2, .., n-1,
            // n-1.
            int[] tLen = Lengths(cCodes.Select(c => c[0]), 19, 19);

            var bits = new List<int>();
            // The block header is the 16-bit token count, then the extra-set tree with a 5-bit
            // count and its zero-run field after the third length, then the 9-bit char count.
            Put(bits, 16, tokens.Count);
            WriteTree(bits, tLen, 5, 3);
            Put(bits, 9, nc);
            int[] tCode = Codes(tLen), cCode = Codes(cLen), pCode = Codes(pLen);
            foreach (int[] c in cCodes)
            {
                Put(bits, tLen[c[0]], tCode[c[0]]);
                Put(bits, c[1], c[2]);
            }
            // The position tree has no zero-run field; -1 never equals an index.
            WriteTree(bits, pLen, pBit, -1);
            foreach (int[] t in tokens)
            {
                // A one-symbol tree has length -1, so Put writes no bits for that symbol.
                Put(bits, cLen[t[0]], cCode[t[0]]);
                if (t[1] < 0) continue;
                int p = BitLength(t[1]);
                Put(bits, pLen[p], pCode[p]);
                // Distances need only the bits below the leading one. For distance - 1 = 5 (101),
                // p = 3 and two extra bits hold 5 - 4 = 1; values 0 and 1 need no extra bits.
                if (p > 1) Put(bits, p - 1, t[1] - (1 << (p - 1)));
            }
            byte[] packed = new byte[(bits.Count + 7) / 8];
            // Bits fill each byte from the most significant end.
            for (int i = 0; i < bits.Count; i++) packed[i / 8] |= (byte)(bits[i] << (7 - i % 8));
            // The output is the packed size, then the original size, each a little-endian int,
            // then the bit stream.
            return Concat(BitConverter.GetBytes(packed.Length), BitConverter.GetBytes(data.Length), packed);
        }

        static int BitLength(int value)
        {
            // This is the number of significant bits: 0 gives 0, 1 gives 1 and 5 gives 3.
            int n = 0;
            while (value >> n != 0) n++;
            return n;
        }

        /// <summary>
        /// Code lengths forming a complete code over the used symbols: lengths 1, 2, .. for the first
        /// skew symbols, the rest balanced below them; -1 marks the one-symbol form.
        /// </summary>
        static int[] Lengths(IEnumerable<int> used, int nn, int skew)
        {
            var symbols = used.Distinct().OrderBy(s => s).ToList();
            var lengths = new int[nn];
            if (symbols.Count == 1)
            {
                lengths[symbols[0]] = -1;
                return lengths;
            }
            // s symbols take lengths 1..s, and the rest share a balanced tree at depth s + k, with
            // some one level shorter. For 5 symbols and skew 0: k = BitLength(4) = 3 and shorter =
            // 8 - 5 = 3, giving lengths 2,2,2,3,3, which fill the code space exactly.
            int s = Math.Min(skew, symbols.Count - 1);
            int k = BitLength(symbols.Count - s - 1);
            int shorter = (1 << k) - (symbols.Count - s);
            for (int i = 0; i < symbols.Count; i++)
            {
                lengths[symbols[i]] = i < s ? i + 1 : s + (i - s < shorter ? k - 1 : k);
            }
            return lengths;
        }

        /// <summary>
        /// Canonical codes: shorter codes first, within a length in symbol order.
        /// </summary>
        static int[] Codes(int[] lengths)
        {
            var codes = new int[lengths.Length];
            int code = 0;
            // Codes go up by one within a length and shift left when the length grows. For lengths
            // {1, 2, 2} the codes are 0, 10 and 11. Length -1 matches no pass, so a one-symbol
            // tree keeps code 0.
            for (int bits = 1; bits <= 16; bits++, code <<= 1)
            {
                for (int s = 0; s < lengths.Length; s++)
                {
                    if (lengths[s] == bits) codes[s] = code++;
                }
            }
            return codes;
        }

        static void WriteTree(List<int> bits, int[] lengths, int nBit, int special)
        {
            // The one-symbol form is a count of 0 followed by the symbol, each nBit wide.
            int single = Array.IndexOf(lengths, -1);
            if (single >= 0)
            {
                Put(bits, nBit, 0);
                Put(bits, nBit, single);
                return;
            }
            int n = Array.FindLastIndex(lengths, l => l != 0) + 1;
            Put(bits, nBit, n);
            for (int i = 0; i < n;)
            {
                int k = lengths[i++];
                // A length of 7 or more is written as 111 followed by k - 7 further ones and a
                // closing zero. Length 7 is 1110 and length 8 is 11110.
                if (k <= 6) Put(bits, 3, k);
                else Put(bits, k - 3, (1 << (k - 3)) - 2);
                // After the third length, a 2-bit field counts 0..3 zero lengths that follow, and
                // those positions are skipped.
                if (i == special)
                {
                    int zeros = 0;
                    while (zeros < 3 && lengths[i] == 0) { zeros++; i++; }
                    Put(bits, 2, zeros);
                }
            }
        }

        static void Put(List<int> bits, int count, int value)
        {
            // A count of zero or less writes nothing, which is what a -1 length relies on.
            for (int i = count - 1; i >= 0; i--) bits.Add((value >> i) & 1);
        }
        #endregion
    }
}
