namespace Uefi
{
    //
    // browser CheckBox class
    //
    public class FormBrowserCheckBox : FormBrowserQuestion
    {
        /// <summary>
        /// Bit flags that can be combined. They are tested against Flags, which is otherwise kept
        /// raw.
        /// </summary>
        public enum IfrCheckBox
        {
            EFI_IFR_CHECKBOX_DEFAULT = 0x01,     // If no other default flags supplied, this is the default setting
            EFI_IFR_CHECKBOX_DEFAULT_MFG = 0x02  // If no other default flags supplied, this is the default if MFG.
        }

        public FormBrowserCheckBox(EFI_IFR_CHECKBOX ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            // Stored as BOOLEAN, so HiiValue.Bool reads only byte 0.
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
            Flags = ifr.Flags;
        }

        public byte Flags { get; internal set; }
    }
}
