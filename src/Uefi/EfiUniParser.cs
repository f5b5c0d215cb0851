/*
 * Turns a run of HII string packages into per-language lists of numbered UCS-2 strings, and
 * renders them as string-definition text. Both data constructors copy the bytes into mUniBinary
 * and then call ParseOpCodes, which reads the packages one after another and, within each package,
 * walks the blocks by their type byte. A running string number advances across every block kind,
 * but only single UCS-2 strings are stored as EfiUniStringBlock entries. GetString and ToString
 * read those stored entries; ToBytes and Offset expose the copied buffer and where it started in
 * the source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    /// <summary>
    /// Parse unicode section.
    /// </summary>
    public class EfiUniParser : Binary
    {
        #region --- Public Consts ---

        /// <summary>
        /// Byte copies of the HiiBlockType values, so they can be matched against the raw type byte
        /// that BlockTypeAt reads from the buffer.
        /// </summary>
        public const byte EFI_HII_SIBT_END = 0x00;
        public const byte EFI_HII_SIBT_STRING_SCSU = 0x10;
        public const byte EFI_HII_SIBT_STRING_SCSU_FONT = 0x11;
        public const byte EFI_HII_SIBT_STRINGS_SCSU = 0x12;
        public const byte EFI_HII_SIBT_STRINGS_SCSU_FONT = 0x13;
        public const byte EFI_HII_SIBT_STRING_UCS2 = 0x14;
        public const byte EFI_HII_SIBT_STRING_UCS2_FONT = 0x15;
        public const byte EFI_HII_SIBT_STRINGS_UCS2 = 0x16;
        public const byte EFI_HII_SIBT_STRINGS_UCS2_FONT = 0x17;
        public const byte EFI_HII_SIBT_DUPLICATE = 0x20;
        public const byte EFI_HII_SIBT_SKIP2 = 0x21;
        public const byte EFI_HII_SIBT_SKIP1 = 0x22;
        public const byte EFI_HII_SIBT_EXT1 = 0x30;
        public const byte EFI_HII_SIBT_EXT2 = 0x31;
        public const byte EFI_HII_SIBT_EXT4 = 0x32;
        public const byte EFI_HII_SIBT_FONT = 0x40;

        /// <summary>
        /// Type value every package header must carry; the first header with another type ends
        /// parsing of all remaining packages.
        /// </summary>
        private const byte EFI_HII_PACKAGE_STRINGS = 0x04;

        #endregion

        #region --- Private Fields ---

        /// <summary>
        /// Set only by the section constructor; it stays null for the byte-array constructor.
        /// </summary>
        private EfiSection mIfrSection;
        /// <summary>
        /// Private copy of the string-package bytes. Every parse position is relative to its start,
        /// and ToBytes hands it out. It stays null with the parameterless constructor or when a
        /// constructor returns before allocating it.
        /// </summary>
        private byte[] mUniBinary;
        /// <summary>
        /// Where mUniBinary began in the source. For a section it is header size plus offset plus
        /// the 4-byte length field; for a byte array it is the given offset.
        /// </summary>
        private int mOffset;

        #endregion

        #region --- Public Properties ---

        /// <summary>
        /// List of string packages.
        /// </summary>
        public List<EfiUniPackage> UniPackageList { get; internal set; }

        /// <summary>
        /// Hii block types.
        /// </summary>
        public enum HiiBlockType
        {
            /// <summary>
            /// Same numbers as the byte constants, so a parsed type byte can be cast straight to
            /// this enum when a block is recorded.
            /// </summary>
            EFI_HII_SIBT_END = 0x00,
            EFI_HII_SIBT_STRING_SCSU = 0x10,
            EFI_HII_SIBT_STRING_SCSU_FONT = 0x11,
            EFI_HII_SIBT_STRINGS_SCSU = 0x12,
            EFI_HII_SIBT_STRINGS_SCSU_FONT = 0x13,
            EFI_HII_SIBT_STRING_UCS2 = 0x14,
            EFI_HII_SIBT_STRING_UCS2_FONT = 0x15,
            EFI_HII_SIBT_STRINGS_UCS2 = 0x16,
            EFI_HII_SIBT_STRINGS_UCS2_FONT = 0x17,
            EFI_HII_SIBT_DUPLICATE = 0x20,
            EFI_HII_SIBT_SKIP2 = 0x21,
            EFI_HII_SIBT_SKIP1 = 0x22,
            EFI_HII_SIBT_EXT1 = 0x30,
            EFI_HII_SIBT_EXT2 = 0x31,
            EFI_HII_SIBT_EXT4 = 0x32,
            EFI_HII_SIBT_FONT = 0x40,
        }

        #endregion

        #region --- Public Methods ---

        /// <summary>
        /// Initialize a new instance of EfiUniParser.
        /// </summary>
        public EfiUniParser()
            : base()
        {

        }

        /// <summary>
        /// Initialize a new instance of EfiUniParser based on a EfiSection object.
        /// </summary>
        /// <param name="hii"></param>
        /// <param name="ifrSection"></param>
        /// <param name="offset"></param>
        public EfiUniParser(EfiHii hii, EfiSection ifrSection, int offset)
        {
            // Created before any check, so GetString and ToString find an empty list, not null,
            // when the input is rejected.
            UniPackageList = new List<EfiUniPackage>();
            if (ifrSection != null)
            {
                var data = ifrSection.ToBytes();
                // A 4-byte length must fit at HeaderSize + offset. For example, with 20 bytes of
                // data and a header of 4, an offset of 12 reads bytes 16..19 and passes; an offset
                // of 13 returns.
                if (ifrSection.HeaderSize + offset < 0 || ifrSection.HeaderSize + offset > data.Length - 4)
                {
                    return;
                }

                // The length counts its own 4 bytes, so the payload that follows is length - 4
                // bytes; anything under 4 would make a negative array size.
                var length = CommonMethod.ConvertDataToStructure<int>(data, ifrSection.HeaderSize + offset);
                if (length < 4)
                {
                    return;
                }

                // Example: header 4, offset 0, length 100 gives a 96-byte buffer read from
                // position 8, so data must hold at least 104 bytes.
                mUniBinary = new byte[length - 4];
                mIfrSection = ifrSection;
                mOffset = ifrSection.HeaderSize + offset + 4;
                // On this return the buffer is already allocated but left zero-filled, and no
                // package is parsed.
                if (mUniBinary.Length > data.Length - mOffset)
                {
                    return;
                }

                // From here on only the copy is read; later changes to the section's bytes do not
                // reach the parser.
                Array.Copy(data, mOffset, mUniBinary, 0, mUniBinary.Length);
                ParseOpCodes();
            }
        }

        /// <summary>
        /// Initialize a new instance of EfiUniParser based on a byte array containing unicode section binaries.
        /// </summary>
        /// <param name="hii"></param>
        /// <param name="binary"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        public EfiUniParser(EfiHii hii, byte[] binary, int offset, int length)
        {
            UniPackageList = new List<EfiUniPackage>();
            if (binary != null)
            {
                // Written as offset > Length - length so that offset + length cannot overflow.
                // Example: 50 bytes, offset 40, length 20 gives 40 > 30, so nothing is parsed.
                if (offset < 0 || length < 0 || offset > binary.Length - length)
                {
                    return;
                }

                mUniBinary = new byte[length];
                mIfrSection = null;
                mOffset = offset;
                // Unlike the section constructor, the whole given range is taken as it is; no
                // length prefix is read from it.
                Array.Copy(binary, offset, mUniBinary, 0, mUniBinary.Length);
                ParseOpCodes();
            }
        }

        /// <summary>
        /// Parse package list from unicode section.
        /// </summary>
        /// <returns></returns>
        private bool ParseOpCodes()
        {
            EFI_HII_STRING_PACKAGE_HDR stringPackageHdr;
            EFI_HII_STRING_BLOCK stringBlock;

            // Size of the fixed package header; a package is only read when this many bytes remain
            // at its start.
            int length = Marshal.SizeOf(typeof(EFI_HII_STRING_PACKAGE_HDR));
            int fixedLen = 0;
            int offset = 0;
            int offset2 = 0;
            while (HasBytes(offset, length))
            {
                stringPackageHdr = CommonMethod.ConvertDataToStructure<EFI_HII_STRING_PACKAGE_HDR>(mUniBinary, offset);
                // Parsing stops at the first package that is not a string package, even if later
                // bytes hold more string packages.
                if (stringPackageHdr.Header.Type != EFI_HII_PACKAGE_STRINGS)
                {
                    break;
                }

                int packageLength = (int)stringPackageHdr.Header.Length;
                // A zero or negative length could not advance offset past this package, so parsing
                // stops instead of repeating it.
                if (packageLength <= 0)
                {
                    break;
                }

                // The marshaled header ends with the first byte of the language name, so the name
                // is read from the header's last byte. Packages that share a language become
                // separate entries.
                var lang = CommonMethod.AsciiGetString(mUniBinary, offset + length - 1);
                var package = new EfiUniPackage(lang);
                UniPackageList.Add(package);

                // String numbers start at 1 and advance once per string, a duplicate included, and
                // by the skip count of each skip block.
                int tmp = 1;
                // Blocks begin at HdrSize as stored in the header, not at the marshaled header
                // size in length.
                offset2 = (int)offset + (int)stringPackageHdr.HdrSize;
                // BlockTypeAt yields END past the buffer, so a package that runs out of bytes ends
                // its block walk without reading out of range.
                stringBlock.BlockType = BlockTypeAt(offset2);
                string text;
                // The walk ends on an END byte, on a block whose fixed part does not fit (each
                // case then sets END), or on an unknown type. It is not bounded by packageLength.
                while (stringBlock.BlockType != EFI_HII_SIBT_END)
                {
                    switch (stringBlock.BlockType)
                    {
                        case EFI_HII_SIBT_STRING_SCSU:
                            // The fixed part already counts the first text byte, so the text is
                            // read from offset2 - 1. Adding text.Length then lands just past the
                            // terminator. Example: text "AB" starting at 11 puts the terminator at
                            // 13, and offset2 goes from 12 to 14.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRING_SCSU_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRING_SCSU_BLOCK scsu = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRING_SCSU_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            // SCSU text is taken byte for byte as ASCII; the step assumes one byte
                            // per character.
                            text = CommonMethod.AsciiGetString(mUniBinary, offset2 - 1);
                            offset2 += text.Length;
                            tmp++;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRING_SCSU_FONT:
                            // Same layout as a single SCSU string, with a font id in the fixed
                            // part; the font is not kept.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRING_SCSU_FONT_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRING_SCSU_FONT_BLOCK scsuFont = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRING_SCSU_FONT_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            text = CommonMethod.AsciiGetString(mUniBinary, offset2 - 1);
                            offset2 += text.Length;
                            tmp++;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRINGS_SCSU:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRINGS_SCSU_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRINGS_SCSU_BLOCK scsus= CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRINGS_SCSU_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            // Each string takes the next number. The step covers its terminator, so
                            // the next string is read from its first byte; past the last one the
                            // step back undoes the first byte that the fixed size already counted.
                            for (int i = 0; i < scsus.StringCount; i++)
                            {
                                    // Stops when the next string's first byte lies outside the
                                    // buffer; the step back below still runs.
                                    if (!HasBytes(offset2 - 1, 1))
                                    {
                                        break;
                                    }
                                    text = CommonMethod.AsciiGetString(mUniBinary, offset2 - 1);
                                    offset2 += text.Length + 1;
                                    tmp++;
                            }
                            // Example with strings "A" and "BC": the first byte sits at 19, so
                            // offset2 starts at 20. Reading "A" from 19 moves it to 22, and
                            // reading "BC" from 21 moves it to 25. Stepping back gives 24, the
                            // byte after the second terminator.
                            offset2 -= 1;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRINGS_SCSU_FONT:
                            // Same walk as several SCSU strings; the font id in the fixed part is
                            // ignored.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRINGS_SCSU_FONT_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRINGS_SCSU_FONT_BLOCK scsusFont = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRINGS_SCSU_FONT_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            for (int i = 0; i < scsusFont.StringCount; i++)
                            {
                                if (!HasBytes(offset2 - 1, 1))
                                {
                                    break;
                                }
                                text = CommonMethod.AsciiGetString(mUniBinary, offset2 - 1);
                                offset2 += text.Length + 1;
                                tmp++;
                            }
                            offset2 -= 1;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRING_UCS2:
                            // The fixed part counts the first two-byte character, so the text
                            // starts at offset2 - 2. Example: "Hi" starting at p has its
                            // terminator at p+4..p+5; offset2 moves from p+2 to p+6, the next
                            // block.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRING_UCS2_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRING_UCS2_BLOCK ucs2 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRING_UCS2_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            // The step of text.Length * 2 assumes UnicodeGetString stops at the
                            // two-byte terminator and returns every UTF-16 unit it read.
                            text = CommonMethod.UnicodeGetString(mUniBinary, offset2 - 2);
                            offset2 += (text.Length * 2);
                            // tmp++ gives this string the current number and moves on to the next.
                            // Other string block types are numbered but not recorded.
                            var block = new EfiUniStringBlock(
                                            (HiiBlockType)stringBlock.BlockType,
                                            tmp++,
                                            text
                                            );
                            package.UniBlockList.Add(block);
                            // The stored number is the value before the increment, so a first
                            // string right after the header is number 1.
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRING_UCS2_FONT:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRING_UCS2_FONT_BLOCK));
                            // Fixed part is the type, a font id and the first character; the text
                            // after it is handled as in the single UCS-2 string case.
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRING_UCS2_FONT_BLOCK ucs2Font = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRING_UCS2_FONT_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            text = CommonMethod.UnicodeGetString(mUniBinary, offset2 - 2);
                            // Font-tagged strings are stepped over but not recorded, so they are
                            // not reachable through GetString; they still take their number.
                            offset2 += (text.Length * 2);
                            tmp++;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRINGS_UCS2:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRINGS_UCS2_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRINGS_UCS2_BLOCK ucss = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRINGS_UCS2_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            // As with several SCSU strings, with two-byte characters.
                            for (int i = 0; i < ucss.StringCount; i++)
                            {
                                    // Needs at least the two bytes of the next string's first
                                    // character; the step back below still applies when the loop
                                    // stops early.
                                    if (!HasBytes(offset2 - 2, 2))
                                    {
                                        break;
                                    }
                                    text = CommonMethod.UnicodeGetString(mUniBinary, offset2 - 2);
                                    offset2 += (text.Length + 1) * 2;
                                    tmp++;
                            }
                            // Example with strings "A" and "B" and first character at 40: offset2
                            // starts at 42 and becomes 46, then 50. Going back 2 gives 48, just
                            // past the second terminator at 46..47.
                            offset2 -= 2;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_STRINGS_UCS2_FONT:
                            // Same as several UCS-2 strings; the font id is ignored and no text is
                            // stored.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_STRINGS_UCS2_FONT_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_STRINGS_UCS2_FONT_BLOCK ucss2Font = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_STRINGS_UCS2_FONT_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            for (int i = 0; i < ucss2Font.StringCount; i++)
                            {
                                if (!HasBytes(offset2 - 2, 2))
                                {
                                    break;
                                }
                                text = CommonMethod.UnicodeGetString(mUniBinary, offset2 - 2);
                                offset2 += (text.Length + 1) * 2;
                                tmp++;
                            }
                            offset2 -= 2;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_DUPLICATE:
                            // A duplicate takes a string number but no text is stored, so
                            // GetString for that number returns an empty string.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_DUPLICATE_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_DUPLICATE_BLOCK dub = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_DUPLICATE_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            tmp++;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_SKIP2:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_SKIP2_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_SKIP2_BLOCK skip2 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_SKIP2_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            // Skips numbers without strings. Example: with tmp at 5 and a skip
                            // count of 3, the next string is number 8.
                            tmp += skip2.SkipCount;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_SKIP1:
                            // Same as SKIP2 with a smaller count field; only the fixed part is
                            // consumed.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_SKIP1_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_SKIP1_BLOCK skip1 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_SKIP1_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            tmp += skip1.SkipCount;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_EXT1:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_EXT1_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_EXT1_BLOCK ext1 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_EXT1_BLOCK>(mUniBinary, offset2);
                            // The stored length covers the whole block, fixed part included.
                            // Requiring at least fixedLen makes offset2 move forward; a length of
                            // 0 would read the same block again forever.
                            if (ext1.Length < fixedLen)
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            // Extension blocks are jumped over whole and do not change the string
                            // number.
                            offset2 += ext1.Length;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_EXT2:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_EXT2_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_EXT2_BLOCK ext2 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_EXT2_BLOCK>(mUniBinary, offset2);
                            // Same rule as EXT1; only the width of the length field differs.
                            if (ext2.Length < fixedLen)
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            offset2 += ext2.Length;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_EXT4:
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_EXT4_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_EXT4_BLOCK ext4 = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_EXT4_BLOCK>(mUniBinary, offset2);
                            // Compared after the cast to int, so a length that becomes negative
                            // fails the check and ends the walk.
                            if ((int)ext4.Length < fixedLen)
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            offset2 += (int)ext4.Length;
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        case EFI_HII_SIBT_FONT:
                            // A font block takes no string number. Its name is read like UCS-2
                            // text, with the fixed part counting the first character.
                            fixedLen = Marshal.SizeOf(typeof(EFI_HII_SIBT_FONT_BLOCK));
                            if (!HasBytes(offset2, fixedLen))
                            {
                                stringBlock.BlockType = EFI_HII_SIBT_END;
                                break;
                            }
                            EFI_HII_SIBT_FONT_BLOCK font = CommonMethod.ConvertDataToStructure<EFI_HII_SIBT_FONT_BLOCK>(mUniBinary, offset2);
                            offset2 += fixedLen;
                            text = CommonMethod.UnicodeGetString(mUniBinary, offset2 - 2);
                            offset2 += (text.Length * 2);
                            stringBlock.BlockType = BlockTypeAt(offset2);
                            break;

                        default:
                            // An unknown type ends only this package's blocks; the outer loop
                            // still moves on to the next package.
                            stringBlock.BlockType = EFI_HII_SIBT_END;
                            break;
                    }
                }

                // The next package is found by its header length alone, wherever the block walk
                // stopped.
                offset += packageLength;
            }

            // Returns true on every path; both constructors ignore the result.
            return true;
        }

        private bool HasBytes(int position, int count)
        {
            // Written as position <= Length - count so that position + count cannot overflow.
            // Example: with 10 bytes, position 8 and count 2 passes, while count 3 fails.
            return position >= 0 && count >= 0 && position <= mUniBinary.Length - count;
        }

        private byte BlockTypeAt(int position)
        {
            // Reads past the end as END, so each case can fetch the next type without its own
            // bounds check.
            return HasBytes(position, 1) ? mUniBinary[position] : EFI_HII_SIBT_END;
        }

        /// <summary>
        /// Serialize the unicode section.
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBytes()
        {
            // Returns the internal array itself, not a copy, so changes made by a caller reach
            // this parser's data. It is null when no buffer was allocated.
            return mUniBinary;
        }

        /// <summary>
        /// File offset.
        /// </summary>
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public override int Offset
        {
            // Remains 0 when a constructor returned before assigning it.
            get { return mOffset; }
        }

        /// <summary>
        /// Gets a string specified by its Id and language.
        /// </summary>
        /// <param name="stringId"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public string GetString(int stringId, string lang)
        {
            // Only the parameterless constructor leaves the list null.
            if (UniPackageList == null) return string.Empty;

            foreach (var pkg in UniPackageList)
            {
                // Languages are matched with exact, case-sensitive string equality. The first
                // matching package answers even when the number exists only in a later package
                // with the same language.
                if (pkg.Language != lang) continue;
                return pkg.GetString(stringId);
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// String id token prefix (STR_).
        /// </summary>
        public static string STRING_TOKEN_PREFIX = "STR_";

        #region --- Others ---

        /// <summary>
        /// Holds a number with its per-language texts; ToString builds its grouping with a
        /// dictionary instead.
        /// </summary>
        private class StringList
        {
            public int ID { get; internal set; }
            public List<StringLanguage> Items { get; internal set; }

            public StringList(int id)
            {
                ID = id;
                Items = new List<StringLanguage>();
            }
        }

        /// <summary>
        /// Pairs a package's language with one string text; ToString collects these per string
        /// number.
        /// </summary>
        private class StringLanguage
        {
            public string Language { get; internal set; }
            public string StringText { get; internal set; }

            public StringLanguage(string lang, string text)
            {
                Language = lang;
                StringText = text;
            }
        }

        #endregion

        /// <summary>
        /// Groups stored strings by number across all packages, then writes one line per language.
        /// The first line for a number starts with its "#string" token, and later lines are padded
        /// to the same width so the "#language" parts line up.
        /// </summary>
        public override string ToString()
        {
            if (UniPackageList == null) return string.Empty;

            // Keys come out in Dictionary enumeration order, which is not guaranteed to be sorted
            // by number.
            IDictionary<int, List<StringLanguage>> stringList = new Dictionary<int, List<StringLanguage>>();
            foreach (var package in UniPackageList)
            {
                foreach (var block in package.UniBlockList)
                {
                    switch (block.BlockType)
                    {
                        case HiiBlockType.EFI_HII_SIBT_STRING_UCS2:
                            StringLanguage strLang = new StringLanguage(package.Language, (block as EfiUniStringBlock).StringText);
                            // Languages are listed under a number in package order; two packages
                            // with the same language both add a line.
                            if (stringList.ContainsKey((block as EfiUniStringBlock).StringId))
                            {
                                stringList[(block as EfiUniStringBlock).StringId].Add(strLang);
                            }
                            else
                            {
                                var list = new List<StringLanguage>();
                                stringList.Add((block as EfiUniStringBlock).StringId, list);
                                list.Add(strLang);
                            }
                            break;
                    }
                }
            }

            var sb = new System.Text.StringBuilder();
            int offset = 0;
            foreach (var strId in stringList.Keys)
            {
                List<StringLanguage> str = stringList[strId];
                bool head = true;
                foreach (var item in str)
                {
                    if (head)
                    {
                        // X4 pads to at least four upper-case hex digits. Example: number 26 gives
                        // "#string STR_0x001A", 18 characters, and later languages are indented by
                        // 18 spaces.
                        string strId1 = "#string STR_0x" + strId.ToString("X4");
                        offset = strId1.Length;
                        sb.Append(strId1);
                        head = false;
                    }
                    else
                    {
                        sb.Append(new string(' ', offset));
                    }
                    // Language and text are inserted exactly as parsed, with no change to
                    // characters inside the quotes.
                    sb.AppendFormat(" #language {0} \"{1}\"", item.Language, item.StringText);
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }
}
