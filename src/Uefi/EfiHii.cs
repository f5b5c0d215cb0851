using System;
using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// The forms and strings of one driver (or of one loose binary): a form parser for each form
    /// package and a string parser for each run of string packages. String parsers are built
    /// first, because the form parsers look strings up while they parse. All form parsers add
    /// their storages to the caller's BrowserStorageList, which may be shared by several EfiHii.
    /// </summary>
    public class EfiHii : Binary
    {
        #region Constants
        private const byte EFI_HII_PACKAGE_FORMS = 0x02;
        private const byte EFI_HII_PACKAGE_STRINGS = 0x04;

        /// <summary>
        /// Package header (4) + formset opcode without Flags (22) + END (2).
        /// </summary>
        private const int MinFormPackageLength = 28;

        /// <summary>
        /// Fixed part of a string package header up to and including the first language byte.
        /// </summary>
        private const int MinStringHeaderSize = 47;
        #endregion

        #region Constructors
        /// <summary>
        /// A firmware file whose raw section holds the offsets of its form and string arrays. The
        /// offsets count from the data of the PE32 section of the same file, where each array
        /// starts with its 4-byte length.
        /// </summary>
        public EfiHii(EfiFirmwareFile file, List<BrowserStorage> browserStorageList)
        {
            Init(browserStorageList);

            List<int> vfrOffsetList = new List<int>();
            List<int> uniOffsetList = new List<int>();
            foreach (EfiSection section in file.Sections)
            {
                if (section.Type == EfiSection.SectionType.EFI_SECTION_RAW)
                {
                    vfrOffsetList.AddRange(((EfiSectionRaw)section).VfrOffsetList);
                    uniOffsetList.AddRange(((EfiSectionRaw)section).UniOffsetList);
                }
            }

            EfiSection pe32 = FindPe32Section(file.Sections);
            if (pe32 == null)
            {
                return;
            }

            byte[] data = pe32.ToBytes();
            mBinary = data;
            mDataLengthInBinary = data.Length;

            foreach (int offset in uniOffsetList)
            {
                UniList.Add(new EfiUniParser(this, pe32, offset));
            }
            foreach (int offset in vfrOffsetList)
            {
                if (IsFormPackage(data, pe32.HeaderSize + offset + 4))
                {
                    IfrList.Add(new EfiIfrParser(this, pe32, offset));
                }
            }
        }

        /// <summary>
        /// Any bytes, such as a PE32 section or a whole file, searched for form and string
        /// packages.
        /// </summary>
        public EfiHii(byte[] data, List<BrowserStorage> browserStorageList)
            : this(data, data, browserStorageList)
        {
        }

        /// <summary>
        /// Form packages searched in ifrData and string packages in uniData; a null uniData means
        /// there are no strings.
        /// </summary>
        public EfiHii(byte[] ifrData, byte[] uniData, List<BrowserStorage> browserStorageList)
            : base(ifrData, 0, ifrData.Length)
        {
            Init(browserStorageList);

            if (uniData != null)
            {
                ScanStringPackages(uniData);
            }
            ScanFormPackages(ifrData);
        }
        #endregion

        #region Properties
        public List<EfiIfrParser> IfrList { get; internal set; }

        public List<EfiUniParser> UniList { get; internal set; }

        /// <summary>
        /// The list passed in, so storages found here join those of other EfiHii objects.
        /// </summary>
        public List<BrowserStorage> BrowserStorageList { get; internal set; }
        #endregion

        #region Methods
        /// <summary>
        /// The first non-empty text for the id among all string parsers.
        /// </summary>
        public string GetString(int stringId, string lang)
        {
            foreach (EfiUniParser uni in UniList)
            {
                string text = GetString(uni, stringId, lang);
                if (text != String.Empty)
                {
                    return text;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// The text for the id in string parser uniIndex, or in any parser when the index is out of
        /// range (such as -1 when none is selected).
        /// </summary>
        public string GetString(int stringId, string lang, int uniIndex)
        {
            if (uniIndex >= 0 && uniIndex < UniList.Count)
            {
                return GetString(UniList[uniIndex], stringId, lang);
            }
            return GetString(stringId, lang);
        }

        /// <summary>
        /// Looks in the package of the language, or in the first package when the language is
        /// empty or absent.
        /// </summary>
        private static string GetString(EfiUniParser uni, int stringId, string lang)
        {
            foreach (EfiUniPackage package in uni.UniPackageList)
            {
                if (package.Language == lang)
                {
                    return package.GetString(stringId);
                }
            }
            if (uni.UniPackageList.Count > 0)
            {
                return uni.UniPackageList[0].GetString(stringId);
            }
            return String.Empty;
        }

        private void Init(List<BrowserStorage> browserStorageList)
        {
            IfrList = new List<EfiIfrParser>();
            UniList = new List<EfiUniParser>();
            BrowserStorageList = browserStorageList;
        }

        private static EfiSection FindPe32Section(List<EfiSection> sections)
        {
            if (sections == null)
            {
                return null;
            }
            foreach (EfiSection section in sections)
            {
                EfiSection pe32 = null;
                if (section.Type == EfiSection.SectionType.EFI_SECTION_PE32)
                {
                    pe32 = section;
                }
                else if (section.Type == EfiSection.SectionType.EFI_SECTION_COMPRESSION)
                {
                    pe32 = FindPe32Section(((EfiSectionCompression)section).Sections);
                }
                else if (section.Type == EfiSection.SectionType.EFI_SECTION_GUID_DEFINED)
                {
                    pe32 = FindPe32Section(((EfiSectionGuidDefined)section).Sections);
                }
                if (pe32 != null)
                {
                    return pe32;
                }
            }
            return null;
        }

        private void ScanFormPackages(byte[] data)
        {
            for (int p = 0; p <= data.Length - MinFormPackageLength; p++)
            {
                if (IsFormPackage(data, p))
                {
                    IfrList.Add(new EfiIfrParser(this, data, p, PackageLength(data, p)));
                    p += PackageLength(data, p) - 1;
                }
            }
        }

        /// <summary>
        /// Consecutive string packages (one per language) go to one parser.
        /// </summary>
        private void ScanStringPackages(byte[] data)
        {
            for (int p = 0; p <= data.Length - MinStringHeaderSize; p++)
            {
                int end = p;
                while (IsStringPackage(data, end))
                {
                    end += PackageLength(data, end);
                }
                if (end > p)
                {
                    UniList.Add(new EfiUniParser(this, data, p, end - p));
                    p = end - 1;
                }
            }
        }

        private static int PackageLength(byte[] data, int p)
        {
            return data[p] | (data[p + 1] << 8) | (data[p + 2] << 16);
        }

        /// <summary>
        /// A forms package that fits in data, starts with a formset opcode that opens a scope and
        /// ends with an END opcode.
        /// </summary>
        private static bool IsFormPackage(byte[] data, int p)
        {
            if (p < 0 || p > data.Length - MinFormPackageLength || data[p + 3] != EFI_HII_PACKAGE_FORMS)
            {
                return false;
            }
            int length = PackageLength(data, p);
            return length >= MinFormPackageLength && length <= data.Length - p
                && data[p + 4] == EfiIfrParser.EFI_IFR_FORM_SET_OP
                && (data[p + 5] & 0x80) != 0 && (data[p + 5] & 0x7F) >= 22
                && data[p + length - 2] == EfiIfrParser.EFI_IFR_END_OP;
        }

        /// <summary>
        /// A strings package that fits in data, whose header size is where its string blocks
        /// start and whose language is printable ASCII ending inside the header.
        /// </summary>
        private static bool IsStringPackage(byte[] data, int p)
        {
            if (p < 0 || p > data.Length - MinStringHeaderSize || data[p + 3] != EFI_HII_PACKAGE_STRINGS)
            {
                return false;
            }
            int length = PackageLength(data, p);
            uint hdrSize = BitConverter.ToUInt32(data, p + 4);
            if (length > data.Length - p || hdrSize < MinStringHeaderSize || hdrSize >= length
                || BitConverter.ToUInt32(data, p + 8) != hdrSize)
            {
                return false;
            }
            int i = p + MinStringHeaderSize - 1;
            while (i < p + hdrSize && data[i] >= 0x20 && data[i] < 0x7F)
            {
                i++;
            }
            return i > p + MinStringHeaderSize - 1 && i < p + hdrSize && data[i] == 0;
        }
        #endregion
    }
}
