/*
 * Packed 24-byte GUID-defined section header: the common header, a definition GUID, a 16-bit
 * DataOffset and 16-bit attributes.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_GUID_DEFINED_SECTION {
        public EFI_COMMON_SECTION_HEADER    CommonHeader;
        public Guid                         SectionDefinitionGuid;
        /// <summary>
        /// Counted from the start of the section, so a value of 24 means the data begins right
        /// after this header.
        /// </summary>
        public ushort                       DataOffset;
        public ushort                       Attributes;
    }
}
