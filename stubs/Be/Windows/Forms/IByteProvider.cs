// Stand-in for the hex-box library's byte-provider interface, which no package serves. It has only
// what the program's hex views read and what overwriting a byte needs.
namespace Be.Windows.Forms
{
    /// <summary>
    /// The bytes a HexBox shows and edits.
    /// </summary>
    public interface IByteProvider
    {
        long Length { get; }

        byte ReadByte(long index);

        /// <summary>
        /// Overwrites the byte at index.
        /// </summary>
        void WriteByte(long index, byte value);
    }
}
