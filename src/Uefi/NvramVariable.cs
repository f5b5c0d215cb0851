/*
 * Reads, edits and writes NVAR-format firmware variables and the storage region that holds them.
 * NvarStorage walks the region with ParseVariable, links data-only update records to the first
 * variable of their Next chain, and resolves one-byte GUID indexes against a GUID table stored
 * backward from the region end. Each NvramVariable keeps its header, name, GUID or index, data and
 * extended header as separate fields, and ToBytes puts them back in the order ParseVariable reads
 * them. Reclaim folds each chain's last data into its head and drops invalid and data-only
 * records; Build then writes the list back into the image ahead of the GUID table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Uefi
{
    public class NvramVariable : EfiVariable
    {
		/// <summary>
		/// Ten-byte packed header: a signature, the total record size, and one 32-bit word whose
		/// low 24 bits are Next and whose high 8 bits are Flags.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct NVAR
		{
			public UInt32 Signature;
			public UInt16 Size;
			private UInt32 Data;

			public UInt32 Next
			{
				get
				{
					return Data & 0xFFFFFF;
				}
				set
				{
					// Keeps the top byte (Flags) and replaces the low 24 bits; for example, Data
					// 0x83FFFFFF with Next 0x123 becomes 0x83000123.
					Data = (UInt32)((Data & 0xFFFFFFFFFF000000 | value & 0xFFFFFF));
				}
			}

			public Byte Flags
			{
				get
				{
					return (Byte)(Data >> 24);
				}
				set
				{
					// Keeps the low 24 bits (Next) and puts the flag byte into the top byte.
					Data = (UInt32)((Data & 0xFFFFFF | (UInt32)value << 24));
				}
			}
		};

		/// <summary>
		/// Header signature; ParseVariable and Replace reject any record whose first four bytes
		/// differ from it.
		/// </summary>
		public const UInt32 Signature = 0x5241564E;
		/// <summary>
		/// Bit values of the header flag byte; the eFLAG constants are bits of the separate
		/// extended flag byte and reuse some of the same bit values.
		/// </summary>
		public const byte NVRAM_FLAG_VALID = 0x80;
		public const byte NVRAM_FLAG_RUNTIME = 0x01;
		public const byte NVRAM_FLAG_ASCII_NAME = 0x02;
		public const byte NVRAM_FLAG_GUID = 0x04;
		public const byte NVRAM_FLAG_DATA_ONLY = 0x08;
		public const byte NVRAM_FLAG_EXT_HEADER = 0x10;
		public const byte NVRAM_FLAG_AUTH_WRITE = 0x40;
		public const byte NVRAM_FLAG_HARDWARE_ERROR_RECORD = 0x20;
		public const byte NVRAM_eFLAG_AUTH_WRITE = 0x10;
		public const byte NVRAM_eFLAG_TIME_BASED_AUTH_WRITE = 0x20;

		/// <summary>
		/// Header as read or built; ToBytes rewrites its Size from VariableLength on every call.
		/// </summary>
		private NvramVariable.NVAR mNvar;
		/// <summary>
		/// Name bytes including the terminator, which is one zero byte for ASCII names and two for
		/// UTF-16.
		/// </summary>
		private Byte[] mName;
		private Byte[] mData;
		private Guid mGuid;
		/// <summary>
		/// One-byte index into the storage GUID table, used in place of a full GUID when
		/// NVRAM_FLAG_GUID is clear.
		/// </summary>
		private Byte mGuidIndex;
		private Byte mExtFlags;
		/// <summary>
		/// Extended header body: the bytes between the extended flag byte and the trailing two-byte
		/// size.
		/// </summary>
		private Byte[] mExtData;
		/// <summary>
		/// Total extended header length, counting the flag byte and the size word; ParseVariable
		/// only accepts values of at least 3.
		/// </summary>
		private UInt16 mExtSize;

		/// <summary>
		/// Data-only records reached through this variable's Next chain, in the order the storage
		/// walk found them.
		/// </summary>
		public List<NvramVariable> DataVariableList { get; internal set; }
		/// <summary>
		/// First variable of the chain this data-only record belongs to; ParentName caches that
		/// variable's name for the Name getter.
		/// </summary>
		public NvramVariable ParentVariable = null;
		public string ParentName = null;

		/// <summary>
		/// Builds a new valid record with a full GUID, an ASCII name and no successor. If name or
		/// data is null it returns at once and leaves DataVariableList and the other fields unset.
		/// </summary>
		public NvramVariable(string name, Guid guid, byte[] data)
		{
			if ((name == null) || (data == null))
			{
				return;
			}

			DataVariableList = new List<NvramVariable>();

			Offset = 0;
			mNvar.Signature = NvramVariable.Signature;
			mNvar.Next = 0xFFFFFF;
			// Flags must be set before Name below, because the Name setter chooses ASCII or UTF-16
			// from them.
			mNvar.Flags = NVRAM_FLAG_VALID
							| NVRAM_FLAG_GUID
							| NVRAM_FLAG_ASCII_NAME;
			// Size counts the header, 16 GUID bytes, the name plus its zero, and the data: name
			// "Setup" with 4 data bytes gives 10 + 16 + 6 + 4 = 36.
			mNvar.Size = (UInt16)Marshal.SizeOf(typeof(NvramVariable.NVAR));
			mNvar.Size += 16;
			mNvar.Size = (UInt16)(mNvar.Size + name.Length + 1);
			mNvar.Size = (UInt16)(mNvar.Size + data.Length);
			Name = name;
			mGuid = guid;
			Data = data;
		}

		public NvramVariable(int offset, NvramVariable.NVAR nvar, byte[] name, Guid guid, byte guidIndex, byte[] data, byte extFlags, byte[] extData, UInt16 extSize)
		{
			DataVariableList = new List<NvramVariable>();
			Offset = offset;
			mNvar = nvar;
			mName = name;
			mData = data;
			mGuid = guid;
			mGuidIndex = guidIndex;
			mExtFlags = extFlags;
			mExtData = extData;
			mExtSize = extSize;
		}

		/// <summary>
		/// Decodes one record at nvarOffset in image. It returns null when the signature is wrong,
		/// the size is below the header or runs past the image, the GUID or name does not fit, or
		/// the extended header size is out of range. The returned object holds its own copies of
		/// the name, data and extended data.
		/// </summary>
		public static NvramVariable ParseVariable(byte[] image, int nvsOffset, int length, int nvarOffset)
		{
			// Get NVAR
			NvramVariable.NVAR nvar = CommonMethod.ConvertDataToStructure<NvramVariable.NVAR>(image, nvarOffset);
			if (nvar.Signature != Signature)
			{
				return null;
			}

			// The later reads index within the first nvar.Size bytes of the record, so this check
			// keeps them inside the image.
			if (nvar.Size < Marshal.SizeOf(typeof(NvramVariable.NVAR)) || nvarOffset + nvar.Size > image.Length)
			{
				return null;
			}

			// Get remaining data from the NVAR based on the attribute
			Guid nvarGuid = Guid.Empty;
			byte nvarGuidIndex = 0;
			int nameSize = 0;
			int nvarDataLength = 0;
			int nameOffset = 0;
			int headerSize = 0;

			// Get NVAR header size
			headerSize = Marshal.SizeOf(typeof(NvramVariable.NVAR));
			// Data-only records have no GUID, index or name, so their data starts right after the
			// header.
			if ((nvar.Flags & NVRAM_FLAG_DATA_ONLY) == 0)
			{
				if ((nvar.Flags & NVRAM_FLAG_GUID) != 0)
				{
					if (headerSize + Marshal.SizeOf(typeof(Guid)) > nvar.Size)
					{
						return null;
					}
					nvarGuid = CommonMethod.ConvertDataToStructure<Guid>(image, nvarOffset + Marshal.SizeOf(typeof(NvramVariable.NVAR)));
					headerSize += Marshal.SizeOf<Guid>(nvarGuid);
				}
				else
				{
					if (headerSize + 1 > nvar.Size)
					{
						return null;
					}
					// Without NVRAM_FLAG_GUID, the header is followed by a single GUID-table index
					// byte instead of a 16-byte GUID.
					nvarGuidIndex = image[nvarOffset + headerSize];
					headerSize += 1;
				}

				int headerIndex = headerSize;
				// Scans for the name terminator, and nameSize counts the terminator too. An ASCII
				// name with no zero takes the rest of the record, while a UTF-16 name that reaches
				// the end without a zero pair makes the record invalid.
				while (headerIndex < nvar.Size)
				{
					if ((nvar.Flags & NVRAM_FLAG_ASCII_NAME) != 0)
					{
						nameSize += 1;
						if (image[nvarOffset + headerIndex] == 0)
						{
							break;
						}

						headerIndex += 1;
					}
					else
					{
						nameSize += 2;
						if (headerIndex + 1 >= nvar.Size)
						{
							return null;
						}
						if (image[nvarOffset + headerIndex] == 0 && image[nvarOffset + headerIndex + 1] == 0)
						{
							break;
						}

						headerIndex += 2;
					}
				}

				// nameOffset is where the data begins. Example: Size 36 with a GUID and the ASCII
				// name "Setup" gives headerSize 26, nameSize 6, nameOffset 32 and 4 data bytes.
				nameOffset = headerSize + nameSize;
				nvarDataLength = nvar.Size - nameOffset;
			}
			else
			{
				nameOffset = Marshal.SizeOf(typeof(NvramVariable.NVAR));
				nvarDataLength = nvar.Size - nameOffset;
			}

			Byte nvarExtFlags;
            UInt16 nvarExtSize;
			Byte[] nvarExtData;
			if ((nvar.Flags & NVRAM_FLAG_EXT_HEADER) > 0)
			{
				// The last two bytes of the record hold the extended header size, little-endian.
				// The extended header ends the record with a flag byte, then extSize - 3 bytes of
				// extended data, then the size word; extSize 5 leaves 2 extended data bytes and
				// takes 5 bytes off the data.
				nvarExtSize = (UInt16)((UInt16)image[nvarOffset + nvar.Size - 2] + ((UInt16)image[nvarOffset + nvar.Size - 1] << 8));
				if (nvarExtSize < 3 || nvarExtSize > nvarDataLength)
				{
					return null;
				}
				nvarExtFlags = image[nvarOffset + nvar.Size - nvarExtSize];
				nvarExtData = new Byte[nvarExtSize - 3];
				Array.Copy(image, nvarOffset + nvar.Size - nvarExtSize + 1, nvarExtData, 0, nvarExtData.Length);
				nvarDataLength -= nvarExtSize;
			}
			else
			{
				nvarExtSize = 0;
				nvarExtFlags = 0;
				nvarExtData = new Byte[0];
			}

			Byte[] nvarName;
			Byte[] nvarData;

			// Stops on a negative data length before any bytes are copied.
			if (nvarDataLength < 0)
			{
				return null;
			}

			// Get NVAR name
			nvarName = new Byte[nameSize];
			Array.Copy(image, nvarOffset + headerSize, nvarName, 0, nvarName.Length);

			// Get remaining data
			nvarData = new Byte[nvarDataLength];
			Array.Copy(image, nvarOffset + nameOffset, nvarData, 0, nvarData.Length);

			return new NvramVariable(nvarOffset, nvar, nvarName, nvarGuid, nvarGuidIndex, nvarData, nvarExtFlags, nvarExtData, nvarExtSize);
		}

		/// <summary>
		/// Serializes the record into a new buffer of VariableLength bytes prefilled with 0xFF, in
		/// the layout ParseVariable reads: header, GUID or index, name, data, and the extended
		/// header at the end. Bytes that no field fills, such as the extended header area when its
		/// flag is clear, stay 0xFF.
		/// </summary>
		public override Byte[] ToBytes()
		{
			// Initialize
			Byte[] nvram = new Byte[VariableLength];
			int nvarDataOffset = 0;
			int nvarNameOffset = 0;
			// Size is updated before the header is serialized, so the written Size matches the
			// buffer and reflects any edits to the name or data.
			mNvar.Size = (UInt16)nvram.Length;
			for (int index = 0; index < nvram.Length; index++)
			{
				nvram[index] = 0xFF;
			}

			// NVAR common
			Array.Copy(CommonMethod.StructureToByteArray<NvramVariable.NVAR>(mNvar), nvram, Marshal.SizeOf(typeof(NvramVariable.NVAR)));

			// Get nvar name, if necessary
			if((mNvar.Flags & NVRAM_FLAG_DATA_ONLY) == 0)
			{
				nvarDataOffset = Marshal.SizeOf(typeof(NvramVariable.NVAR));
				if ((mNvar.Flags & NVRAM_FLAG_GUID) > 0)
				{
					nvarDataOffset += Marshal.SizeOf<Guid>(mGuid);
					Array.Copy(mGuid.ToByteArray(), 0, nvram, Marshal.SizeOf(typeof(NvramVariable.NVAR)), mGuid.ToByteArray().Length);
				}
				else
				{
					nvram[nvarDataOffset] = mGuidIndex;
					nvarDataOffset++;
				}
				// nvarNameOffset is the end of the name, which is where the data is written.
				nvarNameOffset = nvarDataOffset + mName.Length;
				Array.Copy(mName, 0, nvram, nvarDataOffset, mName.Length);
			}
			else
			{
				nvarNameOffset = Marshal.SizeOf(typeof(NvramVariable.NVAR));
			}

			// Get remaining data
			Array.Copy(mData, 0, nvram, nvarNameOffset, mData.Length);

			// Get extend header
			if ((mNvar.Flags & NVRAM_FLAG_EXT_HEADER) > 0 && mExtSize >= 3)
			{
				// Extended fields are placed from the record end: the flag byte at Size - ExtSize,
				// the extended data after it, and the size word in the last two bytes.
				nvram[mNvar.Size - mExtSize] = mExtFlags;
				nvram[mNvar.Size - 2] = (Byte)(mExtSize);
				nvram[mNvar.Size - 1] = (Byte)(mExtSize >> 8);
				Array.Copy(mExtData, 0, nvram, mNvar.Size - mExtSize + 1, mExtData.Length);
			}

			return nvram;
		}

		/// <summary>
		/// Re-parses a serialized record from offset 0 of data and takes its name, data, flags,
		/// GUID or index, and extended header. Every check runs before any field is assigned, so
		/// invalid input returns with the object unchanged. Signature, Next and Offset are kept;
		/// Next shares a word with Flags, but only Flags is copied.
		/// </summary>
		public override void Replace(Byte[] data)
		{
			if (data.Length < Marshal.SizeOf(typeof(NvramVariable.NVAR)))
			{
				return;
			}

			NvramVariable.NVAR nvar = CommonMethod.ConvertDataToStructure<NvramVariable.NVAR>(data, 0);
			if (nvar.Signature != NvramVariable.Signature)
			{
				return;
			}

			// Unlike ParseVariable, this requires the record to fit inside data itself, starting
			// at index 0.
			if (nvar.Size < Marshal.SizeOf(typeof(NvramVariable.NVAR)) || nvar.Size > data.Length)
			{
				return;
			}

			Guid nvarGuid = Guid.Empty;
			Byte nvarGuidIndex = 0;
			int nameSize = 0;
			int nvarDataLength = 0;
			int nameOffset = 0;
			int headerSize = 0;

			// Get NVAR header size
			headerSize = Marshal.SizeOf(typeof(NvramVariable.NVAR));
			if ((nvar.Flags & NvramVariable.NVRAM_FLAG_DATA_ONLY) == 0)
			{
				if ((nvar.Flags & NvramVariable.NVRAM_FLAG_GUID) != 0)
				{
					if (headerSize + Marshal.SizeOf(typeof(Guid)) > nvar.Size)
					{
						return;
					}
					nvarGuid = CommonMethod.ConvertDataToStructure<Guid>(data, Marshal.SizeOf(typeof(NvramVariable.NVAR)));
					headerSize += Marshal.SizeOf<Guid>(nvarGuid);
				}
				else
				{
					if (headerSize + 1 > nvar.Size)
					{
						return;
					}
					nvarGuidIndex = data[headerSize];
					headerSize += 1;
				}

				int headerIndex = headerSize;
				while (headerIndex < nvar.Size)
				{
					if ((nvar.Flags & NvramVariable.NVRAM_FLAG_ASCII_NAME) != 0)
					{
						nameSize += 1;
						if (data[headerIndex] == 0)
						{
							break;
						}

						headerIndex += 1;
					}
					else
					{
						nameSize += 2;
						if (headerIndex + 1 >= nvar.Size)
						{
							return;
						}
						if (data[headerIndex] == 0 && data[headerIndex + 1] == 0)
						{
							break;
						}

						headerIndex += 2;
					}
				}

				nameOffset = headerSize + nameSize;
				nvarDataLength = nvar.Size - nameOffset;
			}
			else
			{
				nameOffset = Marshal.SizeOf(typeof(NvramVariable.NVAR));
				nvarDataLength = nvar.Size - nameOffset;
			}

			Byte nvarExtFlags;
            UInt16 nvarExtSize;
			Byte[] nvarExtData;
			if ((nvar.Flags & NvramVariable.NVRAM_FLAG_EXT_HEADER) > 0)
			{
				nvarExtSize = (UInt16)((UInt16)data[nvar.Size - 2] + ((UInt16)data[nvar.Size - 1] << 8));
				if (nvarExtSize < 3 || nvarExtSize > nvarDataLength)
				{
					return;
				}
				nvarExtFlags = data[nvar.Size - nvarExtSize];
				nvarExtData = new Byte[nvarExtSize - 3];
				Array.Copy(data, nvar.Size - nvarExtSize + 1, nvarExtData, 0, nvarExtData.Length);
				nvarDataLength -= nvarExtSize;
			}
			else
			{
				nvarExtSize = 0;
				nvarExtFlags = 0;
				nvarExtData = new Byte[0];
			}

			if (nvarDataLength < 0)
			{
				return;
			}

			// Get NVAR name
			mName = new Byte[nameSize];
			Array.Copy(data, headerSize, mName, 0, mName.Length);

			mData = new Byte[nvarDataLength];
			Array.Copy(data, nameOffset, mData, 0, mData.Length);

			// Take the flags, GUID and extended header that go with the new name and data
			mNvar.Flags = nvar.Flags;
			// A full GUID is taken only when the new record carries one; otherwise the current
			// VendorGuid stays.
			if ((nvar.Flags & (NvramVariable.NVRAM_FLAG_DATA_ONLY | NvramVariable.NVRAM_FLAG_GUID)) == NvramVariable.NVRAM_FLAG_GUID)
			{
				mGuid = nvarGuid;
			}
			// The index is taken in every case, and becomes 0 when the new record has a full GUID
			// or is data-only.
			mGuidIndex = nvarGuidIndex;
			mExtFlags = nvarExtFlags;
			mExtData = nvarExtData;
			mExtSize = nvarExtSize;
		}

		[Category("EFI Variable")]
		[Description("")]
		public override string Name
		{
			get
			{
				// Data-only records store no name and report the parent's name, or null when no
				// parent was linked.
				if ((mNvar.Flags & NVRAM_FLAG_DATA_ONLY) != 0)
				{
					return ParentName;
				}
				else if ((mNvar.Flags & NVRAM_FLAG_ASCII_NAME) != 0)
				{
					// Drops the terminating zero byte; the UTF-16 branch below drops the last two
					// bytes.
					return ASCIIEncoding.ASCII.GetString(mName, 0, mName.Length - 1);
				}
				else
				{
					return UnicodeEncoding.Unicode.GetString(mName, 0, mName.Length - 2);
				}
			}
			set
			{
				// Appends a zero terminator and encodes by the current ASCII flag, so Flags should
				// be final before the name is set.
				if ((mNvar.Flags & NVRAM_FLAG_ASCII_NAME) != 0)
				{
					mName = ASCIIEncoding.ASCII.GetBytes(value + "\0");
				}
				else
				{
					mName = UnicodeEncoding.Unicode.GetBytes(value + "\0");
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
				return mGuid;
			}
			set
			{
				mGuid = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public Byte GuidIndex
		{
			get
			{
				return mGuidIndex;
			}
			set
			{
				mGuidIndex = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public override UInt32 Attributes
		{
			get
			{
				// NON_VOLATILE and BOOTSERVICE_ACCESS are always reported. The other bits come
				// from the header flags, and authenticated write can come from either the header
				// or the extended flags.
				UInt32 att = EFI_VARIABLE_NON_VOLATILE | EFI_VARIABLE_BOOTSERVICE_ACCESS;
				if ((mNvar.Flags & NVRAM_FLAG_RUNTIME) > 0)
				{
					att |= EFI_VARIABLE_RUNTIME_ACCESS;
				}
				if ((mNvar.Flags & NVRAM_FLAG_HARDWARE_ERROR_RECORD) > 0)
				{
					att |= EFI_VARIABLE_HARDWARE_ERROR_RECORD;
				}
				if ((mNvar.Flags & NVRAM_FLAG_AUTH_WRITE) > 0)
				{
					att |= EFI_VARIABLE_AUTHENTICATED_WRITE_ACCESS;
				}
				if ((mExtFlags & NVRAM_eFLAG_AUTH_WRITE) > 0)
				{
					att |= EFI_VARIABLE_AUTHENTICATED_WRITE_ACCESS;
				}
				if ((mExtFlags & NVRAM_eFLAG_TIME_BASED_AUTH_WRITE) > 0)
				{
					att |= EFI_VARIABLE_TIME_BASED_AUTHENTICATED_WRITE_ACCESS;
				}

				return att;
			}
			// Maps attribute bits back onto header and extended flags, ignoring NON_VOLATILE and
			// BOOTSERVICE_ACCESS in value. Example: value 0x27 sets the runtime flag and the
			// extended time-based flag, and clears the hardware error flag and both authenticated
			// write flags. Extended flags reach the image only when ToBytes writes the extended
			// header.
			set
			{
				// Set attribute
				if ((value & EFI_VARIABLE_RUNTIME_ACCESS) != 0)
				{
					mNvar.Flags |= NVRAM_FLAG_RUNTIME;
				}
				else
				{
					UInt32 mask = NVRAM_FLAG_RUNTIME;
					mNvar.Flags = (Byte)(mNvar.Flags & ~mask);
				}

				if ((value & EFI_VARIABLE_HARDWARE_ERROR_RECORD) != 0)
				{
					mNvar.Flags |= NVRAM_FLAG_HARDWARE_ERROR_RECORD;
				}
				else
				{
					UInt32 mask = NVRAM_FLAG_HARDWARE_ERROR_RECORD;
					mNvar.Flags = (Byte)(mNvar.Flags & ~mask);
				}

				if ((value & EFI_VARIABLE_AUTHENTICATED_WRITE_ACCESS) != 0)
				{
					mNvar.Flags |= NVRAM_FLAG_AUTH_WRITE;
				}
				else
				{
					UInt32 mask = NVRAM_FLAG_AUTH_WRITE;
					mNvar.Flags = (Byte)(mNvar.Flags & ~mask);
				}

				if ((value & EFI_VARIABLE_AUTHENTICATED_WRITE_ACCESS) != 0)
				{
					mExtFlags |= NVRAM_eFLAG_AUTH_WRITE;
				}
				else
				{
					UInt32 mask = NVRAM_eFLAG_AUTH_WRITE;
					mExtFlags = (Byte)(mExtFlags & ~mask);
				}

				if ((value & EFI_VARIABLE_TIME_BASED_AUTHENTICATED_WRITE_ACCESS) != 0)
				{
					mExtFlags |= NVRAM_eFLAG_TIME_BASED_AUTH_WRITE;
				}
				else
				{
					UInt32 mask = NVRAM_eFLAG_TIME_BASED_AUTH_WRITE;
					mExtFlags = (Byte)(mExtFlags & ~mask);
				}
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public override UInt32 DataSize
		{
			get
			{
				return (UInt32)mData.Length;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		public override Byte[] Data
		{
			get
			{
				return mData;
			}
			set
			{
				mData = value;
			}
		}

		[Browsable(false)]
		public override int VariableLength
		{
			get
			{
				// Follows the ToBytes layout: a 10-byte header, then either a 16-byte GUID or a
				// 1-byte index plus the name unless data-only, then the data and mExtSize.
				int length = Marshal.SizeOf(typeof(NvramVariable.NVAR));

				if ((mNvar.Flags & NVRAM_FLAG_DATA_ONLY) == 0)
				{
					if ((mNvar.Flags & NVRAM_FLAG_GUID) != 0)
					{
						length += 16;
					}
					else
					{
						length += 1;
					}

					length += mName.Length;
				}

				length += mData.Length;
				// mExtSize is added whether or not the extended header flag is set.
				length += mExtSize;

				return length;
			}
		}

		[Browsable(false)]
		public override bool Deleted
		{
			// NVAR records are never reported as deleted here; NvarStorage.Reclaim removes the
			// ones without the valid flag instead.
			get { return false; }
		}

		/// <summary>
		/// Distance in bytes from this record's start to the next record in its chain; NvarStorage
		/// finds the follow-up at Offset + Next, and 0xFFFFFF is written for a record with no
		/// successor.
		/// </summary>
		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public UInt32 Next
		{
			get
			{
				return mNvar.Next;
			}
			set
			{
				mNvar.Next = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public Byte Flags
		{
			get
			{
				return mNvar.Flags;
			}
			set
			{
				mNvar.Flags = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public Byte ExtFlags
		{
			get
			{
				return mExtFlags;
			}
			set
			{
				mExtFlags = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		public Byte[] ExtData
		{
			get
			{
				return mExtData;
			}
			set
			{
				mExtData = value;
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public UInt16 ExtSize
		{
			get
			{
				return mExtSize;
			}
			set
			{
				mExtSize = value;
			}
		}

		/// <summary>
		/// Absolute position in the image for parsed records and 0 for records built from a name;
		/// only the constructors set it.
		/// </summary>
		[Browsable(false)]
		public override int Offset { get; }
	}

	/// <summary>
	/// Holds the NVAR records from one storage region of the image, together with the GUID table
	/// the region keeps at its end.
	/// </summary>
	public class NvarStorage : Binary, INvStorage
	{
		public const string NvarFfsGuidString = "CEF5B9A3-476D-497F-9FDC-E98143E0422C";
		public const string NvarFfsGuid2String = "77D3DC50-D42B-4916-AC80-8F469035D150";
		/// <summary>
		/// Start and length of the region inside mBinary; they do not change after construction.
		/// </summary>
		private int mNvstorageOffset;
		private int mNvstorageLength;
		/// <summary>
		/// Bytes the variable list occupies from the region start; Build uses it to blank leftover
		/// bytes when the list shrinks.
		/// </summary>
		private int mVariableEnd;
		/// <summary>
		/// GUID table read from the region end, where entry i is the GUID for index i.
		/// </summary>
		private List<Guid> mGuidList;

		public static Guid NvarFfsGuid
		{
			get
			{
				return new Guid(NvarFfsGuidString);
			}
		}

		public static Guid NvarFfsGuid2
		{
			get
			{
				return new Guid(NvarFfsGuid2String);
			}
		}

		public List<EfiVariable> VariableList { get; internal set; }
		public NvStorageType Type { get; internal set; }

		/// <summary>
		/// Stores the image reference and region bounds, then parses the region immediately, so the
		/// lists are complete once construction returns.
		/// </summary>
		public NvarStorage(byte[] image, int offset, int length)
		{
			VariableList = new List<EfiVariable>();
			mGuidList = new List<Guid>();
			Type = NvStorageType.NvarStorage;
			mBinary = image;
			mDataOffsetInBinary = offset;
			mDataLengthInBinary = length;
			mNvstorageOffset = offset;
			mNvstorageLength = length;
			mVariableEnd = 0;
			ProcessNvarStorage();
		}

		/// <summary>
		/// Walks records from the region start until one fails to parse, then reads the GUID table
		/// and resolves indexed GUIDs. Reclaim, GetVariable and Build rely on the list,
		/// mVariableEnd and mGuidList that this fills.
		/// </summary>
		private void ProcessNvarStorage()
		{
			// Search for data variable
			int variableOffset = 0;
			int structNvarSize = Marshal.SizeOf(typeof(NvramVariable.NVAR));
			// The loop runs while more than one header's worth of bytes remains; a null result,
			// for example from 0xFF fill failing the signature check, ends the walk.
			while (variableOffset < mNvstorageLength - structNvarSize)
			{
				// Get variable
				NvramVariable variable = NvramVariable.ParseVariable(mBinary, mNvstorageOffset, mNvstorageLength, mNvstorageOffset + variableOffset);
				if (variable == null || variable.VariableLength == 0)
				{
					break;
				}

				if ((variable.Flags & NvramVariable.NVRAM_FLAG_DATA_ONLY) > 0)
				{
					foreach (NvramVariable v in VariableList)
					{
						// A data-only record is matched to the earlier record whose Offset + Next
						// points at it; both sides are absolute image offsets.
						if (v.Offset + v.Next == mNvstorageOffset + variableOffset)
						{
							// A later update in the chain belongs to the chain's first variable too
							NvramVariable parent = v.ParentVariable ?? v;
							variable.ParentVariable = parent;
							variable.ParentName = parent.Name;
							parent.DataVariableList.Add(variable);
							break;
						}
					}
				}

				// Data-only records go into VariableList as well as into their parent's chain.
				variableOffset += variable.VariableLength;
                VariableList.Add(variable);
			}

            // Save end
            mVariableEnd = variableOffset;

            // Calculate max GUID index
            int maxNum = 0;
			foreach (NvramVariable v in VariableList)
			{
				if ((v.Flags & NvramVariable.NVRAM_FLAG_DATA_ONLY) == 0)
				{
					if (maxNum < v.GuidIndex)
					{
						maxNum = v.GuidIndex;
					}
				}
			}

			// Get GUIDs
			int guidCount = 0;
			// Reads at most maxNum + 1 entries and stops early at an all-FF entry or at the region
			// start; with a highest index of 2 it reads indexes 0, 1 and 2.
			while (true)
			{
				int structGuidSize = Marshal.SizeOf(typeof(Guid));
				// Entries run backward from the region end: index 0 is the last 16 bytes, index 1
				// the 16 bytes before them, and so on.
				int guidOffset = mNvstorageOffset + mNvstorageLength - (guidCount + 1) * structGuidSize;
				Guid guid = CommonMethod.ConvertDataToStructure<Guid>(mBinary, guidOffset);
				Guid temp = guid;
				if (guidOffset < mNvstorageOffset)
				{
					break;
				}

				if (temp == Guid.Parse("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF"))
				{
					break;
				}

				// GUID is valid, add to count and to list
				guidCount++;
				mGuidList.Add(temp);

				// Done when GUID count exceed max num
				if (guidCount > maxNum)
				{
					break;
				}
			}

			// Replace the indexed GUID to real GUID
			foreach (NvramVariable v in VariableList)
			{
				if ((v.Flags & (NvramVariable.NVRAM_FLAG_DATA_ONLY | NvramVariable.NVRAM_FLAG_GUID)) == 0)
				{
					// An index with no table entry leaves VendorGuid as parsed.
					if (v.GuidIndex < mGuidList.Count)
					{
						v.VendorGuid = mGuidList[v.GuidIndex];
					}
				}
			}
		}

		/// <summary>
		/// Compacts the list in memory only. It drops records without the valid flag, gives each
		/// remaining chain head the data of its last chained record and ends its chain, then
		/// removes every data-only record. The copy must happen before data-only records are
		/// removed, because their data is read through the chain lists. Build writes the result
		/// into the image afterwards.
		/// </summary>
		public void Reclaim()
		{
			// Remove invalid variables
			List<NvramVariable> removalList = new List<NvramVariable>();
			foreach (NvramVariable v in VariableList)
			{
				if ((v.Flags & NvramVariable.NVRAM_FLAG_VALID) == 0)
				{
					removalList.Add(v);
				}
			}
			foreach (NvramVariable r in removalList)
			{
				VariableList.Remove(r);
			}

			// Append data variables to their parents
			foreach (NvramVariable v in VariableList)
			{
				if (v.DataVariableList.Count > 0)
				{
					// Takes the last chained record, which is the one found furthest along the
					// storage walk.
					v.Data = v.DataVariableList[v.DataVariableList.Count - 1].Data;
					v.Next = 0xFFFFFF;
					v.DataVariableList.Clear();
				}
			}

			// Remove all data variables
			removalList.Clear();
			foreach (NvramVariable v in VariableList)
			{
				if ((v.Flags & NvramVariable.NVRAM_FLAG_DATA_ONLY) > 0)
				{
					removalList.Add(v);
				}
			}
			foreach (NvramVariable r in removalList)
			{
				VariableList.Remove(r);
			}
		}

		/// <summary>
		/// Returns the first match in list order, so before Reclaim a chain head comes ahead of its
		/// data-only updates; returns null when nothing matches.
		/// </summary>
		public EfiVariable GetVariable(string name, Guid guid)
		{
			foreach (EfiVariable var in VariableList)
			{
				if (var.Name == name && var.VendorGuid == guid && !var.Deleted)
				{
					return var;
				}
			}

			return null;
		}

		/// <summary>
		/// Writes the variables back to back from the region start into a copy of the current
		/// region, sets the bytes up to the old end to 0xFF, and copies the result into the image.
		/// Bytes past both ends, including the GUID table, keep their current values. Example: in a
		/// 0x10000-byte region with 3 GUIDs, the variables may use at most 0x10000 - 48 = 0xFFD0
		/// bytes.
		/// </summary>
		public override byte[] Build()
		{
			// Initialize
			byte[] nvstorage = new byte[mNvstorageLength];
			int length = 0;
			for (int index = 0; index < nvstorage.Length; index++)
			{
				nvstorage[index] = 0xFF;
			}
			Array.Copy(mBinary, mNvstorageOffset, nvstorage, 0, nvstorage.Length);

			// Replace all variables
			foreach (NvramVariable var in VariableList)
			{
				byte[] varNvar = var.ToBytes();
				// Variables end before the GUID store at the region end; if they do not fit, nothing is built
				if (length + varNvar.Length > mNvstorageLength - mGuidList.Count * Marshal.SizeOf(typeof(Guid)))
				{
					// This is thrown before mBinary is touched, so a failed build leaves the image
					// as it was.
					throw new InvalidOperationException("The variables do not fit in the NVAR storage.");
				}
				Array.Copy(varNvar, 0, nvstorage, length, varNvar.Length);
				length += varNvar.Length;
			}
			// Clears what the previous layout used beyond the new end, so no stale records are
			// left for a later walk to parse.
			for (int index = length; index < mVariableEnd; index++)
			{
				nvstorage[index] = 0xFF;
			}
            // var nvstorage hold the valid region bytes which still is mNvstorageLength in this Binary
            // var mBinary hold the entire firmware image.
            // to update the file use mBinary, Copy the mNvstorageLength variables bytes into mBinary 
			Array.Copy(nvstorage, 0, mBinary, mNvstorageOffset, nvstorage.Length);

            // Save new end
            mVariableEnd = length;

			return nvstorage;
		}
    }
}
