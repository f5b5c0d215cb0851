using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Uefi
{
    /// <summary>
    /// Helpers shared by the parsers and the user interface.
    /// </summary>
    public static class CommonMethod
    {
        #region Structures
        /// <summary>
        /// Reads a structure at offset. Bytes outside the array read as 0xFF (erased flash), so the
        /// loops that probe blindly end on an invalid header instead of throwing.
        /// </summary>
        public static T ConvertDataToStructure<T>(byte[] data, int offset) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] buffer = new byte[size];
            for (int i = 0; i < size; i++)
            {
                long index = (long)offset + i;
                buffer[i] = (data != null && index >= 0 && index < data.Length) ? data[index] : (byte)0xFF;
            }
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static byte[] StructureToByteArray<T>(T structure) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structure, ptr, false);
                Marshal.Copy(ptr, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }
        #endregion

        #region Numbers
        /// <summary>
        /// Rounds value up to a power-of-two alignment.
        /// </summary>
        public static uint AlignValue(uint value, uint alignment)
        {
            return (value + alignment - 1) & ~(alignment - 1);
        }
        #endregion

        #region Strings
        /// <summary>
        /// ASCII characters from offset up to the terminating zero, which is not included.
        /// </summary>
        public static string AsciiGetString(byte[] data, int offset)
        {
            int end = offset;
            while (end < data.Length && data[end] != 0)
            {
                end++;
            }
            return Encoding.ASCII.GetString(data, offset, end - offset);
        }

        /// <summary>
        /// UCS-2 characters from offset up to the terminating zero, which is not included.
        /// </summary>
        public static string UnicodeGetString(byte[] data, int offset)
        {
            int end = offset;
            while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0))
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, offset, end - offset);
        }

        /// <summary>
        /// Hex text such as "0x0E, 0xA7" or "0E A7" to bytes; what is not a hex pair is skipped.
        /// </summary>
        public static byte[] StringToByteArray(string text)
        {
            MemoryStream bytes = new MemoryStream();
            if (text == null)
            {
                return bytes.ToArray();
            }
            foreach (string token in text.Split(new char[] { ' ', ',', '\t', '\r', '\n', ';', '{', '}' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string hex = token.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? token.Substring(2) : token;
                for (int i = 0; i + 1 < hex.Length; i += 2)
                {
                    byte value;
                    if (byte.TryParse(hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                    {
                        bytes.WriteByte(value);
                    }
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Hex digits (spaces allowed) to bytes; null when the text is empty or not whole hex bytes.
        /// </summary>
        public static byte[] ConvertHexToBytes(string hex)
        {
            string digits = (hex ?? "").Replace(" ", "");
            if (digits.Length == 0 || digits.Length % 2 != 0)
            {
                return null;
            }
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(digits.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return null;
                }
            }
            return bytes;
        }

        public static ushort ConvertHexToUInt16(string hex)
        {
            ushort value;
            ushort.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static uint ConvertHexToUInt32(string hex)
        {
            uint value;
            uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            return value;
        }
        #endregion

        #region Decompression
        /// <summary>
        /// Decodes an LZMA-alone stream (5 property bytes, 8-byte size, data) into output, which
        /// the caller sized from the stream header.
        /// </summary>
        public static void DecompressBinaryLZMA(byte[] input, byte[] output)
        {
            byte[] properties = new byte[5];
            Array.Copy(input, 0, properties, 0, 5);
            SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
            decoder.SetDecoderProperties(properties);
            using (MemoryStream inStream = new MemoryStream(input, 13, input.Length - 13))
            using (MemoryStream outStream = new MemoryStream(output))
            {
                decoder.Code(inStream, outStream, input.Length - 13, output.Length, null);
            }
        }
        #endregion
    }
}
