/*
 * Wraps IFR expression opcodes as FormExpression objects. Each constructor hands the opcode's
 * header to the FormExpression base and copies only the fields that opcode adds. Inconsistent-if
 * keeps its error string id and warning-if keeps its warning string id and timeout; the other
 * classes keep nothing beyond the header.
 */
namespace Uefi
{
    /// <summary>
    /// Error is the string id shown when the expression is true on submit.
    /// </summary>
    public class FormExpressionInconsistentIf : FormExpression
    {
        public ushort Error;

        public FormExpressionInconsistentIf(EFI_IFR_INCONSISTENT_IF expression) : base(expression.Header)
        {
            Error = expression.Error;
        }
    }

    /// <summary>
    /// Warning is the string id shown when the expression is true; TimeOut is in seconds.
    /// </summary>
    public class FormExpressionWarningIf : FormExpression
    {
        public ushort Warning;
        /// <summary>
        /// Copied as the raw byte, with no conversion, so its range is 0 to 255.
        /// </summary>
        public byte TimeOut;

        public FormExpressionWarningIf(EFI_IFR_WARNING_IF expression) : base(expression.Header)
        {
            Warning = expression.Warning;
            TimeOut = expression.TimeOut;
        }
    }

    /// <summary>
    /// Like the six classes after it, this adds no field, so only what the base takes from the
    /// header is kept.
    /// </summary>
    public class FormExpressionSuppressIf : FormExpression
    {
        public FormExpressionSuppressIf(EFI_IFR_SUPPRESS_IF expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionGrayOutIf : FormExpression
    {
        public FormExpressionGrayOutIf(EFI_IFR_GRAY_OUT_IF expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionDisableIf : FormExpression
    {
        public FormExpressionDisableIf(EFI_IFR_DISABLE_IF expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionValue : FormExpression
    {
        public FormExpressionValue(EFI_IFR_VALUE expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionRule : FormExpression
    {
        public FormExpressionRule(EFI_IFR_RULE expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionRead : FormExpression
    {
        public FormExpressionRead(EFI_IFR_READ expression) : base(expression.Header)
        {
        }
    }

    public class FormExpressionWrite : FormExpression
    {
        public FormExpressionWrite(EFI_IFR_WRITE expression) : base(expression.Header)
        {
        }
    }
}
