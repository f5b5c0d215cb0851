namespace Be.Windows.Forms {
    /// <summary>
    /// Gives values describe in what category you are searching.
    /// </summary>
    public enum FindType {
        /// <summary>
        /// Searches only for text.
        /// </summary>
        Text,

        /// <summary>
        /// Searches only for hex values.
        /// </summary>
        Hex
    }
}
