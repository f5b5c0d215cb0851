using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    /// <summary>
    /// A PEI or DXE PCD database as the build puts it in a raw section of the PCD driver: the
    /// PCD_DATABASE_INIT header (build version 7) and the tables it places. Every table offset,
    /// and the offset in each local token number, is measured from the database start.
    /// </summary>
    public class PcdDatabase : Binary
    {
        #region GUIDs
        public const string gPcdPeiDataBaseGuidString = "9B3ADA4F-AE56-4C24-8DEA-F03B7558AE50";
        public const string gPcdDxeDataBaseGuidString = "80CF7257-87AB-47F9-A3FE-D50B76D89541";
        public const string gPcdDataBaseSignatureGuidString = "3C7D193C-682C-4C14-A68F-552DEA4F437E";

        /// <summary>
        /// File name of the PEI PCD driver.
        /// </summary>
        public static Guid gPcdPeiDataBaseGuid
        {
            get { return new Guid(gPcdPeiDataBaseGuidString); }
        }

        /// <summary>
        /// File name of the DXE PCD driver.
        /// </summary>
        public static Guid gPcdDxeDataBaseGuid
        {
            get { return new Guid(gPcdDxeDataBaseGuidString); }
        }

        /// <summary>
        /// The first 16 bytes of every database.
        /// </summary>
        public static Guid gPcdDataBaseSignatureGuid
        {
            get { return new Guid(gPcdDataBaseSignatureGuidString); }
        }
        #endregion

        #region Local token number bits
        public const uint PCD_TYPE_HII = 0x80000000;
        public const uint PCD_TYPE_VPD = 0x40000000;
        public const uint PCD_TYPE_STRING = 0x10000000;
        public const uint PCD_TYPE_ALL_SET = 0xD0000000;
        public const uint PCD_DATUM_TYPE_POINTER = 0x00000000;
        public const uint PCD_DATUM_TYPE_UINT8 = 0x01000000;
        public const uint PCD_DATUM_TYPE_UINT16 = 0x02000000;
        public const uint PCD_DATUM_TYPE_UINT32 = 0x04000000;
        public const uint PCD_DATUM_TYPE_UINT64 = 0x08000000;
        public const uint PCD_DATUM_TYPE_ALL_SET = 0x0F000000;
        public const uint PCD_DATUM_TYPE_UINT8_BOOLEAN = 0x00100000;
        public const uint LOCAL_TOKEN_NUMBER_OFFSET_MASK = 0x20EFFFFF;
        public const uint PCD_DATABASE_BUILD_VERSION = 7;
        #endregion

        #region Constructors
        private PcdDatabase(PCD_DATABASE_INIT init, byte[] source, int offset)
            : base(source, offset, (int)init.Length)
        {
            PcdDatabaseInit = new PcdDatabaseInit(init);
            LocalTokenNumberTable = new List<uint>();
            PcdInfoList = new List<PcdInfo>();
            ExMapTable = new List<DYNAMICEX_MAPPING>();
            GuidTable = new List<Guid>();
            StringHead = new List<uint>();
            VpdHead = new List<VPD_HEAD>();
            VariableHead = new List<VARIABLE_HEAD>();
            SizeTable = new List<ushort>();

            for (int i = 0; i < init.LocalTokenCount && Fits(init.LocalTokenNumberTableOffset + 4L * i, 4); i++)
            {
                LocalTokenNumberTable.Add(Read<uint>(init.LocalTokenNumberTableOffset + 4L * i));
            }
            for (int i = 0; i < init.ExTokenCount && Fits(init.ExMapTableOffset + 8L * i, 8); i++)
            {
                ExMapTable.Add(Read<DYNAMICEX_MAPPING>(init.ExMapTableOffset + 8L * i));
            }
            for (int i = 0; i < init.GuidTableCount && Fits(init.GuidTableOffset + 16L * i, 16); i++)
            {
                GuidTable.Add(Read<Guid>(init.GuidTableOffset + 16L * i));
            }

            // The head tables have no counts: each HII, VPD or string token has its head at the
            // offset in its local token number, HII first because an HII token may also carry the
            // string bit. Only pointer tokens have sizes: a maximum and a current size each.
            int pointerCount = 0;
            for (int i = 0; i < LocalTokenNumberTable.Count; i++)
            {
                uint token = LocalTokenNumberTable[i];
                long headOffset = token & LOCAL_TOKEN_NUMBER_OFFSET_MASK;
                if ((token & PCD_TYPE_HII) != 0)
                {
                    if (Fits(headOffset, Marshal.SizeOf(typeof(VARIABLE_HEAD))))
                    {
                        VariableHead.Add(Read<VARIABLE_HEAD>(headOffset));
                    }
                }
                else if ((token & PCD_TYPE_VPD) != 0)
                {
                    if (Fits(headOffset, Marshal.SizeOf(typeof(VPD_HEAD))))
                    {
                        VpdHead.Add(Read<VPD_HEAD>(headOffset));
                    }
                }
                else if ((token & PCD_TYPE_STRING) != 0)
                {
                    if (Fits(headOffset, 4))
                    {
                        StringHead.Add(Read<uint>(headOffset));
                    }
                }

                PcdInfo info = new PcdInfo(i + 1, token);
                if ((token & PCD_DATUM_TYPE_ALL_SET) == PCD_DATUM_TYPE_POINTER)
                {
                    long sizeOffset = init.SizeTableOffset + 4L * pointerCount;
                    if (Fits(sizeOffset, 4))
                    {
                        SizeTable.Add(Read<ushort>(sizeOffset));
                        SizeTable.Add(Read<ushort>(sizeOffset + 2));
                        info.Size = SizeTable[SizeTable.Count - 2];
                    }
                    pointerCount++;
                }
                if (init.PcdNameTableOffset != 0 && Fits(init.PcdNameTableOffset + 8L * i, 8))
                {
                    long tokenSpaceName = init.StringTableOffset + Read<uint>(init.PcdNameTableOffset + 8L * i);
                    long pcdName = init.StringTableOffset + Read<uint>(init.PcdNameTableOffset + 8L * i + 4);
                    if (Fits(tokenSpaceName, 1) && Fits(pcdName, 1))
                    {
                        info.Name = CommonMethod.AsciiGetString(mBinary, mDataOffsetInBinary + (int)tokenSpaceName) + "." + CommonMethod.AsciiGetString(mBinary, mDataOffsetInBinary + (int)pcdName);
                    }
                }
                PcdInfoList.Add(info);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The header, with properties for the property grid.
        /// </summary>
        [Browsable(false)]
        public PcdDatabaseInit PcdDatabaseInit { get; private set; }

        [Browsable(false)]
        public List<uint> LocalTokenNumberTable { get; private set; }

        /// <summary>
        /// One entry per local token, in the same order as LocalTokenNumberTable.
        /// </summary>
        [Browsable(false)]
        public List<PcdInfo> PcdInfoList { get; private set; }

        [Browsable(false)]
        public List<DYNAMICEX_MAPPING> ExMapTable { get; private set; }

        [Browsable(false)]
        public List<Guid> GuidTable { get; private set; }

        /// <summary>
        /// Offsets into the string table, one per string token.
        /// </summary>
        [Browsable(false)]
        public List<uint> StringHead { get; private set; }

        [Browsable(false)]
        public List<VPD_HEAD> VpdHead { get; private set; }

        [Browsable(false)]
        public List<VARIABLE_HEAD> VariableHead { get; private set; }

        /// <summary>
        /// Two entries per pointer token: its maximum size, then its current size.
        /// </summary>
        [Browsable(false)]
        public List<ushort> SizeTable { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// The database at offset in source, or null when the bytes there are not a build version 7
        /// database whose Length fits in source.
        /// </summary>
        public static PcdDatabase Parse(byte[] source, int offset)
        {
            int initSize = Marshal.SizeOf(typeof(PCD_DATABASE_INIT));
            if (source == null || offset < 0 || source.Length - offset < initSize)
            {
                return null;
            }
            PCD_DATABASE_INIT init = CommonMethod.ConvertDataToStructure<PCD_DATABASE_INIT>(source, offset);
            if (init.Signature != gPcdDataBaseSignatureGuid
                || init.BuildVersion != PCD_DATABASE_BUILD_VERSION
                || init.Length < initSize
                || init.Length > source.Length - offset)
            {
                return null;
            }
            return new PcdDatabase(init, source, offset);
        }

        /// <summary>
        /// The UCS-2 variable name at stringIndex in the string table; empty when that lies outside
        /// the database.
        /// </summary>
        public string GetVariableName(uint stringIndex)
        {
            long nameOffset = (long)PcdDatabaseInit.StringTableOffset + stringIndex;
            if (!Fits(nameOffset, 2))
            {
                return String.Empty;
            }
            return CommonMethod.UnicodeGetString(mBinary, mDataOffsetInBinary + (int)nameOffset);
        }

        public static string GetPcdTypeString(uint localToken)
        {
            switch (localToken & PCD_TYPE_ALL_SET)
            {
                case 0:
                    return "DATA";
                case PCD_TYPE_HII:
                    return "HII";
                case PCD_TYPE_VPD:
                    return "VPD";
                case PCD_TYPE_STRING:
                    return "STRING";
                case PCD_TYPE_HII | PCD_TYPE_STRING:
                    return "HII|STRING";
                default:
                    return "UNKNOWN";
            }
        }

        public static string GetPcdDatumTypeString(uint localToken)
        {
            switch (localToken & PCD_DATUM_TYPE_ALL_SET)
            {
                case PCD_DATUM_TYPE_POINTER:
                    return "POINTER";
                case PCD_DATUM_TYPE_UINT8:
                    return (localToken & PCD_DATUM_TYPE_UINT8_BOOLEAN) != 0 ? "BOOLEAN" : "UINT8";
                case PCD_DATUM_TYPE_UINT16:
                    return "UINT16";
                case PCD_DATUM_TYPE_UINT32:
                    return "UINT32";
                case PCD_DATUM_TYPE_UINT64:
                    return "UINT64";
                default:
                    return "UNKNOWN";
            }
        }

        /// <summary>
        /// Whether size bytes at offset from the database start lie inside the database.
        /// </summary>
        private bool Fits(long offset, int size)
        {
            return offset >= 0 && offset + size <= mDataLengthInBinary;
        }

        private T Read<T>(long offset) where T : struct
        {
            return CommonMethod.ConvertDataToStructure<T>(mBinary, mDataOffsetInBinary + (int)offset);
        }
        #endregion
    }

    /// <summary>
    /// The PCD_DATABASE_INIT header as properties, so the property grid can show it.
    /// </summary>
    public class PcdDatabaseInit
    {
        private PCD_DATABASE_INIT mInit;

        public PcdDatabaseInit(PCD_DATABASE_INIT init)
        {
            mInit = init;
        }

        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid Signature { get { return mInit.Signature; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint BuildVersion { get { return mInit.BuildVersion; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint Length { get { return mInit.Length; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong SystemSkuId { get { return mInit.SystemSkuId; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint LengthForAllSkus { get { return mInit.LengthForAllSkus; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint UninitDataBaseSize { get { return mInit.UninitDataBaseSize; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint LocalTokenNumberTableOffset { get { return mInit.LocalTokenNumberTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint ExMapTableOffset { get { return mInit.ExMapTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint GuidTableOffset { get { return mInit.GuidTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint StringTableOffset { get { return mInit.StringTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint SizeTableOffset { get { return mInit.SizeTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint SkuIdTableOffset { get { return mInit.SkuIdTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint PcdNameTableOffset { get { return mInit.PcdNameTableOffset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ushort LocalTokenCount { get { return mInit.LocalTokenCount; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ushort ExTokenCount { get { return mInit.ExTokenCount; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ushort GuidTableCount { get { return mInit.GuidTableCount; } }
    }

    /// <summary>
    /// One local token of a PCD database, for the property grid.
    /// </summary>
    public class PcdInfo
    {
        public PcdInfo(int tokenNumber, uint localTokenNumber)
        {
            TokenNumber = tokenNumber;
            LocalTokenNumber = localTokenNumber;
            Name = String.Empty;
            switch (localTokenNumber & PcdDatabase.PCD_DATUM_TYPE_ALL_SET)
            {
                case PcdDatabase.PCD_DATUM_TYPE_UINT8:
                    Size = 1;
                    DatumType = (localTokenNumber & PcdDatabase.PCD_DATUM_TYPE_UINT8_BOOLEAN) != 0 ? EFI_PCD_TYPE.EFI_PCD_TYPE_BOOL : EFI_PCD_TYPE.EFI_PCD_TYPE_8;
                    break;
                case PcdDatabase.PCD_DATUM_TYPE_UINT16:
                    Size = 2;
                    DatumType = EFI_PCD_TYPE.EFI_PCD_TYPE_16;
                    break;
                case PcdDatabase.PCD_DATUM_TYPE_UINT32:
                    Size = 4;
                    DatumType = EFI_PCD_TYPE.EFI_PCD_TYPE_32;
                    break;
                case PcdDatabase.PCD_DATUM_TYPE_UINT64:
                    Size = 8;
                    DatumType = EFI_PCD_TYPE.EFI_PCD_TYPE_64;
                    break;
                default:
                    DatumType = EFI_PCD_TYPE.EFI_PCD_TYPE_PTR;
                    break;
            }
        }

        /// <summary>
        /// One-based, as the PCD page numbers the local tokens.
        /// </summary>
        public int TokenNumber { get; private set; }

        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint LocalTokenNumber { get; private set; }

        /// <summary>
        /// Where the value (or its head) sits, from the database start.
        /// </summary>
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint Offset
        {
            get { return LocalTokenNumber & PcdDatabase.LOCAL_TOKEN_NUMBER_OFFSET_MASK; }
        }

        public string Type
        {
            get { return PcdDatabase.GetPcdTypeString(LocalTokenNumber); }
        }

        public EFI_PCD_TYPE DatumType { get; private set; }

        /// <summary>
        /// The datum size; for a pointer its maximum size from the size table.
        /// </summary>
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint Size { get; internal set; }

        /// <summary>
        /// "TokenSpace.PcdName" when the database has a name table, otherwise empty.
        /// </summary>
        public string Name { get; internal set; }
    }
}
