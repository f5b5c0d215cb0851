namespace Uefi
{
    /// <summary>
    /// The spare area after the write queue; over unrelated bytes its length may be zero or less,
    /// and it then shows nothing.
    /// </summary>
    public class EfiFaultTolerantSpare : Binary
    {
        public EfiFaultTolerantSpare(byte[] image, int offset, int length)
            : base(image, offset, length)
        {
        }
    }
}
