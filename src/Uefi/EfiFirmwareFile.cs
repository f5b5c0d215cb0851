/*
 * Wraps one firmware file system (FFS) file found inside a byte image, decoding its header and
 * splitting its body into child objects according to the file type. ParseFirmwareFile walks a
 * block of the image and constructs each file, and the constructor calls ProcessFirmwareFile. That
 * method builds firmware volumes and optional NVAR storage for raw files, nothing for pad files,
 * and a section list for every other type. The header is kept in mFileHeaders and every header
 * property reads from it, so Replace must swap it before reprocessing. Build reassembles the file
 * from its rebuilt sections and rewrites only the size fields of the original header.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Uefi
{
    public class EfiFirmwareFile : Binary
    {
        /// <summary>
        /// EFI file system GUID
        /// </summary>
        public static Guid gEfiFirmwareFileSystemGuid
        {
            // Each read constructs a new Guid from the string constant below, so callers get an
            // equal but separate value every time; the other GUID properties here work the same
            // way.
            get
            {
                return new Guid(gEfiFirmwareFileSystemGuidString);
            }
        }

        public const string gEfiFirmwareFileSystemGuidString = "7A9354D9-0468-444a-81CE-0BF617D890DF";

        /// <summary>
        /// EFI2 file system GUID
        /// </summary>
        public static Guid gEfiFirmwareFileSystem2Guid
        {
            get
            {
                return new Guid(gEfiFirmwareFileSystem2GuidString);
            }
        }
        public const string gEfiFirmwareFileSystem2GuidString = "8C8CE578-8A3D-4F1C-9935-896185C32DD3";

        /// <summary>
        /// EFI3 file system GUID
        /// </summary>
        public static Guid gEfiFirmwareFileSystem3Guid
        {
            get
            {
                return new Guid(gEfiFirmwareFileSystem3GuidString);
            }
        }
        public const string gEfiFirmwareFileSystem3GuidString = "5473C07A-3DCB-4dca-BD6F-1E9689E7349A";

        /// <summary>
        /// EFI specification says this file guid shall be top file for all EFI firmware.
        /// </summary>
        public static Guid gEfiFfsVolumeTopFileGuid
        {
            get
            {
                return new Guid(gEfiFfsVolumeTopFileGuidString);
            }
        }
        public const string gEfiFfsVolumeTopFileGuidString = "1BA0062E-C779-4582-8566-336AE8F78F09";

        /// <summary>
        /// Macro for file type
        /// </summary>
        public const byte EFI_FV_FILETYPE_ALL = 0x00;
        public const byte EFI_FV_FILETYPE_RAW = 0x01;
        public const byte EFI_FV_FILETYPE_FREEFORM = 0x02;
        public const byte EFI_FV_FILETYPE_SECURITY_CORE = 0x03;
        public const byte EFI_FV_FILETYPE_PEI_CORE = 0x04;
        public const byte EFI_FV_FILETYPE_DXE_CORE = 0x05;
        public const byte EFI_FV_FILETYPE_PEIM = 0x06;
        public const byte EFI_FV_FILETYPE_DRIVER = 0x07;
        public const byte EFI_FV_FILETYPE_COMBINED_PEIM_DRIVER = 0x08;
        public const byte EFI_FV_FILETYPE_APPLICATION = 0x09;
        public const byte EFI_FV_FILETYPE_SMM = 0x0a;
        public const byte EFI_FV_FILETYPE_FIRMWARE_VOLUME_IMAGE = 0x0b;
        public const byte EFI_FV_FILETYPE_COMBINED_SMM_DXE = 0x0c;
        public const byte EFI_FV_FILETYPE_SMM_CORE = 0x0d;
        public const byte EFI_FV_FILETYPE_OEM_MIN = 0xc0;
        public const byte EFI_FV_FILETYPE_OEM_MAX = 0xdf;
        public const byte EFI_FV_FILETYPE_DEBUG_MIN = 0xe0;
        public const byte EFI_FV_FILETYPE_DEBUG_MAX = 0xef;
        public const byte EFI_FV_FILETYPE_FFS_PAD = 0xf0;
        public const byte EFI_FV_FILETYPE_FFS_MIN = 0xf0;
        public const byte EFI_FV_FILETYPE_FFS_MAX = 0xff;

        /// <summary>
        /// Mirrors the byte constants above so the header's Type byte can be cast directly. Because
        /// FFS_PAD and FFS_MIN share 0xf0, a file whose type byte is 0xf0 compares equal to both
        /// members, and that is the value Build and ProcessFirmwareFile test against.
        /// </summary>
        public enum FileType
        {
            EFI_FV_FILETYPE_ALL = 0x00,
            EFI_FV_FILETYPE_RAW = 0x01,
            EFI_FV_FILETYPE_FREEFORM = 0x02,
            EFI_FV_FILETYPE_SECURITY_CORE = 0x03,
            EFI_FV_FILETYPE_PEI_CORE = 0x04,
            EFI_FV_FILETYPE_DXE_CORE = 0x05,
            EFI_FV_FILETYPE_PEIM = 0x06,
            EFI_FV_FILETYPE_DRIVER = 0x07,
            EFI_FV_FILETYPE_COMBINED_PEIM_DRIVER = 0x08,
            EFI_FV_FILETYPE_APPLICATION = 0x09,
            EFI_FV_FILETYPE_SMM = 0x0a,
            EFI_FV_FILETYPE_FIRMWARE_VOLUME_IMAGE = 0x0b,
            EFI_FV_FILETYPE_COMBINED_SMM_DXE = 0x0c,
            EFI_FV_FILETYPE_SMM_CORE = 0x0d,
            EFI_FV_FILETYPE_OEM_MIN = 0xc0,
            EFI_FV_FILETYPE_OEM_MAX = 0xdf,
            EFI_FV_FILETYPE_DEBUG_MIN = 0xe0,
            EFI_FV_FILETYPE_DEBUG_MAX = 0xef,
            EFI_FV_FILETYPE_FFS_PAD = 0xf0,
            EFI_FV_FILETYPE_FFS_MIN = 0xf0,
            EFI_FV_FILETYPE_FFS_MAX = 0xff
        }

        /// <summary>
        /// Set in Attribute field when file header is FFS2 header
        /// </summary>
        public const byte FFS_ATTRIB_LARGE_FILE = 0x01;

        public const byte FFS_ATTRIB_FIXED = 0x04;
        /// <summary>
        /// Unlike the single-bit flags around it, this is a three-bit mask covering bits 3 to 5; of
        /// these attribute constants, only FFS_ATTRIB_LARGE_FILE is tested in this class.
        /// </summary>
        public const byte FFS_ATTRIB_DATA_ALIGNMENT = 0x38;
        public const byte FFS_ATTRIB_CHECKSUM = 0x40;

        /// <summary>
        /// File state bits
        /// </summary>
        public const byte EFI_FILE_HEADER_CONSTRUCTION = 0x01;
        /// <summary>
        /// IsValidFfsHeader judges a header by the highest of these bits that is set, so a later
        /// state in this list outranks every earlier one.
        /// </summary>
        public const byte EFI_FILE_HEADER_VALID = 0x02;
        public const byte EFI_FILE_DATA_VALID = 0x04;
        public const byte EFI_FILE_MARKED_FOR_UPDATE = 0x08;
        public const byte EFI_FILE_DELETED = 0x10;
        public const byte EFI_FILE_HEADER_INVALID = 0x20;

        /// <summary>
        /// Computed once from the marshalled struct layouts; each is both the byte count a header
        /// occupies in the image and the distance from a file's start to its body.
        /// </summary>
        public static uint FfsHeaderSize = (uint)Marshal.SizeOf(default(EFI_FFS_FILE_HEADER));
        public static uint Ffs2HeaderSize = (uint)Marshal.SizeOf(default(EFI_FFS_FILE_HEADER2));

        /// <summary>
        /// return the header size of the FFS file
        /// </summary>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static uint GetFFsHeaderSize(EFI_FFS_FILE_HEADERS headers)
        {
            // The large-file attribute bit selects the extended header, which carries the
            // ExtendedSize field and so is larger.
            if (!IsFfsFile2(headers.FileHeader))
            {
                return FfsHeaderSize;
            }
            return Ffs2HeaderSize;
        }
        
        // get the file size of the file from the headers
        public static ulong GetFfsFileSize(EFI_FFS_FILE_HEADERS headers)
        {
            
            // Normal headers give a 24-bit size and extended ones give the ExtendedSize field,
            // which is why the result is ulong.
            if (!IsFfsFile2(headers.FileHeader))
            {
                return GetFfsFileSize(headers.FileHeader);
            }
            return GetFfs2FileSize(headers.FileHeader2);
        }

        // get the file size from the EFI FFS file header
        public static uint GetFfsFileSize(EFI_FFS_FILE_HEADER header)
        {
            // The three Size bytes form a little-endian 24-bit value, so the largest size a normal
            // header can express is 0xFFFFFF. For example, bytes {0x10, 0x02, 0x00} give 0x000210
            // = 528.
            return ((uint)(header.Size[2]) << 16) + ((uint)(header.Size[1]) << 8) + header.Size[0];
        }

        // get the file size from the EFI FFS2 file header
        public static ulong GetFfs2FileSize(EFI_FFS_FILE_HEADER2 header)
        {
            return header.ExtendedSize;
        }

        public static Boolean IsValidFfsHeader(EFI_FFS_FILE_HEADER header, Boolean erasePolarity)
        {
            // With erasePolarity set, a state bit counts as set when it is zero, so the byte is
            // inverted before the scan; for example 0xF8 becomes 0x07.
            byte s = header.State;
            if (erasePolarity)
            {
                s = (byte)(~s);
            }

            // Finds the highest set bit by shifting a one-bit mask down from 0x80, and h ends at 0
            // if no bit is set. For example, 0x07 stops at 0x04.
            byte h = 0x80;
            while (h != 0 && (h & s) == 0)
            {
                h = (byte)(h >> 1);
            }
            // Only the highest bit matters: 0x02, 0x04, 0x08 or 0x10 yield true, while 0x01, 0x20,
            // 0x40, 0x80 or an all-clear byte yield false. So 0x23 is rejected even though the
            // header-valid bit is set.
            switch (h)
            {
                case EFI_FILE_HEADER_VALID:
                case EFI_FILE_DATA_VALID:
                case EFI_FILE_MARKED_FOR_UPDATE:
                case EFI_FILE_DELETED:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Bit 0x01 of Attributes marks the extended header, and every size and header-size helper
        /// in this class branches on it.
        /// </summary>
        public static Boolean IsFfsFile2(EFI_FFS_FILE_HEADER header)
        {
            return ((header.Attributes & FFS_ATTRIB_LARGE_FILE) == FFS_ATTRIB_LARGE_FILE);
        }

        /// <summary>
        /// Header of this file as last parsed; the public header properties read from it, and
        /// Replace overwrites it.
        /// </summary>
        private EFI_FFS_FILE_HEADERS mFileHeaders;
        private Boolean mErasePolarity;// erase polarity for this file
        /// <summary>
        /// Filled only by the raw-file scan in ProcessFirmwareFile; for other types it stays an
        /// empty list.
        /// </summary>
        private List<EfiFirmwareVolume> mFvList;
        /// <summary>
        /// An empty list after processing for raw and pad files, and the parsed sections otherwise.
        /// </summary>
        private List<EfiSection> mSectionList;
        /// <summary>
        /// Set by ProcessFirmwareFile when any raw section reports a nonzero VfrOffset.
        /// </summary>
        private Boolean mIsVfrFile = false;
        /// <summary>
        /// Created only for raw files whose Name matches one of the NvarStorage GUIDs; null
        /// otherwise.
        /// </summary>
        private NvarStorage nvarStorage = null;
        
        /// <summary>
        /// The headers must already have been decoded from image at offset. The file's extent comes
        /// from the header size, and ProcessFirmwareFile parses the body before the constructor
        /// returns.
        /// </summary>
        public EfiFirmwareFile(EFI_FFS_FILE_HEADERS headers, Byte[] image, int offset, Boolean erasePolarity)
        {
            mFileHeaders = headers;
            mErasePolarity = erasePolarity;
            mBinary = image;
            mDataOffsetInBinary = offset;
            // The FFS size counts the header too, so this length covers header plus body.
            mDataLengthInBinary = (int)GetFfsFileSize(headers);
            
            ProcessFirmwareFile();
        }

        /// <summary>
        /// Validates the replacement before touching any state. A failing state check, or a size
        /// smaller than its own header or larger than data, returns with the file unchanged and no
        /// error reported.
        /// </summary>
        public override void Replace(byte[] data)
        {
            EFI_FFS_FILE_HEADERS newHeaders = new EFI_FFS_FILE_HEADERS();
            newHeaders.FileHeader = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER>(data, 0);
            // The extended header is decoded only when the large-file bit says it is present, the
            // same way ParseFirmwareFile decodes headers.
            if (IsFfsFile2(newHeaders.FileHeader))
            {
                newHeaders.FileHeader2 = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER2>(data, 0);
            }

            if (!IsValidFfsHeader(newHeaders.FileHeader, mErasePolarity))
            {
                return;
            }
            ulong newFileSize = GetFfsFileSize(newHeaders);
            // Example: a 0x200-byte array whose header claims 0x300 bytes is rejected, and so is
            // one that claims fewer bytes than the header itself.
            if (newFileSize < GetFFsHeaderSize(newHeaders) || newFileSize > (ulong)data.Length)
            {
                return;
            }
            int newSize = (int)newFileSize;
            if(newSize == 0)
            {
                return;
            }

            // The base class takes the new bytes only after validation. The header is then swapped
            // and the body reparsed, because the volume, section and NVAR objects were built from
            // the previous header and bytes.
            base.Replace(data);
            
            mFileHeaders = newHeaders;
            ProcessFirmwareFile(); // reprocess the data

        }

        /// <summary>
        /// Raw and pad files are emitted from their existing bytes. Every other type is reassembled
        /// from its rebuilt sections, under a header copied from the original with new size fields.
        /// </summary>
        public override Byte[] Build()
        {
            if (Type == FileType.EFI_FV_FILETYPE_RAW)
            {
                // rebuild the NVAR storage only, the raw data is kept as it is
                if (nvarStorage != null)
                {
                    nvarStorage.Build();
                }
                return base.Build();
            }
            else if (Type == FileType.EFI_FV_FILETYPE_FFS_PAD)
            {
                // Pad files have no sections, so they skip reassembly and come straight from
                // ToBytes.
                return ToBytes();
            }

            //
            // rebuild section data
            //
            List<byte[]> sectionDatas = new List<byte[]>();
            // Every section is rebuilt first, so the size calculation below uses the new lengths.
            foreach (EfiSection section in mSectionList)
            {
                sectionDatas.Add(section.Build());
            }

            // Pads to a 4-byte boundary between sections but not after the last one, so the file
            // ends right after its final section. For example, sections of 13 and 8 bytes give 13,
            // then aligned to 16, then 24.
            int sectionDataSize = 0;
            for (int i = 0; i < sectionDatas.Count; i++)
            {
                byte[] secData = sectionDatas[i];
                sectionDataSize += secData.Length;
                //
                // To align the size of section since the section is 
                // 4 bytes alignment treated by C bytes. 
                // 
                if (i < sectionDatas.Count - 1)
                {
                    sectionDataSize = (int)CommonMethod.AlignValue((uint)(sectionDataSize), 4);
                }
            }
            // The header format follows the original large-file bit, so Build never switches a
            // file between normal and extended headers. With a 24-byte header, the example above
            // totals 48 bytes.
            int headerSize = (int)GetFFsHeaderSize(mFileHeaders);
            int totalSize = headerSize + sectionDataSize;
            byte[] fileData = new byte[totalSize];
            byte[] headerData;

            //
            // Update FFS header size
            // 

            if (!IsFfsFile2(mFileHeaders.FileHeader))
            {
                // The header is re-read from the original bytes, so name, type, attributes, state
                // and the integrity field carry over unchanged and only Size is rewritten.
                EFI_FFS_FILE_HEADER ffsHeader = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER>(mBinary, mDataOffsetInBinary);
                // BitConverter uses the host byte order, and on a little-endian host the low three
                // bytes form the 24-bit Size; for example 48 gives {0x30, 0x00, 0x00}. The fourth
                // byte is dropped, so this header can only express totals up to 0xFFFFFF.
                byte[] lenBytes = BitConverter.GetBytes(totalSize);
                ffsHeader.Size[0] = lenBytes[0];
                ffsHeader.Size[1] = lenBytes[1];
                ffsHeader.Size[2] = lenBytes[2];
                headerData = CommonMethod.StructureToByteArray<EFI_FFS_FILE_HEADER>(ffsHeader);
            }
            else
            {
                EFI_FFS_FILE_HEADER2 ffs2Header = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER2>(mBinary, mDataOffsetInBinary);
                // For extended headers the 24-bit Size is filled with all ones and the real total
                // goes into ExtendedSize.
                ffs2Header.Size[0] = 0xff;
                ffs2Header.Size[1] = 0xff;
                ffs2Header.Size[2] = 0xff;
                ffs2Header.ExtendedSize = (uint)totalSize;
                headerData = CommonMethod.StructureToByteArray<EFI_FFS_FILE_HEADER2>(ffs2Header);
            }
            // fileData starts zeroed, so the alignment gaps between sections stay zero bytes.
            Array.Copy(headerData, fileData, headerData.Length);
            int dataOffset = headerSize;
            // This copy loop must advance exactly like the sizing loop above; otherwise sections
            // would overrun totalSize or leave bytes unfilled.
            for (int i = 0; i < sectionDatas.Count; i++)
            {
                byte[] secData = sectionDatas[i];
                Array.Copy(secData, 0, fileData, dataOffset, secData.Length);
                dataOffset += secData.Length;
                //
                // To align the size of section since the section is 
                // 4 bytes alignment treated by C bytes
                // 
                if (i < sectionDatas.Count - 1)
                {
                    dataOffset = (int)CommonMethod.AlignValue((uint)dataOffset, 4);
                }
            }
            return fileData;
        }

        /// <summary>
        /// Rebuilds all derived state from mFileHeaders and the bytes at mDataOffsetInBinary. Each
        /// list and flag is reset first, so a second call after Replace keeps nothing from the
        /// previous contents.
        /// </summary>
        private void ProcessFirmwareFile()
        {
            // The body starts right after the header, and its length is the file size minus the
            // header size. For example, a 0x200-byte file with a 24-byte header at 0x1000 has a
            // body at 0x1018 of 0x1E8 bytes.
            int dataOffset = (int)mDataOffsetInBinary;
            int size = (int)GetFfsFileSize(mFileHeaders);
            dataOffset += (int)GetFFsHeaderSize(mFileHeaders);
            size -= (int)GetFFsHeaderSize(mFileHeaders);
            mFvList = new List<EfiFirmwareVolume>();
            mSectionList = null;
            mIsVfrFile = false;
            nvarStorage = null;
            if (Type == FileType.EFI_FV_FILETYPE_RAW)
            {
                // Raw files are scanned for embedded firmware volumes. Where the signature
                // matches, a volume is created and the scan jumps past its FvLength; otherwise it
                // steps 4096 bytes, and the loop ends once the next 4096-byte step would reach the
                // bound.
                int fvOffset = 4096;
                while (dataOffset + fvOffset < mDataOffsetInBinary + size)
                {
                    EFI_FIRMWARE_VOLUME_HEADER header =
                        CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_HEADER>(mBinary, dataOffset);
                    EfiFirmwareVolume efiFv = null;
                    if (header.Signature == 0x4856465F) // "_FVH"
                    {

                        efiFv = new EfiFirmwareVolume(header, mBinary, dataOffset);
                        mFvList.Add(efiFv);
                    }
                    if (efiFv != null)
                    {
                        dataOffset += (int)(efiFv.FvLength);
                    }
                    else
                    {
                        dataOffset += fvOffset;
                    }

                }
                
                // Only raw files whose name equals one of the two NVAR GUIDs get NVAR storage, and
                // the volume scan above still runs for them first.
                if (Name == NvarStorage.NvarFfsGuid
                    || Name == NvarStorage.NvarFfsGuid2)
                {
                    // The scan moved dataOffset, so the body offset and size are recomputed before
                    // the whole raw body is handed to NvarStorage.
                    dataOffset = (int)mDataOffsetInBinary;
                    size = (int)GetFfsFileSize(mFileHeaders);
                    dataOffset += (int)GetFFsHeaderSize(mFileHeaders);
                    size -= (int)GetFFsHeaderSize(mFileHeaders);
                    nvarStorage = new NvarStorage(mBinary, dataOffset, size);
                }

            }
            else if (Type == FileType.EFI_FV_FILETYPE_FFS_PAD)
            {

            }
            else
            {
                // ParseSection ends the list at the first zero-size or out-of-range header rather
                // than throwing.
                mSectionList = EfiSection.ParseSection(mBinary, dataOffset, size);
            }

            // Replaces null with an empty list, so Build, the VFR scan and the Sections property
            // never see null.
            if (mSectionList == null)
            {
                mSectionList = new List<EfiSection>();
            }

            for (int i = 0; i < mSectionList.Count; i++)
            {
                // The cast relies on ParseSection creating an EfiSectionRaw for every section of
                // type 0x19.
                if (mSectionList[i].Type == EfiSection.SectionType.EFI_SECTION_RAW)
                {
                    EfiSectionRaw esRaw = (EfiSectionRaw)mSectionList[i];
                    if (esRaw.VfrOffset > 0)
                    {
                        mIsVfrFile = true;
                    }
                }
            }

        }


        /// <summary>
        /// Parse a block to get EFI FFS files  one by one
        /// </summary>
        /// <param name="image"></param>
        /// <param name="offset"></param>
        /// <param name="fileLength"></param>
        /// <param name="erasePolarity"></param>
        /// <returns></returns>
        public static List<EfiFirmwareFile> ParseFirmwareFile(Byte[] image, int offset, int fileLength,
                                                              Boolean erasePolarity)
        {
            List<EfiFirmwareFile> files = new List<EfiFirmwareFile>();
            int headerSize = Marshal.SizeOf(default(EFI_FFS_FILE_HEADER));
            int ffs2HeaderSize = Marshal.SizeOf(default(EFI_FFS_FILE_HEADER2));

            int dataOffset = 0;
            // dataOffset is relative to offset, and each pass needs room for at least a normal
            // header. The walk stops at the first header that fails a check, so anything after the
            // last well-formed file is ignored.
            while (dataOffset < (fileLength - headerSize))
            {
                EFI_FFS_FILE_HEADERS headers = new EFI_FFS_FILE_HEADERS();
                headers.FileHeader = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER>(image, offset + dataOffset);
                // An extended header is read only when enough bytes remain for its larger size.
                if (IsFfsFile2(headers.FileHeader))
                {
                    if (dataOffset >= (fileLength - ffs2HeaderSize))
                    {
                        break;
                    }
                    headers.FileHeader2 = CommonMethod.ConvertDataToStructure<EFI_FFS_FILE_HEADER2>(image, offset + dataOffset);
                }

                // A header whose state fails IsValidFfsHeader ends the walk, and no later files
                // are returned.
                if (!IsValidFfsHeader(headers.FileHeader, erasePolarity))
                {
                    break;
                }

                ulong fileSize = GetFfsFileSize(headers);
                // The file must fit within both the caller's block and the array, whichever ends
                // first, and be at least as large as its own header.
                long remaining = Math.Min((long)fileLength - dataOffset, (long)image.Length - offset - dataOffset);
                if (fileSize < GetFFsHeaderSize(headers) || remaining < 0 || fileSize > (ulong)remaining)
                {
                    break;
                }

                int ffsSize = (int)fileSize;
                if(ffsSize == 0)
                {
                    break;
                }

                // Each constructor parses its body immediately, so nested volumes and sections are
                // built during this walk.
                EfiFirmwareFile file = new EfiFirmwareFile(headers, image, offset + dataOffset, erasePolarity);
                files.Add(file);
                // Example: a 0x1A3-byte file at 0 puts the next header at 0x1A8.
                dataOffset += (int)ffsSize;
                // files are 8 bytes aligned
                dataOffset = (int)CommonMethod.AlignValue((uint)dataOffset, 8);
            }
            return files;
        }

        /// <summary>
        /// The Category and Description attributes group these header fields for property-grid
        /// display, and the type converters control how the values are shown.
        /// </summary>
        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid Name
        {
            get
            {
                return mFileHeaders.FileHeader.Name;
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int IntegrityCheck
        {
            get
            {
                // Reads the 16-bit view of the header's integrity-check field.
                return mFileHeaders.FileHeader.IntegrityCheck.Checksum16;
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        public FileType Type
        {
            get
            {
                // Type bytes outside the enum still cast, giving an unnamed FileType value.
                return (FileType)(mFileHeaders.FileHeader.Type);
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int Attributes
        {
            get
            {
                return mFileHeaders.FileHeader.Attributes;
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int Size
        {
            get
            {
                // Total size including the header, taken from whichever size field the large-file
                // bit selects.
                return (int)GetFfsFileSize(mFileHeaders);
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int State
        {
            get
            {
                return (int)mFileHeaders.FileHeader.State;
            }
        }

        [Category("EFI Firmware File")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int ExtendedSize
        {
            get
            {
                // Zero for normal headers, which have no extended size field.
                if (!IsFfsFile2(mFileHeaders.FileHeader))
                {
                    return 0;
                }
                return (int)mFileHeaders.FileHeader2.ExtendedSize;
            }
        }

        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public override int Offset
        {
            get
            {
                // Position of the file's header within the image, not of its body.
                return mDataOffsetInBinary;
            }
        }

        /// <summary>
        /// Browsable(false) hides these object-valued members from the property grid.
        /// </summary>
        [Browsable(false)]
        public List<EfiFirmwareVolume> FirmwareVolumes
        {
            get
            {
                return mFvList;
            }
        }

        [Browsable(false)]
        public List<EfiSection> Sections
        {
            get 
            {
                return mSectionList;
            }
        }

        [Browsable(false)]
        public EFI_FFS_FILE_HEADERS Headers
        {
            get
            {
                return mFileHeaders;
            }
        }

        [Browsable(false)]
        public Boolean IsVfrFile
        {
            get
            {
                return mIsVfrFile;
            }
        }

        [Browsable(false)]
        public NvarStorage NvarStorage
        {
            get
            {
                // Null unless this is a raw file whose Name matched an NVAR GUID.
                return nvarStorage;
            }
        }

    }
}
