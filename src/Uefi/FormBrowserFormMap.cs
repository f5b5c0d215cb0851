using System;
using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// A form map opcode with its methods, each a title string id and a method GUID.
    /// </summary>
    public class FormBrowserFormMap : EfiIfr
    {
        public const string EfiHiiStandardFormGuidString = "3bd2f4ec-e524-46e4-a9d8-510117425562";

        /// <summary>
        /// The method that marks a standard form.
        /// </summary>
        public static Guid EfiHiiStandardFormGuid { get { return new Guid(EfiHiiStandardFormGuidString); } }

        public FormBrowserFormMap(EFI_IFR_FORM_MAP formMap) : base(formMap.Header)
        {
            FormId = formMap.FormId;
            MethodList = new List<EFI_IFR_FORM_MAP_METHOD>();
        }

        public ushort FormId { get; internal set; }
        public List<EFI_IFR_FORM_MAP_METHOD> MethodList { get; internal set; }
    }
}
