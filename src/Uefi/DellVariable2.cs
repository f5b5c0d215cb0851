using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Uefi
{
    /// <summary>
    /// A variable store at the root of the image, outside any firmware volume; the image scan
    /// finds it by its signature on a 4 KB boundary. Its entries are positions. The layout,
    /// little-endian and unpadded:
    ///
    ///   Store header, 8 bytes
    ///     0x00  UINT32  Signature    "$DV2"
    ///     0x04  UINT32  Size         the whole store, header included
    ///   Positions back to back from 0x08, up to the first State byte of 0xFF (erased flash) or the
    ///   first position that does not fit in Size. The rest of the store is free space, 0xFF.
    ///     0x00  UINT8   State        0x01 Storing, 0x05 Stored, 0x15 Deleting, 0x55 Deleted
    ///     0x01  UINT8   Flags        the owner's bits, kept as they are
    ///     0x02  UINT8   Types        bit 0: a namespace GUID follows; bit 1: a name follows
    ///     0x03  UINT8   Reserved
    ///     0x04  UINT32  NameId
    ///     0x08  UINT32  NamespaceId
    ///     0x0C  UINT32  Attributes   2 boot service, 6 boot service and runtime, 7 also non-volatile,
    ///                                0x10 authenticated write access
    ///     0x10  UINT32  DataSize
    ///     0x14  GUID    Namespace    only with Types bit 0
    ///     ....  CHAR16  Name[]       only with Types bit 1: UCS-2 up to and with a zero character
    ///     ....  UINT8   Data[DataSize]
    ///
    /// Build writes PositionList, in its order, over the store in the shared image. Reclaim keeps
    /// only stored positions (0x05) and builds: storing ones never completed, deleting and deleted
    /// ones are on their way out.
    /// </summary>
    public class DellVariable2 : Binary
    {
        #region Constants
        public const uint DellVariable2Signature = 0x32564424; // "$DV2"
        private const int StoreHeaderSize = 8;
        private const byte ErasedByte = 0xFF;
        #endregion

        #region Constructors
        private DellVariable2(byte[] image, int offset, int size)
            : base(image, offset, size)
        {
            PositionList = new List<StorePosition>();
            int end = offset + size;
            int position = offset + StoreHeaderSize;
            while (position < end && image[position] != ErasedByte)
            {
                StorePosition pos = StorePosition.Parse(image, position, end);
                if (pos == null)
                {
                    break;
                }
                PositionList.Add(pos);
                position += pos.Length;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The positions in store order. The list order is the order Build writes them in.
        /// </summary>
        [Browsable(false)]
        public List<StorePosition> PositionList { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// The store at offset, or null when there is no "$DV2" header whose Size holds the header
        /// and fits in the image.
        /// </summary>
        public static DellVariable2 Parse(byte[] image, int offset)
        {
            if (offset < 0 || image.Length - offset < StoreHeaderSize || BitConverter.ToUInt32(image, offset) != DellVariable2Signature)
            {
                return null;
            }
            uint size = BitConverter.ToUInt32(image, offset + 4);
            if (size < StoreHeaderSize || size > image.Length - offset)
            {
                return null;
            }
            return new DellVariable2(image, offset, (int)size);
        }

        /// <summary>
        /// Drops every position that is not stored (incomplete, deleting or deleted) and compacts
        /// the store in place.
        /// </summary>
        public void Reclaim()
        {
            PositionList.RemoveAll(pos => pos.State != StorePosition.StateStored);
            Build();
        }

        /// <summary>
        /// Writes the positions back to back into the shared image and erases the rest of the
        /// store, then returns the store bytes. The first position that no longer fits ends the
        /// store: it and the positions after it are left out.
        /// </summary>
        public override byte[] Build()
        {
            int end = mDataOffsetInBinary + mDataLengthInBinary;
            int position = mDataOffsetInBinary + StoreHeaderSize;
            foreach (StorePosition pos in PositionList)
            {
                byte[] bytes = pos.ToBytes();
                if (bytes.Length > end - position)
                {
                    break;
                }
                Array.Copy(bytes, 0, mBinary, position, bytes.Length);
                pos.MoveTo(position);
                position += bytes.Length;
            }
            for (; position < end; position++)
            {
                mBinary[position] = ErasedByte;
            }
            return ToBytes();
        }
        #endregion

        /// <summary>
        /// One entry of the store. Its fields are held here, so edits stay until the store builds;
        /// ToBytes gives the entry as Build writes it.
        /// </summary>
        public class StorePosition : Binary
        {
            #region Constants
            public const byte StateStored = 0x05;
            private const int FixedSize = 0x14;
            private const int GuidSize = 16;
            private const byte TypeNamespace = 0x01;
            private const byte TypeName = 0x02;
            #endregion

            #region Fields
            private byte mTypes;
            private byte mReserved;
            private Guid mNamespace;
            private byte[] mName;
            #endregion

            #region Constructors
            private StorePosition(byte[] image, int offset)
            {
                mBinary = image;
                mDataOffsetInBinary = offset;
            }
            #endregion

            #region Properties
            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public byte State { get; set; }

            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public byte Flags { get; set; }

            /// <summary>
            /// Which optional parts the position carries: bit 0 the namespace GUID, bit 1 the name.
            /// </summary>
            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public byte Types
            {
                get { return mTypes; }
            }

            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public uint NameId { get; set; }

            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public uint NamespaceId { get; set; }

            /// <summary>
            /// Where the namespace GUID sits in the position; 0 when it has none.
            /// </summary>
            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public int NamespaceOffset
            {
                get { return (mTypes & TypeNamespace) != 0 ? FixedSize : 0; }
            }

            /// <summary>
            /// Setting a namespace gives the position one if it had none.
            /// </summary>
            [Category("Dell Variable"), TypeConverter(typeof(GuidToUpperTypeConverter))]
            public Guid Namespace
            {
                get { return mNamespace; }
                set
                {
                    mNamespace = value;
                    mTypes |= TypeNamespace;
                }
            }

            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public uint Attributes { get; private set; }

            [Category("Dell Variable"), TypeConverter(typeof(DecimalHexTypeConverter))]
            public uint DataSize
            {
                get { return (uint)Data.Length; }
            }

            [Browsable(false)]
            public byte[] Data { get; set; }

            /// <summary>
            /// Empty when the position has no name.
            /// </summary>
            [Category("Dell Variable")]
            public string Name
            {
                get { return Encoding.Unicode.GetString(mName); }
            }

            /// <summary>
            /// The size the position takes in the store with its current fields.
            /// </summary>
            public override int Length
            {
                get { return ToBytes().Length; }
            }
            #endregion

            #region Methods
            /// <summary>
            /// The position at offset, or null when it does not fit before end.
            /// </summary>
            internal static StorePosition Parse(byte[] image, int offset, int end)
            {
                if (end - offset < FixedSize)
                {
                    return null;
                }
                StorePosition pos = new StorePosition(image, offset);
                pos.State = image[offset];
                pos.Flags = image[offset + 1];
                pos.mTypes = image[offset + 2];
                pos.mReserved = image[offset + 3];
                pos.NameId = BitConverter.ToUInt32(image, offset + 0x04);
                pos.NamespaceId = BitConverter.ToUInt32(image, offset + 0x08);
                pos.Attributes = BitConverter.ToUInt32(image, offset + 0x0C);
                uint dataSize = BitConverter.ToUInt32(image, offset + 0x10);

                int next = offset + FixedSize;
                if ((pos.mTypes & TypeNamespace) != 0)
                {
                    if (end - next < GuidSize)
                    {
                        return null;
                    }
                    byte[] guid = new byte[GuidSize];
                    Array.Copy(image, next, guid, 0, GuidSize);
                    pos.mNamespace = new Guid(guid);
                    next += GuidSize;
                }

                int nameEnd = next;
                if ((pos.mTypes & TypeName) != 0)
                {
                    while (nameEnd + 1 < end && (image[nameEnd] != 0 || image[nameEnd + 1] != 0))
                    {
                        nameEnd += 2;
                    }
                    if (nameEnd + 1 >= end)
                    {
                        return null;
                    }
                }
                pos.mName = new byte[nameEnd - next];
                Array.Copy(image, next, pos.mName, 0, pos.mName.Length);
                if ((pos.mTypes & TypeName) != 0)
                {
                    next = nameEnd + 2;
                }

                if (dataSize > end - next)
                {
                    return null;
                }
                pos.Data = new byte[dataSize];
                Array.Copy(image, next, pos.Data, 0, pos.Data.Length);
                return pos;
            }

            /// <summary>
            /// The position as the store holds it.
            /// </summary>
            public override byte[] ToBytes()
            {
                int namespaceSize = (mTypes & TypeNamespace) != 0 ? GuidSize : 0;
                int nameSize = (mTypes & TypeName) != 0 ? mName.Length + 2 : 0;
                byte[] bytes = new byte[FixedSize + namespaceSize + nameSize + Data.Length];
                bytes[0] = State;
                bytes[1] = Flags;
                bytes[2] = mTypes;
                bytes[3] = mReserved;
                BitConverter.GetBytes(NameId).CopyTo(bytes, 0x04);
                BitConverter.GetBytes(NamespaceId).CopyTo(bytes, 0x08);
                BitConverter.GetBytes(Attributes).CopyTo(bytes, 0x0C);
                BitConverter.GetBytes(DataSize).CopyTo(bytes, 0x10);
                if (namespaceSize > 0)
                {
                    mNamespace.ToByteArray().CopyTo(bytes, FixedSize);
                }
                // The name's zero character stays zero from the allocation.
                mName.CopyTo(bytes, FixedSize + namespaceSize);
                Data.CopyTo(bytes, FixedSize + namespaceSize + nameSize);
                return bytes;
            }

            /// <summary>
            /// Called by Build when it writes the position at a new place in the image.
            /// </summary>
            internal void MoveTo(int offset)
            {
                mDataOffsetInBinary = offset;
            }
            #endregion
        }
    }
}
