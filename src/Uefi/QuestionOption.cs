/*
 * Wraps one option of a one-of question. The option string id, the flags and the value type come
 * from the opcode, while the value bytes start zeroed and the image list starts empty.
 */
using System;
using System.Collections.Generic;

namespace Uefi
{
    public class QuestionOption : EfiIfr
    {
        public enum IfrOption
        {
            /// <summary>
            /// Bit values within Flags; 0x30 would set both.
            /// </summary>
            EFI_IFR_OPTION_DEFAULT = 0x10,     // If nothing it is standard, EFI_ONE_OF_OPTION.Flag
            EFI_IFR_OPTION_DEFAULT_MFG = 0x20
        }

        public QuestionOption(EFI_IFR_ONE_OF_OPTION option) : base(option.Header)
        {
            Value = new HiiValue();
            ImageList = new List<FormImage>();

            Option = option.Option;
            Flags = option.Flags;
            Value.Type = (HiiValue.IfrType)option.Type;
        }

        public HiiValue Value { get; internal set; }
        public ushort Option { get; internal set; }

        public byte Flags { get; internal set; }

        public List<FormImage> ImageList { get; internal set; }
    }
}
