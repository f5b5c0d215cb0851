using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// Class for Edk II variable 
    /// </summary>
    public class EdkVariable : EfiVariable
    {
        /// <summary>
        /// Selects which header layout a variable uses; None makes the constructors return early
        /// and leaves every header field at its default.
        /// </summary>
        public enum EdkVariableType
        {
            None,
            Variable,
            AuthenticatedVariable,
            VSS
        }

        /// <summary>
        /// Every variable header must start with this value; parsing and Replace reject a header
        /// whose StartId differs.
        /// </summary>
        public const UInt16 VARIABLE_DATA = 0x55AA;

        /// <summary>
        /// State bits are cleared one at a time as a variable moves through its life, so each later
        /// state is a subset of the earlier one's bits.
        /// </summary>
        public const byte VAR_IN_DELETED_TRANSITION = 0xFE;
        public const byte VAR_DELETED = 0xFD;
        public const byte VAR_HEADER_VALID_ONLY = 0x7F;
        public const byte VAR_ADDED = 0x3F;

        /// <summary>
        /// Default alignment of the next header; VSS stores use NumberOfPadSize instead, which
        /// makes headers packed with no gap.
        /// </summary>
        private const int NumberOfHeaderAlign = 4;
        /// <summary>
        /// A pad size of 1 gives an alignment mask of 0, so GetPadSize always returns 0 and name
        /// and data are never padded.
        /// </summary>
        private const int NumberOfPadSize = 1;

        private VARIABLE_HEADERS mVariableHeaders;
        private byte[] mName;
        private byte[] mData;
        private int mNumberOfHeaderAlign = NumberOfHeaderAlign;
        private int mNumberOfPadSize = NumberOfPadSize;

        /// <summary>
        /// Variable type
        /// </summary>
        EdkVariableType mVariableType = EdkVariableType.None;

        //
        // constructor
        //
        /// <summary>
        /// Constructor for Edk Variable type
        /// </summary>
        /// <param name="type">Variable type for EdkVariableType</param>
        /// <param name="name">name of variable</param>
        /// <param name="guid">guid of variable</param>
        /// <param name="data">data of variable</param>
        public EdkVariable(EdkVariableType type, string name, Guid guid, byte[] data)
        {
            // A null name or data leaves the object unset (type None, null name and data), and
            // later calls that read mName or mData will throw.
            if (name == null || data == null)
            {
                return;
            }

            if (type == EdkVariableType.None)
            {
                return;
            }

            VARIABLE_HEADERS headers = new VARIABLE_HEADERS();

            //
            // create header for new variable
            //
            if (type == EdkVariableType.Variable)
            {
                //
                // create header for new variable
                //
                headers.Variable.StartId = VARIABLE_DATA;
                // A new variable starts as fully added, so IsValid and IsAdded are true for it.
                headers.Variable.State = VAR_ADDED;
                headers.Variable.Reserved = 0;
                // New variables always get attribute value 0x07, whatever the caller wants; change
                // it afterwards through Attributes.
                headers.Variable.Attributes = 0x07;
                // Name is stored as UTF-16 with a two-byte terminator, e.g. "Boot" is (4 + 1) * 2
                // = 10 bytes.
                headers.Variable.NameSize = (UInt32)((name.Length + 1) * 2);
                headers.Variable.DataSize = (UInt32)data.Length;
                headers.Variable.VendorGuid = guid;
            }
            else if (type == EdkVariableType.AuthenticatedVariable || type == EdkVariableType.VSS)
            {
                //
                // create header for new variable
                //
                headers.AuthenticatedVariable.StartId = VARIABLE_DATA;
                headers.AuthenticatedVariable.State = VAR_ADDED;
                headers.AuthenticatedVariable.Reserved = 0;
                headers.AuthenticatedVariable.Attributes = 0x07;
                headers.AuthenticatedVariable.MonotonicCount = 0;
                // Timestamp and counters start at zero because the variable has no signing history
                // yet.
                headers.AuthenticatedVariable.TimeStamp = new EFI_TIME();
                headers.AuthenticatedVariable.PubKeyIndex = 0;
                headers.AuthenticatedVariable.NameSize = (UInt32)((name.Length + 1) * 2);
                headers.AuthenticatedVariable.DataSize = (UInt32)data.Length;
                headers.AuthenticatedVariable.VendorGuid = guid;
            }

            // VSS shares the authenticated header layout but is packed with 1-byte header
            // alignment.
            mNumberOfHeaderAlign = NumberOfHeaderAlign;
            if (type == EdkVariableType.VSS)
            {
                mNumberOfHeaderAlign = NumberOfPadSize;
            }

            mVariableType = type;
            mVariableHeaders = headers;
            // Set through the properties so NameSize and DataSize in the header follow the arrays;
            // this needs mVariableType set first.
            Name = name;
            Data = data;
        }

        /// <summary>
        /// Constructor for Edk VAriable
        /// </summary>
        /// <param name="type">Variable type for EdkVariableType</param>
        /// <param name="headers">Variable headers</param>
        /// <param name="name">Variable name bytes data</param>
        /// <param name="data">Variable bytes data</param>
        public EdkVariable(EdkVariableType type, VARIABLE_HEADERS headers, byte[] name, byte[] data)
        {
            if (type == EdkVariableType.None)
            {
                return;
            }

            // Only StartId is checked; sizes are trusted and the name and data arrays are kept as
            // passed, without copying.
            if (type == EdkVariableType.Variable)
            {
                if (headers.Variable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return;
                }
            }
            else if (type == EdkVariableType.AuthenticatedVariable || type == EdkVariableType.VSS)
            {
                if (headers.AuthenticatedVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return;
                }
            }

            mNumberOfHeaderAlign = NumberOfHeaderAlign;
            if (type == EdkVariableType.VSS)
            {
                mNumberOfHeaderAlign = NumberOfPadSize;
            }

            mVariableType = type;
            mVariableHeaders = headers;
            mName = name;
            mData = data;
        }

        /// <summary>
        /// Parse variable data
        /// </summary>
        /// <param name="type">Variable type for EdkVariableType</param>
        /// <param name="nvsData">Variable data</param>
        /// <param name="offset">The start offset of variable data</param>
        /// <returns>UefiVariable object, null if fail to parse variable data</returns>
        public static EdkVariable ParseVariable(EdkVariableType type, byte[] nvsData, int offset)
        {
            if (type == EdkVariableType.None)
            {
                return null;
            }

            VARIABLE_HEADERS headers = new VARIABLE_HEADERS();
            byte[] nameBytes = null;
            byte[] dataBytes = null;
            int nameBytesLength = 0;
            int dataBytesLength = 0;
            int variableNameOffset = 0;
            int variableDataOffset = 0;

            //
            // Get variable header information (variable name bytes array length and variable data bytes array length)
            //
            if (type == EdkVariableType.Variable)
            {
                // The header is read at offset; the name follows right after the header and the
                // data follows the name.
                VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<VARIABLE_HEADER>(nvsData, offset);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return null;
                }

                headers.Variable = headersVariable;
                // An erased header (State 0xFF or any size or attribute field all ones) gives name
                // and data sizes of 0.
                nameBytesLength = NameSizeOfVariable(headersVariable);
                variableNameOffset = GetVariableNameOffset(headersVariable);
                dataBytesLength = DataSizeOfVariable(headersVariable);
                variableDataOffset = GetVariableDataOffset(type, headersVariable);
            }
            else if (type == EdkVariableType.AuthenticatedVariable)
            {
                AUTHENTICATED_VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<AUTHENTICATED_VARIABLE_HEADER>(nvsData, offset);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return null;
                }

                headers.AuthenticatedVariable = headersVariable;
                nameBytesLength = NameSizeOfVariable(headersVariable);
                variableNameOffset = GetVariableNameOffset(headersVariable);
                dataBytesLength = DataSizeOfVariable(headersVariable);
                variableDataOffset = GetVariableDataOffset(type, headersVariable);
            }
            else if (type == EdkVariableType.VSS)
            {
                AUTHENTICATED_VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<AUTHENTICATED_VARIABLE_HEADER>(nvsData, offset);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return null;
                }

                headers.AuthenticatedVariable = headersVariable;
                // VSS takes the raw sizes without the erased-header check used by the other two
                // types.
                nameBytesLength = (Int32)headersVariable.NameSize;
                variableNameOffset = Marshal.SizeOf(typeof(AUTHENTICATED_VARIABLE_HEADER));
                dataBytesLength = (Int32)headersVariable.DataSize;
                variableDataOffset = variableNameOffset + nameBytesLength;
            }

            /********************************************************/
            //
            // get variable name bytes data
            //
            nameBytes = new byte[nameBytesLength];
            // The copy throws if the header sizes point past the end of nvsData.
            Array.Copy(nvsData, offset + variableNameOffset, nameBytes, 0, nameBytes.Length);

            //
            // get variable data
            //
            dataBytes = new byte[dataBytesLength];
            Array.Copy(nvsData, offset + variableDataOffset, dataBytes, 0, dataBytes.Length);
            /********************************************************/

            return new EdkVariable(type, headers, nameBytes, dataBytes);
        }

        /// <summary>
        /// Generate whole bytes data of the variable
        /// </summary>
        /// <returns>whole bytes data of the variable</returns>
        public override byte[] ToBytes()
        {
            byte[] variableData;
            int variableDataLength = 0;
            int offset = 0;

            // The buffer length is the header-aligned size of the whole variable, so it may end
            // with a gap up to the next header.
            variableDataLength = GetNextVariableOffset();

            //
            // Allocate data buffer
            //
            variableData = new byte[variableDataLength];

            //
            // Set all bytes to 0xff in order to keep the same value after transformation
            //
            for (int i = 0; i < variableData.Length; i++)
            {
                // Any gaps left between fields and the trailing alignment stay 0xFF, which is the
                // erased flash value, so the bytes round-trip unchanged.
                variableData[i] = 0xff;
            }

            //
            // Set variable header data
            //
            if (mVariableType == EdkVariableType.Variable)
            {
                // The header is written from the stored struct, so header size fields must already
                // match mName and mData; the Name and Data setters keep them in step.
                Array.Copy(CommonMethod.StructureToByteArray(mVariableHeaders.Variable), variableData, Marshal.SizeOf(typeof(VARIABLE_HEADER)));
            }
            else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
            {
                Array.Copy(CommonMethod.StructureToByteArray(mVariableHeaders.AuthenticatedVariable), variableData, Marshal.SizeOf(typeof(AUTHENTICATED_VARIABLE_HEADER)));
            }
            //
            // Set variable name bytes buffer 
            //
            offset = GetVariableNameOffset();
            // The name is written from the array length rather than NameSize, so a header built by
            // the second constructor with a different NameSize is written out as it stands.
            Array.Copy(mName, 0, variableData, offset, mName.Length);

            //
            // Set variable data buffer
            //
            offset += mName.Length + GetPadSize(mName.Length);
            // The data starts after the name plus any pad; with a pad size of 1 the pad is 0.
            Array.Copy(mData, 0, variableData, offset, mData.Length);

            return variableData;
        }

        /// <summary>
        /// Replace variable data
        /// </summary>
        /// <param name="data">Data for replace</param>
        public override void Replace(byte[] data)
        {
            // Parses data as a whole variable starting at offset 0, using the layout of this
            // object's current type.
            VARIABLE_HEADERS headers = new VARIABLE_HEADERS();
            byte[] nameBytes = null;
            byte[] dataBytes = null;
            int nameBytesLength = 0;
            int dataBytesLength = 0;
            int variableNameOffset = 0;
            int variableDataOffset = 0;

            //
            // Get variable header information (variable name bytes array length and variable data bytes array length)
            //
            if (mVariableType == EdkVariableType.Variable)
            {
                VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<VARIABLE_HEADER>(data, 0);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    // A bad StartId leaves the object unchanged instead of throwing.
                    return;
                }

                headers.Variable = headersVariable;
                nameBytesLength = NameSizeOfVariable(headersVariable);
                variableNameOffset = GetVariableNameOffset(headersVariable);
                dataBytesLength = DataSizeOfVariable(headersVariable);
                variableDataOffset = GetVariableDataOffset(mVariableType, headersVariable);
            }
            else if (mVariableType == EdkVariableType.AuthenticatedVariable)
            {
                AUTHENTICATED_VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<AUTHENTICATED_VARIABLE_HEADER>(data, 0);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return;
                }

                headers.AuthenticatedVariable = headersVariable;
                nameBytesLength = NameSizeOfVariable(headersVariable);
                variableNameOffset = GetVariableNameOffset(headersVariable);
                dataBytesLength = DataSizeOfVariable(headersVariable);
                variableDataOffset = GetVariableDataOffset(mVariableType, headersVariable);
            }
            else if (mVariableType == EdkVariableType.VSS)
            {
                AUTHENTICATED_VARIABLE_HEADER headersVariable = CommonMethod.ConvertDataToStructure<AUTHENTICATED_VARIABLE_HEADER>(data, 0);
                //
                // Check variable is valid
                //
                if (headersVariable.StartId != EdkVariable.VARIABLE_DATA)
                {
                    return;
                }

                headers.AuthenticatedVariable = headersVariable;
                nameBytesLength = (Int32)headersVariable.NameSize;
                variableNameOffset = Marshal.SizeOf(typeof(AUTHENTICATED_VARIABLE_HEADER));
                dataBytesLength = (Int32)headersVariable.DataSize;
                variableDataOffset = variableNameOffset + nameBytesLength;
            }

            /********************************************************/
            //
            // get variable name bytes data
            //
            nameBytes = new byte[nameBytesLength];
            Array.Copy(data, variableNameOffset, nameBytes, 0, nameBytes.Length);

            //
            // get variable data
            //
            dataBytes = new byte[dataBytesLength];
            Array.Copy(data, variableDataOffset, dataBytes, 0, dataBytes.Length);
            /********************************************************/

            mVariableHeaders = headers;
            // The header, name and data are replaced together only after both copies succeed, so a
            // short buffer that throws leaves the old content in place.
            mName = nameBytes;
            mData = dataBytes;
        }

        #region Public properties
        [Category("EFI Variable")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ushort StartID
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    return mVariableHeaders.Variable.StartId;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return mVariableHeaders.AuthenticatedVariable.StartId;
                }
                return 0;
            }
            set
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    mVariableHeaders.Variable.StartId = value;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.StartId = value;
                }
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public byte State
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    return mVariableHeaders.Variable.State;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return mVariableHeaders.AuthenticatedVariable.State;
                }
                return 0;
            }
            set
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    mVariableHeaders.Variable.State = value;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.State = value;
                }
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        public override string Name
        {
            get
            {
                // An empty name array gives an empty string; a name without its terminator loses
                // its last character.
                if (mName.Length == 0)
                {
                    return string.Empty;
                }
                else
                {
                    // Only the low byte of each UTF-16 unit is kept, so names are read correctly
                    // only if they are single-byte characters.
                    byte[] name = new byte[mName.Length / 2];
                    for (int i = 0; i < name.Length; i++)
                    {
                        name[i] = mName[i * 2];
                    }
                    // The last kept byte is the terminator and is left out.
                    return Encoding.UTF8.GetString(name, 0, name.Length - 1);
                }
            }
            set
            {
                byte[] name = new byte[(value.Length + 1) * 2];

                //
                // Convert variable name to bytes array
                //
                for (int i = 0; i < value.Length; i++)
                {
                    // Convert.ToByte throws for characters above 255, so only single-byte names
                    // can be set.
                    name[i * 2] = Convert.ToByte(value[i]);
                    name[i * 2 + 1] = 0;
                }

                //
                // End with 0x00 0x00
                //
                name[value.Length * 2] = 0;
                name[value.Length * 2 + 1] = 0;
                mName = name;

                if (mVariableType == EdkVariableType.Variable)
                {
                    // NameSize is kept equal to the new array length so ToBytes and the size
                    // helpers agree.
                    mVariableHeaders.Variable.NameSize = (UInt32)((value.Length + 1) * 2);
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.NameSize = (UInt32)((value.Length + 1) * 2);
                }
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public override Guid VendorGuid
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    return mVariableHeaders.Variable.VendorGuid;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return mVariableHeaders.AuthenticatedVariable.VendorGuid;
                }
                return Guid.Empty;
            }
            set
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    mVariableHeaders.Variable.VendorGuid = value;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.VendorGuid = value;
                }
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public override uint Attributes
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    return mVariableHeaders.Variable.Attributes;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return mVariableHeaders.AuthenticatedVariable.Attributes;
                }
                return 0;
            }
            set
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    mVariableHeaders.Variable.Attributes = value;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.Attributes = value;
                }
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public override uint DataSize
        {
            get
            {
                // Taken from the array rather than the header, so it stays right even if the
                // header DataSize disagrees.
                return (UInt32)mData.Length;
            }
        }

        [Category("EFI Variable")]
        [Description("")]
        public override byte[] Data
        {
            get
            {
                return mData;
            }
            set
            {
                // The array is kept as given, not copied; a null value throws on the Length access
                // below.
                mData = value;

                if (mVariableType == EdkVariableType.Variable)
                {
                    mVariableHeaders.Variable.DataSize = (UInt32)mData.Length;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    mVariableHeaders.AuthenticatedVariable.DataSize = (UInt32)mData.Length;
                }
            }
        }

        /// <summary>
        /// variable length in bytes
        /// </summary>
        [Browsable(false)]
        public override int VariableLength
        {
            get
            {
                return GetNextVariableOffset();
            }
        }

        /// <summary>
        /// Whether the variable is deleted
        /// </summary>
        [Browsable(false)]
        public override bool Deleted
        {
            get { return IsDeleted; }
        }

        /// <summary>
        /// Whether the variable is valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    // Valid means exactly VAR_ADDED (0x3F), so a variable in deleted transition
                    // counts as invalid.
                    return mVariableHeaders.Variable.State == EdkVariable.VAR_ADDED;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return mVariableHeaders.AuthenticatedVariable.State == EdkVariable.VAR_ADDED;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsInDeletedTransition
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    // The low four bits of State are inverted and masked with ~0xFE = 0x01, so
                    // this is true when bit 0 is clear: State 0x3E gives ~(0xFE) & 0x01 = 0x01,
                    // which is true.
                    return (byte)(~(mVariableHeaders.Variable.State | 0xF0) & ~VAR_IN_DELETED_TRANSITION) != 0;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return (byte)(~(mVariableHeaders.AuthenticatedVariable.State | 0xF0) & ~VAR_IN_DELETED_TRANSITION) != 0;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsDeleted
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    // ~0xFD = 0x02, so this tests for a cleared bit 1: State 0x3C gives ~0xFC &
                    // 0x02 = 0x02, which is true.
                    return (byte)(~(mVariableHeaders.Variable.State | 0xF0) & ~VAR_DELETED) != 0;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return (byte)(~(mVariableHeaders.AuthenticatedVariable.State | 0xF0) & ~VAR_DELETED) != 0;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsHeadValidOnly
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    // The high four bits are examined with mask ~0x7F = 0x80, so this is true once
                    // bit 7 is cleared.
                    return (byte)(~(mVariableHeaders.Variable.State | 0x0F) & ~VAR_HEADER_VALID_ONLY) != 0;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return (byte)(~(mVariableHeaders.AuthenticatedVariable.State | 0x0F) & ~VAR_HEADER_VALID_ONLY) != 0;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsAdded
        {
            get
            {
                if (mVariableType == EdkVariableType.Variable)
                {
                    // Both sides are ints; ~(State | 0x0F) equals ~0x3F only when the high four
                    // bits of State are exactly 0x3 (for example 0x3F or 0x3C).
                    return ~(mVariableHeaders.Variable.State | 0x0F) == ~VAR_ADDED;
                }
                else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
                {
                    return ~(mVariableHeaders.AuthenticatedVariable.State | 0x0F) == ~VAR_ADDED;
                }
                return false;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Calculate how much the value must be increased (in bytes) to make the supplied size a multiple of the alignment.
        /// </summary>
        /// <param name="size">The length specified</param>
        /// <returns>Length, in bytes, that must be added to the input size to make to result a multiple of the specified alignment.</returns>
        public int GetPadSize(int size)
        {
            int alignmentValue = (int)mNumberOfPadSize;
            int alignmentMask = alignmentValue - 1;
            // Returns the bytes needed to reach the next multiple; for example, with alignment 4
            // and size 10 this gives (-10) & 3 = 2. This needs a power-of-two alignment.
            return (-size) & alignmentMask;
        }

        /// <summary>
        /// Calculate the size of the next variable header
        /// </summary>
        /// <param name="size">Length, in bytes, of input size (must subtracted point of the length)</param>
        /// <returns>The size of the next variable header</returns>
        public int HeaderAlign(int size)
        {
            int alignment = mNumberOfHeaderAlign;
            // Rounds up to the alignment; for example, with alignment 4, 45 becomes 48. With VSS
            // alignment 1 the value is returned unchanged.
            return (size + alignment - 1) & ~(alignment - 1);
        }

        /// <summary>
        /// Calculate how much the value must be increased (in bytes) to make the supplied size a multiple of the alignment.
        /// </summary>
        /// <param name="size">The length specified</param>
        /// <returns>Length, in bytes, that must be added to the input size to make to result a multiple of the specified alignment.</returns>
        public static int GetPadSize(EdkVariableType type, int size)
        {
            // The type argument is ignored; the pad always uses NumberOfPadSize and so is always
            // 0.
            int alignmentValue = NumberOfPadSize;
            int alignmentMask = alignmentValue - 1;
            return (-size) & alignmentMask;
        }

        /// <summary>
        /// Calculate the size of the next variable header
        /// </summary>
        /// <param name="size">Length, in bytes, of input size (must subtracted point of the length)</param>
        /// <returns>The size of the next variable header</returns>
        public static int HeaderAlign(EdkVariableType type, int size)
        {
            // Must match the per-instance choice in the constructors so static and instance size
            // math give the same length.
            int alignment = NumberOfHeaderAlign;
            if (type == EdkVariable.EdkVariableType.VSS)
            {
                alignment = NumberOfPadSize;
            }
            return (size + alignment - 1) & ~(alignment - 1);
        }

        /// <summary>
        /// Get the name size of this variable
        /// </summary>
        /// <returns>The name size of this variable</returns>
        public int NameSizeOfVariable()
        {
            return mName.Length;
        }

        /// <summary>
        /// Get the name size of variable
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The name size of variable</returns>
        public static int NameSizeOfVariable(VARIABLE_HEADER variable)
        {
            // Any all-ones field means the header is erased flash, so it is treated as having no
            // name.
            if ((variable.State == (byte)0xff) ||
                variable.DataSize == (UInt32)0xffffffff ||
                variable.NameSize == (UInt32)0xffffffff ||
                variable.Attributes == (UInt32)0xffffffff)
            {
                return 0;
            }

            return (Int32)variable.NameSize;
        }

        /// <summary>
        /// Get the name size of variable
        /// </summary>
        /// <returns>The name size of variable</returns>
        public static int NameSizeOfVariable(AUTHENTICATED_VARIABLE_HEADER variable)
        {
            if ((variable.State == (byte)0xff) ||
                variable.DataSize == (UInt32)0xffffffff ||
                variable.NameSize == (UInt32)0xffffffff ||
                variable.Attributes == (UInt32)0xffffffff)
            {
                return 0;
            }

            return (Int32)variable.NameSize;
        }

        /// <summary>
        /// Get the data size of this variable
        /// </summary>
        /// <returns>The data size of this variable</returns>
        public int DataSizeOfVariable()
        {
            return mData.Length;
        }

        /// <summary>
        /// Get the data size of the variable
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The data size of this variable</returns>
        public static int DataSizeOfVariable(VARIABLE_HEADER variable)
        {
            if ((variable.State == (byte)0xff) ||
                variable.DataSize == (UInt32)0xffffffff ||
                variable.NameSize == (UInt32)0xffffffff ||
                variable.Attributes == (UInt32)0xffffffff)
            {
                return 0;
            }

            return (Int32)variable.DataSize;
        }

        /// <summary>
        /// Get the data size of the variable
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The data size of this variable</returns>
        public static int DataSizeOfVariable(AUTHENTICATED_VARIABLE_HEADER variable)
        {
            if ((variable.State == (byte)0xff) ||
                variable.DataSize == (UInt32)0xffffffff ||
                variable.NameSize == (UInt32)0xffffffff ||
                variable.Attributes == (UInt32)0xffffffff)
            {
                return 0;
            }

            return (Int32)variable.DataSize;
        }

        /// <summary>
        /// Get the offset of UINT16 (in bytes) value
        /// </summary>
        /// <returns>The offset of UINT16 value</returns>
        public int GetVariableNameOffset()
        {
            if (mVariableType == EdkVariableType.Variable)
            {
                // The name begins right after the header, so the offset equals the marshalled
                // header size, which depends on the struct layout.
                return Marshal.SizeOf(typeof(VARIABLE_HEADER));
            }
            else if (mVariableType == EdkVariableType.AuthenticatedVariable || mVariableType == EdkVariableType.VSS)
            {
                return Marshal.SizeOf(typeof(AUTHENTICATED_VARIABLE_HEADER));
            }
            return 0;
        }

        /// <summary>
        /// Get the offset of UINT16 (in bytes) value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The offset of UINT16 value</returns>
        public static int GetVariableNameOffset(VARIABLE_HEADER variable)
        {
            // The argument is not used; the offset depends only on the header type.
            return Marshal.SizeOf(typeof(VARIABLE_HEADER));
        }

        /// <summary>
        /// Get the offset of UINT16 (in bytes) value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The offset of UINT16 value</returns>
        public static int GetVariableNameOffset(AUTHENTICATED_VARIABLE_HEADER variable)
        {
            return Marshal.SizeOf(typeof(AUTHENTICATED_VARIABLE_HEADER));
        }

        /// <summary>
        /// Get the variable data offset value
        /// </summary>
        /// <returns>The variable data offset</returns>
        public int GetVariableDataOffset()
        {
            int offset = GetVariableNameOffset();
            offset += NameSizeOfVariable();
            offset += GetPadSize(NameSizeOfVariable());

            return offset;
        }

        /// <summary>
        /// Get the variable data offset value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The variable data offset</returns>
        public static int GetVariableDataOffset(EdkVariableType type, VARIABLE_HEADER variable)
        {
            int offset = GetVariableNameOffset(variable);
            offset += NameSizeOfVariable(variable);
            offset += GetPadSize(type, NameSizeOfVariable(variable));

            return offset;
        }

        /// <summary>
        /// Get the variable data offset value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The variable data offset</returns>
        public static int GetVariableDataOffset(EdkVariableType type, AUTHENTICATED_VARIABLE_HEADER variable)
        {
            int offset = GetVariableNameOffset(variable);
            offset += NameSizeOfVariable(variable);
            offset += GetPadSize(type, NameSizeOfVariable(variable));

            return offset;
        }

        /// <summary>
        /// Get the offset of next UINT16 (in bytes) value
        /// </summary>
        /// <returns>The offset of UINT16 value</returns>
        public int GetNextVariableOffset()
        {
            // The total runs from header start through the data and its pad, then is rounded up to
            // the header alignment; for example, a 60-byte header with a 10-byte name and 5 bytes
            // of data gives 75, which becomes 76 with alignment 4.
            int Offset = GetVariableDataOffset();
            Offset += DataSizeOfVariable();
            Offset += GetPadSize(DataSizeOfVariable());

            return HeaderAlign(Offset);
        }

        /// <summary>
        /// Get the offset of UINT16 (in bytes) value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The offset of UINT16 value</returns>
        public static int GetNextVariableOffset(EdkVariableType type, VARIABLE_HEADER variable)
        {
            // The static forms work from a raw header before an object exists, so they can be used
            // to step from one variable to the next in an image.
            int Offset = GetVariableDataOffset(type, variable);
            Offset += DataSizeOfVariable(variable);
            Offset += GetPadSize(type, DataSizeOfVariable(variable));

            return HeaderAlign(type, Offset);
        }

        /// <summary>
        /// Get the offset of UINT16 (in bytes) value
        /// </summary>
        /// <param name="variable">The object of the variable</param>
        /// <returns>The offset of UINT16 value</returns>
        public static int GetNextVariableOffset(EdkVariableType type, AUTHENTICATED_VARIABLE_HEADER variable)
        {
            int Offset = GetVariableDataOffset(type, variable);
            Offset += DataSizeOfVariable(variable);
            Offset += GetPadSize(type, DataSizeOfVariable(variable));

            return HeaderAlign(type, Offset);
        }
        #endregion
    }
}
