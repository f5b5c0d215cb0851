/*
 * Packed 22-byte reference: question and form IDs, the form set GUID, and a 16-bit DevicePath.
 */
namespace Uefi {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EFI_HII_REF {
        public ushort      QuestionId;
        public ushort      FormId;
        public Guid        FormSetGuid;
        public ushort      DevicePath;
    }
}
