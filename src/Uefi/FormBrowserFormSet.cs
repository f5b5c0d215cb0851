using System;
using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// The formset opcode and everything the parser collects under it. ClassGuid stays null
    /// when the opcode is too short to carry class GUIDs; the lists start empty.
    /// </summary>
    public class FormBrowserFormSet : EfiIfr
    {
        private EFI_IFR_FORM_SET mFormSet;

        public FormBrowserFormSet(EFI_IFR_FORM_SET formSet) : base(formSet.Header)
        {
            mFormSet = formSet;

            FormList = new List<FormBrowserForm>();
            StatementList = new List<FormBrowserStatement>();
            StorageList = new List<FormSetStorage>();
            DefaultStoreList = new List<FormSetDefaultStore>();
            ExpressionList = new List<FormExpression>();
            ImageList = new List<FormImage>();
        }

        public Guid Guid { get { return mFormSet.Guid; } }
        public ushort FormSetTitle { get { return mFormSet.FormSetTitle; } }

        public Guid[] ClassGuid { get; set; }

        public List<FormBrowserForm> FormList { get; internal set; }

        /// <summary>
        /// Statements that sit outside any form.
        /// </summary>
        public List<FormBrowserStatement> StatementList { get; internal set; }
        public List<FormSetStorage> StorageList { get; internal set; }

        /// <summary>
        /// Kept sorted by DefaultId.
        /// </summary>
        public List<FormSetDefaultStore> DefaultStoreList { get; internal set; }

        /// <summary>
        /// Expressions that sit outside any form.
        /// </summary>
        public List<FormExpression> ExpressionList { get; internal set; }
        public List<FormImage> ImageList { get; internal set; }

        /// <summary>
        /// Offset of the formset's END opcode in the package.
        /// </summary>
        public int IfrBinaryLength { get; set; }
    }
}
