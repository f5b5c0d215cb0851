/*
 * Packed 20-byte section: the 4-byte common header followed by a subtype GUID.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FREEFORM_SUBTYPE_GUID_SECTION {
        public EFI_COMMON_SECTION_HEADER    CommonHeader;
        public Guid                         SubTypeGuid;
    }
}
