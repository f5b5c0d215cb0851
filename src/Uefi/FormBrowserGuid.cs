/*
 * Represents a GUID-tagged extension opcode as a statement. The base class receives the opcode
 * header and a freshly built statement header. Guid and ExtendOpCode read from the stored GUID
 * header, and subclasses add the fields of each extension kind. The static GUID properties build a
 * new Guid from their constant string on every read.
 */
using System;

namespace Uefi
{
    public class FormBrowserGuid : FormBrowserStatement
    {
        public enum IfrExtend
        {
            EFI_IFR_EXTEND_OP_LABEL = 0x0,

            EFI_IFR_EXTEND_OP_BANNER = 0x1,
            EFI_IFR_EXTEND_OP_TIMEOUT = 0x2,
            EFI_IFR_EXTEND_OP_CLASS = 0x3,
            EFI_IFR_EXTEND_OP_SUBCLASS = 0x4,
            /// <summary>
            /// OPTIONKEY and VAREQNAME reuse the values 0 and 1 of LABEL and BANNER. A cast value
            /// of 0 or 1 therefore matches two names equally, and the enum alone cannot tell which
            /// pair is meant.
            /// </summary>
            EFI_IFR_EXTEND_OP_OPTIONKEY = 0x0,
            EFI_IFR_EXTEND_OP_VAREQNAME = 0x1,
        }

        public const string EfiIfrTianoGuidString = "0f0b1735-87a0-4193-b266-538c38af48ce";
        public const string EfiIfrFrameworkGuidString = "31ca5d1a-d511-4931-b782-ae6b2b178cd7";

        public static Guid EfiIfrTianoGuid { get { return new Guid(EfiIfrTianoGuidString); } }
        public static Guid EfiIfrFrameworkGuid { get { return new Guid(EfiIfrFrameworkGuidString); } }

        public const string EdkiiIfrBitVarstoreGuidString = "82DDD68B-9163-4187-9b27-20a8fd60a71d";

        public static Guid EdkiiIfrBitVarstoreGuid { get { return new Guid(EdkiiIfrBitVarstoreGuidString); } }

        private EFI_IFR_GUID_HEADER mIfrGuid;

        public FormBrowserGuid(EFI_IFR_GUID_HEADER ifr) : base(ifr.Header, new EFI_IFR_STATEMENT_HEADER())
        {
            mIfrGuid = ifr;
        }

        public Guid Guid { get { return mIfrGuid.Guid; } }
        public IfrExtend ExtendOpCode { get { return (IfrExtend)mIfrGuid.ExtendOpCode; } }
    }
}
