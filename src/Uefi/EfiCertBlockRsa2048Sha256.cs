/*
 * Wraps an already marshalled RSA-2048 SHA-256 certificate block for display; its region covers
 * exactly the struct's marshalled size, starting at offset in the image.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiCertBlockRsa2048Sha256 : Binary
    {
        private EFI_CERT_BLOCK_RSA_2048_SHA256 mCertBlock;

        public EfiCertBlockRsa2048Sha256(EFI_CERT_BLOCK_RSA_2048_SHA256 block, byte[] image, int offset)
            : base(image, offset, Marshal.SizeOf(typeof(EFI_CERT_BLOCK_RSA_2048_SHA256)))
        {
            mCertBlock = block;
        }

        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid HashType { get { return mCertBlock.HashType; } }
        /// <summary>
        /// BitConverter gives dash-separated uppercase pairs, and removing the dashes turns the
        /// bytes 0x01, 0xAB into "01AB".
        /// </summary>
        public string PublicKey { get { return BitConverter.ToString(mCertBlock.PublicKey).Replace("-", ""); } }
        public string Signature { get { return BitConverter.ToString(mCertBlock.Signature).Replace("-", ""); } }
    }
}
