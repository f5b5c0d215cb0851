// Stand-in for the LZMA SDK's SevenZip.Compression.LZMA.Decoder, which no package serves. It has
// only the members this program calls, and hands the decoding on to SharpCompress's LzmaStream.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Decoder : ISetDecoderProperties
    {
        private byte[] mProperties;

        /// <summary>
        /// The five property bytes of an LZMA stream: lc/lp/pb, then the dictionary size.
        /// </summary>
        public void SetDecoderProperties(byte[] properties)
        {
            if (properties == null || properties.Length < 5)
            {
                throw new ArgumentException("LZMA properties need five bytes");
            }
            mProperties = properties;
        }

        /// <summary>
        /// Decodes inSize bytes of raw LZMA data from inStream, writing outSize bytes to outStream.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (LzmaStream lzma = new LzmaStream(mProperties, inStream, inSize, outSize))
            {
                byte[] buffer = new byte[0x10000];
                long written = 0;
                while (written < outSize)
                {
                    int read = lzma.Read(buffer, 0, (int)Math.Min(buffer.Length, outSize - written));
                    if (read <= 0)
                    {
                        break;
                    }
                    outStream.Write(buffer, 0, read);
                    written += read;
                    if (progress != null)
                    {
                        progress.SetProgress(inStream.Position, written);
                    }
                }
            }
        }
    }
}
