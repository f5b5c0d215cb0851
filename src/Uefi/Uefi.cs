/*
 * Defines byte-exact C# images of binary UEFI structures: HII form (IFR) opcodes, firmware file
 * sections, variable store and variable headers, the PCD database header and certificate headers,
 * along with a few enums and the INvStorage interface. There are no methods; every type is data
 * only. The structs nest rather than inherit. Most IFR opcode structs start with
 * EFI_IFR_OP_HEADER, and those that carry a question follow it with EFI_IFR_QUESTION_HEADER, which
 * in turn holds EFI_IFR_STATEMENT_HEADER and VAR_STORE_INFO. Sequential layout with Pack = 1
 * places each field directly after the previous one with no padding, so field offsets add up
 * exactly from the field sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Uefi
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A GUID-extended opcode whose only payload after EFI_IFR_GUID_HEADER is a 16-bit timeout; it
    /// is two bytes wide, unlike the one-byte TimeOut in EFI_IFR_WARNING_IF.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_TIMEOUT
    {
        public EFI_IFR_GUID_HEADER Header;
        public UInt16 TimeOut;
    }

    /// <summary>
    /// Also built on EFI_IFR_GUID_HEADER rather than EFI_IFR_OP_HEADER, followed by two 16-bit ids
    /// in the order QuestionId then NameId.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_GUID_VAREQNAME
    {
        public EFI_IFR_GUID_HEADER Header;
        public UInt16 QuestionId;
        public UInt16 NameId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_IMAGE
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 Id;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_INCONSISTENT_IF
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 Error;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_MATCH2
    {                                                          
        public EFI_IFR_OP_HEADER Header;
        public Guid SyntaxType;                                 
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_NO_SUBMIT_IF
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 Error;
    }

    /// <summary>
    /// The four EFI_IFR_NUMERIC_* variants share the same prefix of op header, question header and
    /// Flags. They differ only in the width of the trailing min/max/step block, which is 3, 6, 12
    /// or 24 bytes for U8, U16, U32 and U64. The variant has to be chosen before reading past
    /// Flags, because the fields after it depend on the width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_NUMERIC_U16
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U16 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_NUMERIC_U32
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U32 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_NUMERIC_U64
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U64 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_NUMERIC_U8
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U8 data;
    }

    /// <summary>
    /// Only Header, Option, Flags and Type are mapped here; any bytes that follow Type in the
    /// stream lie outside this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ONE_OF_OPTION
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 Option;
        public byte Flags;
        public byte Type;
    }

    /// <summary>
    /// The EFI_IFR_ONE_OF_* variants match the EFI_IFR_NUMERIC_* variants field for field, reusing
    /// the same MINMAXSTEP_DATA types, so each one-of width has the same byte size as the numeric
    /// struct of that width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ONE_OF_U16
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U16 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ONE_OF_U32
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U32 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ONE_OF_U64
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U64 data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ONE_OF_U8
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
        public MINMAXSTEP_DATA_U8 data;
    }

    /// <summary>
    /// MaxContainers comes before Flags here, the reverse of the numeric and one-of structs, where
    /// Flags comes right after the question header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_ORDERED_LIST
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte MaxContainers;
        public byte Flags;
    }

    /// <summary>
    /// MinSize and MaxSize are 16-bit here, while EFI_IFR_STRING stores its limits as single bytes,
    /// so the two structs cannot be read in place of each other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_PASSWORD
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public UInt16 MinSize;
        public UInt16 MaxSize;
    }

    /// <summary>
    /// This struct is 11 bytes: 4 for the statement header, 2 each for QuestionId, VarStoreId and
    /// the VarStoreInfo union, and 1 for Flags. It has no op header of its own and is always
    /// embedded right after one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_HEADER
    {
        public EFI_IFR_STATEMENT_HEADER Statement;
        public UInt16 QuestionId;
        public UInt16 VarStoreId;
        public VAR_STORE_INFO VarStoreInfo;
        public byte Flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_REF1
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 QuestionId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_REF2
    {
        public EFI_IFR_OP_HEADER Header;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_REF3
    {
        public EFI_IFR_OP_HEADER Header;
    }

    /// <summary>
    /// Each of REF3, REF3_2 and REF3_3 extends the one before it by appending fields: REF3 is the
    /// bare header, REF3_2 adds a 16-bit DevicePath, and REF3_3 adds a Guid after that.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_REF3_2
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 DevicePath;

    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_QUESTION_REF3_3
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 DevicePath;
        public Guid Guid;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_READ
    {
        public EFI_IFR_OP_HEADER Header;
    }
    /// <summary>
    /// EFI_IFR_REF through EFI_IFR_REF4 grow by appending one field each: FormId, then QuestionId,
    /// then FormSetId, then DevicePath. EFI_IFR_REF5 carries only the two headers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REF
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public UInt16 FormId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REF2
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public UInt16 FormId;
        public UInt16 QuestionId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REF3
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public UInt16 FormId;
        public UInt16 QuestionId;
        public Guid FormSetId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REF4
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public UInt16 FormId;
        public UInt16 QuestionId;
        public Guid FormSetId;
        public UInt16 DevicePath;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REF5
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REFRESH
    {
        public EFI_IFR_OP_HEADER Header;
        public byte RefreshInterval;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_REFRESH_ID
    {
        public EFI_IFR_OP_HEADER Header;
        public Guid RefreshEventGroupId;
    }

    /// <summary>
    /// A statement header follows the op header directly, with no question header, so this struct
    /// has no QuestionId or VarStoreId.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_RESET_BUTTON
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_STATEMENT_HEADER Statement;
        public UInt16 DefaultId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_RULE
    {
        public EFI_IFR_OP_HEADER Header;
        public byte RuleId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_SECURITY
    {
        public EFI_IFR_OP_HEADER Header;
        public Guid Permissions;
    }

    /// <summary>
    /// VarStoreInfo is typed as a plain UInt16 here instead of the VAR_STORE_INFO union; both
    /// occupy the same two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_SET
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 VarStoreId;
        public UInt16 VarStoreInfo;
        public byte VarStoreType;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_STATEMENT
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_STATEMENT_HEADER Statement;
    }

    /// <summary>
    /// Two 16-bit ids, 4 bytes in total. This is the first part of EFI_IFR_QUESTION_HEADER and also
    /// appears on its own in non-question statements such as TEXT, SUBTITLE and RESET_BUTTON.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_STATEMENT_HEADER
    {
        public UInt16 Prompt;
        public UInt16 Help;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_STRING
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte MinSize;
        public byte MaxSize;
        public byte Flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_STRING_REF1
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 StringId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_SUBTITLE
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_STATEMENT_HEADER Statement;
        public byte Flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_SUPPRESS_IF
    {
        public EFI_IFR_OP_HEADER Header;
    }

    /// <summary>
    /// TextTwo sits between the statement header and the two trailing bytes, Flags and Key.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_TEXT
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_STATEMENT_HEADER Statement;
        public UInt16 TextTwo;
        public byte Flags;
        public byte Key;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_THIS
    {
        public EFI_IFR_OP_HEADER Header;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_TIME
    {
        public EFI_IFR_OP_HEADER Header;
        public EFI_IFR_QUESTION_HEADER Question;
        public byte Flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_TO_STRING
    {
        public EFI_IFR_OP_HEADER Header;
        public byte Format;
    }

    /// <summary>
    /// Every member is placed at offset 0, so this is a union: all fields share the same storage,
    /// and the struct is as large as its largest member, at least 8 bytes because of U64. Writing
    /// one member and reading another reinterprets the same bytes. For example, after U64 = 0x0102,
    /// reading U8 gives 0x02 on a little-endian machine. U8 and b alias the same single byte.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct EFI_IFR_TYPE_VALUE
    {
        [FieldOffset(0)]
        public byte U8;
        [FieldOffset(0)]
        public UInt16 U16;
        [FieldOffset(0)]
        public UInt32 U32;
        [FieldOffset(0)]
        public UInt64 U64;
        [FieldOffset(0)]
        public byte b;
        [FieldOffset(0)]
        public EFI_HII_TIME Time;
        [FieldOffset(0)]
        public EFI_HII_DATE Date;
        [FieldOffset(0)]
        public UInt16 String;
        [FieldOffset(0)]
        public EFI_HII_REF Ref;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_VALUE
    {
        public EFI_IFR_OP_HEADER Header;
    }

    /// <summary>
    /// The field order here is Guid then VarStoreId, whereas EFI_IFR_VARSTORE_EFI puts VarStoreId
    /// before Guid, so the two cannot share offsets beyond the op header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_VARSTORE
    {
        public EFI_IFR_OP_HEADER Header;
        public Guid Guid;
        public UInt16 VarStoreId;
        public UInt16 Size;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public byte[] Name;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_VARSTORE_EFI
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 VarStoreId;
        public Guid Guid;
        public UInt32 Attributes;
        public UInt16 Size;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public byte[] Name;
    }

    /// <summary>
    /// Matches the prefix of EFI_IFR_VARSTORE_EFI up to and including Attributes, but has no Size
    /// or Name fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_VARSTORE_EFI_OLD
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 VarStoreId;
        public Guid Guid;
        public UInt32 Attributes;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_VARSTORE_NAME_VALUE
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 VarStoreId;
        public Guid Guid;
    }

    /// <summary>
    /// TimeOut here is a single byte, so it can hold 0 to 255 only.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_WARNING_IF
    {
        public EFI_IFR_OP_HEADER Header;
        public UInt16 Warning;
        public byte TimeOut;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_WRITE
    {
        public EFI_IFR_OP_HEADER Header;
    }






    /// <summary>
    /// The values run consecutively from 0 to 5. Because the 8-bit type is 0, a default-initialized
    /// EFI_PCD_TYPE reads as EFI_PCD_TYPE_8.
    /// </summary>
    public enum EFI_PCD_TYPE
    {
        EFI_PCD_TYPE_8 = 0,    //  An 8-bit PCD entry
        EFI_PCD_TYPE_16 = 1,   //  A 16-bit PCD entry
        EFI_PCD_TYPE_32 = 2,   //  A 32-bit PCD entry
        EFI_PCD_TYPE_64 = 3,   //  A 64-bit PCD entry
        EFI_PCD_TYPE_BOOL = 4,   //  A Boolean PCD entry
        EFI_PCD_TYPE_PTR = 5    //  A PCD entry with pointer to a buffer
    }

    /// <summary>
    /// This struct is 16 bytes. Pad1 at offset 7 places Nanosecond at offset 8, since Pack = 1
    /// inserts no padding of its own. TimeZone then sits at 12, Daylight at 14 and Pad2 at 15.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_TIME
    {
        public UInt16 Year;              //  1900 - 9999
        public byte Month;             //  1 - 12
        public byte Day;               //  1 - 31
        public byte Hour;              //  0 - 23
        public byte Minute;            //  0 - 59
        public byte Second;            //  0 - 59
        public byte Pad1;
        public uint Nanosecond;        //  0 - 999,999,999
        public UInt16 TimeZone;          //  –1440 to 1440 or 2047
        public byte Daylight;
        public byte Pad2;
    }

    /// <summary>
    /// EFI_USER_INTERFACE_SECTION and EFI_USER_INTERFACE_SECTION2 differ only in the common header
    /// type that precedes the UTF-16 name array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_USER_INTERFACE_SECTION
    {
        public EFI_COMMON_SECTION_HEADER CommonHeader;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public UInt16[] FileNameString;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_USER_INTERFACE_SECTION2
    {
        public EFI_COMMON_SECTION_HEADER2 CommonHeader;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public UInt16[] FileNameString;
    }

    /// <summary>
    /// The version sections place a 16-bit BuildNumber between the common header and the UTF-16
    /// string. As with the user-interface sections, the "2" form differs only in its header type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_VERSION_SECTION
    {
        public EFI_COMMON_SECTION_HEADER CommonHeader;
        public UInt16 BuildNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public UInt16[] VersionString;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_VERSION_SECTION2
    {
        public EFI_COMMON_SECTION_HEADER2 CommonHeader;
        public UInt16 BuildNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]  // Hack. BAD STRUCT. Cannot do this.
        public UInt16[] VersionString;
    }

    /// <summary>
    /// The defined values jump from 2 to 7. Casting 3 to 6 into this enum still succeeds, but it
    /// produces unnamed values: Enum.IsDefined returns false for them, and ToString prints just the
    /// number.
    /// </summary>
    public enum FitTableType
    {
        FIT_TABLE_TYPE_HEADER = 0,
        FIT_TABLE_TYPE_MICROCODE = 1,
        FIT_TABLE_TYPE_STARTUP_ACM = 2,
        FIT_TABLE_TYPE_BIOS_MODULE = 7,
        FIT_TABLE_TYPE_TPM_POLICY = 8,
        FIT_TABLE_TYPE_BIOS_POLICY = 9,
        FIT_TABLE_TYPE_TXT_POLICY = 10,
        FIT_TABLE_TYPE_KEY_MANIFEST = 11,
        FIT_TABLE_TYPE_BOOT_POLICY_MANIFEST = 12,
        FIT_TABLE_TYPE_BIOS_DATA_AREA = 13
    }


    /// <summary>
    /// Offset and Length are typed as int, so the region they describe is limited to int range.
    /// VariableList exposes a mutable List, so callers can change its contents directly.
    /// </summary>
    public interface INvStorage
    {
        List<EfiVariable> VariableList { get; }
        NvStorageType Type { get; }
        void Reclaim();
        EfiVariable GetVariable(string name, Guid guid);
        int Offset { get; }
        int Length { get; }
    }

    /// <summary>
    /// The MINMAXSTEP_DATA structs are three fields of one width each, giving 6, 12, 3 and 24 bytes
    /// for U16, U32, U8 and U64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINMAXSTEP_DATA_U16
    {
        public UInt16 MinValue;
        public UInt16 MaxValue;
        public UInt16 Step;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINMAXSTEP_DATA_U32
    {
        public UInt32 MinValue;
        public UInt32 MaxValue;
        public UInt32 Step;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINMAXSTEP_DATA_U64
    {
        public UInt64 MinValue;
        public UInt64 MaxValue;
        public UInt64 Step; // or CustomId
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MINMAXSTEP_DATA_U8
    {
        public byte MinValue;
        public byte MaxValue;
        public byte Step;
    }

    /// <summary>
    /// None is 0, so a field of this type left at its default value reads as None.
    /// </summary>
    public enum NvStorageType
    {
        None = 0,
        SystemNvData = 1,
        NvarStorage = 2,
    }

    /// <summary>
    /// Field offsets add up as follows: Signature at 0, BuildVersion at 16, Length at 20,
    /// SystemSkuId at 24, LengthForAllSkus at 32, UninitDataBaseSize at 36, the seven table offsets
    /// from 40 to 64, LocalTokenCount at 68, ExTokenCount at 70 and GuidTableCount at 72. The six
    /// Pad bytes then fill offsets 74 to 79, giving 80 bytes when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PCD_DATABASE_INIT
    {
        public Guid Signature;
        public UInt32 BuildVersion;
        public UInt32 Length;
        public UInt64 SystemSkuId;
        public UInt32 LengthForAllSkus;
        public UInt32 UninitDataBaseSize;
        public UInt32 LocalTokenNumberTableOffset;
        public UInt32 ExMapTableOffset;
        public UInt32 GuidTableOffset;
        public UInt32 StringTableOffset;
        public UInt32 SizeTableOffset;
        public UInt32 SkuIdTableOffset;
        public UInt32 PcdNameTableOffset;
        public UInt16 LocalTokenCount;  // For all SKUs in system.
        public UInt16 ExTokenCount;
        public UInt16 GuidTableCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]  // Hack. BAD STRUCT. Cannot do this.
        public byte[] Pad;
    }

    /// <summary>
    /// This struct is 20 bytes. Offset is only 16-bit here, so it can address at most 65535, while
    /// StringIndex and DefaultValueOffset are 32-bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VARIABLE_HEAD  // VariableOffset in structure so cannot separate VARIABLE_HEADER from this.
    {
        public uint StringIndex;
        public uint DefaultValueOffset;
        public UInt16 GuidTableIndex;
        public UInt16 Offset;

        public uint Attributes;
        public UInt16 Property;
        public UInt16 Reserved;

        
    };

    /// <summary>
    /// This header is 32 bytes: StartId at 0, State at 2, Reserved at 3, Attributes at 4, NameSize
    /// at 8, DataSize at 12 and VendorGuid at 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VARIABLE_HEADER
    {
        public UInt16 StartId;  // 55AA
        public byte State;
        public byte Reserved;
        public uint Attributes;  // UINT32

        public uint NameSize;
        public uint DataSize;

        // An EFI_GUID that defines the namespace of Unicode characters that follow.
        public Guid VendorGuid;
    };

    /// <summary>
    /// This struct has no StructLayout attribute, so it uses the default sequential layout with
    /// default packing. It holds the plain and authenticated headers as two separate fields, not
    /// overlapped, so setting one leaves the other unchanged.
    /// </summary>
    public struct VARIABLE_HEADERS
    {
        public VARIABLE_HEADER Variable;
        public AUTHENTICATED_VARIABLE_HEADER AuthenticatedVariable;
    }

    /// <summary>
    /// This struct is 28 bytes: a 16-byte Guid signature followed by Size, Format, State and two
    /// reserved fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VARIABLE_STORE_HEADER
    {
        public Guid Signature;   // Must be: gEfiAuthenticatedVariableGuid = 0xaaf32c78, 0x947b, 0x439a, 0xa1, 0x80, 0x2e, 0x14, 0x4e, 0xc3, 0x77, 0x92
        public uint Size;  // UINT32
        public byte Format;
        public byte State;
        public UInt16 Reserved;
        public uint Reserved1;  // UINT32
    };

    /// <summary>
    /// Same field order as VARIABLE_STORE_HEADER, but the signature is a 4-byte uint instead of a
    /// 16-byte Guid, so the struct is 16 bytes and Size falls at offset 4 rather than 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VARIABLE_STORE_HEADER_VSS
    {
        public uint Signature;   // UINT32
        public uint Size;  // UINT32
        public byte Format;
        public byte State;
        public UInt16 Reserved;
        public uint Reserved1;  // UINT32
    };

    /// <summary>
    /// A two-byte union: VarName and VarOffset are the same bytes, so writing either one changes
    /// the other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct VAR_STORE_INFO
    {
        [FieldOffset(0)]
        public UInt16 VarName;
        [FieldOffset(0)]
        public UInt16 VarOffset;
    }

    /// <summary>
    /// A single 32-bit offset, 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VPD_HEAD
    {
        public UInt32 Offset;
    }

    /// <summary>
    /// This struct is 8 bytes: a 32-bit dwLength followed by two 16-bit fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WIN_CERTIFICATE
    {
        public UInt32 dwLength;
        public UInt16 wRevision;
        public UInt16 wCertificateType;
    }

    /// <summary>
    /// Embeds WIN_CERTIFICATE first, so CertType starts at offset 8 and the whole struct is 24
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WIN_CERTIFICATE_UEFI_GUID
    {
        public WIN_CERTIFICATE Hdr;
        public Guid CertType;
    }
}
