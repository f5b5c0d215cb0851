/*
 * Parses one UEFI HII form package of IFR opcodes into a browser model: a form set, its forms,
 * statements, questions, storages and condition expressions. It then writes each question's
 * standard default into its storage buffer. Either constructor copies the package bytes and calls
 * ParseOpCodes. That method walks the opcodes by their header lengths, tracks open scopes on a
 * stack, and keeps cursor state (current form, parent statement, current expression, map nesting,
 * bit-field mode) that later opcodes attach to. A small postfix evaluator on a shared value stack
 * resolves formset-level disable-if conditions and default-value expressions. Static helpers
 * classify opcodes and render values and expressions as text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using static Uefi.CommonMethod;

namespace Uefi
{
    /// <summary>
    /// Holds one parsed package and exposes it through IfrList, FormSet and the Binary overrides.
    /// The constructors leave every result in place, so callers only read properties.
    /// BrowserStorageList is the EfiHii's own list object, so parsers built on the same EfiHii
    /// share and reuse BrowserStorage entries whose type, GUID and name match.
    /// </summary>
    public class EfiIfrParser : Binary
    {

        /// <summary>
        /// Opcode numbers carried in the IFR header's OpCode byte. Code here casts members to byte
        /// for switch labels and compares EfiIfr.OpCode against them. A byte with no member falls
        /// to the unknown-opcode branch of ParseOpCodes and is logged as a plain EfiIfr.
        /// </summary>
        public enum OpCode
        {
            EFI_IFR_FORM_OP = 0x01,
            EFI_IFR_SUBTITLE_OP = 0x02,
            EFI_IFR_TEXT_OP = 0x03,
            EFI_IFR_IMAGE_OP = 0x04,
            EFI_IFR_ONE_OF_OP = 0x05,
            EFI_IFR_CHECKBOX_OP = 0x06,
            EFI_IFR_NUMERIC_OP = 0x07,
            EFI_IFR_PASSWORD_OP = 0x08,
            EFI_IFR_ONE_OF_OPTION_OP = 0x09,
            EFI_IFR_SUPPRESS_IF_OP = 0x0A,
            EFI_IFR_LOCKED_OP = 0x0B,
            EFI_IFR_ACTION_OP = 0x0C,
            EFI_IFR_RESET_BUTTON_OP = 0x0D,
            EFI_IFR_FORM_SET_OP = 0x0E,
            EFI_IFR_REF_OP = 0x0F,
            EFI_IFR_NO_SUBMIT_IF_OP = 0x10,
            EFI_IFR_INCONSISTENT_IF_OP = 0x11,
            EFI_IFR_EQ_ID_VAL_OP = 0x12,
            EFI_IFR_EQ_ID_ID_OP = 0x13,
            EFI_IFR_EQ_ID_VAL_LIST_OP = 0x14,
            EFI_IFR_AND_OP = 0x15,
            EFI_IFR_OR_OP = 0x16,
            EFI_IFR_NOT_OP = 0x17,
            EFI_IFR_RULE_OP = 0x18,
            EFI_IFR_GRAY_OUT_IF_OP = 0x19,
            EFI_IFR_DATE_OP = 0x1A,
            EFI_IFR_TIME_OP = 0x1B,
            EFI_IFR_STRING_OP = 0x1C,
            EFI_IFR_REFRESH_OP = 0x1D,
            EFI_IFR_DISABLE_IF_OP = 0x1E,
            EFI_IFR_ANIMATION_OP = 0x1F,
            EFI_IFR_TO_LOWER_OP = 0x20,
            EFI_IFR_TO_UPPER_OP = 0x21,
            EFI_IFR_MAP_OP = 0x22,
            EFI_IFR_ORDERED_LIST_OP = 0x23,
            EFI_IFR_VARSTORE_OP = 0x24,
            EFI_IFR_VARSTORE_NAME_VALUE_OP = 0x25,
            EFI_IFR_VARSTORE_EFI_OP = 0x26,
            EFI_IFR_VARSTORE_DEVICE_OP = 0x27,
            EFI_IFR_VERSION_OP = 0x28,
            EFI_IFR_END_OP = 0x29,
            EFI_IFR_MATCH_OP = 0x2A,
            EFI_IFR_GET_OP = 0x2B,
            EFI_IFR_SET_OP = 0x2C,
            EFI_IFR_READ_OP = 0x2D,
            EFI_IFR_WRITE_OP = 0x2E,
            EFI_IFR_EQUAL_OP = 0x2F,
            EFI_IFR_NOT_EQUAL_OP = 0x30,
            EFI_IFR_GREATER_THAN_OP = 0x31,
            EFI_IFR_GREATER_EQUAL_OP = 0x32,
            EFI_IFR_LESS_THAN_OP = 0x33,
            EFI_IFR_LESS_EQUAL_OP = 0x34,
            EFI_IFR_BITWISE_AND_OP = 0x35,
            EFI_IFR_BITWISE_OR_OP = 0x36,
            EFI_IFR_BITWISE_NOT_OP = 0x37,
            EFI_IFR_SHIFT_LEFT_OP = 0x38,
            EFI_IFR_SHIFT_RIGHT_OP = 0x39,
            EFI_IFR_ADD_OP = 0x3A,
            EFI_IFR_SUBTRACT_OP = 0x3B,
            EFI_IFR_MULTIPLY_OP = 0x3C,
            EFI_IFR_DIVIDE_OP = 0x3D,
            EFI_IFR_MODULO_OP = 0x3E,
            EFI_IFR_RULE_REF_OP = 0x3F,
            EFI_IFR_QUESTION_REF1_OP = 0x40,
            EFI_IFR_QUESTION_REF2_OP = 0x41,
            EFI_IFR_UINT8_OP = 0x42,
            EFI_IFR_UINT16_OP = 0x43,
            EFI_IFR_UINT32_OP = 0x44,
            EFI_IFR_UINT64_OP = 0x45,
            EFI_IFR_TRUE_OP = 0x46,
            EFI_IFR_FALSE_OP = 0x47,
            EFI_IFR_TO_UINT_OP = 0x48,
            EFI_IFR_TO_STRING_OP = 0x49,
            EFI_IFR_TO_BOOLEAN_OP = 0x4A,
            EFI_IFR_MID_OP = 0x4B,
            EFI_IFR_FIND_OP = 0x4C,
            EFI_IFR_TOKEN_OP = 0x4D,
            EFI_IFR_STRING_REF1_OP = 0x4E,
            EFI_IFR_STRING_REF2_OP = 0x4F,
            EFI_IFR_CONDITIONAL_OP = 0x50,
            EFI_IFR_QUESTION_REF3_OP = 0x51,
            EFI_IFR_ZERO_OP = 0x52,
            EFI_IFR_ONE_OP = 0x53,
            EFI_IFR_ONES_OP = 0x54,
            EFI_IFR_UNDEFINED_OP = 0x55,
            EFI_IFR_LENGTH_OP = 0x56,
            EFI_IFR_DUP_OP = 0x57,
            EFI_IFR_THIS_OP = 0x58,
            EFI_IFR_SPAN_OP = 0x59,
            EFI_IFR_VALUE_OP = 0x5A,
            EFI_IFR_DEFAULT_OP = 0x5B,
            EFI_IFR_DEFAULTSTORE_OP = 0x5C,
            EFI_IFR_FORM_MAP_OP = 0x5D,
            EFI_IFR_CATENATE_OP = 0x5E,
            EFI_IFR_GUID_OP = 0x5F,
            EFI_IFR_SECURITY_OP = 0x60,
            EFI_IFR_MODAL_TAG_OP = 0x61,
            EFI_IFR_REFRESH_ID_OP = 0x62,
            EFI_IFR_WARNING_IF_OP = 0x63,
            EFI_IFR_MATCH2_OP = 0x64,
        }

        /// <summary>
        /// Byte constants with the same names and values as the OpCode members, one for one, usable
        /// where a byte rather than an enum is wanted. A value changed in one list and not the
        /// other would make the two disagree.
        /// </summary>
        public const byte EFI_IFR_FORM_OP = 0x01;
        public const byte EFI_IFR_SUBTITLE_OP = 0x02;
        public const byte EFI_IFR_TEXT_OP = 0x03;
        public const byte EFI_IFR_IMAGE_OP = 0x04;
        public const byte EFI_IFR_ONE_OF_OP = 0x05;
        public const byte EFI_IFR_CHECKBOX_OP = 0x06;
        public const byte EFI_IFR_NUMERIC_OP = 0x07;
        public const byte EFI_IFR_PASSWORD_OP = 0x08;
        public const byte EFI_IFR_ONE_OF_OPTION_OP = 0x09;
        public const byte EFI_IFR_SUPPRESS_IF_OP = 0x0A;
        public const byte EFI_IFR_LOCKED_OP = 0x0B;
        public const byte EFI_IFR_ACTION_OP = 0x0C;
        public const byte EFI_IFR_RESET_BUTTON_OP = 0x0D;
        public const byte EFI_IFR_FORM_SET_OP = 0x0E;
        public const byte EFI_IFR_REF_OP = 0x0F;
        public const byte EFI_IFR_NO_SUBMIT_IF_OP = 0x10;
        public const byte EFI_IFR_INCONSISTENT_IF_OP = 0x11;
        public const byte EFI_IFR_EQ_ID_VAL_OP = 0x12;
        public const byte EFI_IFR_EQ_ID_ID_OP = 0x13;
        public const byte EFI_IFR_EQ_ID_VAL_LIST_OP = 0x14;
        public const byte EFI_IFR_AND_OP = 0x15;
        public const byte EFI_IFR_OR_OP = 0x16;
        public const byte EFI_IFR_NOT_OP = 0x17;
        public const byte EFI_IFR_RULE_OP = 0x18;
        public const byte EFI_IFR_GRAY_OUT_IF_OP = 0x19;
        public const byte EFI_IFR_DATE_OP = 0x1A;
        public const byte EFI_IFR_TIME_OP = 0x1B;
        public const byte EFI_IFR_STRING_OP = 0x1C;
        public const byte EFI_IFR_REFRESH_OP = 0x1D;
        public const byte EFI_IFR_DISABLE_IF_OP = 0x1E;
        public const byte EFI_IFR_ANIMATION_OP = 0x1F;
        public const byte EFI_IFR_TO_LOWER_OP = 0x20;
        public const byte EFI_IFR_TO_UPPER_OP = 0x21;
        public const byte EFI_IFR_MAP_OP = 0x22;
        public const byte EFI_IFR_ORDERED_LIST_OP = 0x23;
        public const byte EFI_IFR_VARSTORE_OP = 0x24;
        public const byte EFI_IFR_VARSTORE_NAME_VALUE_OP = 0x25;
        public const byte EFI_IFR_VARSTORE_EFI_OP = 0x26;
        public const byte EFI_IFR_VARSTORE_DEVICE_OP = 0x27;
        public const byte EFI_IFR_VERSION_OP = 0x28;
        public const byte EFI_IFR_END_OP = 0x29;
        public const byte EFI_IFR_MATCH_OP = 0x2A;
        public const byte EFI_IFR_GET_OP = 0x2B;
        public const byte EFI_IFR_SET_OP = 0x2C;
        public const byte EFI_IFR_READ_OP = 0x2D;
        public const byte EFI_IFR_WRITE_OP = 0x2E;
        public const byte EFI_IFR_EQUAL_OP = 0x2F;
        public const byte EFI_IFR_NOT_EQUAL_OP = 0x30;
        public const byte EFI_IFR_GREATER_THAN_OP = 0x31;
        public const byte EFI_IFR_GREATER_EQUAL_OP = 0x32;
        public const byte EFI_IFR_LESS_THAN_OP = 0x33;
        public const byte EFI_IFR_LESS_EQUAL_OP = 0x34;
        public const byte EFI_IFR_BITWISE_AND_OP = 0x35;
        public const byte EFI_IFR_BITWISE_OR_OP = 0x36;
        public const byte EFI_IFR_BITWISE_NOT_OP = 0x37;
        public const byte EFI_IFR_SHIFT_LEFT_OP = 0x38;
        public const byte EFI_IFR_SHIFT_RIGHT_OP = 0x39;
        public const byte EFI_IFR_ADD_OP = 0x3A;
        public const byte EFI_IFR_SUBTRACT_OP = 0x3B;
        public const byte EFI_IFR_MULTIPLY_OP = 0x3C;
        public const byte EFI_IFR_DIVIDE_OP = 0x3D;
        public const byte EFI_IFR_MODULO_OP = 0x3E;
        public const byte EFI_IFR_RULE_REF_OP = 0x3F;
        public const byte EFI_IFR_QUESTION_REF1_OP = 0x40;
        public const byte EFI_IFR_QUESTION_REF2_OP = 0x41;
        public const byte EFI_IFR_UINT8_OP = 0x42;
        public const byte EFI_IFR_UINT16_OP = 0x43;
        public const byte EFI_IFR_UINT32_OP = 0x44;
        public const byte EFI_IFR_UINT64_OP = 0x45;
        public const byte EFI_IFR_TRUE_OP = 0x46;
        public const byte EFI_IFR_FALSE_OP = 0x47;
        public const byte EFI_IFR_TO_UINT_OP = 0x48;
        public const byte EFI_IFR_TO_STRING_OP = 0x49;
        public const byte EFI_IFR_TO_BOOLEAN_OP = 0x4A;
        public const byte EFI_IFR_MID_OP = 0x4B;
        public const byte EFI_IFR_FIND_OP = 0x4C;
        public const byte EFI_IFR_TOKEN_OP = 0x4D;
        public const byte EFI_IFR_STRING_REF1_OP = 0x4E;
        public const byte EFI_IFR_STRING_REF2_OP = 0x4F;
        public const byte EFI_IFR_CONDITIONAL_OP = 0x50;
        public const byte EFI_IFR_QUESTION_REF3_OP = 0x51;
        public const byte EFI_IFR_ZERO_OP = 0x52;
        public const byte EFI_IFR_ONE_OP = 0x53;
        public const byte EFI_IFR_ONES_OP = 0x54;
        public const byte EFI_IFR_UNDEFINED_OP = 0x55;
        public const byte EFI_IFR_LENGTH_OP = 0x56;
        public const byte EFI_IFR_DUP_OP = 0x57;
        public const byte EFI_IFR_THIS_OP = 0x58;
        public const byte EFI_IFR_SPAN_OP = 0x59;
        public const byte EFI_IFR_VALUE_OP = 0x5A;
        public const byte EFI_IFR_DEFAULT_OP = 0x5B;
        public const byte EFI_IFR_DEFAULTSTORE_OP = 0x5C;
        public const byte EFI_IFR_FORM_MAP_OP = 0x5D;
        public const byte EFI_IFR_CATENATE_OP = 0x5E;
        public const byte EFI_IFR_GUID_OP = 0x5F;
        public const byte EFI_IFR_SECURITY_OP = 0x60;
        public const byte EFI_IFR_MODAL_TAG_OP = 0x61;
        public const byte EFI_IFR_REFRESH_ID_OP = 0x62;
        public const byte EFI_IFR_WARNING_IF_OP = 0x63;
        public const byte EFI_IFR_MATCH2_OP = 0x64;

        /// <summary>
        /// Flag masks for numeric-style question Flags. The top two bits (0xC0) pick the display
        /// form, whose three values are 0x00, 0x40 and 0x80. The low six bits (0x3F) hold a size.
        /// For example, Flags 0x45 masks to display 0x40 and size bits 0x05. The bit-field branches
        /// of ParseOpCodes use the literal 0x3F, which equals this size mask.
        /// </summary>
        public const byte EDKII_IFR_DISPLAY_BIT = 0xC0;
        public const byte EDKII_IFR_DISPLAY_INT_DEC_BIT = 0x00;
        public const byte EDKII_IFR_DISPLAY_UINT_DEC_BIT = 0x40;
        public const byte EDKII_IFR_DISPLAY_UINT_HEX_BIT = 0x80;
        public const byte EDKII_IFR_NUMERIC_SIZE_BIT = 0x3F;

        /// <summary>
        /// FormType given to a form built from a FORM_MAP opcode when one of its methods carries
        /// the standard form GUID; otherwise that form keeps FormType 0.
        /// </summary>
        public const UInt16 STANDARD_MAP_FORM_TYPE = 1;

        /// <summary>
        /// Section the package came from; stays null when the byte-array constructor is used.
        /// </summary>
        private EfiSection mIfrSection;
        /// <summary>
        /// Private copy of the whole HII package, header included, so every offset used while
        /// parsing counts from the package start. ToBytes hands out this same array.
        /// </summary>
        private byte[] mVfrBinary;
        /// <summary>
        /// Where the package starts in its source: a position in the section bytes for the section
        /// constructor, or the caller's offset for the byte-array constructor. Offset reports it.
        /// </summary>
        private int mOffset;
        private EfiHii mHii;
        /// <summary>
        /// Package header read from the source; its Length sizes mVfrBinary and bounds the opcode
        /// walk.
        /// </summary>
        private EFI_HII_PACKAGE_HEADER mHiiPkgHeader;
        /// <summary>
        /// Flat log of every object created while parsing, in stream order, including END markers
        /// and unknown opcodes. The default pass at the end of ParseOpCodes walks it, and IfrList
        /// exposes it.
        /// </summary>
        private List<EfiIfr> mIfrList;
        /// <summary>
        /// Value stack for EvaluateExpression. It lives on the instance rather than per call, so
        /// any values an expression leaves beneath its result stay there for the next evaluation.
        /// </summary>
        private Stack<HiiValue> mExpressionEvaluationStack;
        /// <summary>
        /// Created by the FORM_SET opcode and null until then. Opcodes that add forms, storages,
        /// default stores or formset-level statements dereference it, so those opcodes need a
        /// FORM_SET ahead of them in the stream.
        /// </summary>
        public FormBrowserFormSet FormSet { get; internal set; }
        /// <summary>
        /// Same list object as the EfiHii's BrowserStorageList. CreateStorage appends new storages
        /// here, which makes them visible to every parser built on that EfiHii.
        /// </summary>
        public List<BrowserStorage> BrowserStorageList { get; internal set; }

        /// <summary>
        /// Builds a parser over an IFR package that sits inside a section. hii must be non-null,
        /// since its storage list is read first. With a null section nothing is parsed: mVfrBinary
        /// and FormSet stay null, the header keeps its default value and IfrList is empty.
        /// </summary>
        public EfiIfrParser(EfiHii hii, EfiSection ifrSection, int offset)
        {
            mHii = hii;
            mIfrList = new List<EfiIfr>();
            mExpressionEvaluationStack = new Stack<HiiValue>();
            // Shares the EfiHii's list rather than copying it, so storages found or created here
            // are pooled across parsers.
            BrowserStorageList = hii.BrowserStorageList;

            if (ifrSection != null)
            {
                byte[] ifrData = ifrSection.ToBytes();

                mIfrSection = ifrSection;
                // Package start = section header size + the caller's offset into the section +
                // four more bytes. The header read at that position gives the package length.
                mOffset = ifrSection.HeaderSize + offset + 4;
                mHiiPkgHeader = ConvertDataToStructure<EFI_HII_PACKAGE_HEADER>(ifrData, mOffset);
                // The header's Length covers the whole package including the header itself, so the
                // copy spans both header and opcodes. A Length running past the end of the section
                // bytes makes Array.Copy throw ArgumentException.
                mVfrBinary = new byte[mHiiPkgHeader.Length];

                Array.Copy(ifrData, mOffset, mVfrBinary, 0, mVfrBinary.Length);

                // Parsing runs inside the constructor and its bool result is not kept. A false
                // return (GET/SET with an unsupported type or an empty variable name) therefore
                // shows only as a partly filled model.
                ParseOpCodes();
            }
        }

        /// <summary>
        /// Builds a parser over a package that starts at offset in a raw byte array. The package
        /// header's Length decides how many bytes are copied from that offset.
        /// </summary>
        public EfiIfrParser(EfiHii hii, byte[] binary, int offset, int length)
        {
            mHii = hii;
            mIfrList = new List<EfiIfr>();
            mExpressionEvaluationStack = new Stack<HiiValue>();
            BrowserStorageList = hii.BrowserStorageList;

            if (binary != null)
            {
                mHiiPkgHeader = ConvertDataToStructure<EFI_HII_PACKAGE_HEADER>(binary, offset);
                mVfrBinary = new byte[mHiiPkgHeader.Length];
                mIfrSection = null;
                mOffset = offset;

                Array.Copy(binary, offset, mVfrBinary, 0, mVfrBinary.Length);

                ParseOpCodes();
            }
        }

        // Parsing Form Code
        //
        public bool ParseOpCodes()
        {
            // Walks the opcodes of mVfrBinary one header at a time. scopes holds the opcode of
            // every open scope: it is pushed when an opcode sets its Scope bit and popped by the
            // matching END, so END handling and the image, refresh-id and locked cases can tell
            // what encloses them. Expression opcodes join curExpression; other opcodes build
            // forms, statements, storages and condition holders. A final pass writes each
            // question's standard default into its storage. Returns false only for a GET/SET with
            // an unsupported value type or an empty variable name, and in that case the default
            // pass does not run.
            Stack<byte> scopes = new Stack<byte>();

            int i;
            int opCodeLength;
            byte opCode;
            byte opCodeScope;
            EFI_IFR_OP_HEADER opCodeHeader;

            EFI_IFR_FORM_SET formSetEntry = new EFI_IFR_FORM_SET();
            // curForm is the form whose scope is open, or null at formset level. Statements,
            // questions and form-level expressions attach to it when it is set.
            FormBrowserForm curForm = null;
            // Last statement or question built. EFI_IFR_THIS takes its QuestionId, and the
            // statement step after each opcode links it to parentStatement.
            FormBrowserStatement curStatement = null;
            // Innermost open statement that had its Scope bit set. Defaults, options, condition
            // holders, images, refresh ids and locks found inside it attach to it.
            FormBrowserStatement parentStatement = null;
            // curDefault receives a following VALUE expression while exprDefault is set. curOption
            // receives images while its own scope is open.
            QuestionDefault curDefault = null;
            QuestionOption curOption = null;
            FormExpression curExpression = null;
            // List that auto-created expressions go into while inside a MAP; each MAP switches it
            // to its own MapExpressionList. It is null outside any MAP.
            List<FormExpression> curExpressionList = null;
            // Saves the expression that contained each open MAP. It is restored at that MAP's END
            // so later opcodes rejoin the outer expression.
            Stack<FormExpression> curExpressionListStack = new Stack<FormExpression>();
            int opCodeBufferLength;
            byte[] opCodeBuffer;

            // Depth of open MAP scopes. While it is above zero, an expression opcode arriving with
            // no current expression starts a new map entry.
            int mapScopeCount = 0;
            // Nesting count of DISABLE_IF opcodes seen while expDisableQuestion is true.
            int disableLevel = 0;

            byte oldOpCode = 0;
            byte parentOpCode = 0;

            // suppressScope marks an expression that consists of one unscoped opcode. For a
            // condition holder it is set on the holder and closes curExpression right after the
            // next expression opcode joins it. For a map entry it closes the entry in the same
            // iteration.
            bool suppressScope = false;
            bool formSuppressScope = false;
            // exprOneOfOption marks an open ONE_OF or ORDERED_LIST scope, and exprDefault marks an
            // open DEFAULT scope. The END of that scope clears them.
            bool exprOneOfOption = false;
            // expDisableForm is set by any DISABLE_IF. expDisableQuestion holds the evaluated
            // result of a formset-level DISABLE_IF condition. The END of a DISABLE_IF scope clears
            // both.
            bool expDisableForm = false;
            bool expDisableQuestion = false;
            bool exprDefault = false;

            // ifrBitStorage turns on after a GUID opcode carrying the bit-varstore GUID and turns
            // off at the next END. While it is on, ONE_OF, NUMERIC and CHECKBOX questions use bit
            // offsets. bitWidth is scratch space for their byte-width arithmetic.
            bool ifrBitStorage = false;
            ushort bitWidth = 0;

            // The first opcode follows the package header, whose marshalled size is the start
            // index. i is always the package-relative offset of the opcode being read.
            i = Marshal.SizeOf(mHiiPkgHeader);
            while (i < mHiiPkgHeader.Length)
            {
                opCodeHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i);
                opCodeLength = opCodeHeader.Length;
                opCode = opCodeHeader.OpCode;
                opCodeScope = opCodeHeader.Scope;

                // A zero Length would leave i unchanged forever. The walk stops here instead, and
                // the default pass runs on whatever was parsed so far.
                if (opCodeLength == 0)
                    break;

                // Scoped opcodes are pushed before their case runs; the matching END pops them
                // again.
                if (opCodeScope != 0)
                    scopes.Push(opCode);


                //
                // DisableIf - Suppress scope
                //
                // Flag: whether in suppress context
                // Check whether exit suppress scope
                if (expDisableQuestion)
                {
                    // Runs only while a formset-level DISABLE_IF evaluated to true. Nested
                    // DISABLE_IF opcodes raise disableLevel. An END closing a DISABLE_IF scope
                    // either lowers the level or, at level zero, clears both disable flags.
                    if (opCode == (byte)OpCode.EFI_IFR_DISABLE_IF_OP)
                        disableLevel++;
                    else if (opCode == (byte)OpCode.EFI_IFR_END_OP)
                    {
                        // Peek, not Pop: the END case below does the real pop, so the top of
                        // scopes here is still the scope this END closes. An END with nothing open
                        // makes Peek throw InvalidOperationException.
                        oldOpCode = scopes.Peek();
                        if (oldOpCode == (byte)OpCode.EFI_IFR_DISABLE_IF_OP)
                        {
                            if (disableLevel == 0)
                            {
                                expDisableForm = false;
                                expDisableQuestion = false;
                            }
                            else
                                disableLevel--;
                        }
                    }
                }

                //
                // Check for expression OpCodes.
                //
                if (IsExpressionOpCode(opCode))
                {
                    // Builds one ExpressionOpCode object per expression opcode, logs it in
                    // mIfrList, and then decides which FormExpression it belongs to.
                    // Constant-valued kinds get their HiiValue filled here so EvaluateExpression
                    // can push it directly.
                    ExpressionOpCode exOpCode = null;
                    EFI_IFR_EQ_ID_VAL idVal;
                    IfrEqIdVal eqIdVal;
                    EFI_IFR_EQ_ID_ID idId;
                    IfrEqIdId eqIdId;
                    EFI_IFR_EQ_ID_VAL_LIST idValList;
                    IfrEqIdValList eqIdValList;
                    EFI_IFR_STRING_REF1 strRef;
                    IfrStringRef1 stringRef;
                    EFI_IFR_THIS ifrThis;
                    IfrThis thisRef;
                    EFI_IFR_SECURITY security;
                    IfrSecurity secure;
                    EFI_IFR_MATCH2 match2;
                    IfrMatch2 matchId;
                    IfrGetSet getSet;
                    EFI_IFR_QUESTION_REF1 qRef;
                    IfrQuestionRef1 questionRef;
                    IfrQuestionRef3 questionRef3;

                    switch (opCode)
                    {
                        case (byte)OpCode.EFI_IFR_EQ_ID_VAL_OP:
                            idVal = ConvertDataToStructure<EFI_IFR_EQ_ID_VAL>(mVfrBinary, i);
                            eqIdVal = new IfrEqIdVal(idVal);
                            exOpCode = eqIdVal;
                            mIfrList.Add(eqIdVal);

                            // The constant is kept as a 16-bit HiiValue. EvaluateExpression
                            // compares the question's current value against it through
                            // CompareHiiValue.
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16;
                            exOpCode.HiiValue.U16 = eqIdVal.Value;
                            break;

                        case (byte)OpCode.EFI_IFR_EQ_ID_ID_OP:
                            idId = ConvertDataToStructure<EFI_IFR_EQ_ID_ID>(mVfrBinary, i);
                            eqIdId = new IfrEqIdId(idId);
                            exOpCode = eqIdId;
                            mIfrList.Add(eqIdId);
                            break;

                        case (byte)OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                            idValList = ConvertDataToStructure<EFI_IFR_EQ_ID_VAL_LIST>(mVfrBinary, i);
                            eqIdValList = new IfrEqIdValList(idValList);
                            // The value list follows the fixed structure as ListLength
                            // little-endian 16-bit words; for example, bytes 0x34, 0x12 give
                            // 0x1234. Each word is rebuilt from its two bytes explicitly, so the
                            // host's byte order does not matter here.
                            for (int j = 0; j < eqIdValList.ListLength; j++)
                            {
                                opCodeBuffer = new byte[sizeof(ushort)];
                                Array.Copy(mVfrBinary, i + Marshal.SizeOf(idValList) + j * sizeof(ushort), opCodeBuffer, 0, 2);
                                eqIdValList.ValueList.Add((ushort)((opCodeBuffer[1] << 8) | opCodeBuffer[0]));
                            }
                            exOpCode = eqIdValList;
                            mIfrList.Add(eqIdValList);
                            break;

                        case (byte)OpCode.EFI_IFR_STRING_REF1_OP:
                            strRef = ConvertDataToStructure<EFI_IFR_STRING_REF1>(mVfrBinary, i);
                            stringRef = new IfrStringRef1(strRef);
                            exOpCode = stringRef;
                            mIfrList.Add(stringRef);
                            break;

                        case (byte)OpCode.EFI_IFR_THIS_OP:
                            ifrThis = ConvertDataToStructure<EFI_IFR_THIS>(mVfrBinary, i);
                            thisRef = new IfrThis(ifrThis);
                            // Needs curStatement to be a question that was already parsed. A THIS
                            // before any statement leaves the cast null, and reading QuestionId
                            // then throws NullReferenceException.
                            thisRef.QuestionId = ((FormBrowserQuestion)curStatement).QuestionId;
                            exOpCode = thisRef;
                            mIfrList.Add(thisRef);
                            break;

                        case (byte)OpCode.EFI_IFR_SECURITY_OP:
                            security = ConvertDataToStructure<EFI_IFR_SECURITY>(mVfrBinary, i);
                            secure = new IfrSecurity(security);
                            exOpCode = secure;
                            mIfrList.Add(secure);
                            break;

                        case (byte)OpCode.EFI_IFR_MATCH2_OP:
                            match2 = ConvertDataToStructure<EFI_IFR_MATCH2>(mVfrBinary, i);
                            matchId = new IfrMatch2(match2);
                            exOpCode = matchId;
                            mIfrList.Add(matchId);
                            break;

                        case (byte)OpCode.EFI_IFR_GET_OP:
                        case (byte)OpCode.EFI_IFR_SET_OP:
                            if (opCode == (byte)OpCode.EFI_IFR_GET_OP)
                            {
                                EFI_IFR_GET ifrGet = ConvertDataToStructure<EFI_IFR_GET>(mVfrBinary, i);
                                getSet = new IfrGet(ifrGet);
                            }
                            else
                            {
                                EFI_IFR_SET ifrSet = ConvertDataToStructure<EFI_IFR_SET>(mVfrBinary, i);
                                getSet = new IfrSet(ifrSet);
                            }

                            // VarStoreId 0 means no storage; otherwise the first FormSet storage
                            // with that id is linked. The varstore opcode must already have been
                            // parsed, because StorageList only grows as the stream is read.
                            if (getSet.VarStoreId != 0)
                            {
                                foreach (FormSetStorage varStore in FormSet.StorageList)
                                {
                                    if (varStore.VarStoreId == getSet.VarStoreId)
                                    {
                                        getSet.VarStorage = varStore;
                                        break;
                                    }
                                }
                            }

                            exOpCode = getSet;
                            mIfrList.Add(getSet);

                            // ValueWidth is the byte count EvaluateExpression copies out of the
                            // storage for GET. It is 1 for 8-bit and boolean, 2 for 16-bit and
                            // string ids, and 4 or 8 for wider numbers. Dates, times and refs use
                            // the marshalled size of the EFI_IFR_DATE, EFI_IFR_TIME or EFI_IFR_REF
                            // structure.
                            switch (getSet.VarStoreType)
                            {
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                                case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                                    getSet.ValueWidth = 1;
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                                case HiiValue.IfrType.EFI_IFR_TYPE_STRING:
                                    getSet.ValueWidth = 2;
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                                    getSet.ValueWidth = 4;
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                                    getSet.ValueWidth = 8;
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_DATE:
                                    getSet.ValueWidth = (byte)Marshal.SizeOf(typeof(EFI_IFR_DATE));
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_TIME:
                                    getSet.ValueWidth = (byte)Marshal.SizeOf(typeof(EFI_IFR_TIME));
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_REF:
                                    getSet.ValueWidth = (byte)Marshal.SizeOf(typeof(EFI_IFR_REF));
                                    break;
                                default:
                                    // Any other VarStoreType stops the whole parse with false.
                                    // IfrList and FormSet stay partly built and the default pass
                                    // is skipped.
                                    return false;
                            }

                            // Get the variable name for name/value and EFI variable storages
                            //
                            if (getSet.VarStorage != null && (getSet.VarStorage.BrowserStorage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE || getSet.VarStorage.BrowserStorage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE))
                            {
                                // Name/value and EFI-variable storages address values by name, so
                                // the VarName string id must resolve through Hii. An empty result
                                // fails the parse.
                                getSet.ValueName = GetUniString(getSet.VarName, "");
                                if (getSet.ValueName == String.Empty)
                                    return false;
                            }
                            break;

                        case (byte)OpCode.EFI_IFR_QUESTION_REF1_OP:
                            qRef = ConvertDataToStructure<EFI_IFR_QUESTION_REF1>(mVfrBinary, i);
                            questionRef = new IfrQuestionRef1(qRef);
                            exOpCode = questionRef;
                            mIfrList.Add(questionRef);
                            break;

                        case (byte)OpCode.EFI_IFR_QUESTION_REF3_OP:
                            // Three layouts share this opcode and differ only in length. An exact
                            // match with the _3 or _2 size picks that layout; any other length
                            // falls back to the base structure.
                            if (opCodeLength == Marshal.SizeOf(typeof(EFI_IFR_QUESTION_REF3_3)))
                            {
                                EFI_IFR_QUESTION_REF3_3 ifrRef3_3 = ConvertDataToStructure<EFI_IFR_QUESTION_REF3_3>(mVfrBinary, i);
                                questionRef3 = new IfrQuestionRef3(ifrRef3_3);
                            }
                            else if (opCodeLength == Marshal.SizeOf(typeof(EFI_IFR_QUESTION_REF3_2)))
                            {
                                EFI_IFR_QUESTION_REF3_2 ifrRef3_2 = ConvertDataToStructure<EFI_IFR_QUESTION_REF3_2>(mVfrBinary, i);
                                questionRef3 = new IfrQuestionRef3(ifrRef3_2);
                            }
                            else
                            {
                                EFI_IFR_QUESTION_REF3 ifrRef3 = ConvertDataToStructure<EFI_IFR_QUESTION_REF3>(mVfrBinary, i);
                                questionRef3 = new IfrQuestionRef3(ifrRef3);
                            }
                            exOpCode = questionRef3;
                            mIfrList.Add(questionRef3);
                            break;

                        case (byte)OpCode.EFI_IFR_TRUE_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U8 = 1;
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_FALSE_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U8 = 0;
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_ONE_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U8 = 1;
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_ZERO_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U8 = 0;
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_ONES_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            // ONES means all 64 bits set, typed as a 64-bit number.
                            exOpCode.HiiValue.U64 = UInt64.MaxValue;
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_UINT8_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            // The immediate operand sits right after the opcode header. UINT8
                            // reads one byte, and the wider kinds read 2, 4 or 8 bytes from the
                            // same place.
                            exOpCode.HiiValue.U8 = mVfrBinary[i + Marshal.SizeOf(opCodeHeader)];
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_UINT16_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            // BitConverter reads in the host's byte order, which matches the
                            // little-endian IFR data on little-endian hosts.
                            exOpCode.HiiValue.U16 = BitConverter.ToUInt16(mVfrBinary, i + Marshal.SizeOf(opCodeHeader));
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_UINT32_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U32 = BitConverter.ToUInt32(mVfrBinary, i + Marshal.SizeOf(opCodeHeader));
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_UINT64_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.U64 = BitConverter.ToUInt64(mVfrBinary, i + Marshal.SizeOf(opCodeHeader));
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;
                            mIfrList.Add(exOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_UNDEFINED_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            mIfrList.Add(exOpCode);
                            break;

                        // VERSION only gets a 16-bit type here. Its value is whatever the
                        // ExpressionOpCode constructor left, and EvaluateExpression pushes that as
                        // a constant.
                        case (byte)OpCode.EFI_IFR_VERSION_OP:
                            exOpCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode.HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16;
                            mIfrList.Add(exOpCode);
                            break;

                        // Operators and every other expression kind carry no decoded operand.
                        // EvaluateExpression and ExpressionToString act on their opcode alone.
                        default:
                            ExpressionOpCode operatorCode = new ExpressionOpCode(opCodeHeader);
                            exOpCode = operatorCode;
                            mIfrList.Add(operatorCode);
                            break;
                    }

                    // Allocate a new Expression
                    if (curExpression == null && mapScopeCount > 0)
                    {
                        curExpression = new FormExpression(opCodeHeader);
                        curExpressionList.Add(curExpression);
                        if (opCodeScope == 0)
                            suppressScope = true;
                    }

                    // Expression opcodes outside any holder or map are only logged in mIfrList.
                    if (curExpression != null && exOpCode != null)
                        curExpression.OpCodeListHead.Add(exOpCode);                    // Log OpCode to post Id/Type/Value pair list

                    // A MAP first joins the outer expression as one of its opcodes. It then
                    // redirects later opcodes into its own MapExpressionList until its END
                    // restores the saved outer expression and lowers mapScopeCount.
                    if (opCode == (byte)OpCode.EFI_IFR_MAP_OP)
                    {
                        //
                        // Map Expression
                        //
                        curExpressionList = exOpCode.MapExpressionList;
                        curExpressionListStack.Push(curExpression);
                        curExpression = null;
                        mapScopeCount++;
                    }
                    else if (suppressScope)
                    {
                        // Closes a single-opcode expression. At formset level inside a DISABLE_IF,
                        // the condition is evaluated now so that expDisableQuestion holds its
                        // boolean result.
                        suppressScope = false;
                        if (expDisableForm && curForm == null)
                        {
                            EvaluateExpression(FormSet, curForm, curExpression);
                            expDisableQuestion = curExpression.Result.Bool;
                        }
                        curExpression = null;
                    }
                }
                else  // Not expression OpCode
                {
                    switch (opCode)
                    {
                        case (byte)OpCode.EFI_IFR_FORM_SET_OP:
                            // A later FORM_SET replaces FormSet outright. The forms and storages
                            // gathered under the earlier one are then no longer reachable through
                            // this property.
                            formSetEntry = ConvertDataToStructure<EFI_IFR_FORM_SET>(mVfrBinary, i);
                            FormSet = new FormBrowserFormSet(formSetEntry);
                            // Class GUIDs are present only when the opcode reaches past the Flags
                            // field. Their count is Flags & 0x3 (0 to 3), and they follow the
                            // fixed structure 16 bytes apart. For example, Flags 0x02 reads two
                            // GUIDs: one at the end of the structure and one 16 bytes later.
                            if (opCodeLength > Marshal.OffsetOf(typeof(EFI_IFR_FORM_SET), "Flags").ToInt32())
                            {
                                FormSet.ClassGuid = new Guid[formSetEntry.Flags & 0x3];
                                for (int idx = 0; idx < FormSet.ClassGuid.Length; idx++)
                                    FormSet.ClassGuid[idx] = ConvertDataToStructure<Guid>(mVfrBinary, i + Marshal.SizeOf(formSetEntry) + Marshal.SizeOf(FormSet.ClassGuid[idx]) * idx);
                            }
                            mIfrList.Add(FormSet);
                            break;

                        case (byte)OpCode.EFI_IFR_FORM_OP:
                            // A scoped FORM stays current until its END. An unscoped one stays
                            // current until a later FORM or FORM_MAP replaces it.
                            curForm = new FormBrowserForm(ConvertDataToStructure<EFI_IFR_FORM>(mVfrBinary, i));
                            if (opCodeScope != 0)
                            {
                                //
                                // We are in form scope, start a new suppress context
                                //
                                formSuppressScope = true;
                            }
                            FormSet.FormList.Add(curForm);
                            mIfrList.Add(curForm);
                            break;

                        case (byte)OpCode.EFI_IFR_FORM_MAP_OP:
                            // FORM_MAP has no EFI_IFR_FORM of its own, so one is synthesized.
                            // FormId is the 16-bit word after the opcode header, and FormTitle
                            // comes from a method. The FormBrowserFormMap with its methods goes
                            // into mIfrList, while the synthesized form goes into FormList and
                            // becomes curForm.
                            EFI_IFR_FORM_MAP ifrFormMap = ConvertDataToStructure<EFI_IFR_FORM_MAP>(mVfrBinary, i);
                            EFI_IFR_FORM_MAP_METHOD ifrFormMapMethod;
                            int curOffset = 0;

                            // There must be room for the fixed map structure plus at least one
                            // method; otherwise no form is created. A scoped FORM_MAP is still on
                            // scopes in that case, and its END will clear curForm.
                            if (opCodeLength < Marshal.SizeOf(typeof(EFI_IFR_FORM_MAP)) + Marshal.SizeOf(typeof(EFI_IFR_FORM_MAP_METHOD)))
                            {
                                // the op code has no any method included
                                break;
                            }

                            FormBrowserFormMap curFormMap = new FormBrowserFormMap(ifrFormMap);
                            EFI_IFR_FORM form = new EFI_IFR_FORM();

                            form.Header = opCodeHeader;
                            form.FormId = ConvertDataToStructure<UInt16>(mVfrBinary, i + Marshal.SizeOf(opCodeHeader));
                            form.FormTitle = 0;
                            UInt16 formType = 0;

                            // there maybe many methods in this form.
                            curOffset = Marshal.SizeOf(typeof(EFI_IFR_FORM_MAP));
                            // Methods follow the fixed structure back to back. The scan keeps each
                            // method in MethodList and stops at the first one with the
                            // standard-form GUID, taking its title and FormType 1. Methods after
                            // that one are not added.
                            do
                            {
                                ifrFormMapMethod = ConvertDataToStructure<EFI_IFR_FORM_MAP_METHOD>(mVfrBinary, i + curOffset);

                                curFormMap.MethodList.Add(ifrFormMapMethod);

                                if (ifrFormMapMethod.MethodIdentifier == FormBrowserFormMap.EfiHiiStandardFormGuid)
                                {
                                    form.FormTitle = ifrFormMapMethod.MethodTitle;
                                    formType = STANDARD_MAP_FORM_TYPE;
                                    break;
                                }

                                curOffset += Marshal.SizeOf(typeof(EFI_IFR_FORM_MAP_METHOD));
                            } while (curOffset < opCodeLength);

                            curForm = new FormBrowserForm(form);
                            curForm.FormType = formType;

                            // With no standard-form method, or a title of 0 from it, the first
                            // method's title is used instead.
                            if (curForm.FormTitle == 0)
                            {   // Use the first instead.
                                ifrFormMapMethod = ConvertDataToStructure<EFI_IFR_FORM_MAP_METHOD>(mVfrBinary, i + Marshal.SizeOf(typeof(EFI_IFR_FORM_MAP)));
                                curForm.FormTitle = ifrFormMapMethod.MethodTitle;
                            }
                            if (opCodeScope != 0)
                            {
                                //
                                // We are in form scope, start a new suppress context
                                //
                                formSuppressScope = true;
                            }
                            FormSet.FormList.Add(curForm);
                            mIfrList.Add(curFormMap);
                            break;

                        case (byte)OpCode.EFI_IFR_VARSTORE_OP:
                        case (byte)OpCode.EFI_IFR_VARSTORE_NAME_VALUE_OP:
                        case (byte)OpCode.EFI_IFR_VARSTORE_EFI_OP:
                            // CreateStorage returns a FormSetStorage already linked to a pooled
                            // BrowserStorage. Adding it to StorageList lets later questions and
                            // GET/SET opcodes find it by VarStoreId.
                            FormSetStorage varStore = CreateStorage(mVfrBinary, i, opCode, FormSet);
                            FormSet.StorageList.Add(varStore);
                            mIfrList.Add(varStore);
                            break;

                        case (byte)OpCode.EFI_IFR_DEFAULTSTORE_OP:
                            // DefaultStoreList is kept sorted by ascending DefaultId. The new
                            // store goes before the first entry with a larger id. With ids [0, 1],
                            // a new 1 matches nothing and is appended, giving [0, 1, 1]; a new 0
                            // against [1] is inserted in front.
                            EFI_IFR_DEFAULTSTORE ifrDefaultStore = ConvertDataToStructure<EFI_IFR_DEFAULTSTORE>(mVfrBinary, i);
                            FormSetDefaultStore defaultStore = new FormSetDefaultStore(ifrDefaultStore);
                            foreach (FormSetDefaultStore entry in FormSet.DefaultStoreList)
                            {
                                if (defaultStore.DefaultId < entry.DefaultId)
                                {
                                    // The loop must exit right after Insert, because enumerating a
                                    // list that changed during the foreach throws
                                    // InvalidOperationException.
                                    FormSet.DefaultStoreList.Insert(FormSet.DefaultStoreList.IndexOf(entry), defaultStore);
                                    break;
                                }
                            }
                            // If the loop did not insert the store, no larger id exists, so it
                            // goes at the end. This also covers an empty list.
                            if (FormSet.DefaultStoreList.IndexOf(defaultStore) == -1)
                                FormSet.DefaultStoreList.Add(defaultStore);
                            mIfrList.Add(defaultStore);
                            break;

                        // Display-only statements join the open form, or the form set when no form
                        // is open, and get no storage.
                        case (byte)OpCode.EFI_IFR_SUBTITLE_OP:
                            EFI_IFR_SUBTITLE subTitle = ConvertDataToStructure<EFI_IFR_SUBTITLE>(mVfrBinary, i);
                            curStatement = new FormBrowserSubtitle(subTitle);
                            InitializeStatement(curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_TEXT_OP:
                            EFI_IFR_TEXT text = ConvertDataToStructure<EFI_IFR_TEXT>(mVfrBinary, i);
                            curStatement = new FormBrowserText(text);
                            InitializeStatement(curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_RESET_BUTTON_OP:
                            EFI_IFR_RESET_BUTTON resetButton = ConvertDataToStructure<EFI_IFR_RESET_BUTTON>(mVfrBinary, i);
                            curStatement = new FormBrowserResetButton(resetButton);
                            InitializeStatement(curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        // ACTION and the question kinds below go through InitializeQuestion, which
                        // also links their storage and variable name.
                        case (byte)OpCode.EFI_IFR_ACTION_OP:
                            EFI_IFR_ACTION action = ConvertDataToStructure<EFI_IFR_ACTION>(mVfrBinary, i);
                            curStatement = new FormBrowserAction(action);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_REF_OP:
                            // REF layouts grow by appending fields, so the longest layout that
                            // fits the opcode length is chosen. Using >= lets a longer opcode
                            // still map to the largest known layout.
                            if (opCodeLength >= Marshal.SizeOf(typeof(EFI_IFR_REF4)))
                            {
                                // new structure
                                EFI_IFR_REF4 ref4Header = ConvertDataToStructure<EFI_IFR_REF4>(mVfrBinary, i);
                                curStatement = new FormBrowserRef(ref4Header);
                            }
                            else if (opCodeLength >= Marshal.SizeOf(typeof(EFI_IFR_REF3)))
                            {
                                // new structure
                                EFI_IFR_REF3 ref3Header = ConvertDataToStructure<EFI_IFR_REF3>(mVfrBinary, i);
                                curStatement = new FormBrowserRef(ref3Header);
                            }
                            else if (opCodeLength >= Marshal.SizeOf(typeof(EFI_IFR_REF2)))
                            {
                                // new structure
                                EFI_IFR_REF2 ref2Header = ConvertDataToStructure<EFI_IFR_REF2>(mVfrBinary, i);
                                curStatement = new FormBrowserRef(ref2Header);
                            }
                            else
                            {
                                // old structure
                                EFI_IFR_REF refHeader = ConvertDataToStructure<EFI_IFR_REF>(mVfrBinary, i);
                                curStatement = new FormBrowserRef(refHeader);
                            }
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_ONE_OF_OP:
                            // The 8-bit layout is read first only to get Flags, which sit before
                            // the size-dependent fields. The real layout is then chosen from them.
                            EFI_IFR_ONE_OF_U8 oneOfEntry = ConvertDataToStructure<EFI_IFR_ONE_OF_U8>(mVfrBinary, i);

                            // ifrBitStorage is on only inside a bit-varstore GUID scope, until the
                            // next END.
                            if (ifrBitStorage)
                            {
                                // Bit-field questions always carry UINT32 minimum, maximum and step.
                                curStatement = new FormBrowserOneOf(ConvertDataToStructure<EFI_IFR_ONE_OF_U32>(mVfrBinary, i));
                                ((FormBrowserQuestion)curStatement).QuestionReferToBitField = true;
                                ((FormBrowserQuestion)curStatement).BitStorageWidth = (ushort)(oneOfEntry.Flags & 0x3F);
                                ((FormBrowserQuestion)curStatement).BitVarOffset = ((FormBrowserQuestion)curStatement).VarOffset;
                                ((FormBrowserQuestion)curStatement).VarOffset = (ushort)(((FormBrowserQuestion)curStatement).BitVarOffset / 8);
                                // VarOffset arrives as a bit offset: BitVarOffset keeps it,
                                // VarOffset becomes its byte, and StorageWidth is the number of
                                // bytes the bits touch. Bit offset 13 with width 6 gives byte 1
                                // and 13 % 8 + 6 = 11 bits, so 2 bytes. Bit offset 8 with width 8
                                // gives byte 1, 8 bits and 1 byte.
                                bitWidth = (ushort)((((FormBrowserQuestion)curStatement).BitVarOffset % 8) + ((FormBrowserQuestion)curStatement).BitStorageWidth);
                                ((FormBrowserQuestion)curStatement).StorageWidth = (ushort)((bitWidth % 8 == 0) ? bitWidth / 8 : (bitWidth / 8) + 1);
                            }
                            else
                            {
                                switch ((FormBrowserNumeric.IfrNumericType)(oneOfEntry.Flags & 0x03))
                                {
                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_1:
                                        curStatement = new FormBrowserOneOf(oneOfEntry);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_2:
                                        EFI_IFR_ONE_OF_U16 oneof16 = ConvertDataToStructure<EFI_IFR_ONE_OF_U16>(mVfrBinary, i);
                                        curStatement = new FormBrowserOneOf(oneof16);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_4:
                                        EFI_IFR_ONE_OF_U32 oneof32 = ConvertDataToStructure<EFI_IFR_ONE_OF_U32>(mVfrBinary, i);
                                        curStatement = new FormBrowserOneOf(oneof32);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_8:
                                        EFI_IFR_ONE_OF_U64 oneof64 = ConvertDataToStructure<EFI_IFR_ONE_OF_U64>(mVfrBinary, i);
                                        curStatement = new FormBrowserOneOf(oneof64);
                                        break;

                                    default:
                                        curStatement = null;
                                        break;
                                }
                            }

                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            // A scoped ONE_OF holds its options; exprOneOfOption records this
                            // until the scope's END.
                            if (opCodeScope != 0)
                                exprOneOfOption = true;
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_NUMERIC_OP:
                            // Same layout choice as ONE_OF. The 8-bit read supplies Flags, whose
                            // low two bits select the numeric width; in bit-field mode the low six
                            // bits give the field width in bits.
                            EFI_IFR_NUMERIC_U8 numericEntry = ConvertDataToStructure<EFI_IFR_NUMERIC_U8>(mVfrBinary, i);
                            if (ifrBitStorage)
                            {
                                // Bit-field questions always carry UINT32 minimum, maximum and step.
                                curStatement = new FormBrowserNumeric(ConvertDataToStructure<EFI_IFR_NUMERIC_U32>(mVfrBinary, i));
                                ((FormBrowserQuestion)curStatement).QuestionReferToBitField = true;
                                ((FormBrowserQuestion)curStatement).BitStorageWidth = (ushort)(numericEntry.Flags & 0x3F);
                                ((FormBrowserQuestion)curStatement).BitVarOffset = ((FormBrowserQuestion)curStatement).VarOffset;
                                ((FormBrowserQuestion)curStatement).VarOffset = (ushort)(((FormBrowserQuestion)curStatement).BitVarOffset / 8);
                                bitWidth = (ushort)((((FormBrowserQuestion)curStatement).BitVarOffset % 8) + ((FormBrowserQuestion)curStatement).BitStorageWidth);
                                ((FormBrowserQuestion)curStatement).StorageWidth = (ushort)((bitWidth % 8 == 0) ? bitWidth / 8 : (bitWidth / 8) + 1);
                            }
                            else
                            {
                                switch ((FormBrowserNumeric.IfrNumericType)(numericEntry.Flags & 0x03))
                                {
                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_1:
                                        curStatement = new FormBrowserNumeric(numericEntry);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_2:
                                        EFI_IFR_NUMERIC_U16 num16 = ConvertDataToStructure<EFI_IFR_NUMERIC_U16>(mVfrBinary, i);
                                        curStatement = new FormBrowserNumeric(num16);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_4:
                                        EFI_IFR_NUMERIC_U32 num32 = ConvertDataToStructure<EFI_IFR_NUMERIC_U32>(mVfrBinary, i);
                                        curStatement = new FormBrowserNumeric(num32);
                                        break;

                                    case FormBrowserNumeric.IfrNumericType.EFI_IFR_NUMERIC_SIZE_8:
                                        EFI_IFR_NUMERIC_U64 num64 = ConvertDataToStructure<EFI_IFR_NUMERIC_U64>(mVfrBinary, i);
                                        curStatement = new FormBrowserNumeric(num64);
                                        break;

                                    default:
                                        curStatement = null;
                                        break;
                                }
                            }

                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        // The storage size and element type are settled later, when the first
                        // ONE_OF_OPTION inside this list sizes its buffer.
                        case (byte)OpCode.EFI_IFR_ORDERED_LIST_OP:
                            EFI_IFR_ORDERED_LIST orderedListEntry = ConvertDataToStructure<EFI_IFR_ORDERED_LIST>(mVfrBinary, i);
                            curStatement = new FormBrowserOrderedList(orderedListEntry);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            if (opCodeScope != 0)
                                exprOneOfOption = true;
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_CHECKBOX_OP:
                            EFI_IFR_CHECKBOX cbEntry = ConvertDataToStructure<EFI_IFR_CHECKBOX>(mVfrBinary, i);
                            curStatement = new FormBrowserCheckBox(cbEntry);
                            // A bit-field checkbox is one bit wide. Bit offset 3 gives byte 0 and
                            // 3 + 1 = 4 bits, so 1 byte; bit offset 15 gives byte 1 and 7 + 1 = 8
                            // bits, still 1 byte.
                            if (ifrBitStorage)
                            {
                                ((FormBrowserQuestion)curStatement).QuestionReferToBitField = true;
                                ((FormBrowserQuestion)curStatement).BitStorageWidth = 1;
                                ((FormBrowserQuestion)curStatement).BitVarOffset = ((FormBrowserQuestion)curStatement).VarOffset;
                                ((FormBrowserQuestion)curStatement).VarOffset = (ushort)(((FormBrowserQuestion)curStatement).BitVarOffset / 8);
                                bitWidth = (ushort)((((FormBrowserQuestion)curStatement).BitVarOffset % 8) + ((FormBrowserQuestion)curStatement).BitStorageWidth);
                                ((FormBrowserQuestion)curStatement).StorageWidth = (ushort)((bitWidth % 8 == 0) ? bitWidth / 8 : (bitWidth / 8) + 1);
                            }
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_STRING_OP:
                            EFI_IFR_STRING stringEntry = ConvertDataToStructure<EFI_IFR_STRING>(mVfrBinary, i);
                            curStatement = new FormBrowserString(stringEntry);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_PASSWORD_OP:
                            EFI_IFR_PASSWORD pwEntry = ConvertDataToStructure<EFI_IFR_PASSWORD>(mVfrBinary, i);
                            curStatement = new FormBrowserPassword(pwEntry);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_DATE_OP:
                            EFI_IFR_DATE dateEntry = ConvertDataToStructure<EFI_IFR_DATE>(mVfrBinary, i);
                            curStatement = new FormBrowserDate(dateEntry);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_TIME_OP:
                            EFI_IFR_TIME timeEntry = ConvertDataToStructure<EFI_IFR_TIME>(mVfrBinary, i);
                            curStatement = new FormBrowserTime(timeEntry);
                            InitializeQuestion((FormBrowserQuestion)curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        // The default's value follows the fixed structure and fills the rest of
                        // the opcode. A buffer default gets its own array of exactly those bytes;
                        // any other type has them copied into the existing Value array, which must
                        // be at least that long. The default attaches to parentStatement, so
                        // DEFAULT must sit inside a scoped statement.
                        case (byte)OpCode.EFI_IFR_DEFAULT_OP:
                            EFI_IFR_DEFAULT ifrDefaultEntry = ConvertDataToStructure<EFI_IFR_DEFAULT>(mVfrBinary, i);
                            curDefault = new QuestionDefault(ifrDefaultEntry);
                            opCodeBufferLength = opCodeLength - Marshal.SizeOf(ifrDefaultEntry);

                            if(curDefault.Value.Type == HiiValue.IfrType.EFI_IFR_TYPE_BUFFER)
                            {
                                opCodeBuffer = new byte[opCodeBufferLength];
                                Array.Copy(mVfrBinary, i + Marshal.SizeOf(ifrDefaultEntry), opCodeBuffer, 0, opCodeBufferLength);
                                curDefault.Value.Buffer = opCodeBuffer;
                            }
                            else
                            {
                                Array.Copy(mVfrBinary, i + Marshal.SizeOf(ifrDefaultEntry), curDefault.Value.Value, 0, opCodeBufferLength);
                            }

                            parentStatement.DefaultList.Add(curDefault);

                            // A scoped DEFAULT contains a VALUE expression. exprDefault routes
                            // that VALUE to curDefault instead of to the question.
                            if (opCodeScope != 0)
                                exprDefault = true;
                            mIfrList.Add(curDefault);
                            break;

                        case (byte)OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                            EFI_IFR_ONE_OF_OPTION ifrOptionEntry = ConvertDataToStructure<EFI_IFR_ONE_OF_OPTION>(mVfrBinary, i);

                            // Inside an ORDERED_LIST, an option flagged 0x10 or 0x20 also acts as
                            // a default. It becomes a buffer-typed QuestionDefault with DefaultId
                            // 0 for 0x10 and 1 otherwise, holding the option's trailing bytes. The
                            // same array becomes the option's value.
                            if (parentStatement.OpCode == OpCode.EFI_IFR_ORDERED_LIST_OP && (ifrOptionEntry.Flags & 0x30) != 0)
                            {
                                // Manufacturing, Default
                                EFI_IFR_DEFAULT ifrDefault = new EFI_IFR_DEFAULT();
                                ifrDefault.Type = (byte)HiiValue.IfrType.EFI_IFR_TYPE_BUFFER;
                                if ((ifrOptionEntry.Flags & 0x10) != 0)
                                {
                                    // Default
                                    ifrDefault.DefaultId = 0;
                                }
                                else
                                {
                                    // Manufacturing
                                    ifrDefault.DefaultId = 1;
                                }

                                curDefault = new QuestionDefault(ifrDefault);
                                // The value bytes are whatever follows the fixed option structure,
                                // up to the opcode length.
                                opCodeBufferLength = opCodeLength - Marshal.SizeOf(ifrOptionEntry);
                                opCodeBuffer = new byte[opCodeBufferLength];
                                Array.Copy(mVfrBinary, i + Marshal.SizeOf(ifrOptionEntry), opCodeBuffer, 0, opCodeBufferLength);
                                curDefault.Value.Buffer = opCodeBuffer;
                                parentStatement.DefaultList.Add(curDefault);
                                curOption = new QuestionOption(ifrOptionEntry);
                                curOption.Value.Value = opCodeBuffer;
                                mIfrList.Add(curOption);
                            }
                            else
                            {
                                // Oneof
                                curOption = new QuestionOption(ifrOptionEntry);
                                // A plain option has its value bytes copied into its existing
                                // Value array and joins the parent's OptionList.
                                // GetQuestionDefault later looks there for the 0x10 and 0x20
                                // flags.
                                opCodeBufferLength = opCodeLength - Marshal.SizeOf(ifrOptionEntry);
                                Array.Copy(mVfrBinary, i + Marshal.SizeOf(ifrOptionEntry), curOption.Value.Value, 0, opCodeBufferLength);
                                parentStatement.OptionList.Add(curOption);
                                mIfrList.Add(curOption);

                                // The first option of an ORDERED_LIST sizes its storage:
                                // StorageWidth = MaxContainers × element size. For example,
                                // MaxContainers 4 with 16-bit options gives 8 bytes. Types other
                                // than the four numbers keep size 1. When the question's HiiValue
                                // is a buffer, it shares this same array, so writes through either
                                // one are seen by both.
                                if (parentStatement.OpCode == OpCode.EFI_IFR_ORDERED_LIST_OP && ((FormBrowserQuestion)parentStatement).BufferValue == null)
                                {
                                    // Adjust OrderedList store buffer
                                    UInt16 typeSize = 1;
                                    switch (curOption.Value.Type)
                                    {
                                        case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                                            typeSize = 1;
                                            break;
                                        case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                                            typeSize = 2;
                                            break;
                                        case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                                            typeSize = 4;
                                            break;
                                        case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                                            typeSize = 8;
                                            break;
                                    }
                                    ((FormBrowserQuestion)parentStatement).StorageWidth = (ushort)(((FormBrowserOrderedList)parentStatement).MaxContainers * typeSize);
                                    ((FormBrowserQuestion)parentStatement).BufferValue = new byte[((FormBrowserQuestion)parentStatement).StorageWidth];
                                    ((FormBrowserQuestion)parentStatement).ValueType = curOption.Value.Type;
                                    if (((FormBrowserQuestion)parentStatement).HiiValue.Type == HiiValue.IfrType.EFI_IFR_TYPE_BUFFER)
                                    {
                                        ((FormBrowserQuestion)parentStatement).HiiValue.Buffer = ((FormBrowserQuestion)parentStatement).BufferValue;
                                    }
                                }
                            }
                            break;

                        case (byte)OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                        case (byte)OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                            //
                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //

                            EFI_IFR_OP_HEADER tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);
                            // The new condition becomes curExpression, so the expression opcodes
                            // that follow join it. It is filed on parentStatement, which must be
                            // an open scoped statement.
                            if (opCode == (byte)OpCode.EFI_IFR_NO_SUBMIT_IF_OP)
                            {
                                EFI_IFR_NO_SUBMIT_IF NoSubmitIfEntry = ConvertDataToStructure<EFI_IFR_NO_SUBMIT_IF>(mVfrBinary, i);
                                curExpression = new FormExpressionNoSubmitIf(NoSubmitIfEntry);
                                parentStatement.NoSubmitList.Add((FormExpressionNoSubmitIf)curExpression);
                            }
                            else
                            {
                                EFI_IFR_INCONSISTENT_IF inconsistentIfEntry = ConvertDataToStructure<EFI_IFR_INCONSISTENT_IF>(mVfrBinary, i);
                                curExpression = new FormExpressionInconsistentIf(inconsistentIfEntry);
                                parentStatement.InconsistentList.Add((FormExpressionInconsistentIf)curExpression);
                            }
                            // An unscoped first expression opcode is the whole condition, so
                            // suppressScope makes the expression path close curExpression right
                            // after it.
                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_WARNING_IF_OP:
                            EFI_IFR_WARNING_IF warningIfEntry = ConvertDataToStructure<EFI_IFR_WARNING_IF>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // Kept on parentStatement's WarningList; the expression opcodes that
                            // follow fill it.
                            curExpression = new FormExpressionWarningIf(warningIfEntry);
                            parentStatement.WarningList.Add((FormExpressionWarningIf)curExpression);

                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_SUPPRESS_IF_OP:
                            EFI_IFR_SUPPRESS_IF suppressIfEntry = ConvertDataToStructure<EFI_IFR_SUPPRESS_IF>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // A SUPPRESS_IF outside any form is kept on the form set's list;
                            // inside a form it goes on that form's list.
                            curExpression = new FormExpressionSuppressIf(suppressIfEntry);
                            if (curForm == null)
                                FormSet.ExpressionList.Add(curExpression);
                            else
                                curForm.ExpressionList.Add(curExpression);

                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                            EFI_IFR_GRAY_OUT_IF grayoutIfEntry = ConvertDataToStructure<EFI_IFR_GRAY_OUT_IF>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            curExpression = new FormExpressionGrayOutIf(grayoutIfEntry);
                            // GRAY_OUT_IF always goes to curForm, so it needs an open form.
                            curForm.ExpressionList.Add(curExpression);
                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_DISABLE_IF_OP:
                            EFI_IFR_DISABLE_IF disableIfEntry = ConvertDataToStructure<EFI_IFR_DISABLE_IF>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // Any DISABLE_IF starts disable context, and expDisableQuestion
                            // restarts as false. The condition is evaluated during parsing only at
                            // formset level; inside a form it is stored but not evaluated.
                            curExpression = new FormExpressionDisableIf(disableIfEntry);
                            if (curForm != null)
                                curForm.ExpressionList.Add(curExpression);

                            expDisableQuestion = false;
                            expDisableForm = true;

                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_VALUE_OP:
                            EFI_IFR_VALUE valueEntry = ConvertDataToStructure<EFI_IFR_VALUE>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // VALUE joins the form's list when a form is open. It is also bound to
                            // a target: the open DEFAULT when exprDefault is set, otherwise
                            // parentStatement. GetQuestionDefault evaluates a default's VALUE
                            // expression.
                            curExpression = new FormExpressionValue(valueEntry);
                            if (curForm != null)
                                curForm.ExpressionList.Add(curExpression);

                            if (exprDefault)
                                curDefault.ValueExpression = (FormExpressionValue)curExpression;
                            else
                                parentStatement.ValueExpression = (FormExpressionValue)curExpression;

                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_RULE_OP:
                            EFI_IFR_RULE rule = ConvertDataToStructure<EFI_IFR_RULE>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // RULE joins the form's expression list only when a form is open.
                            curExpression = new FormExpressionRule(rule);
                            if (curForm != null)
                                curForm.ExpressionList.Add(curExpression);
                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_READ_OP:
                            EFI_IFR_READ read = ConvertDataToStructure<EFI_IFR_READ>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            // READ and WRITE attach to parentStatement. IsExpressionOpCode
                            // excludes them, which is why they arrive here as holders instead of
                            // as operators.
                            curExpression = new FormExpressionRead(read);
                            parentStatement.ReadExpression = curExpression;
                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_WRITE_OP:
                            EFI_IFR_WRITE write = ConvertDataToStructure<EFI_IFR_WRITE>(mVfrBinary, i);

                            // Peek next OpCode to see whether we are in expression scope
                            // Only two scenarios here:
                            //   1. scope bit set, no expression (start a new expression)
                            //   2. scope bit not set, inside an expression (the last EFI_IFR_END_OP marks end of expression, not end of scope)
                            //
                            tempHeader = ConvertDataToStructure<EFI_IFR_OP_HEADER>(mVfrBinary, i + opCodeLength);

                            curExpression = new FormExpressionWrite(write);
                            parentStatement.WriteExpression = curExpression;
                            if (tempHeader.Scope == 0)
                                suppressScope = true;

                            mIfrList.Add(curExpression);
                            break;

                        case (byte)OpCode.EFI_IFR_IMAGE_OP:
                            // Keep rescue the upper opcode before entering image opcode
                            parentOpCode = scopes.Pop();
                            scopes.Push(parentOpCode);

                            EFI_IFR_IMAGE image = ConvertDataToStructure<EFI_IFR_IMAGE>(mVfrBinary, i);
                            List<FormImage> imageList;

                            // An image belongs to the form set, the open form (FORM or FORM_MAP),
                            // the open option, or, for any other enclosing scope, the innermost
                            // scoped statement.
                            switch (parentOpCode)
                            {
                                case (byte)OpCode.EFI_IFR_FORM_SET_OP:
                                    imageList = FormSet.ImageList;
                                    break;
                                case (byte)OpCode.EFI_IFR_FORM_OP:
                                case (byte)OpCode.EFI_IFR_FORM_MAP_OP:
                                    imageList = curForm.ImageList;
                                    break;
                                case (byte)OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                                    imageList = curOption.ImageList;
                                    break;
                                default:
                                    imageList = parentStatement.ImageList;
                                    break;
                            }

                            FormImage curImage = new FormImage(image);
                            imageList.Add(curImage);
                            mIfrList.Add(curImage);
                            break;

                        case (byte)OpCode.EFI_IFR_REFRESH_OP:
                            EFI_IFR_REFRESH refresh = ConvertDataToStructure<EFI_IFR_REFRESH>(mVfrBinary, i);
                            // REFRESH is only logged in mIfrList.
                            IfrRefresh refreshOpCode = new IfrRefresh(refresh);
                            mIfrList.Add(refreshOpCode);
                            break;

                        case (byte)OpCode.EFI_IFR_REFRESH_ID_OP:
                            // Keep rescue the upper opcode before entering refresh_id opcode
                            parentOpCode = scopes.Pop();
                            scopes.Push(parentOpCode);

                            EFI_IFR_REFRESH_ID refreshId = ConvertDataToStructure<EFI_IFR_REFRESH_ID>(mVfrBinary, i);
                            IfrRefreshId refreshIdOpCode = new IfrRefreshId(refreshId);
                            mIfrList.Add(refreshIdOpCode);

                            switch (parentOpCode)
                            {
                                case (byte)OpCode.EFI_IFR_FORM_OP:
                                case (byte)OpCode.EFI_IFR_FORM_MAP_OP:
                                    curForm.RefreshGuid = refreshIdOpCode.RefreshEventGroupId;
                                    break;

                                default:
                                    parentStatement.RefreshGuid = refreshIdOpCode.RefreshEventGroupId;
                                    break;
                            }
                            break;

                        case (byte)OpCode.EFI_IFR_MODAL_TAG_OP:
                            // Needs an open form, which it marks as modal.
                            curForm.ModalForm = true;
                            break;

                        case (byte)OpCode.EFI_IFR_LOCKED_OP:
                            // Keep rescue the upper opcode before entering lock opcode
                            parentOpCode = scopes.Pop();
                            scopes.Push(parentOpCode);

                            switch (parentOpCode)
                            {
                                case (byte)OpCode.EFI_IFR_FORM_OP:
                                case (byte)OpCode.EFI_IFR_FORM_MAP_OP:
                                    curForm.Locked = true;
                                    break;
                                default:
                                    parentStatement.Locked = true;
                                    break;
                            }
                            break;

                        case (byte)OpCode.EFI_IFR_GUID_OP:
                            // GUID opcodes become statements. Known extension opcodes under the
                            // Tiano and Framework GUIDs get typed classes; everything else becomes
                            // a generic FormBrowserGuid. All of them join the current form or form
                            // set and take part in the parent-statement chain like other
                            // statements.
                            EFI_IFR_GUID_HEADER headerBinary = ConvertDataToStructure<EFI_IFR_GUID_HEADER>(mVfrBinary, i);
                            if (headerBinary.Guid == FormBrowserGuid.EfiIfrTianoGuid)
                            {
                                switch (headerBinary.ExtendOpCode)
                                {
                                    case (byte)EfiIfrGuid.EFI_IFR_EXTEND_OP_LABEL:
                                        EFI_IFR_GUID_LABEL binaryLabel = ConvertDataToStructure<EFI_IFR_GUID_LABEL>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidLabel(binaryLabel);
                                        break;
                                    case (byte)EfiIfrGuid.EFI_IFR_EXTEND_OP_BANNER:
                                        EFI_IFR_GUID_BANNER binaryBanner = ConvertDataToStructure<EFI_IFR_GUID_BANNER>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidBanner(binaryBanner);
                                        break;
                                    case (byte)EfiIfrGuid.EFI_IFR_EXTEND_OP_TIMEOUT:
                                        EFI_IFR_GUID_TIMEOUT binaryTimeout = ConvertDataToStructure<EFI_IFR_GUID_TIMEOUT>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidTimeout(binaryTimeout);
                                        break;
                                    case (byte)EfiIfrGuid.EFI_IFR_EXTEND_OP_CLASS:
                                        EFI_IFR_GUID_CLASS binaryClass = ConvertDataToStructure<EFI_IFR_GUID_CLASS>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidClass(binaryClass);
                                        break;
                                    case (byte)EfiIfrGuid.EFI_IFR_EXTEND_OP_SUBCLASS:
                                        EFI_IFR_GUID_SUBCLASS binarySubClass = ConvertDataToStructure<EFI_IFR_GUID_SUBCLASS>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidSubClass(binarySubClass);
                                        break;
                                    default:
                                        curStatement = new FormBrowserGuid(headerBinary);
                                        break;
                                }
                            }
                            else if (headerBinary.Guid == FormBrowserGuid.EfiIfrFrameworkGuid)
                            {
                                switch (headerBinary.ExtendOpCode)
                                {
                                    case (byte)EfiIfrFrameworkGuid.EFI_IFR_EXTEND_OP_OPTIONKEY:
                                        EFI_IFR_GUID_OPTIONKEY binaryOptionkey = ConvertDataToStructure<EFI_IFR_GUID_OPTIONKEY>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidOptionKey(binaryOptionkey);
                                        break;
                                    case (byte)EfiIfrFrameworkGuid.EFI_IFR_EXTEND_OP_VAREQNAME:
                                        EFI_IFR_GUID_VAREQNAME binaryVarEqName = ConvertDataToStructure<EFI_IFR_GUID_VAREQNAME>(mVfrBinary, i);
                                        curStatement = new FormBrowserGuidVarEqName(binaryVarEqName);
                                        break;
                                    default:
                                        curStatement = new FormBrowserGuid(headerBinary);
                                        break;
                                }
                            }
                            else
                            {
                                curStatement = new FormBrowserGuid(headerBinary);
                            }

                            // For edk2 vfr file, varstore is mapping to bit field structure.
                            // In create varstore_efi, it will check the size of storage.
                            // When set the guid field to EDKII_IFR_BIT_VARSTORE_GUID, it mean varstore is bit field.
                            if (headerBinary.Guid == FormBrowserGuid.EdkiiIfrBitVarstoreGuid)
                            {
                                // Clearing the local scope flag keeps this GUID from becoming
                                // parentStatement below, so the questions inside it link to the
                                // statement that really encloses them. The GUID was already pushed
                                // on scopes, so its END still pops it. Bit-field mode lasts only
                                // until the next END, whichever scope that END closes.
                                opCodeScope = 0;
                                ifrBitStorage = true;
                            }

                            InitializeStatement(curStatement, FormSet, curForm);
                            mIfrList.Add(curStatement);
                            break;

                        case (byte)OpCode.EFI_IFR_END_OP:
                            // END is logged too, so IfrList mirrors the stream including its scope
                            // closers.
                            EfiIfr ifrEnd = new EfiIfr(opCodeHeader);
                            mIfrList.Add(ifrEnd);

                            ifrBitStorage = false;

                            // Removes the scope this END closes; an END with nothing open throws
                            // InvalidOperationException.
                            parentOpCode = scopes.Pop();
                            // parentStatement steps back to its own parent only when the closing
                            // scope is the same kind of statement, which keeps the chain in step
                            // with scoped statements.
                            if (IsStatementOpCode(parentOpCode))
                            {
                                if (parentStatement != null)
                                {
                                    if ((byte)parentStatement.OpCode == parentOpCode)
                                        parentStatement = parentStatement.ParentStatement;
                                }
                            }

                            switch (parentOpCode)
                            {
                                case (byte)OpCode.EFI_IFR_FORM_SET_OP:
                                    // Records the package-relative offset of the END that closes
                                    // the form set.
                                    FormSet.IfrBinaryLength = i;
                                    break;

                                case (byte)OpCode.EFI_IFR_FORM_OP:
                                case (byte)OpCode.EFI_IFR_FORM_MAP_OP:
                                    // Statements after the form's END, if any, go to the form
                                    // set's list.
                                    curForm = null;
                                    formSuppressScope = false;
                                    break;

                                case (byte)OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                                    curOption = null;
                                    break;

                                case (byte)OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                                case (byte)OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                                case (byte)OpCode.EFI_IFR_WARNING_IF_OP:
                                    break;

                                case (byte)OpCode.EFI_IFR_SUPPRESS_IF_OP:
                                    break;

                                case (byte)OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                                    break;

                                // Closing any DISABLE_IF scope clears both disable flags.
                                case (byte)OpCode.EFI_IFR_DISABLE_IF_OP:
                                    expDisableForm = false;
                                    expDisableQuestion = false;
                                    break;

                                case (byte)OpCode.EFI_IFR_ONE_OF_OP:
                                case (byte)OpCode.EFI_IFR_ORDERED_LIST_OP:
                                    exprOneOfOption = false;
                                    break;

                                case (byte)OpCode.EFI_IFR_DEFAULT_OP:
                                    exprDefault = false;
                                    break;

                                case (byte)OpCode.EFI_IFR_MAP_OP:
                                    // Restores the expression that was open when this MAP began,
                                    // so the following opcodes continue it.
                                    curExpression = curExpressionListStack.Pop();
                                    mapScopeCount--;
                                    break;

                                default:
                                    // When a scoped expression opcode closes, the current
                                    // expression ends. At formset level inside a DISABLE_IF it is
                                    // evaluated first, just as in the single-opcode case.
                                    if (IsExpressionOpCode(parentOpCode))
                                    {
                                        if (expDisableForm && curForm == null)
                                        {
                                            EvaluateExpression(FormSet, curForm, curExpression);
                                            expDisableQuestion = curExpression.Result.Bool;
                                        }
                                        curExpression = null;
                                    }
                                    break;
                            }
                            break;

                        default:
                            EfiIfr unknowOpCode = new EfiIfr(opCodeHeader);
                            mIfrList.Add(unknowOpCode);
                            break;
                    }
                }

                // Every statement gets its parent linked; a scoped statement becomes the parent
                // for what follows until its END.
                if (IsStatementOpCode(opCode))
                {
                    curStatement.ParentStatement = parentStatement;
                    if (opCodeScope != 0)
                    {
                        //
                        // Push current statement onto the stack to setup parent relationship
                        //
                        parentStatement = curStatement;
                    }
                }

                // next Orpcode
                i += opCodeLength;
            }

            // Before Leave Reset Every Control to Default Value
            //
            curForm = null;
            // Default pass. It runs after the whole stream is read, so defaults and options
            // declared after a question are already known. curForm follows FORM entries in log
            // order and is passed to the default lookup.
            foreach (EfiIfr ifrOpCode in mIfrList)
            {
                if (ifrOpCode.OpCode == OpCode.EFI_IFR_FORM_OP)
                {
                    curForm = (FormBrowserForm)ifrOpCode;
                }

                // REF questions are skipped. Every other question gets its standard-class default,
                // which GetQuestionDefault writes into the question's HiiValue.
                if (IsQuestionOpCode((byte)ifrOpCode.OpCode) && !(ifrOpCode.OpCode == OpCode.EFI_IFR_REF_OP))
                {
                    FormBrowserQuestion question = (FormBrowserQuestion)ifrOpCode;
                    BrowserStorage containerStorage = question.Storage;

                    GetQuestionDefault(FormSet, curForm, question, QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_STANDARD);

                    if (containerStorage != null)
                    {
                        HiiValue questionValue = question.HiiValue;
                        int storageSize = 0;

                        // Bytes the value occupies in storage: 1, 2, 4 or 8 for numbers and
                        // booleans, 4 for a date and 3 for a time. Other types count as 0 and are
                        // not copied.
                        switch (questionValue.Type)
                        {
                            case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                            case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                                storageSize = 1;
                                break;
                            case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                                storageSize = 2;
                                break;
                            case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                                storageSize = 4;
                                break;
                            case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                                storageSize = 8;
                                break;
                            case HiiValue.IfrType.EFI_IFR_TYPE_DATE:
                                storageSize = 4;
                                break;
                            case HiiValue.IfrType.EFI_IFR_TYPE_TIME:
                                storageSize = 3;
                                break;
                        }

                        // Grows the storage so the value fits. For example, VarOffset 0x20 with a
                        // 32-bit value needs 0x24 bytes, so a 0x22-byte buffer is resized to 0x24.
                        if (question.VarOffset + storageSize > containerStorage.Buffer.Length)
                        {
                            containerStorage.ResizeData(question.VarOffset + storageSize);
                        }

                        // Copy default vlaue to Storage
                        try
                        {
                            // Writes the value's bytes into storage at VarOffset, so after parsing
                            // the storage holds the defaults.
                            switch (questionValue.Type)
                            {
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                                case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                                    containerStorage.Buffer[question.VarOffset] = questionValue.U8;
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                                    Array.Copy(questionValue.Value, 0, containerStorage.Buffer, question.VarOffset, 2);
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                                    Array.Copy(questionValue.Value, 0, containerStorage.Buffer, question.VarOffset, 4);
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                                    Array.Copy(questionValue.Value, 0, containerStorage.Buffer, question.VarOffset, 8);
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_DATE:
                                    Array.Copy(questionValue.Value, 0, containerStorage.Buffer, question.VarOffset, 4);
                                    break;
                                case HiiValue.IfrType.EFI_IFR_TYPE_TIME:
                                    Array.Copy(questionValue.Value, 0, containerStorage.Buffer, question.VarOffset, 3);
                                    break;
                            }
                        }
                        catch
                        {
                            // A copy that throws is reported on the debug output, and the pass
                            // continues with the next question.
                            Debug.WriteLine("==================================================");
                            Debug.WriteLine("BroswerStorage Array.Copy error: question id: {0}, name: {1}", question.QuestionId.ToString("X"), containerStorage.Name);
                            Debug.WriteLine("BroswerStorage Array.Copy error: data length: {0}, offset: {1}, type: {2}", containerStorage.Buffer.Length.ToString("X"), question.VarOffset.ToString("X"), questionValue.Type);
                            Debug.WriteLine("==================================================");
                        }
                    }
                }
            }

            return true;
        }

        public override byte[] ToBytes()
        {
            // Returns the package copy itself, not a duplicate; writes into it change what this
            // parser holds.
            return mVfrBinary;
        }

        [System.ComponentModel.TypeConverter(typeof(DecimalHexTypeConverter))]
        [System.ComponentModel.Description("")]
        public override int Offset
        {
            // The mOffset computed by whichever constructor was used.
            get { return mOffset; }
        }

        // Check whether the operand is an expression code
        //
        // Return: True - Found
        //         False - Not Found
        //
        public static bool IsExpressionOpCode(byte operand)
        {
            // Expression opcodes are the ranges 0x12–0x17, 0x2A–0x2C, 0x2F–0x59 and 0x20–0x22,
            // plus 0x5E, 0x28, 0x60 and 0x64. READ, WRITE, VALUE, RULE, DEFAULT and the condition
            // opcodes fall outside these, so ParseOpCodes handles them as holders that open a new
            // expression.
            if ((operand >= (byte)OpCode.EFI_IFR_EQ_ID_VAL_OP && operand <= (byte)OpCode.EFI_IFR_NOT_OP) ||
                (operand >= (byte)OpCode.EFI_IFR_MATCH_OP && operand <= (byte)OpCode.EFI_IFR_SET_OP) ||
                (operand >= (byte)OpCode.EFI_IFR_EQUAL_OP && operand <= (byte)OpCode.EFI_IFR_SPAN_OP) ||
                (operand == (byte)OpCode.EFI_IFR_CATENATE_OP) ||
                (operand >= (byte)OpCode.EFI_IFR_TO_LOWER_OP && operand <= (byte)OpCode.EFI_IFR_MAP_OP) ||
                (operand == (byte)OpCode.EFI_IFR_VERSION_OP) ||
                (operand == (byte)OpCode.EFI_IFR_SECURITY_OP) ||
                (operand == (byte)OpCode.EFI_IFR_MATCH2_OP))
            {
                return true;
            }
            return false;
        }

        // Check whether the operand is a statement code
        //
        // Return: True - Found
        //         False - Not Found
        //
        public static bool IsStatementOpCode(byte operand)
        {
            // Statement kinds are the question kinds plus SUBTITLE, TEXT, RESET_BUTTON and GUID.
            // ParseOpCodes uses this set to build the parent chain, so each of these cases must
            // leave curStatement set.
            if ((operand == (byte)OpCode.EFI_IFR_SUBTITLE_OP)
                || (operand == (byte)OpCode.EFI_IFR_TEXT_OP)
                || (operand == (byte)OpCode.EFI_IFR_RESET_BUTTON_OP)
                || (operand == (byte)OpCode.EFI_IFR_REF_OP)
                || (operand == (byte)OpCode.EFI_IFR_ACTION_OP)
                || (operand == (byte)OpCode.EFI_IFR_NUMERIC_OP)
                || (operand == (byte)OpCode.EFI_IFR_ORDERED_LIST_OP)
                || (operand == (byte)OpCode.EFI_IFR_CHECKBOX_OP)
                || (operand == (byte)OpCode.EFI_IFR_STRING_OP)
                || (operand == (byte)OpCode.EFI_IFR_PASSWORD_OP)
                || (operand == (byte)OpCode.EFI_IFR_DATE_OP)
                || (operand == (byte)OpCode.EFI_IFR_TIME_OP)
                || (operand == (byte)OpCode.EFI_IFR_ONE_OF_OP)
                || (operand == (byte)OpCode.EFI_IFR_GUID_OP)
                )
            {
                return true;
            }

            return false;
        }

        // Check whether the operand is question code
        //
        // Return: True - Found
        //         False - Not Found
        //
        public static bool IsQuestionOpCode(byte operand)
        {
            // Question kinds, which have a QuestionId and may bind storage; the set is the
            // statement set without SUBTITLE, TEXT, RESET_BUTTON and GUID. Callers cast any match
            // to FormBrowserQuestion.
            if ((operand == (byte)OpCode.EFI_IFR_REF_OP)
                || (operand == (byte)OpCode.EFI_IFR_ACTION_OP)
                || (operand == (byte)OpCode.EFI_IFR_NUMERIC_OP)
                || (operand == (byte)OpCode.EFI_IFR_ORDERED_LIST_OP)
                || (operand == (byte)OpCode.EFI_IFR_CHECKBOX_OP)
                || (operand == (byte)OpCode.EFI_IFR_STRING_OP)
                || (operand == (byte)OpCode.EFI_IFR_PASSWORD_OP)
                || (operand == (byte)OpCode.EFI_IFR_DATE_OP)
                || (operand == (byte)OpCode.EFI_IFR_TIME_OP)
                || (operand == (byte)OpCode.EFI_IFR_ONE_OF_OP)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a statement to the open form, or to the form set when no form is open.
        /// </summary>
        private void InitializeStatement(FormBrowserStatement statement, FormBrowserFormSet formSet, FormBrowserForm form)
        {
            if (form != null)
                form.StatementList.Add(statement);
            else
                formSet.StatementList.Add(statement);
        }

        /// <summary>
        /// Adds the question like a statement, then resolves its storage. VarStoreId 0 means none;
        /// otherwise the first form-set storage with the same id is used. An id whose varstore has
        /// not been parsed yet leaves Storage null and ends the method there.
        /// </summary>
        private void InitializeQuestion(FormBrowserQuestion question, FormBrowserFormSet formSet, FormBrowserForm form)
        {
            if (form != null)
                form.StatementList.Add(question);
            else
                formSet.StatementList.Add(question);

            if (question.VarStoreId == 0)
                return;

            // Question value has associated container storage
            foreach (FormSetStorage varStore in formSet.StorageList)
            {
                if (varStore.VarStoreId == question.VarStoreId)
                {
                    question.Storage = varStore.BrowserStorage;
                    break;
                }
            }

            if (question.Storage == null)
                return;

            // Name-addressed storages need the variable's name text, looked up from the VarName
            // string id. Name/value storages also record each distinct VarName id once, with its
            // text at the same index in NameValueList.
            if (question.Storage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE || question.Storage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
            {
                question.VariableName = GetUniString(question.VarName, "");
                if (question.Storage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
                {
                    if (!question.Storage.NameValueIdList.Contains(question.VarName))
                    {
                        question.Storage.NameValueList.Add(question.VariableName);
                        question.Storage.NameValueIdList.Add(question.VarName);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the FormSetStorage for one varstore opcode and links it to a BrowserStorage. It
        /// reuses a match from the shared pool found by FindStorageInList, or creates a new one and
        /// adds it to the pool. Returns null for any other opcode.
        /// </summary>
        private FormSetStorage CreateStorage(byte[] data, int offset, byte operand, FormBrowserFormSet formSet)
        {
            EFI_IFR_VARSTORE ifrVarstore;
            EFI_IFR_VARSTORE_EFI ifrVarstoreEfi;
            EFI_IFR_VARSTORE_NAME_VALUE ifrNameValue;
            FormSetStorage varStore;
            BrowserStorage browserStorage;
            BrowserStorage.HiiVarstoreType type;

            string name = "";
            Guid guid = Guid.Empty;
            UInt16 size = 0;
            UInt32 attribute = 0x0;

            switch (operand)
            {
                case (byte)OpCode.EFI_IFR_VARSTORE_OP:
                    ifrVarstore = ConvertDataToStructure<EFI_IFR_VARSTORE>(data, offset);
                    type = BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_BUFFER;
                    // The ASCII name is read starting at the fixed structure's last marshalled
                    // byte.
                    name = AsciiGetString(data, offset + Marshal.SizeOf(ifrVarstore) - 1);
                    guid = ifrVarstore.Guid;
                    size = ifrVarstore.Size;
                    varStore = new FormSetStorage(ifrVarstore);
                    break;

                case (byte)OpCode.EFI_IFR_VARSTORE_NAME_VALUE_OP:
                    ifrNameValue = ConvertDataToStructure<EFI_IFR_VARSTORE_NAME_VALUE>(data, offset);
                    // Name/value stores have no name or size here, so they are pooled by type and
                    // GUID alone.
                    type = BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE;
                    guid = ifrNameValue.Guid;
                    varStore = new FormSetStorage(ifrNameValue);
                    break;

                case (byte)OpCode.EFI_IFR_VARSTORE_EFI_OP:
                    ifrVarstoreEfi = ConvertDataToStructure<EFI_IFR_VARSTORE_EFI>(data, offset);
                    // An EFI varstore shorter than the full structure becomes a plain EFI
                    // variable; one at least that long becomes a variable buffer.
                    type = ifrVarstoreEfi.Header.Length < Marshal.SizeOf(ifrVarstoreEfi)
                         ? BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE
                         : BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER;
                    name = AsciiGetString(data, offset + Marshal.SizeOf(ifrVarstoreEfi) - 1);
                    guid = ifrVarstoreEfi.Guid;
                    attribute = ifrVarstoreEfi.Attributes;
                    size = ifrVarstoreEfi.Size;
                    varStore = new FormSetStorage(ifrVarstoreEfi);
                    // NewEfiVarstore is false only when the length equals the older structure's
                    // size exactly.
                    if (ifrVarstoreEfi.Header.Length == Marshal.SizeOf(typeof(EFI_IFR_VARSTORE_EFI_OLD)))
                        varStore.NewEfiVarstore = false;
                    else
                        varStore.NewEfiVarstore = true;
                    break;

                default:
                    return null;
            }

            // With pooling, two packages that declare the same store get one BrowserStorage
            // object, so data written through one form set is seen by the other.
            browserStorage = FindStorageInList(type, guid, name, mHii);
            if (browserStorage == null)
            {
                browserStorage = new BrowserStorage(type, name, guid, size, attribute, mHii);
                BrowserStorageList.Add(browserStorage);
            }
            varStore.BrowserStorage = browserStorage;

            return varStore;
        }

        /// <summary>
        /// Match rules: name/value needs equal type and GUID; EFI variable, EFI variable buffer and
        /// buffer stores need equal type, GUID and name. Other types never match, so they are
        /// always created anew. The first match in list order wins.
        /// </summary>
        private BrowserStorage FindStorageInList(BrowserStorage.HiiVarstoreType type, Guid guid, string name, EfiHii hii)
        {
            foreach (BrowserStorage storage in BrowserStorageList)
            {
                if (storage.Type == type && storage.Guid == guid)
                {
                    if (type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
                    {
                        return storage;
                    }
                }

                if (storage.Type == type && storage.Guid == guid && storage.Name == name)
                {
                    if (type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE ||
                        type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER)
                    {
                        return storage;
                    }
                    else if (type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_BUFFER)
                    {
                        return storage;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the BrowserStorage of the first form-set storage with the given VarStoreId, or
        /// null.
        /// </summary>
        private BrowserStorage FindStorageByID(FormBrowserFormSet formSet, int varStoreId)
        {
            foreach (FormSetStorage entry in formSet.StorageList)
            {
                if (entry.VarStoreId == varStoreId)
                {
                    return entry.BrowserStorage;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search over every form's statements for a question with this id, returning null
        /// when none matches. Statements kept on the form set outside any form are not searched.
        /// During parsing it sees only the forms and questions read so far.
        /// </summary>
        private FormBrowserQuestion FindQuestionByID(FormBrowserFormSet formSet, int questionId)
        {
            foreach (FormBrowserForm entry in formSet.FormList)
            {
                foreach (FormBrowserStatement subEntry in entry.StatementList)
                {
                    if (IsQuestionOpCode((byte)subEntry.OpCode))
                    {
                        FormBrowserQuestion question = (FormBrowserQuestion)subEntry;
                        if (question.QuestionId == questionId)
                        {
                            return question;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Types whose value lives in a byte buffer rather than in a number.
        /// </summary>
        private bool IsTypeInBuffer(HiiValue.IfrType type)
        {
            switch (type)
            {
                case HiiValue.IfrType.EFI_IFR_TYPE_BUFFER:
                case HiiValue.IfrType.EFI_IFR_TYPE_DATE:
                case HiiValue.IfrType.EFI_IFR_TYPE_TIME:
                case HiiValue.IfrType.EFI_IFR_TYPE_REF:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Types that HiiValueToUINT64 can widen to a 64-bit number.
        /// </summary>
        private bool IsTypeInUINT64(HiiValue.IfrType type)
        {
            switch (type)
            {
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the number from the leading bytes of Value in host byte order; a boolean reads one
        /// byte. Any type not listed gives 0.
        /// </summary>
        private UInt64 HiiValueToUINT64(HiiValue value)
        {
            UInt64 retVal = 0;

            switch (value.Type)
            {
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                    retVal = value.Value[0];
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                    retVal = BitConverter.ToUInt16(value.Value, 0);
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                    retVal = BitConverter.ToUInt32(value.Value, 0);
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                    retVal = BitConverter.ToUInt64(value.Value, 0);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Three-way compare used by the evaluator. Returns false when the pair cannot be compared:
        /// a null value or Value array, an empty Value array, or a type mix other than string with
        /// string, buffer-like with buffer-like, or number with number. Callers turn false into an
        /// UNDEFINED result.
        /// </summary>
        private bool CompareHiiValue(HiiValue value1, HiiValue value2, out int result)
        {
            result = 0;

            if (value1 == null || value2 == null)
                return false;
            else if (value1.Value == null || value2.Value == null)
                return false;
            else if (value1.Value.Length == 0 || value2.Value.Length == 0)
                return false;
            else if (value1.Type == HiiValue.IfrType.EFI_IFR_TYPE_STRING && value2.Type == HiiValue.IfrType.EFI_IFR_TYPE_STRING)
            {
                UInt16 id1 = BitConverter.ToUInt16(value1.Value, 0);
                UInt16 id2 = BitConverter.ToUInt16(value2.Value, 0);
                // A string id of 0 means no string, which makes the pair incomparable.
                if (id1 == 0 || id2 == 0)
                {
                    // empty string
                    return false;
                }
                else
                {
                    string str1 = GetUniString(id1, "");
                    string str2 = GetUniString(id2, "");
                    // Strings are ordered by text length only: 0 for identical text, 1 when the
                    // first is longer, and -1 in every other case.
                    result = str1.Length > str2.Length ? 1 : -1;
                    if (str1 == str2 && str1.Length == str2.Length)
                        result = 0;
                    return true;
                }
            }
            else if (IsTypeInBuffer(value1.Type) && IsTypeInBuffer(value2.Type))
            {
                result = value1.Buffer.SequenceEqual(value2.Value) ? 0 : 1;
                if(result == 0 && value1.Buffer.Length != value2.Buffer.Length)
                    result = value1.Buffer.Length > value2.Buffer.Length ? 1 : -1;
                return true;
            }
            else if (IsTypeInUINT64(value1.Type) && IsTypeInUINT64(value2.Type))
            {
                // Numbers of any width, and booleans, are widened to 64 bits and compared
                // numerically; for example, an 8-bit 5 against a 16-bit 300 gives -1.
                UInt64 number1 = HiiValueToUINT64(value1);
                UInt64 number2 = HiiValueToUINT64(value2);
                if (number1 > number2)
                    result = 1;
                else if (number1 < number2)
                    result = -1;
                else
                    result = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs a postfix expression. Each opcode in OpCodeListHead computes one value, popping its
        /// operands from mExpressionEvaluationStack, and pushes that value; the last value pushed
        /// becomes expression.Result. Operands that cannot be handled produce an UNDEFINED value
        /// rather than an error. On stack underflow, or when THIS or QUESTION_REF1 names an unknown
        /// question, the method returns early and Result is left unchanged.
        /// </summary>
        private void EvaluateExpression(FormBrowserFormSet formset, FormBrowserForm form, FormExpression expression)
        {
            byte opCode = 0;

            if (expression == null)
                return;

            FormBrowserQuestion question;
            FormBrowserQuestion questionEx;
            HiiValue val;
            HiiValue tempVal1, tempVal2, tempVal3;
            int result;

            foreach (ExpressionOpCode ifrOpCode in expression.OpCodeListHead)
            {
                // Each step starts from a fresh boolean value; opcodes that set nothing push that
                // value as their result.
                val = new HiiValue();
                val.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                opCode = (byte)ifrOpCode.OpCode;

                switch (opCode)
                {
                    // ideqval gives true when the question's current value equals the stored
                    // constant. It gives UNDEFINED when the question is missing or the two values
                    // cannot be compared.
                    case (byte)OpCode.EFI_IFR_EQ_ID_VAL_OP:
                        IfrEqIdVal idVal = (IfrEqIdVal)ifrOpCode;
                        question = FindQuestionByID(formset, idVal.QuestionId);
                        if (question == null)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        if (!CompareHiiValue(question.HiiValue, ifrOpCode.HiiValue, out result))
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                        val.Bool = result == 0 ? true : false;
                        break;

                    // ideqid compares the current values of two questions; if either question is
                    // missing the result is UNDEFINED.
                    case (byte)OpCode.EFI_IFR_EQ_ID_ID_OP:
                        IfrEqIdId idId = (IfrEqIdId)ifrOpCode;
                        question = FindQuestionByID(formset, idId.QuestionId1);
                        if (question == null)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        questionEx = FindQuestionByID(formset, idId.QuestionId2);
                        if (questionEx == null)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        if (!CompareHiiValue(question.HiiValue, questionEx.HiiValue, out result))
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                        val.Bool = result == 0 ? true : false;
                        break;

                    // ideqvallist gives true when the question's value, cast to 16 bits, equals
                    // any listed value; for example, 0x10005 compares as 5.
                    case (byte)OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                        IfrEqIdValList idValList = (IfrEqIdValList)ifrOpCode;
                        question = FindQuestionByID(formset, idValList.QuestionId);
                        if (question == null)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                        val.Bool = false;
                        for (int idx = 0; idx < idValList.ListLength; idx++)
                        {
                            if ((UInt16)question.HiiValue.ToNumber() == idValList.ValueList[idx])
                            {
                                val.Bool = true;
                                break;
                            }
                        }
                        break;

                    // DUP: the Pop and Push leave the top in place and make it val, and the push
                    // after the switch duplicates it.
                    case (byte)OpCode.EFI_IFR_DUP_OP:
                        // Peek the top of Stack
                        if (mExpressionEvaluationStack.Count == 0)
                        {
                            // stack underflow
                            return;
                        }
                        val = mExpressionEvaluationStack.Pop();
                        mExpressionEvaluationStack.Push(val);
                        break;
                    // QUESTION_REF1 pushes the question's current HiiValue; an unknown id ends
                    // evaluation early.
                    case (byte)OpCode.EFI_IFR_QUESTION_REF1_OP:
                        IfrQuestionRef1 ref1 = (IfrQuestionRef1)ifrOpCode;
                        question = FindQuestionByID(formset, ref1.QuestionId);
                        if (question == null)
                        {
                            return;
                        }
                        val = question.HiiValue;
                        break;

                    // THIS pushes the value of the question recorded during parsing, which is the
                    // statement that was current when the opcode was read.
                    case (byte)OpCode.EFI_IFR_THIS_OP:
                        IfrThis ifrThis = (IfrThis)ifrOpCode;
                        question = FindQuestionByID(formset, ifrThis.QuestionId);
                        if (question == null)
                        {
                            return;
                        }
                        val = question.HiiValue;
                        break;

                    case (byte)OpCode.EFI_IFR_SECURITY_OP:
                        // Security checks are always treated as passed
                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN;
                        val.Bool = true;
                        break;

                    // GET starts as UNDEFINED and reads storage only for buffer-type stores:
                    // ValueWidth bytes from EditBuffer at VarOffset become the value, typed by
                    // VarStoreType. Name/value and EFI-variable stores, and GETs without storage,
                    // stay UNDEFINED.
                    case (byte)OpCode.EFI_IFR_GET_OP:
                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                        val.U8 = 0;
                        IfrGet curIfr = (IfrGet)ifrOpCode;
                        if (curIfr.VarStorage != null)
                        {
                            switch (curIfr.VarStorage.BrowserStorage.Type)
                            {
                                case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_BUFFER:
                                case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER:
                                    val.Type = ((IfrGet)ifrOpCode).VarStoreType;
                                    Array.Copy(((IfrGet)ifrOpCode).VarStorage.BrowserStorage.EditBuffer, ((IfrGet)ifrOpCode).VarOffset, val.Value, 0, ((IfrGet)ifrOpCode).ValueWidth);
                                    break;
                                case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE:
                                    break;
                                case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE:
                                    break;
                            }
                        }
                        break;
                    // QUESTION_REF3 keeps the popped value only when it is a number that fits in
                    // 16 bits. A value of 0x10000, or a type ordered after NUM_SIZE_64, becomes
                    // UNDEFINED.
                    case (byte)OpCode.EFI_IFR_QUESTION_REF3_OP:
                        if (mExpressionEvaluationStack.Count == 0)
                        {
                            // stack underflow
                            return;
                        }
                        val = mExpressionEvaluationStack.Pop();

                        if (val.Type > HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64 || val.U64 > 0xFFFF)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                        }
                        break;
                    // Constants push the HiiValue decoded during parsing.
                    case (byte)OpCode.EFI_IFR_TRUE_OP:
                    case (byte)OpCode.EFI_IFR_FALSE_OP:
                    case (byte)OpCode.EFI_IFR_ONE_OP:
                    case (byte)OpCode.EFI_IFR_ZERO_OP:
                    case (byte)OpCode.EFI_IFR_ONES_OP:
                    case (byte)OpCode.EFI_IFR_UINT8_OP:
                    case (byte)OpCode.EFI_IFR_UINT16_OP:
                    case (byte)OpCode.EFI_IFR_UINT32_OP:
                    case (byte)OpCode.EFI_IFR_UINT64_OP:
                    case (byte)OpCode.EFI_IFR_UNDEFINED_OP:
                    case (byte)OpCode.EFI_IFR_VERSION_OP:
                        // Constant operate
                        val = ifrOpCode.HiiValue;
                        break;

                    // String and conversion operators, SET and STRING_REF2 are not computed: they
                    // pop nothing and push the fresh boolean value.
                    case (byte)OpCode.EFI_IFR_LENGTH_OP:
                    case (byte)OpCode.EFI_IFR_CATENATE_OP:
                    case (byte)OpCode.EFI_IFR_MATCH_OP:
                    case (byte)OpCode.EFI_IFR_MID_OP:
                    case (byte)OpCode.EFI_IFR_FIND_OP:
                    case (byte)OpCode.EFI_IFR_TOKEN_OP:
                    case (byte)OpCode.EFI_IFR_TO_UINT_OP:
                    case (byte)OpCode.EFI_IFR_TO_STRING_OP:
                    case (byte)OpCode.EFI_IFR_TO_BOOLEAN_OP:
                    case (byte)OpCode.EFI_IFR_TO_LOWER_OP:
                    case (byte)OpCode.EFI_IFR_TO_UPPER_OP:
                    case (byte)OpCode.EFI_IFR_SET_OP:
                    case (byte)OpCode.EFI_IFR_STRING_REF2_OP:
                        // ignored opcode
                        break;

                    // Binary arithmetic: the top of the stack is the right operand and the value
                    // beneath it the left, so pushing 7 then 3 and applying SUBTRACT gives 4. A
                    // date on either side gives UNDEFINED; otherwise the result is a 64-bit number
                    // computed from both U64 views.
                    case (byte)OpCode.EFI_IFR_BITWISE_AND_OP:
                    case (byte)OpCode.EFI_IFR_BITWISE_OR_OP:
                    case (byte)OpCode.EFI_IFR_SHIFT_LEFT_OP:
                    case (byte)OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                    case (byte)OpCode.EFI_IFR_ADD_OP:
                    case (byte)OpCode.EFI_IFR_SUBTRACT_OP:
                    case (byte)OpCode.EFI_IFR_MULTIPLY_OP:
                    case (byte)OpCode.EFI_IFR_DIVIDE_OP:
                    case (byte)OpCode.EFI_IFR_MODULO_OP:
                        // Two operands are needed; with fewer, evaluation ends early.
                        if (mExpressionEvaluationStack.Count <= 1)
                        {
                            // stack underflow
                            return;
                        }
                        tempVal1 = mExpressionEvaluationStack.Pop();
                        tempVal2 = mExpressionEvaluationStack.Pop();
                        if (tempVal1.Type == HiiValue.IfrType.EFI_IFR_TYPE_DATE)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        if (tempVal2.Type == HiiValue.IfrType.EFI_IFR_TYPE_DATE)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }

                        val.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;
                        switch (opCode)
                        {
                            case (byte)OpCode.EFI_IFR_ADD_OP:
                                val.U64 = tempVal2.U64 + tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_SUBTRACT_OP:
                                val.U64 = tempVal2.U64 - tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_MULTIPLY_OP:
                                val.U64 = tempVal2.U64 * tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_DIVIDE_OP:
                                // A zero right operand makes the 64-bit division or modulo throw
                                // DivideByZeroException, and nothing in this method catches it.
                                val.U64 = tempVal2.U64 / tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_MODULO_OP:
                                val.U64 = tempVal2.U64 % tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_BITWISE_AND_OP:
                                val.U64 = tempVal2.U64 & tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_BITWISE_OR_OP:
                                val.U64 = tempVal2.U64 | tempVal1.U64;
                                break;
                            case (byte)OpCode.EFI_IFR_SHIFT_LEFT_OP:
                                // The shift count is the right operand's 16-bit view. C# uses only
                                // its low six bits for a 64-bit shift, so a count of 64 shifts by
                                // 0.
                                val.U64 = tempVal2.U64 << tempVal1.U16;
                                break;
                            case (byte)OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                                val.U64 = tempVal2.U64 >> tempVal1.U16;
                                break;
                        }
                        break;

                    // AND and OR combine two booleans, the left from the lower slot and the right
                    // from the top; a date on either side gives UNDEFINED.
                    case (byte)OpCode.EFI_IFR_AND_OP:
                    case (byte)OpCode.EFI_IFR_OR_OP:
                        if (mExpressionEvaluationStack.Count <= 1)
                        {
                            // stack underflow
                            return;
                        }
                        tempVal1 = mExpressionEvaluationStack.Pop();
                        tempVal2 = mExpressionEvaluationStack.Pop();
                        if (tempVal1.Type == HiiValue.IfrType.EFI_IFR_TYPE_DATE)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        if (tempVal2.Type == HiiValue.IfrType.EFI_IFR_TYPE_DATE)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }

                        switch (opCode)
                        {
                            case (byte)OpCode.EFI_IFR_AND_OP:
                                val.Bool = tempVal2.Bool && tempVal1.Bool;
                                break;
                            case (byte)OpCode.EFI_IFR_OR_OP:
                                val.Bool = tempVal2.Bool || tempVal1.Bool;
                                break;
                        }
                        break;

                    // Comparisons pass the left operand to CompareHiiValue first, so result > 0
                    // means left > right. Operands of buffer-like types (those IsTypeInBuffer
                    // accepts that are ordered after BOOLEAN and are not STRING), and pairs that
                    // cannot be compared, give UNDEFINED.
                    case (byte)OpCode.EFI_IFR_EQUAL_OP:
                    case (byte)OpCode.EFI_IFR_NOT_EQUAL_OP:
                    case (byte)OpCode.EFI_IFR_GREATER_THAN_OP:
                    case (byte)OpCode.EFI_IFR_GREATER_EQUAL_OP:
                    case (byte)OpCode.EFI_IFR_LESS_THAN_OP:
                    case (byte)OpCode.EFI_IFR_LESS_EQUAL_OP:
                        if (mExpressionEvaluationStack.Count <= 1)
                        {
                            // stack underflow
                            return;
                        }
                        tempVal1 = mExpressionEvaluationStack.Pop();
                        tempVal2 = mExpressionEvaluationStack.Pop();

                        if ((tempVal1.Type > HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN) && (tempVal1.Type != HiiValue.IfrType.EFI_IFR_TYPE_STRING) && IsTypeInBuffer(tempVal1.Type))
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }
                        if ((tempVal2.Type > HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN) && (tempVal2.Type != HiiValue.IfrType.EFI_IFR_TYPE_STRING) && IsTypeInBuffer(tempVal2.Type))
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }

                        if (!CompareHiiValue(tempVal2, tempVal1, out result))
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }

                        switch (opCode)
                        {
                            case (byte)OpCode.EFI_IFR_EQUAL_OP:
                                val.Bool = result == 0 ? true : false;
                                break;
                            case (byte)OpCode.EFI_IFR_NOT_EQUAL_OP:
                                val.Bool = result == 0 ? false : true;
                                break;
                            case (byte)OpCode.EFI_IFR_GREATER_EQUAL_OP:
                                val.Bool = result >= 0 ? true : false;
                                break;
                            case (byte)OpCode.EFI_IFR_GREATER_THAN_OP:
                                val.Bool = result > 0 ? true : false;
                                break;
                            case (byte)OpCode.EFI_IFR_LESS_EQUAL_OP:
                                val.Bool = result > 0 ? false : true;
                                break;
                            case (byte)OpCode.EFI_IFR_LESS_THAN_OP:
                                val.Bool = result < 0 ? true : false;
                                break;
                        }
                        break;

                    // NOT flips the boolean. BITWISE_NOT inverts all 64 bits, so 0 becomes
                    // 0xFFFFFFFFFFFFFFFF.
                    case (byte)OpCode.EFI_IFR_NOT_OP:
                    case (byte)OpCode.EFI_IFR_BITWISE_NOT_OP:
                        if (mExpressionEvaluationStack.Count == 0)
                        {
                            // stack underflow
                            return;
                        }
                        tempVal1 = mExpressionEvaluationStack.Pop();
                        if (opCode == (byte)OpCode.EFI_IFR_NOT_OP)
                        {
                            val.Bool = !tempVal1.Bool;
                        }
                        else
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64;
                            val.U64 = ~tempVal1.U64;
                        }
                        break;

                    // CONDITIONAL needs at least three values on the stack: the condition deepest,
                    // then the true value, then the false value on top. A non-boolean condition
                    // gives UNDEFINED.
                    case (byte)OpCode.EFI_IFR_CONDITIONAL_OP:
                        if (mExpressionEvaluationStack.Count <= 2)
                        {
                            // stack underflow
                            return;
                        }
                        // Pop stack 
                        tempVal1 = mExpressionEvaluationStack.Pop();
                        tempVal2 = mExpressionEvaluationStack.Pop();
                        tempVal3 = mExpressionEvaluationStack.Pop();

                        if (tempVal3.Type != HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN)
                        {
                            val.Type = HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED;
                            break;
                        }

                        if (tempVal3.Bool)
                        {
                            val = tempVal2;
                        }
                        else
                        {
                            val = tempVal1;
                        }
                        break;

                    // These are not computed and push the fresh boolean value.
                    case (byte)OpCode.EFI_IFR_STRING_REF1_OP:
                    case (byte)OpCode.EFI_IFR_MAP_OP:
                    case (byte)OpCode.EFI_IFR_QUESTION_REF2_OP:
                    case (byte)OpCode.EFI_IFR_SPAN_OP:
                        break;
                }
                // Every opcode that reaches this point pushes exactly one value.
                mExpressionEvaluationStack.Push(val);
            }

            // The final value is popped into Result; any values left below it remain on the shared
            // stack.
            val = mExpressionEvaluationStack.Pop();
            expression.Result = val;
        }

        /// <summary>
        /// Loads a question's default for one default class into question.HiiValue. The first
        /// DefaultList entry of that class wins: its VALUE expression is evaluated when present,
        /// otherwise its static value is copied. Without such an entry, ONE_OF options and CHECKBOX
        /// flags supply standard and manufacturing defaults. Returns true when a default was
        /// applied.
        /// </summary>
        private bool GetQuestionDefault(FormBrowserFormSet formSet, FormBrowserForm form, FormBrowserQuestion question, QuestionDefault.HiiDefaultClass defaultId)
        {
            // Question id 0 has no default to load.
            if (question.QuestionId == 0)
                return false;

            HiiValue questionValue = question.HiiValue;

            // Check Question Default First
            foreach (QuestionDefault def in question.DefaultList)
            {
                if (def.DefaultId == defaultId)
                {
                    if (def.ValueExpression != null)
                    {
                        EvaluateExpression(formSet, form, def.ValueExpression);

                        // A buffer result fills question.HiiValue.Buffer up to the smaller of the
                        // result length and StorageWidth; for example, 10 result bytes with
                        // StorageWidth 8 copy 8.
                        if (def.ValueExpression.Result.Type == HiiValue.IfrType.EFI_IFR_TYPE_BUFFER)
                        {
                            if (question.StorageWidth > def.ValueExpression.Result.Buffer.Length)
                            {
                                Array.Copy(def.ValueExpression.Result.Buffer, question.HiiValue.Buffer, def.ValueExpression.Result.Buffer.Length);
                            }
                            else
                            {
                                Array.Copy(def.ValueExpression.Result.Buffer, question.HiiValue.Buffer, question.StorageWidth);
                            }
                        }

                        // The result's type and its full Value array then replace the question's,
                        // whatever kind the result is.
                        questionValue.Type = def.ValueExpression.Result.Type;
                        Array.Copy(def.ValueExpression.Result.Value, questionValue.Value, questionValue.Value.Length);
                    }
                    else
                    {
                        // Static defaults: a buffer default copies its whole buffer into the
                        // question's buffer, and any other default sets its type and copies all
                        // its Value bytes.
                        if (def.Value.Type == HiiValue.IfrType.EFI_IFR_TYPE_BUFFER)
                        {
                            Array.Copy(def.Value.Buffer, questionValue.Buffer, def.Value.Buffer.Length);
                        }
                        else
                        {
                            questionValue.Type = def.Value.Type;
                            Array.Copy(def.Value.Value, questionValue.Value, def.Value.Value.Length);
                        }
                    }

                    // A string default is a string id; its text is written as UTF-16 into
                    // BufferValue, cut at StorageWidth bytes with no terminator added. For
                    // example, "AB" is 4 bytes, so StorageWidth 2 keeps only "A". An id whose text
                    // is empty counts as no default.
                    if (questionValue.Type == HiiValue.IfrType.EFI_IFR_TYPE_STRING)
                    {
                        string value = GetUniString(questionValue.String, "");

                        if (value == String.Empty)
                            return false;

                        byte[] binary = Encoding.Unicode.GetBytes(value);
                        if (question.StorageWidth > binary.Length)
                        {
                            Array.Copy(binary, question.BufferValue, binary.Length);
                        }
                        else
                        {
                            Array.Copy(binary, question.BufferValue, question.StorageWidth);
                        }
                    }
                    return true;
                }
            }

            // Not found in question default, then check oneof minimum & maximum option
            if (question.OpCode == OpCode.EFI_IFR_ONE_OF_OP)
            {
                // Only the standard and manufacturing classes have option-flag defaults. The first
                // option flagged 0x10 (standard) or 0x20 (manufacturing) supplies its value.
                if (defaultId <= QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_MANUFACTURING)
                {
                    foreach (QuestionOption opt in question.OptionList)
                    {
                        if ((defaultId == QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_STANDARD && (opt.Flags & 0x10) != 0)
                            || (defaultId == QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_MANUFACTURING && (opt.Flags & 0x20) != 0))
                        {
                            questionValue.Type = opt.Value.Type;
                            Array.Copy(opt.Value.Value, questionValue.Value, opt.Value.Value.Length);
                            return true;
                        }
                    }
                }
            }

            // Not found in question default, then check checkbox maximum & minimum
            if (question.OpCode == OpCode.EFI_IFR_CHECKBOX_OP)
            {
                // A checkbox flag 0x01 (standard) or 0x02 (manufacturing) sets the value to true.
                // Without the flag the value is left as it was and the method returns false.
                if (defaultId <= QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_MANUFACTURING)
                {
                    if ((defaultId == QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_STANDARD && (((FormBrowserCheckBox)question).Flags & 0x01) != 0)
                        || (defaultId == QuestionDefault.HiiDefaultClass.EFI_HII_DEFAULT_CLASS_MANUFACTURING && (((FormBrowserCheckBox)question).Flags & 0x02) != 0))
                    {
                        questionValue.Bool = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks the id up through Hii in the language currently selected in FirmwareForm. Callers
        /// treat an empty result as a missing name or default.
        /// </summary>
        private string GetUniString(int stringId, string lang)
        {
            if (Hii != null)
                return Hii.GetString(stringId, UefiBiosEditor.FirmwareForm.Instance.CurrentLanguage);
            else
                return String.Empty;
        }

        /// <summary>
        /// Every object logged during parsing, in stream order; this is the live list, not a copy.
        /// </summary>
        public List<EfiIfr> IfrList
        {
            get
            {
                return mIfrList;
            }
        }

        /// <summary>
        /// The EfiHii given to the constructor; GetUniString depends on it.
        /// </summary>
        public EfiHii Hii
        {
            get
            {
                return mHii;
            }
        }

        /// <summary>
        /// Formats raw value bytes of the given type the way ExpressionToString prints constants.
        /// Booleans print as TRUE/FALSE, numbers in decimal read in host byte order, dates and
        /// times by their fields, string ids as four hex digits, and buffers as a brace list.
        /// </summary>
        public static string IfrValueToString(byte[] value, HiiValue.IfrType type)
        {
            string result = String.Empty;
            UInt64 num = 0;

            switch (type)
            {
                case HiiValue.IfrType.EFI_IFR_TYPE_BOOLEAN:
                    result = value[0] == 0 ? "FALSE" : "TRUE";
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_8:
                    result = value[0].ToString();
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_16:
                    num = BitConverter.ToUInt16(value, 0);
                    result = num.ToString();
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_32:
                    num = BitConverter.ToUInt32(value, 0);
                    result = num.ToString();
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_NUM_SIZE_64:
                    num = BitConverter.ToUInt64(value, 0);
                    result = num.ToString();
                    break;
                // Date bytes are a 16-bit year followed by one byte each for month and day,
                // printed as D4/D2/D2 with slashes.
                case HiiValue.IfrType.EFI_IFR_TYPE_DATE:
                    num = BitConverter.ToUInt32(value, 0);

                    result = ((UInt16)num).ToString("D4") + "/" +
                             ((byte)(num >> 16)).ToString("D2") + "/" +
                             ((byte)(num >> 24)).ToString("D2");
                    break;
                // Time bytes are hour, minute and second in that order; for example, bytes 9, 5,
                // 30 print as 09:05:30.
                case HiiValue.IfrType.EFI_IFR_TYPE_TIME:
                    result = value[0].ToString("D2") + ":" +
                             value[1].ToString("D2") + ":" +
                             value[2].ToString("D2");
                    break;
                // Prints the string id high byte first; for example, bytes 0x34, 0x12 print as
                // 1234.
                case HiiValue.IfrType.EFI_IFR_TYPE_STRING:
                    result = value[1].ToString("X2") + value[0].ToString("X2");
                    break;
                case HiiValue.IfrType.EFI_IFR_TYPE_UNDEFINED:
                    result = "UNDEFINED";
                    break;
                // Each byte is printed in decimal, comma separated, inside braces, such as
                // {1,2,255}.
                case HiiValue.IfrType.EFI_IFR_TYPE_BUFFER:
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (i > 0)
                            result += ",";
                        result += value[i].ToString();
                    }
                    result = "{" + result + "}";
                    break;
                // A REF value prints the question id (bytes 0–1) and form id (bytes 2–3) as hex
                // words, the form set GUID from bytes 4–19 in upper case, and the device path
                // string id from bytes 20–21 as a STRING_TOKEN. It needs at least 22 bytes.
                case HiiValue.IfrType.EFI_IFR_TYPE_REF:
                    Guid guid = ConvertDataToStructure<Guid>(value, 4);
                    result = String.Format("0x{0}{1};0x{2}{3};{4};STRING_TOKEN({5}0x{6}{7})", value[1].ToString("X2"), value[0].ToString("X2"), value[3].ToString("X2"), value[2].ToString("X2"), guid.ToString().ToUpper(), EfiUniParser.STRING_TOKEN_PREFIX, value[21].ToString("X2"), value[20].ToString("X2"));
                    break;
                default:
                    if (value != null)
                    {
                        // Other types sum their bytes little-endian into one number; for example,
                        // {0x01, 0x02} gives 513. A null value prints 0.
                        for (int i = 0; i < value.Length; i++)
                            num += (UInt64)value[i] << 8 * i;
                    }
                    result = " OTHER: " + type.ToString() + " " + num.ToString() + " ";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Renders a postfix FormExpression as infix text by running the internal converter on a
        /// string stack and taking the string left on top.
        /// </summary>
        public static string ExpressionToString(FormExpression formExpression)
        {
            Stack<string> expressionStack = new Stack<string>();

            ExpressionToStringInternal(formExpression, expressionStack);

            return expressionStack.Pop();
        }

        /// <summary>
        /// Mirrors the evaluator on strings: operands push text, and operators pop their operands'
        /// text and push the combined text. An operator's result is wrapped in parentheses whenever
        /// more text is still waiting below it on the stack. MAP recurses into its map entries.
        /// </summary>
        private static void ExpressionToStringInternal(FormExpression formExpression, Stack<string> expressionStack)
        {
            ExpressionOpCode curOpCode;
            string resultString = String.Empty;
            string resultString2 = String.Empty;
            string opCodeName = String.Empty;
            // Lets NOT add its own parentheses once, when it is not the last opcode and its result
            // is the only text on the stack.
            bool noInsideExpression = true;

            for (int i = 0; i < formExpression.OpCodeListHead.Count; i++)
            {
                curOpCode = (ExpressionOpCode)formExpression.OpCodeListHead[i];
                switch (curOpCode.OpCode)
                {
                    case OpCode.EFI_IFR_EQ_ID_VAL_OP:
                        // Question id as four hex digits and the constant in decimal, for example
                        // ideqval 0x0012 == 3.
                        resultString = "ideqval 0x" + ((IfrEqIdVal)curOpCode).QuestionId.ToString("X4") + " == " + ((IfrEqIdVal)curOpCode).Value.ToString();
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_EQ_ID_ID_OP:
                        resultString = "ideqid 0x" + ((IfrEqIdId)curOpCode).QuestionId1.ToString("X4") + " == 0x" + ((IfrEqIdId)curOpCode).QuestionId2.ToString("X4");
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                        // Every listed value follows the question id in decimal, separated by
                        // spaces.
                        resultString = "ideqvallist 0x" + ((IfrEqIdValList)curOpCode).QuestionId.ToString("X4") + " ==";
                        for (int j = 0; j < ((IfrEqIdValList)curOpCode).ValueList.Count; j++)
                        {
                            resultString += " " + ((IfrEqIdValList)curOpCode).ValueList[j];
                        }
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_STRING_REF1_OP:
                        resultString = "stringref(STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + ((IfrStringRef1)curOpCode).StringId.ToString("X4") + "))";
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_QUESTION_REF1_OP:
                        resultString = "questionref(0x" + ((IfrQuestionRef1)curOpCode).QuestionId.ToString("X4") + ")";
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_QUESTION_REF3_OP:
                        resultString = "questionrefval(devicepath = STRING_TOKEN({0}0x{1}), guid = {2})";
                        resultString = String.Format(resultString,
                                                     EfiUniParser.STRING_TOKEN_PREFIX,
                                                     ((IfrQuestionRef3)curOpCode).DevicePath.ToString("X4"),
                                                     ((IfrQuestionRef3)curOpCode).Guid.ToString().ToUpper());
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_GET_OP:
                        // GET shows its storage id and offset as hex words, for example
                        // get(0x0001.0x0010).
                        resultString = "get(0x" + ((IfrGet)curOpCode).VarStoreId.ToString("X4") + ".0x" + ((IfrGet)curOpCode).VarOffset.ToString("X4") + ")";
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_SECURITY_OP:
                        resultString = "security(" + ((IfrSecurity)curOpCode).Permissions.ToString().ToUpper() + ")";
                        expressionStack.Push(resultString);
                        break;

                    case OpCode.EFI_IFR_THIS_OP:
                        resultString = "pushthis";
                        expressionStack.Push(resultString);
                        break;

                    // Constants print through IfrValueToString.
                    case OpCode.EFI_IFR_VERSION_OP:
                    case OpCode.EFI_IFR_UINT8_OP:
                    case OpCode.EFI_IFR_UINT16_OP:
                    case OpCode.EFI_IFR_UINT32_OP:
                    case OpCode.EFI_IFR_UINT64_OP:
                    case OpCode.EFI_IFR_TRUE_OP:
                    case OpCode.EFI_IFR_FALSE_OP:
                    case OpCode.EFI_IFR_ZERO_OP:
                    case OpCode.EFI_IFR_ONE_OP:
                    case OpCode.EFI_IFR_ONES_OP:
                    case OpCode.EFI_IFR_UNDEFINED_OP:
                        resultString2 = IfrValueToString(curOpCode.HiiValue.Value, curOpCode.HiiValue.Type);
                        expressionStack.Push(resultString2);
                        break;

                    //
                    // binary
                    // 
                    case OpCode.EFI_IFR_AND_OP:
                    case OpCode.EFI_IFR_OR_OP:
                    case OpCode.EFI_IFR_NOT_OP:
                    case OpCode.EFI_IFR_MAP_OP:
                    case OpCode.EFI_IFR_SET_OP:
                    case OpCode.EFI_IFR_EQUAL_OP:
                    case OpCode.EFI_IFR_NOT_EQUAL_OP:
                    case OpCode.EFI_IFR_GREATER_THAN_OP:
                    case OpCode.EFI_IFR_GREATER_EQUAL_OP:
                    case OpCode.EFI_IFR_LESS_THAN_OP:
                    case OpCode.EFI_IFR_LESS_EQUAL_OP:
                    case OpCode.EFI_IFR_BITWISE_AND_OP:
                    case OpCode.EFI_IFR_BITWISE_OR_OP:
                    case OpCode.EFI_IFR_BITWISE_NOT_OP:
                    case OpCode.EFI_IFR_SHIFT_LEFT_OP:
                    case OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                    case OpCode.EFI_IFR_ADD_OP:
                    case OpCode.EFI_IFR_SUBTRACT_OP:
                    case OpCode.EFI_IFR_MULTIPLY_OP:
                    case OpCode.EFI_IFR_DIVIDE_OP:
                    case OpCode.EFI_IFR_MODULO_OP:
                    case OpCode.EFI_IFR_CONDITIONAL_OP:
                    case OpCode.EFI_IFR_MATCH2_OP:
                        // Maps each operator to the symbol or name used in the text.
                        switch (curOpCode.OpCode)
                        {
                            case OpCode.EFI_IFR_ADD_OP:
                                opCodeName = "+";
                                break;
                            case OpCode.EFI_IFR_SUBTRACT_OP:
                                opCodeName = "-";
                                break;
                            case OpCode.EFI_IFR_MULTIPLY_OP:
                                opCodeName = "*";
                                break;
                            case OpCode.EFI_IFR_DIVIDE_OP:
                                opCodeName = "/";
                                break;
                            case OpCode.EFI_IFR_MODULO_OP:
                                opCodeName = "%";
                                break;
                            case OpCode.EFI_IFR_NOT_OP:
                                opCodeName = "NOT";
                                break;
                            case OpCode.EFI_IFR_AND_OP:
                                opCodeName = "AND";
                                break;
                            case OpCode.EFI_IFR_OR_OP:
                                opCodeName = "OR";
                                break;
                            case OpCode.EFI_IFR_EQUAL_OP:
                                opCodeName = "==";
                                break;
                            case OpCode.EFI_IFR_NOT_EQUAL_OP:
                                opCodeName = "!=";
                                break;
                            case OpCode.EFI_IFR_LESS_THAN_OP:
                                opCodeName = "<";
                                break;
                            case OpCode.EFI_IFR_LESS_EQUAL_OP:
                                opCodeName = "<=";
                                break;
                            case OpCode.EFI_IFR_GREATER_EQUAL_OP:
                                opCodeName = ">=";
                                break;
                            case OpCode.EFI_IFR_GREATER_THAN_OP:
                                opCodeName = ">";
                                break;
                            case OpCode.EFI_IFR_BITWISE_AND_OP:
                                opCodeName = "&";
                                break;
                            case OpCode.EFI_IFR_BITWISE_OR_OP:
                                opCodeName = "|";
                                break;
                            case OpCode.EFI_IFR_BITWISE_NOT_OP:
                                opCodeName = "~";
                                break;
                            case OpCode.EFI_IFR_SHIFT_LEFT_OP:
                                opCodeName = "<<";
                                break;
                            case OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                                opCodeName = ">>";
                                break;
                            case OpCode.EFI_IFR_CONDITIONAL_OP:
                                opCodeName = "cond";
                                break;
                            case OpCode.EFI_IFR_MAP_OP:
                                opCodeName = "map";
                                break;
                            case OpCode.EFI_IFR_SET_OP:
                                opCodeName = "set";
                                break;
                            case OpCode.EFI_IFR_MATCH2_OP:
                                opCodeName = "match2";
                                break;
                        }

                        switch (curOpCode.OpCode)
                        {
                            case OpCode.EFI_IFR_NOT_OP:
                            case OpCode.EFI_IFR_BITWISE_NOT_OP:
                                // Unary operators prefix the single operand text, giving for
                                // example NOT x.
                                resultString2 = expressionStack.Pop();
                                expressionStack.Push(opCodeName + " " + resultString2);
                                if (noInsideExpression && (i != formExpression.OpCodeListHead.Count - 1) && (expressionStack.Count == 1))
                                {
                                    noInsideExpression = false;
                                    expressionStack.Push("(" + expressionStack.Pop() + ")");
                                }
                                break;

                            case OpCode.EFI_IFR_AND_OP:
                            case OpCode.EFI_IFR_OR_OP:
                            case OpCode.EFI_IFR_EQUAL_OP:
                            case OpCode.EFI_IFR_NOT_EQUAL_OP:
                            case OpCode.EFI_IFR_GREATER_THAN_OP:
                            case OpCode.EFI_IFR_GREATER_EQUAL_OP:
                            case OpCode.EFI_IFR_LESS_THAN_OP:
                            case OpCode.EFI_IFR_LESS_EQUAL_OP:
                            case OpCode.EFI_IFR_BITWISE_AND_OP:
                            case OpCode.EFI_IFR_BITWISE_OR_OP:
                            case OpCode.EFI_IFR_SHIFT_LEFT_OP:
                            case OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                            case OpCode.EFI_IFR_ADD_OP:
                            case OpCode.EFI_IFR_SUBTRACT_OP:
                            case OpCode.EFI_IFR_MULTIPLY_OP:
                            case OpCode.EFI_IFR_DIVIDE_OP:
                            case OpCode.EFI_IFR_MODULO_OP:
                                // Binary operators treat the top text as the right operand, so
                                // pushing a then b and applying SUBTRACT gives a - b.
                                resultString2 = expressionStack.Pop();
                                resultString = expressionStack.Pop();
                                expressionStack.Push(resultString + " " + opCodeName + " " + resultString2);
                                break;

                            // Pops the false text, the true text and the condition in that order,
                            // and builds cond(c ? t : f).
                            case OpCode.EFI_IFR_CONDITIONAL_OP:
                                resultString2 = expressionStack.Pop();
                                resultString2 = expressionStack.Pop() + " : " + resultString2;
                                resultString2 = " ? " + resultString2;
                                expressionStack.Push(opCodeName + "(" + expressionStack.Pop() + resultString2 + ")");
                                break;

                            case OpCode.EFI_IFR_MAP_OP:
                                // Pushes the operator name as a marker, renders every map entry
                                // above it, then folds the entries two at a time back down to the
                                // marker.
                                expressionStack.Push(opCodeName);

                                // Get all map pairs
                                for (int j = 0; j < curOpCode.MapExpressionList.Count; j++)
                                {
                                    FormExpression mapExpression = curOpCode.MapExpressionList[j];
                                    ExpressionToStringInternal(mapExpression, expressionStack);
                                }

                                // Compose map pair with format "comma, v1, v2, data " and get v1 string "v1, v2, data "
                                resultString = String.Empty;
                                // Each round pops a value and then its key. Keys k1, k2 with
                                // values v1, v2 give k1,v1;k2,v2;
                                while (expressionStack.Peek() != opCodeName)
                                {
                                    string tempString = expressionStack.Pop();
                                    resultString = expressionStack.Pop() + "," + tempString + ";" + resultString;
                                }
                                // Under the marker sits the MAP's input text, giving map(x :
                                // k1,v1;k2,v2;).
                                opCodeName = expressionStack.Pop();
                                expressionStack.Push(opCodeName + "(" + expressionStack.Pop() + " : " + resultString + ")");
                                break;

                            // Produces set(0xSSSS.0xOOOO, value), with storage id and offset as
                            // hex words and the value text popped from the stack.
                            case OpCode.EFI_IFR_SET_OP:
                                expressionStack.Push(opCodeName + "(0x" + ((IfrSet)curOpCode).VarStoreId.ToString("X4") + ".0x" + ((IfrSet)curOpCode).VarOffset.ToString("X4") + ", " + expressionStack.Pop() + ")");
                                break;

                            // Produces match2(a, b, SYNTAX), where b is the text that was on top.
                            case OpCode.EFI_IFR_MATCH2_OP:
                                resultString = expressionStack.Pop();
                                expressionStack.Push(opCodeName + "(" + expressionStack.Pop() + ", " +
                                                     resultString + ", " + ((IfrMatch2)curOpCode).SyntaxType.ToString().ToUpper() + ")");
                                break;
                        }

                        // For example, with x still waiting below, a + b is stored as (a + b);
                        // only the outermost result stays bare.
                        if (expressionStack.Count > 1)
                        {
                            // In case it is a nested expression inside another expression, we need to wrap them.
                            expressionStack.Push("(" + expressionStack.Pop() + ")");
                        }
                        break;

                    default:
                        // Opcodes without a text form push a marker naming the opcode and pop
                        // nothing, so the operators above them see it as an operand.
                        expressionStack.Push(" EXPUNSUPPORTED: " + curOpCode.OpCode.ToString() + " ");
                        break;
                }
            }
        }
    }
}
