/*
 * Holds one form set variable store: its kind, GUID, attributes, a Buffer of stored values and an
 * EditBuffer of edited values, plus two lists for name/value entries. The constructor creates both
 * byte arrays with the given size. ResizeData later replaces both arrays with arrays of a new
 * length and keeps the leading bytes that fit. Name falls back to the first name/value entry when
 * the store was given an empty name.
 */
namespace Uefi
{
    using System;
    using System.Collections.Generic;
  
    public class BrowserStorage
    {
        public enum HiiVarstoreType
        {
            EFI_HII_VARSTORE_BUFFER,
            EFI_HII_VARSTORE_NAME_VALUE,
            EFI_HII_VARSTORE_EFI_VARIABLE,
            EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER
        }

        /// <summary>
        /// Name passed to the constructor; it is read only through Name, which substitutes a
        /// fallback when this is empty.
        /// </summary>
        string mName;

        public BrowserStorage(HiiVarstoreType type, string name, Guid guid, ushort size, uint attributes, EfiHii hii)
        {
            Hii = hii;
            Type = type;
            mName = name;
            Guid = guid;
            Size = size;
            Attributes = attributes;
            // Both arrays start zero-filled with Size bytes, so a size of 0 gives two empty
            // arrays.
            Buffer = new byte[size];
            EditBuffer = new byte[size];
            NameValueList = new List<string>();
            NameValueIdList = new List<ushort>();
        }

        public HiiVarstoreType Type
        {
            get;
            internal set;
        }

        public string Name
        {
            get
            {
                // An empty name counts as no name: the first name/value entry is returned, or ""
                // when that list is empty.
                if (mName != "")
                    return mName;
                else
                {
                    if (NameValueList.Count > 0)
                        return NameValueList[0];
                    else
                        return "";
                }
            }
        }

        public EfiHii Hii
        {
            get;
            internal set;
        }

        // VarStore Guid
        public Guid Guid
        {
            get;
            internal set;
        }

        public ushort Size
        {
            get;
            internal set;
        }

        public uint Attributes
        {
            get;
            internal set;
        }

        // Values for this storage
        public byte[] Buffer
        {
            get;
            internal set;
        }

        // Edited values for this storage 
        public byte[] EditBuffer
        {
            get;
            internal set;
        }

        // Spotty array of name/value data
        public List<string> NameValueList
        {
            get;
            internal set;
        }

        // Spotty array of Ids
        public List<ushort> NameValueIdList
        {
            get;
            internal set;
        }

        /// <summary>
        /// Copies min(old length, new length) bytes into each new array. Growing 4 to 8 keeps the 4
        /// bytes and zero-fills the other 4; shrinking 8 to 4 keeps the first 4. The Size property
        /// is left as it was.
        /// </summary>
        public void ResizeData(int size)
        {
            {
                byte[] newBuffer = new byte[size];

                if (newBuffer.Length > Buffer.Length)
                {
                    Array.Copy(Buffer, newBuffer, Buffer.Length);
                }
                else
                {
                    Array.Copy(Buffer, newBuffer, newBuffer.Length);
                }

                Buffer = newBuffer;
            }

            {
                // EditBuffer gets the same treatment on its own, so both arrays end up with the
                // requested length.
                byte[] newBuffer = new byte[size];

                if (newBuffer.Length > EditBuffer.Length)
                {
                    Array.Copy(EditBuffer, newBuffer, EditBuffer.Length);
                }
                else
                {
                    Array.Copy(EditBuffer, newBuffer, newBuffer.Length);
                }

                EditBuffer = newBuffer;
            }
        }
    }
}
