// Stand-in for the hex-box library's FindOptions, which no package serves. It has only the members
// the program sets.
namespace Be.Windows.Forms
{
    /// <summary>
    /// What HexBox.Find looks for: Text (matched with or without case) or the Hex bytes.
    /// </summary>
    public class FindOptions
    {
        public FindType Type { get; set; }

        public string Text { get; set; }

        public byte[] Hex { get; set; }

        public bool MatchCase { get; set; }
    }
}
