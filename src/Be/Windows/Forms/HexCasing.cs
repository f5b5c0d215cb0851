namespace Be.Windows.Forms {
    /// <summary>
    /// Specifies the character casing.
    /// </summary>
    public enum HexCasing {
        /// <summary>
        /// Character casing is Upper.
        /// </summary>
        Upper,

        /// <summary>
        /// Character casing is Lower.
        /// </summary>
        Lower
    }
}
