using System;
using System.Runtime.InteropServices;

namespace Uefi
{
    //
    // Class for an IFR value
    //
    public class HiiValue
    {
        public enum IfrType
        {
            EFI_IFR_TYPE_NUM_SIZE_8 = 0x00,
            EFI_IFR_TYPE_NUM_SIZE_16 = 0x01,
            EFI_IFR_TYPE_NUM_SIZE_32 = 0x02,
            EFI_IFR_TYPE_NUM_SIZE_64 = 0x03,
            EFI_IFR_TYPE_BOOLEAN = 0x04,
            EFI_IFR_TYPE_TIME = 0x05,
            EFI_IFR_TYPE_DATE = 0x06,
            EFI_IFR_TYPE_STRING = 0x07,
            EFI_IFR_TYPE_OTHER = 0x08,
            EFI_IFR_TYPE_UNDEFINED = 0x09,
            EFI_IFR_TYPE_ACTION = 0x0A,
            EFI_IFR_TYPE_BUFFER = 0x0B,
            EFI_IFR_TYPE_REF = 0x0C
        }

        public IfrType Type { get; set; }

        public byte[] Buffer { get; set; }
        public byte[] Value { get; set; }
        /// <summary>
        /// Value is sized for the largest payload, EFI_HII_REF, so any IfrType fits. Buffer stays
        /// null unless a caller sets one.
        /// </summary>
        public HiiValue()
        {
            Buffer = null;
            Value = new byte[Marshal.SizeOf(typeof(EFI_HII_REF))];
        }

        public ulong ToNumber()
        {
            ulong x = 0;
            for (int i = 0; i < Value.Length && i < 8; i++)
            {
                x += (ulong)Value[i] << (8 * i);
            }

            return x;
        }

        /// <summary>
        /// True only when byte 0 is exactly 1. Every other byte is ignored.
        /// </summary>
        public bool Bool { get { return (Value[0] == 1); } set { U64 = (ulong)(value ? 1 : 0); } }
        public ushort String { get { return BitConverter.ToUInt16(Value, 0); } set { U64 = value; } }

        /// <summary>
        /// Every setter goes through U64, so bytes above the written width are cleared.
        /// </summary>
        public byte U8 { get { return Value[0]; } set { U64 = value; } }
        public ushort U16 { get { return BitConverter.ToUInt16(Value, 0); } set { U64 = value; } }
        public uint U32 { get { return BitConverter.ToUInt32(Value, 0); } set { U64 = value; } }
        /// <summary>
        /// Value must be at least 8 bytes long for these reads and for the copy.
        /// </summary>
        public ulong U64 { get { return BitConverter.ToUInt64(Value, 0); }
            // The array is cleared first so that a narrower earlier value leaves no stale high
            // bytes.
            set { var newVal = BitConverter.GetBytes(value);  Array.Clear(Value, 0, Value.Length);  Array.Copy(newVal, Value, newVal.Length); } }
    }

    //
    // form question class
    //
    public class FormBrowserQuestion : FormBrowserStatement
    {
        private EFI_IFR_QUESTION_HEADER mQuestionHdr;

        /// <summary>
        /// HiiValue is created here, and each subclass sets its Type. BufferValue starts null; only
        /// string-like questions allocate it.
        /// </summary>
        public FormBrowserQuestion(EFI_IFR_OP_HEADER opHeader, EFI_IFR_STATEMENT_HEADER statementHdr, EFI_IFR_QUESTION_HEADER questionHdr) : base(opHeader, statementHdr)
        {
            mQuestionHdr = questionHdr;

            HiiValue = new HiiValue();
            BufferValue = null;
        }

        public BrowserStorage Storage { get; set; }

        public HiiValue HiiValue { get; internal set; }

        /// <summary>
        /// Empty by default.
        /// </summary>
        public string VariableName = "";      // Name for EFI Variable storage, could be <unknown>

        public byte[] BufferValue { get; set; }      // Buffer containing value for string, password, or ordered_list.

        public HiiValue.IfrType ValueType { get; set; }  // Valid for question which have HiiValue members: EFI_ONE_OF, EFI_NUMERIC, EFI_CHECK_BOX

        /// <summary>
        /// Return the ID for this question
        /// </summary>
        public ushort QuestionId { get { return mQuestionHdr.QuestionId; } }

        /// <summary>
        /// Return the Storage Id for this question
        /// </summary>
        public ushort VarStoreId { get { return mQuestionHdr.VarStoreId; } }

        /// <summary>
        /// Return the flags for this question
        /// </summary>
        public ushort QuestionFlags { get { return mQuestionHdr.Flags; } }

        /// <summary>
        /// Return the variable name ID for this question
        /// </summary>
        public ushort VarName { get { return mQuestionHdr.VarStoreInfo.VarName; } }

        /// <summary>
        /// Get the variable offset for this question
        /// </summary>
        public ushort VarOffset { get { return mQuestionHdr.VarStoreInfo.VarOffset; } set { mQuestionHdr.VarStoreInfo.VarOffset = value; } }

        public ushort StorageWidth { get; set; }

        public ushort BitStorageWidth { get; set; }

        public ushort BitVarOffset { get; set; }    // If this question refer to a bit field, this field indicate which bit map to this question.

        public bool QuestionReferToBitField { get; set; }
    }
}
