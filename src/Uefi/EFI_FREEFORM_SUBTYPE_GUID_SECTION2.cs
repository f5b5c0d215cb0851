namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 24-byte form on the extended header: common header, then SubTypeGuid, then raw data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_FREEFORM_SUBTYPE_GUID_SECTION2 {
        public EFI_COMMON_SECTION_HEADER2   CommonHeader;
        public Guid                         SubTypeGuid;
    }
}
