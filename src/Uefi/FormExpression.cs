/*
 * Models a form expression opcode as a result value, an ordered list of expression opcodes and a
 * Type. Type is derived from the opcode that introduced the expression. FormExpressionNoSubmitIf
 * adds the error string id that the no-submit case carries.
 */
using System.Collections.Generic;

namespace Uefi
{
    public class FormExpression : EfiIfr
    {
        public enum HiiExpression
        {
            EFI_HII_EXPRESSION_INCONSISTENT_IF = 0,
            EFI_HII_EXPRESSION_NO_SUBMIT_IF = 1,
            EFI_HII_EXPRESSION_GRAY_OUT_IF = 2,
            EFI_HII_EXPRESSION_SUPPRESS_IF = 3,
            EFI_HII_EXPRESSION_DISABLE_IF = 4,
            EFI_HII_EXPRESSION_VALUE = 5,
            EFI_HII_EXPRESSION_RULE = 6,
            EFI_HII_EXPRESSION_READ = 7,
            EFI_HII_EXPRESSION_WRITE = 8,
            EFI_HII_EXPRESSION_WARNING_IF = 9
        }

        public FormExpression(EFI_IFR_OP_HEADER header) : base(header)
        {
            // Result starts as a new HiiValue whose type is the enum default, the 8-bit number.
            Result = new HiiValue();
            OpCodeListHead = new List<ExpressionOpCode>();
        }

        public HiiValue Result { get; internal set; }

        /// <summary>
        /// Maps each conditional or value opcode to its expression kind. For example,
        /// EFI_IFR_SUPPRESS_IF_OP gives EFI_HII_EXPRESSION_SUPPRESS_IF.
        /// </summary>
        public HiiExpression Type
        {
            get
            {
                switch (OpCode)
                {
                    case EfiIfrParser.OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_NO_SUBMIT_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_INCONSISTENT_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_WARNING_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_WARNING_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_SUPPRESS_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_GRAY_OUT_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_DISABLE_IF_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_DISABLE_IF;

                    case EfiIfrParser.OpCode.EFI_IFR_VALUE_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_VALUE;

                    case EfiIfrParser.OpCode.EFI_IFR_RULE_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_RULE;

                    case EfiIfrParser.OpCode.EFI_IFR_READ_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_READ;

                    case EfiIfrParser.OpCode.EFI_IFR_WRITE_OP:
                        return HiiExpression.EFI_HII_EXPRESSION_WRITE;
                }
                // Any unlisted opcode also lands here, so a result of INCONSISTENT_IF does not
                // prove the opcode was an inconsistent-if.
                return HiiExpression.EFI_HII_EXPRESSION_INCONSISTENT_IF;
            }
        }

        /// <summary>
        /// Opcodes are kept in the order they were added; despite its name this is a list, not a
        /// linked head node.
        /// </summary>
        public List<ExpressionOpCode> OpCodeListHead { get; internal set; }
    }

    public class FormExpressionNoSubmitIf : FormExpression
    {
        /// <summary>
        /// Error string id copied from the no-submit opcode.
        /// </summary>
        public ushort Error;

        public FormExpressionNoSubmitIf(EFI_IFR_NO_SUBMIT_IF expression) : base(expression.Header)
        {
            Error = expression.Error;
        }
    }
}
