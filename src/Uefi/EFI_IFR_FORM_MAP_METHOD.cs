/*
 * Packed 18-byte method entry: a 16-bit MethodTitle and a method GUID.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_IFR_FORM_MAP_METHOD {
        public ushort MethodTitle;
        public Guid MethodIdentifier;
    }
}
