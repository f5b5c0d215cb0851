/*
 * Wraps a WIN_CERTIFICATE_UEFI_GUID structure found at an offset in an image and shows its header
 * fields in a property grid. The span is the header's dwLength. When CertType is the
 * RSA-2048/SHA-256 GUID, the constructor also parses the certificate block that follows the
 * structure; otherwise CertBlock stays null.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class WinCertificateUefiGuid : Binary
    {
		public const ushort WIN_CERT_TYPE_PKCS_SIGNED_DATA = 0x0002;
		public const ushort WIN_CERT_TYPE_EFI_PKCS115 = 0x0EF0;
		public const ushort WIN_CERT_TYPE_EFI_GUID = 0x0EF1;
		public const string gEfiCertTypeRsa2048Sha256GuidString = "a7717414-c616-4977-9420-844712a735bf";
		/// <summary>
		/// Parses the string on each read and returns a new, equal Guid.
		/// </summary>
		public static Guid gEfiCertTypeRsa2048Sha256Guid
		{
			get
			{
				return new Guid(gEfiCertTypeRsa2048Sha256GuidString);
			}
		}

		private WIN_CERTIFICATE_UEFI_GUID mWinCertUefiGUid;
		private EfiCertBlockRsa2048Sha256 mCertBlock;

		public WinCertificateUefiGuid(WIN_CERTIFICATE_UEFI_GUID winCert, byte[] image, int offset)
		{
			mWinCertUefiGUid = winCert;
			mBinary = image;
			mDataOffsetInBinary  = offset;
			mDataLengthInBinary = (int)winCert.Hdr.dwLength;
			mCertBlock = null;
			// Only this certificate type gets a parsed block; the block starts right after the
			// WIN_CERTIFICATE_UEFI_GUID structure, whose size comes from Marshal.
			if (mWinCertUefiGUid.CertType == gEfiCertTypeRsa2048Sha256Guid)
			{
				EFI_CERT_BLOCK_RSA_2048_SHA256 block = CommonMethod.ConvertDataToStructure<EFI_CERT_BLOCK_RSA_2048_SHA256>(
					mBinary,
					mDataOffsetInBinary + Marshal.SizeOf<WIN_CERTIFICATE_UEFI_GUID>(mWinCertUefiGUid));
				mCertBlock = new EfiCertBlockRsa2048Sha256(block, mBinary,
					mDataOffsetInBinary + Marshal.SizeOf<WIN_CERTIFICATE_UEFI_GUID>(mWinCertUefiGUid));
			}
		}

		[Category("Win Certificate UEFI GUID")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public int dwLength { get { return (int)mWinCertUefiGUid.Hdr.dwLength; } }
		[Category("Win Certificate UEFI GUID")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public int wRevision { get { return mWinCertUefiGUid.Hdr.wRevision; } }
		[Category("Win Certificate UEFI GUID")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public int wCertificateType { get { return mWinCertUefiGUid.Hdr.wCertificateType; } }
		[Category("Win Certificate UEFI GUID")]
		[Description("")]
		[TypeConverter(typeof(GuidToUpperTypeConverter))]
		public Guid CertType { get { return mWinCertUefiGUid.CertType; } }
		/// <summary>
		/// Null for any other certificate type, so callers must check it before use.
		/// </summary>
		[Browsable(false)]
		public EfiCertBlockRsa2048Sha256 CertBlock { get { return mCertBlock; } }
	}
}
