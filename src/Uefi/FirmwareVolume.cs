/*
 * Parses a UEFI firmware volume image held in a byte array into an object view that can be edited
 * and written back. EfiFirmwareVolume reads the volume header, then its optional extension header
 * and first extension entry. Based on the file system GUID, it either parses firmware files or
 * builds one or two SystemNvDataFv variable stores. SystemNvDataFv picks a variable format from
 * its store header signature, walks the variables into VariableList, and looks for a fault
 * tolerant working block after the variable area. The classes shown keep the image array plus an
 * offset into it, so building the volume either rewrites the stores into that array or lays the
 * files out again. GuidToUpperTypeConverter shows GUIDs in upper case in the property grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Uefi
{
    /// <summary>
    /// A variable store inside a volume whose file system GUID marks it as NV data. The constructor
    /// sets the offsets, parses the variables and finds the working block. Build then writes
    /// VariableList back over the same variable area.
    /// </summary>
    public class SystemNvDataFv : Binary, INvStorage
    {
        /// <summary>
        /// The volume file system GUID that makes EfiFirmwareVolume create this class.
        /// </summary>
        public const string EfiSystemNvDataFvGuidString    = "fff12b8d-7696-4c8b-a985-2747075b4f50";
        public const string EfiVariableGuidString          = "ddcf3616-3275-4164-98b6-fe85707ffe7d";
        public const string EfiAuthenticatedVariableGuidString = "aaf32c78-947b-439a-a180-2e144ec37792";
        public const string EfiLenovoVariableGuidString           = "ddcf3617-3275-4164-98b6-fe85707ffe7d";
        public const string EdkiiWorkingBlockSignatureGuidString = "9e58292b-7c68-497d-a0ce-6500fd9f1b95";
        /// <summary>
        /// Compared against the 32-bit Signature of a VSS store header when none of the GUID
        /// signatures match.
        /// </summary>
        public const int EfiVariableStoreSignature = 0x53535624; // $VSS

        /// <summary>
        /// Each of these GUID properties parses its constant string again on every read.
        /// </summary>
        public static Guid EfiSystemNvDataFvGuid
        {
            get
            {
                return new Guid(EfiSystemNvDataFvGuidString);
            }
        }

        public static Guid EfiVariableGuid
        {
            get
            {
                return new Guid(EfiVariableGuidString);
            }
        }
 
        public static Guid EfiAuthenticatedVariableGuid
        {
            get
            {
                return new Guid(EfiAuthenticatedVariableGuidString);
            }
        }

        public static Guid EfiLenovoVariableGuid
        {
            get
            {
                return new Guid(EfiLenovoVariableGuidString);
            }
        }

        public static Guid EdkiiWorkingBlockSignatureGuid
        {
            get
            {
                return new Guid(EdkiiWorkingBlockSignatureGuidString);
            }
        }

        /// <summary>
        /// A copy of the volume header; its FvLength and HeaderLength bound the data this store
        /// covers.
        /// </summary>
        private EFI_FIRMWARE_VOLUME_HEADER mFirmwareVolumeHeader = new EFI_FIRMWARE_VOLUME_HEADER();

        /// <summary>
        /// Start of the first variable, just past whichever store header was recognised.
        /// </summary>
        private int mNvstorageOffset = 0;
        /// <summary>
        /// Bytes of variable area after the store header, never more than the image holds past
        /// mNvstorageOffset. Build writes exactly this many bytes.
        /// </summary>
        private int mNvstorageLength = 0;

        public List<EfiVariable> VariableList { get; internal set; }

        public VariableStoreHeader VariableStoreHeader { get; internal set; }
        public VariableStoreHeaderVss VariableStoreHeaderVss { get; internal set; }
        /// <summary>
        /// Always SystemNvData for this class.
        /// </summary>
        public NvStorageType Type { get; internal set; }
        /// <summary>
        /// Stays at its default when no known signature is found, and ProcessNvStorage then parses
        /// nothing.
        /// </summary>
        public EdkVariable.EdkVariableType VariableType { get; internal set; }

        /// <summary>
        /// Null unless bytes remain in the volume after the variable area.
        /// </summary>
        public FaultTolerant FaultTolerant { get; internal set; }

        /// <summary>
        /// The vshOffset argument is the absolute offset of the store header in image. The caller
        /// passes the volume start plus HeaderLength for the first store, and the end of the first
        /// store for a second one.
        /// </summary>
        public SystemNvDataFv(
            EFI_FIRMWARE_VOLUME_HEADER  fvh,
            byte[] image,
            int vshOffset
            )
        {
            // The list is created first, so it is empty rather than null even when the constructor
            // returns early.
            VariableList = new List<EfiVariable>();

            Type = NvStorageType.SystemNvData;
            
            // Size of the GUID-signed store header. It is replaced by the VSS header size if that
            // layout is chosen.
            int removeBytes = Marshal.SizeOf(typeof(VARIABLE_STORE_HEADER));

            mFirmwareVolumeHeader = fvh;
            mBinary = image;

            VariableStoreHeader = null;
            VariableStoreHeaderVss = null;

            // The covered data starts at the store header and runs for the volume length minus the
            // volume header.
            mDataOffsetInBinary = vshOffset;
            mDataLengthInBinary = (int)mFirmwareVolumeHeader.FvLength - mFirmwareVolumeHeader.HeaderLength;

            // The bytes are first read as a GUID-signed header, and that guess sets the offsets.
            // The VSS branch below overwrites them if the signature does not match.
            VARIABLE_STORE_HEADER vsh = CommonMethod.ConvertDataToStructure<VARIABLE_STORE_HEADER>(mBinary, vshOffset);
            // mNvstorageOffset must be set before StorageLength is called, because the clamp is
            // measured from it.
            mNvstorageOffset = vshOffset + removeBytes;
            mNvstorageLength = StorageLength(vsh.Size, removeBytes);

            // Both GUIDs give the plain variable format.
            if((vsh.Signature == EfiVariableGuid) || (vsh.Signature == EfiLenovoVariableGuid))
            {
                VariableStoreHeader = new VariableStoreHeader(vsh, mBinary, vshOffset);

                VariableType = EdkVariable.EdkVariableType.Variable;
            }
            else if(vsh.Signature == EfiAuthenticatedVariableGuid)
            {
                // The same header class is used, but variables are then parsed in the
                // authenticated layout.
                VariableStoreHeader = new VariableStoreHeader(vsh, mBinary, vshOffset);

                VariableType = EdkVariable.EdkVariableType.AuthenticatedVariable;
            }
            else
            {
                // None of the GUIDs matched, so the same bytes are read again with the VSS header
                // layout.
                removeBytes = Marshal.SizeOf(typeof(VARIABLE_STORE_HEADER_VSS));

                VARIABLE_STORE_HEADER_VSS vss = CommonMethod.ConvertDataToStructure<VARIABLE_STORE_HEADER_VSS>(mBinary, vshOffset);

                // A size of all 0xFF bytes is taken as an empty store. The constructor stops here
                // with no variables and no working block.
                if(vss.Size == 0xFFFFFFFF) return;

                mNvstorageOffset = vshOffset + removeBytes;
                mNvstorageLength = StorageLength(vss.Size, removeBytes);


                // When this signature also fails, VariableType keeps its default and the store
                // stays empty, though the offsets are still set.
                if(vss.Signature == EfiVariableStoreSignature)
                {
                    VariableStoreHeaderVss = new VariableStoreHeaderVss(vss, mBinary, vshOffset);

                    VariableType = EdkVariable.EdkVariableType.VSS;
                }
            }

            // Must run after the offsets and VariableType are final, since it walks from
            // mNvstorageOffset for mNvstorageLength bytes.
            ProcessNvStorage();

            FaultTolerant = null;
            // A fault tolerant working block is read only when the volume and the image hold bytes
            // beyond the variable area. Its length is what is left of the volume after the header,
            // the store header and the variable area.
            if(Math.Min(mBinary.Length, mDataOffsetInBinary + mDataLengthInBinary) > mNvstorageOffset + mNvstorageLength)
            {
                // The working block may start some blocks later (an event log area can sit in
                // between): its signature is looked for block by block up to the volume end.
                int ftwOffset = mNvstorageOffset + mNvstorageLength;
                // For example, with FvLength 0x40000, HeaderLength 0x48, a store header of 0x1C
                // bytes and an area of 0x1FFB4 bytes, ftwSize is 0x40000 - 0x48 - 0x1C - 0x1FFB4 =
                // 0x20000.
                int ftwSize = (int)fvh.FvLength - fvh.HeaderLength - removeBytes - mNvstorageLength;
                // The header right after the area is tried first. If its signature already
                // matches, the probe loop does not run.
                EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER ftwh = CommonMethod.ConvertDataToStructure<EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER>(mBinary, ftwOffset);
                // Probing starts at the next 4 KiB boundary after ftwOffset. For example,
                // ftwOffset 0x21FF0 gives a first probe at 0x22000, then 0x23000, and so on.
                // Probing stops at the first match or at the end of the remaining span.
                for(int at = (ftwOffset & ~0xFFF) + 0x1000; ftwh.Signature != EdkiiWorkingBlockSignatureGuid && at < ftwOffset + ftwSize; at += 0x1000)
                {
                    EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER next = CommonMethod.ConvertDataToStructure<EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER>(mBinary, at);
                    if(next.Signature == EdkiiWorkingBlockSignatureGuid)
                    {
                        ftwh = next;
                        // ftwSize is shrunk by the skipped gap, so the block still ends at the
                        // same place.
                        ftwSize -= at - ftwOffset;
                        ftwOffset = at;
                    }
                }
                // Built even when no signature matched, using the header read at the original
                // offset.
                FaultTolerant = new FaultTolerant(ftwh, mBinary, ftwOffset, ftwSize);
            }
        }

        /// <summary>
        /// Returns the area length as the declared store size minus the header bytes, floored at
        /// zero and clamped to what the image holds past mNvstorageOffset. For example, size 0x100
        /// and header 0x10 with only 0x80 bytes left in the image gives 0x80.
        /// </summary>
        private int StorageLength(long size, int headerBytes)
        {
            long available = Math.Max(0L, (long)mBinary.Length - mNvstorageOffset);
            long length = Math.Max(0L, size - headerBytes);
            // Both operands are clamped to zero or more, and available comes from an int length,
            // so the cast back to int cannot overflow.
            return (int)Math.Min(length, available);
        }

        /// <summary>
        /// Walks variables back to back from the start of the area. Each parsed variable reports
        /// its own length, which advances the cursor to the next one.
        /// </summary>
        private void ProcessNvStorage()
        {
            if(VariableType == EdkVariable.EdkVariableType.None) return;

            int length = 0;
            while(length < mNvstorageLength)
            {
                EdkVariable variable = EdkVariable.ParseVariable(VariableType, mBinary, mNvstorageOffset + length);
                // Parsing stops on a null result or a zero length. A zero length would otherwise
                // loop forever at the same offset.
                if(variable == null || variable.VariableLength == 0) break;

                length += variable.VariableLength;
                // A variable may run past mNvstorageLength; the loop just ends once the cursor
                // reaches or passes it.
                VariableList.Add((EfiVariable)variable);
            }

        }

        /// <summary>
        /// Removes every variable whose IsValid is false from VariableList, so a later Build no
        /// longer writes them.
        /// </summary>
        public void Reclaim()
        {
            // Invalid entries are collected first, because removing from a List while a foreach is
            // enumerating it throws InvalidOperationException.
            List<EdkVariable> RemoveVariableList = new List<EdkVariable>();
            foreach(EdkVariable variable in VariableList)
            {
                if(!variable.IsValid) RemoveVariableList.Add(variable);
            }

            foreach(EdkVariable variable in RemoveVariableList)
            {
                VariableList.Remove((EfiVariable)variable);
            }
        }

        /// <summary>
        /// Returns the first variable whose name matches exactly (case-sensitive) and whose vendor
        /// GUID matches, skipping deleted ones. Returns null when none matches.
        /// </summary>
        public EfiVariable GetVariable(string name, Guid guid)
        {
            foreach(EfiVariable variable in VariableList)
            {
                if(variable.Name == name && variable.VendorGuid == guid && variable.Deleted == false)
                {
                    return variable;
                }
            }
            return null;
        }

        /// <summary>
        /// Lays out VariableList back to back from the area start. Unused space keeps 0xFF. The
        /// area is copied into mBinary at mNvstorageOffset, and the area bytes are returned.
        /// </summary>
        public override byte[] Build()
        {
            // The buffer is exactly the area length, so the copy into mBinary cannot spill past
            // the area.
            byte[] bytes = new byte[mNvstorageLength];
            int length = 0;
            for(int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = 0xFF;
            }

            foreach(EdkVariable variable in VariableList)
            {
                // Each variable serialises itself, and its bytes are placed directly after the
                // previous one with no padding.
                byte[] var_bytes = variable.ToBytes();

                // Variables that do not fit in the variable area stop the build, so none is left out.
                if(length + var_bytes.Length > mNvstorageLength) throw new InvalidOperationException("The variables do not fit in the variable store.");

                Array.Copy(var_bytes, 0, bytes, length, var_bytes.Length);
                length += var_bytes.Length;
            }

            // mBinary is written only after every variable fit. A thrown overflow leaves the image
            // unchanged.
            Array.Copy(bytes, 0, mBinary, mNvstorageOffset, bytes.Length);

            for(int i = (mNvstorageOffset + bytes.Length); i < (mNvstorageOffset + mNvstorageLength); i++)
            {
                mBinary[i] = 0xFF;
            }
            return bytes;
        }
    }

    /// <summary>
    /// A firmware volume view over the image starting at a given offset and spanning FvLength
    /// bytes. The constructor parses the contents; Replace swaps in new bytes and parses again;
    /// Build produces the volume bytes.
    /// </summary>
    public class EfiFirmwareVolume:Binary
    {
        //
        // Attributes.
        //
        // These attributes are defined for a firmware volume. The attributes consist of
        // aggregate RO status, write status, lock status, read status, and alignment
        // for a firmware volume.
        //

        public const UInt32 EFI_FVB2_READ_DISABLED_CAP = 0x00000001;
        /// <summary>
        /// Single-bit flags tested with a bitwise AND against the header Attributes, as
        /// ProcessFirmwareVolume does for the erase polarity bit.
        /// </summary>
        public const UInt32 EFI_FVB2_READ_ENABLED_CAP = 0x00000002;
        public const UInt32 EFI_FVB2_READ_STATUS = 0x00000004;

        public const UInt32 EFI_FVB2_WRITE_DISABLED_CAP = 0x00000008;
        public const UInt32 EFI_FVB2_WRITE_ENABLED_CAP = 0x00000010;
        public const UInt32 EFI_FVB2_WRITE_STATUS = 0x00000020;

        public const UInt32 EFI_FVB2_LOCK_CAP = 0x00000040;
        public const UInt32 EFI_FVB2_LOCK_STATUS = 0x00000080;

        public const UInt32 EFI_FVB2_STICKY_WRITE = 0x00000200;
        public const UInt32 EFI_FVB2_MEMORY_MAPPED = 0x00000400;
        public const UInt32 EFI_FVB2_ERASE_POLARITY = 0x00000800;

        public const UInt32 EFI_FVB2_READ_LOCK_CAP = 0x00001000;
        public const UInt32 EFI_FVB2_READ_LOCK_STATUS = 0x00002000;
        public const UInt32 EFI_FVB2_WRITE_LOCK_CAP = 0x00004000;
        public const UInt32 EFI_FVB2_WRITE_LOCK_STATUS = 0x00008000;

        /// <summary>
        /// Mask for the five alignment bits, 16 to 20. Each value n below means alignment of 2 to
        /// the power n. For example, ALIGNMENT_4K is 0x000C0000, so n is 12 and 2^12 is 4096.
        /// </summary>
        public const UInt32 EFI_FVB2_ALIGNMENT = 0x001F0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_1 = 0x00000000;
        public const UInt32 EFI_FVB2_ALIGNMENT_2 = 0x00010000;
        public const UInt32 EFI_FVB2_ALIGNMENT_4 = 0x00020000;
        public const UInt32 EFI_FVB2_ALIGNMENT_8 = 0x00030000;
        public const UInt32 EFI_FVB2_ALIGNMENT_16 = 0x00040000;
        public const UInt32 EFI_FVB2_ALIGNMENT_32 = 0x00050000;
        public const UInt32 EFI_FVB2_ALIGNMENT_64 = 0x00060000;
        public const UInt32 EFI_FVB2_ALIGNMENT_128 = 0x00070000;
        public const UInt32 EFI_FVB2_ALIGNMENT_256 = 0x00080000;
        public const UInt32 EFI_FVB2_ALIGNMENT_512 = 0x00090000;
        public const UInt32 EFI_FVB2_ALIGNMENT_1K = 0x000A0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_2K = 0x000B0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_4K = 0x000C0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_8K = 0x000D0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_16K = 0x000E0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_32K = 0x000F0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_64K = 0x00100000;
        public const UInt32 EFI_FVB2_ALIGNMENT_128K = 0x00110000;
        public const UInt32 EFI_FVB2_ALIGNMENT_256K = 0x00120000;
        public const UInt32 EFI_FVB2_ALIGNMENT_512K = 0x00130000;
        public const UInt32 EFI_FVB2_ALIGNMENT_1M = 0x00140000;
        public const UInt32 EFI_FVB2_ALIGNMENT_2M = 0x00150000;
        public const UInt32 EFI_FVB2_ALIGNMENT_4M = 0x00160000;
        public const UInt32 EFI_FVB2_ALIGNMENT_8M = 0x00170000;
        public const UInt32 EFI_FVB2_ALIGNMENT_16M = 0x00180000;
        public const UInt32 EFI_FVB2_ALIGNMENT_32M = 0x00190000;
        public const UInt32 EFI_FVB2_ALIGNMENT_64M = 0x001A0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_128M = 0x001B0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_256M = 0x001C0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_512M = 0x001D0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_1G = 0x001E0000;
        public const UInt32 EFI_FVB2_ALIGNMENT_2G = 0x001F0000;

        /// <summary>
        /// The top bit, outside the alignment mask.
        /// </summary>
        public const UInt32 EFI_FVB2_WEAK_ALIGNMENT = 0x80000000;

        /// <summary>
        /// The parsed volume header. Replace swaps it in and the property getters read from it.
        /// </summary>
        private EFI_FIRMWARE_VOLUME_HEADER mHeader = new EFI_FIRMWARE_VOLUME_HEADER();

        /// <summary>
        /// Both stay null unless ExtHeaderOffset is non-zero.
        /// </summary>
        private EfiFirmwareVolumeExtHeader mExtHeader = null;
        private EfiFirmwareVolumeExtEntry mExtEntry = null;

        /// <summary>
        /// Null only while ProcessFirmwareVolume runs; it ends as an empty list when the volume
        /// holds no parsed files.
        /// </summary>
        private List<EfiFirmwareFile> mFirmwareFileList = null;

        /// <summary>
        /// Set only for NV data volumes. The second is kept only if a second GUID-signed store
        /// follows the first.
        /// </summary>
        private SystemNvDataFv mSysNvDataFv = null;
        private SystemNvDataFv mSysNvDataFv2 = null;

        /// <summary>
        /// The fvh argument is expected to be the header already read from image at offset.
        /// </summary>
        public EfiFirmwareVolume(EFI_FIRMWARE_VOLUME_HEADER fvh, byte[] image, int offset)
        {
            mHeader = fvh;
            mBinary = image;
            mDataOffsetInBinary = offset;
            // The volume spans FvLength bytes from its start, header included.
            mDataLengthInBinary = (int)mHeader.FvLength;

            // Process FirmwareVolume
            ProcessFirmwareVolume();

            // The header checksum is recomputed here and only written to the console; mHeader is
            // left unchanged.
            ushort check_sum = 0;
            // Sums 36 little-endian 16-bit words (72 bytes) from the volume start. The word that
            // holds the Checksum field is skipped, found from its marshalled offset divided by
            // two.
            for(int i = 0; i < 36; i++)
            {
                int offs = i * 2 + offset;
                ushort tmp = (ushort)((image[offs + 1] << 8) + image[offs]);
                if(i == Marshal.OffsetOf(typeof(EFI_FIRMWARE_VOLUME_HEADER), "Checksum").ToInt32() / 2)
                {
                    continue;
                }
                check_sum += tmp;
            }
            // The two's complement of the 16-bit sum, so the sum plus this value wraps to zero.
            // For example, a sum of 0x1234 gives 0xEDCC. A sum of zero gives 0x10000, which the
            // ushort cast turns into 0.
            check_sum = (ushort)(0x10000 - check_sum);

            Console.WriteLine("FV Checksum: " + check_sum.ToString("X4"));
        }

        /// <summary>
        /// Accepts the new data only if it starts with a volume header signature. Otherwise the
        /// call does nothing and the old contents stay.
        /// </summary>
        public override void Replace(byte[] data)
        {
            EFI_FIRMWARE_VOLUME_HEADER fvh = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_HEADER>(data, 0);
            if(fvh.Signature == 0x4856465F) // _FVH
            {
                // The base replace runs before parsing again, so ProcessFirmwareVolume reads the
                // new bytes through mBinary.
                base.Replace(data);

                mHeader = fvh;
                ProcessFirmwareVolume();
            }
        }

        /// <summary>
        /// For an NV data volume, rebuilds the store or stores into the image and returns the base
        /// result. For any other volume, starts from ToBytes, fills everything after the headers
        /// with 0xFF, writes the built files again 8-aligned, and places the top file at the very
        /// end.
        /// </summary>
        public override byte[] Build()
        {
            if(mSysNvDataFv == null)
            {
                EfiFirmwareFile topFile = null;

                byte[] bytes = ToBytes();
                // With no files, the current bytes are returned without clearing anything.
                if(mFirmwareFileList.Count == 0) return bytes;

                List<byte[]> FileBuildBytes = new List<byte[]>();
                foreach(EfiFirmwareFile file in mFirmwareFileList)
                {
                    // The volume top file is set aside so it can be written at the end of the
                    // volume instead of in sequence.
                    if(file.Name == EfiFirmwareFile.gEfiFfsVolumeTopFileGuid)
                    {
                        topFile = file;
                        continue;
                    }
                    FileBuildBytes.Add(file.Build());
                }


                // Each file's start is rounded up to 8 bytes, matching the layout loop below.
                int filesLength = 0;
                foreach(byte[] buf in FileBuildBytes)
                {
                    filesLength += buf.Length;
                    filesLength = (int)CommonMethod.AlignValue((uint)filesLength, 0x08);
                }

                int offset = 0;
                // Files begin after the extension header rounded up to 8 bytes, otherwise right
                // after the main header. This is the same start ProcessFirmwareVolume used when
                // parsing.
                if(mHeader.ExtHeaderOffset != 0)
                {
                    offset += mHeader.ExtHeaderOffset + mExtHeader.ExtHeaderSize;
                    offset = (int)CommonMethod.AlignValue((uint)offset, 8);
                }
                else
                {
                    offset = mHeader.HeaderLength;
                }

                // Everything after the headers is erased to 0xFF, so space no file covers reads as
                // erased.
                for(int i = offset; i < bytes.Length; i++)
                {
                    bytes[i] = 0xFF;
                }

                int length = offset;
                foreach(byte[] buf in FileBuildBytes)
                {
                    // The first file that would pass the volume length stops the layout; it and
                    // any files after it are not written.
                    if(length + buf.Length > FvLength)
                    {
                        break;
                    }
                    Array.Copy(buf, 0, bytes, length, buf.Length);

                    length += buf.Length;
                    // For example, a file of 0x23 bytes written at 0x48 ends at 0x6B, so the next
                    // file starts at 0x70.
                    length = (int)CommonMethod.AlignValue((uint)length, 0x08);
                }

                if(topFile != null)
                {
                    // The top file is written with ToBytes, not Build, and is aligned so its last
                    // byte is the last byte of the volume.
                    byte[] buf = topFile.ToBytes();
                    Array.Copy(buf, 0, bytes, bytes.Length - buf.Length, buf.Length);
                }

                return bytes;
            }

            // Both stores write into the shared mBinary, and base.Build then produces the volume
            // bytes.
            mSysNvDataFv.Build();
            if(mSysNvDataFv2 != null)
            {
                mSysNvDataFv2.Build();
            }

            return base.Build();
        }

        /// <summary>
        /// Rebuilds the parsed view from mHeader and mBinary. The store, file and extension header
        /// fields are cleared first, so a call from Replace does not keep them from earlier data.
        /// </summary>
        private void ProcessFirmwareVolume()
        {
            // Ext header and entry offsets in the header are relative to the volume start, so
            // mDataOffsetInBinary is added to each.
            mSysNvDataFv = null;
            mSysNvDataFv2 = null;
            mFirmwareFileList = null;
            mExtHeader = null;
            mExtEntry = null;
            if(mHeader.ExtHeaderOffset != 0)
            {
                EFI_FIRMWARE_VOLUME_EXT_HEADER exth = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_EXT_HEADER>(mBinary, mDataOffsetInBinary + mHeader.ExtHeaderOffset);
                mExtHeader = new EfiFirmwareVolumeExtHeader(exth, mBinary, mDataOffsetInBinary + mHeader.ExtHeaderOffset);

                // The first extension entry is read directly after the fixed part of the extension
                // header.
                int SizeOfEfiFirmwareVolumeExtHeader = Marshal.SizeOf<EFI_FIRMWARE_VOLUME_EXT_HEADER>(exth);
                EFI_FIRMWARE_VOLUME_EXT_ENTRY exte = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_EXT_ENTRY>(mBinary, mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader);
                // The entry type chooses the wrapper class. OEM and GUID entries are re-read as
                // their longer structures at the same offset.
                if(exte.ExtEntryType == EfiFirmwareVolumeExtEntry.EFI_FV_EXT_TYPE_OEM_TYPE)
                {
                    EFI_FIRMWARE_VOLUME_EXT_ENTRY_OEM_TYPE oem_type =
                        CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_EXT_ENTRY_OEM_TYPE>(
                            mBinary,
                            mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader
                        );

                    mExtEntry = new EfiFirmwareVolumeExtEntryOemType(
                        oem_type,
                        mBinary,
                        mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader);
                }
                else if(exte.ExtEntryType == EfiFirmwareVolumeExtEntry.EFI_FV_EXT_TYPE_GUID_TYPE)
                {
                    EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE guid_type =
                        CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE>(
                            mBinary,
                            mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader
                        );

                    mExtEntry = new EfiFirmwareVolumeExtEntryGuidType(
                        guid_type,
                        mBinary,
                        mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader
                    );
                }
                else
                {
                    // Any other type, including erased bytes, keeps the plain entry view.
                    mExtEntry = new EfiFirmwareVolumeExtEntry(
                        exte,
                        mBinary,
                        mDataOffsetInBinary + mHeader.ExtHeaderOffset + SizeOfEfiFirmwareVolumeExtHeader
                    );
                }
            }
            
            // Any of the three firmware file system GUIDs leads to the file parse.
            if(
                mHeader.FileSystemGuid == EfiFirmwareFile.gEfiFirmwareFileSystemGuid || 
                mHeader.FileSystemGuid == EfiFirmwareFile.gEfiFirmwareFileSystem2Guid ||
                mHeader.FileSystemGuid == EfiFirmwareFile.gEfiFirmwareFileSystem3Guid
                )
            {
                int HeaderRemoveBytes = 0;
                int FileBeginOffset = 0;

                // The erase polarity bit is passed to the file parser.
                bool erase_polarity = (mHeader.Attributes & EFI_FVB2_ERASE_POLARITY) != 0;
                // For example, ExtHeaderOffset 0x48 with ExtHeaderSize 0x14 gives 0x5C, which is
                // rounded up to 0x60.
                if(mHeader.ExtHeaderOffset != 0)    
                {
                    HeaderRemoveBytes += mHeader.ExtHeaderOffset + mExtHeader.ExtHeaderSize;
                    HeaderRemoveBytes = (int)CommonMethod.AlignValue((uint)HeaderRemoveBytes, 8);
                }
                else
                {
                    HeaderRemoveBytes = mHeader.HeaderLength;
                }
                FileBeginOffset = mDataOffsetInBinary + HeaderRemoveBytes;

                // The length given is whatever is left of the volume after the header bytes.
                mFirmwareFileList = EfiFirmwareFile.ParseFirmwareFile(mBinary, FileBeginOffset, (int)mHeader.FvLength - HeaderRemoveBytes, erase_polarity);
            }
            else if(mHeader.FileSystemGuid == SystemNvDataFv.EfiSystemNvDataFvGuid)
            {
                // The first store header sits directly after the volume header.
                mSysNvDataFv = new SystemNvDataFv(mHeader, mBinary, mDataOffsetInBinary + mHeader.HeaderLength);

                // A second store is tried only if the first had a GUID-signed header.
                if(mSysNvDataFv.VariableStoreHeader != null)
                {
                    // A second store is tried right after the first one, at the first store's
                    // offset plus its declared size. It is kept only if it also has a GUID-signed
                    // store header. Its header's FvLength leaves out the first store's size, so its
                    // area and working block end where the volume ends.
                    EFI_FIRMWARE_VOLUME_HEADER fvh2 = mHeader;
                    // fvh2 is a copy of the struct, so reducing its FvLength leaves mHeader
                    // unchanged.
                    fvh2.FvLength -= mSysNvDataFv.VariableStoreHeader.Size;
                    // Uses the first store header's own Offset and its full declared Size to find
                    // where the second one starts.
                    mSysNvDataFv2 = new SystemNvDataFv(fvh2, mBinary, mSysNvDataFv.VariableStoreHeader.Offset + (int)mSysNvDataFv.VariableStoreHeader.Size);

                    if(mSysNvDataFv2.VariableStoreHeader == null)
                    {
                        mSysNvDataFv2 = null;
                    }
                }          
            }

            // Gives non-file volumes an empty list, so Build and FirmwareFiles never see null
            // after parsing.
            if(mFirmwareFileList == null)
            {
                mFirmwareFileList = new List<EfiFirmwareFile>();
            }
        }

        /// <summary>
        /// Returns true when every byte is zero, including for an empty array.
        /// </summary>
        public static bool CheckZeroVector(byte[] zeroVector)
        {
            foreach(byte b in zeroVector)
            {
                if(b != 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Browsable(false) hides a member from the property grid; the properties with
        /// CategoryAttribute are shown under that category.
        /// </summary>
        [Browsable(false)]
        public EFI_FIRMWARE_VOLUME_HEADER GetHeader
        {
            get
            {
                return mHeader;
            }
        }

        /// <summary>
        /// The converters on these properties control how the value is shown, as upper-case GUID
        /// text, decimal or hex, or a signature.
        /// </summary>
        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(GuidToUpperTypeConverter)), Description("")]
        public Guid FileSystemGuid
        {
            get
            {
                return mHeader.FileSystemGuid;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int FvLength
        {
            get
            {
                // FvLength is cast to int, so volumes larger than int.MaxValue would read as
                // negative.
                return (int)mHeader.FvLength;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(SignatureTypeConverter)), Description("")]
        public int Signature
        {
            get
            {
                return (int)mHeader.Signature;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int Attributes
        {
            get
            {
                return (int)mHeader.Attributes;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int HeaderLength
        {
            get
            {
                return (int)mHeader.HeaderLength;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int Checksum
        {
            get
            {
                return (int)mHeader.Checksum;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int ExtHeaderOffset
        {
            get
            {
                return (int)mHeader.ExtHeaderOffset;
            }
        }

        /// <summary>
        /// Both of these read the block map field of the header, not FvLength.
        /// </summary>
        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int NumBlocks
        {
            get
            {
                return (int)mHeader.BlockMap.NumBlocks;
            }
        }

        [CategoryAttribute("EFI Firmware Volume"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public override int Length
        {
            get
            {
                return (int)mHeader.BlockMap.Length;
            }
        }

        /// <summary>
        /// The absolute start of the volume within the image.
        /// </summary>
        [TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public override int Offset
        {
            get
            {
                return mDataOffsetInBinary;
            }
        }

        [Browsable(false)]
        public List<EfiFirmwareFile> FirmwareFiles
        {
            get
            {
                // Returns the live list, so changes made through it are what Build writes.
                return mFirmwareFileList;
            }
        }

        /// <summary>
        /// Null unless the volume is NV data.
        /// </summary>
        [Browsable(false)]
        public SystemNvDataFv NvStorage
        {
            get
            {
                return mSysNvDataFv;
            }
        }

        /// <summary>
        /// Null unless a second GUID-signed store followed the first.
        /// </summary>
        [Browsable(false)]
        public SystemNvDataFv NvStorage2
        {
            get
            {
                return mSysNvDataFv2;
            }
        }


        /// <summary>
        /// True when the header points at an extension header; ExtHeader and ExtEntry are set only
        /// then.
        /// </summary>
        [Browsable(false)]
        public bool HasExtHeader
        {
            get
            {
                return mHeader.ExtHeaderOffset != 0;
            }
        }

        [Browsable(false)]
        public EfiFirmwareVolumeExtHeader ExtHeader
        {
            get
            {
                return mExtHeader;
            }
        }

        [Browsable(false)]
        public EfiFirmwareVolumeExtEntry ExtEntry
        {
            get
            {
                return mExtEntry;
            }
        }

        /// <summary>
        /// Each hash getter hashes ToBytes() again on every read and returns upper-case hex, two
        /// characters per byte. For example, SHA1 gives 40 characters and SHA512 gives 128.
        /// </summary>
        [CategoryAttribute("Hash"), Description("")]
        public string SHA1
        {
            get
            {
                using(SHA1 obj = new SHA1Managed())
                {
                    byte[] output = obj.ComputeHash(ToBytes());

                    StringBuilder sb = new StringBuilder(output.Length * 2);

                    foreach(byte b in output)
                    {
                        sb.Append(b.ToString("X2"));
                    }

                    return sb.ToString();
                }
            }
        }

        [CategoryAttribute("Hash"), Description("")]
        public string SHA256
        {
            get
            {
                using(SHA256 obj = new SHA256Managed())
                {
                    byte[] output = obj.ComputeHash(ToBytes());

                    StringBuilder sb = new StringBuilder(output.Length * 2);

                    foreach(byte b in output)
                    {
                        sb.Append(b.ToString("X2"));
                    }

                    return sb.ToString();
                }
            }
        }

        [CategoryAttribute("Hash"), Description("")]
        public string SHA384
        {
            get
            {
                using(SHA384 obj = new SHA384Managed())
                {
                    byte[] output = obj.ComputeHash(ToBytes());

                    StringBuilder sb = new StringBuilder(output.Length * 2);

                    foreach(byte b in output)
                    {
                        sb.Append(b.ToString("X2"));
                    }

                    return sb.ToString();
                }
            }
        }

        [CategoryAttribute("Hash"), Description("")]
        public string SHA512
        {
            get
            {
                using(SHA512 obj = new SHA512Managed())
                {
                    byte[] output = obj.ComputeHash(ToBytes());

                    StringBuilder sb = new StringBuilder(output.Length * 2);

                    foreach(byte b in output)
                    {
                        sb.Append(b.ToString("X2"));
                    }

                    return sb.ToString();
                }
            }
        }
    }

    //Fv Extension Header
    public class EfiFirmwareVolumeExtHeader : Binary
    {
        /// <summary>
        /// The marshalled extension header that the getters read from.
        /// </summary>
        private EFI_FIRMWARE_VOLUME_EXT_HEADER     extHeader;

        /// <summary>
        /// The covered range is the declared ExtHeaderSize starting at offset.
        /// </summary>
        public EfiFirmwareVolumeExtHeader(EFI_FIRMWARE_VOLUME_EXT_HEADER header, byte[] image, int offset)
        {
            extHeader = header;
            mBinary = image;
            mDataOffsetInBinary = offset;
            mDataLengthInBinary = (int)header.ExtHeaderSize;
        }

        [CategoryAttribute("EFI Firmware Volume ExtHeader"), TypeConverter(typeof(GuidToUpperTypeConverter)), Description("")]
        public Guid FvName
        {
            get
            {
                return extHeader.FvName;
            }
        }

        [CategoryAttribute("EFI Firmware Volume ExtHeader"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int ExtHeaderSize
        {
            get
            {
                return (int)extHeader.ExtHeaderSize;
            }
        }
    }

    /// <summary>
    /// The first extension entry after the extension header. Subclasses add the OEM and GUID entry
    /// fields.
    /// </summary>
    public class EfiFirmwareVolumeExtEntry : Binary
    {
        //
        // Extended Header Entry Type and Sizes
        //

        public const UInt16 EFI_FV_EXT_TYPE_OEM_TYPE = 0x0001;
        /// <summary>
        /// Values of ExtEntryType that ProcessFirmwareVolume checks to pick a subclass.
        /// </summary>
        public const UInt16 EFI_FV_EXT_TYPE_GUID_TYPE = 0x0002;

        private EFI_FIRMWARE_VOLUME_EXT_ENTRY extEntry;

        public EfiFirmwareVolumeExtEntry(EFI_FIRMWARE_VOLUME_EXT_ENTRY entry, byte[] image, int offset)
        {
            extEntry = entry;
            mBinary = image;
            mDataOffsetInBinary = offset;
            // When both fields are 0xFFFF, as in erased flash, the entry covers just its two
            // 16-bit fields instead of a size of 0xFFFF.
            if(entry.ExtEntryType == 0xFFFF && entry.ExtEntrySize == 0xFFFF)
            {
                mDataLengthInBinary = 0x04;
            }
            else
            {
                mDataLengthInBinary = entry.ExtEntrySize;
            }
        }

        [CategoryAttribute("EFI Firmware Volume ExtEntry"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int ExtEntrySize
        {
            get
            {
                return extEntry.ExtEntrySize;
            }
        }

        [CategoryAttribute("EFI Firmware Volume ExtEntry"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int ExtEntryType
        {
            get
            {
                return extEntry.ExtEntryType;
            }
        }
    }

    /// <summary>
    /// Passes the shared entry header to the base constructor, which sets the range, and keeps the
    /// full OEM structure for TypeMask.
    /// </summary>
    public class EfiFirmwareVolumeExtEntryOemType : EfiFirmwareVolumeExtEntry
    {
        private EFI_FIRMWARE_VOLUME_EXT_ENTRY_OEM_TYPE extEntry;

        public EfiFirmwareVolumeExtEntryOemType(EFI_FIRMWARE_VOLUME_EXT_ENTRY_OEM_TYPE entry, byte[] image, int offset)
            : base(entry.Hdr, image, offset)
        {
            extEntry = entry;
        }

        [CategoryAttribute("EFI Firmware Volume ExtEntry OEM Type"), TypeConverter(typeof(DecimalHexTypeConverter)), Description("")]
        public int TypeMask
        {
            get
            {
                return (int)extEntry.TypeMask;
            }
        }
    }

    /// <summary>
    /// A GUID-typed extension entry. When its FormatType is the signed-contents GUID, it also reads
    /// a certificate that follows the entry.
    /// </summary>
    public class EfiFirmwareVolumeExtEntryGuidType : EfiFirmwareVolumeExtEntry
    {
        public const string gEfiFirmwareContentsSignedGuidString = "0F9D89E8-9259-4F76-A5AF-0C89E34023DF";
        public static Guid gEfiFirmwareContentsSignedGuid
        {
            get
            {
                return new Guid(gEfiFirmwareContentsSignedGuidString);
            }
        }

        /// <summary>
        /// The full GUID-type structure, kept for FormatType.
        /// </summary>
        private EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE extEntry;
        /// <summary>
        /// Stays null unless FormatType matches the signed-contents GUID.
        /// </summary>
        private WinCertificateUefiGuid winCertUefiGuid;

        public EfiFirmwareVolumeExtEntryGuidType(EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE entry, byte[] image, int offset)
            : base(entry.Hdr, image, offset)
        {
            extEntry = entry;
            winCertUefiGuid = null;

            if(extEntry.FormatType == gEfiFirmwareContentsSignedGuid)
            {
                // The certificate is read right after the fixed GUID-type structure, measured from
                // the entry start.
                WIN_CERTIFICATE_UEFI_GUID wincert = CommonMethod.ConvertDataToStructure<WIN_CERTIFICATE_UEFI_GUID>(mBinary, mDataOffsetInBinary + Marshal.SizeOf<EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE>(extEntry));
                winCertUefiGuid = new WinCertificateUefiGuid(wincert, mBinary, mDataOffsetInBinary + Marshal.SizeOf<EFI_FIRMWARE_VOLUME_EXT_ENTRY_GUID_TYPE>(extEntry));
            }
        }

        [CategoryAttribute("EFI Firmware Volume ExtEntry Guid Type"), TypeConverter(typeof(GuidToUpperTypeConverter)), Description("")]
        public Guid FormatType
        {
            get
            {
                return extEntry.FormatType;
            }
        }

        [Browsable(false)]
        public WinCertificateUefiGuid WinCertUefiGuid
        {
            get
            {
                return winCertUefiGuid;
            }
        }
    }

    /// <summary>
    /// Used as the TypeConverter on GUID properties so the property grid shows them upper case and
    /// can turn typed text back into a Guid.
    /// </summary>
    class GuidToUpperTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                // Guid.ToString gives lower-case hex with dashes; ToUpper makes it upper case.
                return value.ToString().ToUpper();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if(value.GetType() == typeof(string))
            {
                // Guid.Parse accepts the common GUID text forms and throws FormatException on
                // anything else.
                return Guid.Parse(value.ToString());
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
