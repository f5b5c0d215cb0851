using System;
using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// A form, or the standard view of a form map (then FormType is 1 and the title comes from
    /// a map method).
    /// </summary>
    public class FormBrowserForm : EfiIfr
    {
        public FormBrowserForm(EFI_IFR_FORM form) : base(form.Header)
        {
            FormId = form.FormId;
            FormTitle = form.FormTitle;

            StatementList = new List<FormBrowserStatement>();
            ExpressionList = new List<FormExpression>();
            ImageList = new List<FormImage>();
        }

        public ushort FormId { get; internal set; }
        public ushort FormTitle { get; set; }
        public ushort FormType { get; set; }

        public List<FormBrowserStatement> StatementList { get; internal set; }
        public List<FormExpression> ExpressionList { get; internal set; }
        public List<FormImage> ImageList { get; internal set; }

        public bool Locked { get; set; }
        public bool ModalForm { get; set; }
        public Guid RefreshGuid { get; set; }
    }
}
