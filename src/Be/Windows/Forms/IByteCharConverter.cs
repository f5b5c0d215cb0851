namespace Be.Windows.Forms {
    /// <summary>
    /// Transforms bytes to chars and chars to bytes.
    /// </summary>
    public interface IByteCharConverter {
        /// <summary>
        /// Transforms the specified byte to a char.
        /// </summary>
        /// <param name="b">the byte to transform</param>
        /// <returns>the associated char</returns>
        char ToChar(byte b);

        /// <summary>
        /// Transforms the specified char to a byte.
        /// </summary>
        /// <param name="c">the char to transform</param>
        /// <returns>the associated byte</returns>
        byte ToByte(char c);
    }
}
