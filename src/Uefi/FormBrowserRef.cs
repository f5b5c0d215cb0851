/*
 * Wraps the four cross-reference opcode forms in one question class. Each constructor calls Init
 * to tag the value as a reference and records its source form in RefType. It then copies only the
 * fields that form carries: the form id always, then the question id, the form set GUID and the
 * device path as the forms grow. Fields a form lacks keep their defaults, zero or Guid.Empty.
 */
using System;

namespace Uefi
{
    //
    // browser Ref class
    //
    public class FormBrowserRef : FormBrowserQuestion
    {
        public enum HiiRefType
        {
            EFI_IFR_REF = 0, // EFI_IFR_REF_OP
            EFI_IFR_REF2 = 1, // EFI_IFR_REF2_OP
            EFI_IFR_REF3 = 2, // EFI_IFR_REF3_OP
            EFI_IFR_REF4 = 3, // EFI_IFR_REF4_OP
        }

        /// <summary>
        /// Called after the base constructor has created HiiValue, so setting its type here cannot
        /// hit a null.
        /// </summary>
        private void Init()
        {
            HiiValue.Type = HiiValue.IfrType.EFI_IFR_TYPE_REF;
        }

        public FormBrowserRef(EFI_IFR_REF ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            Init();

            RefType = HiiRefType.EFI_IFR_REF;
            FormId = ifr.FormId;
        }

        public FormBrowserRef(EFI_IFR_REF2 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            Init();

            RefType = HiiRefType.EFI_IFR_REF2;
            FormId = ifr.FormId;
            Question = ifr.QuestionId;
        }

        public FormBrowserRef(EFI_IFR_REF3 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            Init();

            RefType = HiiRefType.EFI_IFR_REF3;
            FormId = ifr.FormId;
            Question = ifr.QuestionId;
            FormSetGuid = ifr.FormSetId;
        }

        public FormBrowserRef(EFI_IFR_REF4 ifr) : base(ifr.Header, ifr.Question.Statement, ifr.Question)
        {
            Init();

            RefType = HiiRefType.EFI_IFR_REF4;
            FormId = ifr.FormId;
            Question = ifr.QuestionId;
            FormSetGuid = ifr.FormSetId;
            DevicePath = ifr.DevicePath;
        }

        public HiiRefType RefType { get; internal set; }
        public ushort Question { get; internal set; }
        public ushort FormId { get; internal set; }
        public Guid FormSetGuid { get; internal set; }
        /// <summary>
        /// Set only by the REF4 form, as the 16-bit value copied from that opcode.
        /// </summary>
        public ushort DevicePath { get; internal set; }
    }
}
