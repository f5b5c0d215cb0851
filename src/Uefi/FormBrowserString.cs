/*
 * Wraps string and password questions, both valued as string ids. Each constructor sets
 * StorageWidth at two bytes per character of MaxSize and allocates BufferValue two bytes larger.
 * For example, MaxSize 10 gives a StorageWidth of 20 and a 22-byte buffer.
 */
namespace Uefi
{
    //
    // browser String class
    //
    public class FormBrowserString : FormBrowserQuestion
    {
        public FormBrowserString(EFI_IFR_STRING ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_STRING;

            MinSize = ifr.MinSize;
            MaxSize = ifr.MaxSize;
            Flags = ifr.Flags;

            StorageWidth = (ushort)(MaxSize * 2);
            BufferValue = new byte[StorageWidth + 2];
        }

        public byte MinSize { get; internal set; }
        public byte MaxSize { get; internal set; }
        public byte Flags { get; internal set; }
    }

    //
    // browser Password class
    //
    public class FormBrowserPassword : FormBrowserQuestion
    {
        public FormBrowserPassword(EFI_IFR_PASSWORD ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_STRING;

            MinSize = ifr.MinSize;
            MaxSize = ifr.MaxSize;

            StorageWidth = (ushort)(MaxSize * 2);
            // Here MaxSize is a ushort, so MaxSize * 2 can pass 65535 and wrap in the cast. For
            // example, 40000 gives 80000, which becomes 14464.
            BufferValue = new byte[StorageWidth + 2];
        }

        public ushort MinSize { get; internal set; }
        public ushort MaxSize { get; internal set; }
    }
}
