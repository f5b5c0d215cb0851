/*
 * Base for form statements. It keeps the statement header that Prompt and Help read their string
 * ids from. It gives each statement empty lists for defaults, options, no-submit, inconsistent and
 * warning expressions, and images. The value, read and write expressions and the parent link start
 * null, so code reading them must handle their absence.
 */
using System;
using System.Collections.Generic;

namespace Uefi
{
    //
    // form statement class
    //
    public class FormBrowserStatement : EfiIfr
    {
        private EFI_IFR_STATEMENT_HEADER mStatementHdr;

        public FormBrowserStatement(EFI_IFR_OP_HEADER opHeader, EFI_IFR_STATEMENT_HEADER statementHdr) : base(opHeader)
        {
            mStatementHdr = statementHdr;

            ParentStatement = null;

            // The lists are created up front so items can be appended without null checks, and
            // each starts empty.
            DefaultList = new List<QuestionDefault>();
            OptionList = new List<QuestionOption>();
            NoSubmitList = new List<FormExpressionNoSubmitIf>();
            InconsistentList = new List<FormExpressionInconsistentIf>();
            WarningList = new List<FormExpressionWarningIf>();
            ImageList = new List<FormImage>();
        }

        public FormBrowserStatement ParentStatement;

        public FormExpression ValueExpression = null;
        public FormExpression ReadExpression = null;  // EFI_HII_EXPRESSION_READ expression, if any.
        public FormExpression WriteExpression = null; // For question only, EFI_HII_EXPRESSION_WRITE

        public List<QuestionDefault> DefaultList { get; internal set; }
        public List<QuestionOption> OptionList { get; internal set; }
        public List<FormExpressionNoSubmitIf> NoSubmitList { get; internal set; }
        public List<FormExpressionInconsistentIf> InconsistentList { get; internal set; }
        public List<FormExpressionWarningIf> WarningList { get; internal set; }

        public Guid RefreshGuid { get; set; }

        public bool Locked { get; set; }

        public List<FormImage> ImageList { get; internal set; }

        /// <summary>
        /// Return the Prompt for this statement
        /// </summary>
        public ushort Prompt { get { return mStatementHdr.Prompt; } }

        /// <summary>
        /// Return the Help for this statement
        /// </summary>
        public ushort Help { get { return mStatementHdr.Help; } }
    }
}
