/*
 * Wraps an ordered-list question: its HiiValue is typed as a buffer, and the opcode's container
 * limit and flags byte are kept as given.
 */
namespace Uefi
{
    public class FormBrowserOrderedList : FormBrowserQuestion
    {
        public FormBrowserOrderedList(EFI_IFR_ORDERED_LIST ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_BUFFER;
            MaxContainers = ifr.MaxContainers;
            Flags = ifr.Flags;
        }

        public byte MaxContainers { get; internal set; }
        public byte Flags { get; internal set; }
    }
}
