/*
 * Extended form of the GUID-defined section on the 8-byte header, 28 bytes long, so a DataOffset
 * of 28 marks data directly after it.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_GUID_DEFINED_SECTION2 {
        public EFI_COMMON_SECTION_HEADER2   CommonHeader;
        public Guid                         SectionDefinitionGuid;
        public ushort                       DataOffset;
        public ushort                       Attributes;
    }
}
