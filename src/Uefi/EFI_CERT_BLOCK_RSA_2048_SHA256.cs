/*
 * Packed 528-byte certificate block: a hash-type GUID, then a 256-byte public key and a 256-byte
 * signature, 2048 bits each.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_CERT_BLOCK_RSA_2048_SHA256 {
        public Guid      HashType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[]    PublicKey;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[]    Signature;
    }
}
