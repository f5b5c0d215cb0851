using System;
using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// An opcode of an expression. Constants keep their value in HiiValue; a MAP opcode keeps
    /// its value/result expression pairs in MapExpressionList.
    /// </summary>
    public class ExpressionOpCode : EfiIfr
    {
        public ExpressionOpCode(EFI_IFR_OP_HEADER header) : base(header)
        {
            HiiValue = new HiiValue();
            MapExpressionList = new List<FormExpression>();
        }

        public HiiValue HiiValue { get; internal set; }

        public List<FormExpression> MapExpressionList { get; internal set; }
    }

    /// <summary>
    /// ideqval: true when question QuestionId holds Value.
    /// </summary>
    public class IfrEqIdVal : ExpressionOpCode
    {
        public IfrEqIdVal(EFI_IFR_EQ_ID_VAL ifr) : base(ifr.Header)
        {
            QuestionId = ifr.QuestionId;
            Value = ifr.Value;
        }

        public ushort QuestionId { get; internal set; }
        public ushort Value { get; internal set; }
    }

    /// <summary>
    /// ideqid: true when both questions hold the same value.
    /// </summary>
    public class IfrEqIdId : ExpressionOpCode
    {
        public IfrEqIdId(EFI_IFR_EQ_ID_ID ifr) : base(ifr.Header)
        {
            QuestionId1 = ifr.QuestionId1;
            QuestionId2 = ifr.QuestionId2;
        }

        public ushort QuestionId1 { get; internal set; }
        public ushort QuestionId2 { get; internal set; }
    }

    /// <summary>
    /// ideqvallist: ValueList starts empty; the parser adds the ListLength values that follow
    /// the opcode.
    /// </summary>
    public class IfrEqIdValList : ExpressionOpCode
    {
        public IfrEqIdValList(EFI_IFR_EQ_ID_VAL_LIST ifr) : base(ifr.Header)
        {
            QuestionId = ifr.QuestionId;
            ListLength = ifr.ListLength;
            ValueList = new List<ushort>();
        }

        public ushort QuestionId { get; internal set; }
        public ushort ListLength { get; internal set; }
        public List<ushort> ValueList { get; internal set; }
    }

    public class IfrStringRef1 : ExpressionOpCode
    {
        public IfrStringRef1(EFI_IFR_STRING_REF1 ifr) : base(ifr.Header)
        {
            StringId = ifr.StringId;
        }

        public ushort StringId { get; internal set; }
    }

    /// <summary>
    /// The opcode carries no id; the parser sets QuestionId to the enclosing question.
    /// </summary>
    public class IfrThis : ExpressionOpCode
    {
        public IfrThis(EFI_IFR_THIS ifr) : base(ifr.Header)
        {
        }

        public ushort QuestionId { get; set; }
    }

    public class IfrSecurity : ExpressionOpCode
    {
        public IfrSecurity(EFI_IFR_SECURITY ifr) : base(ifr.Header)
        {
            Permissions = ifr.Permissions;
        }

        public Guid Permissions { get; internal set; }
    }

    public class IfrMatch2 : ExpressionOpCode
    {
        public IfrMatch2(EFI_IFR_MATCH2 ifr) : base(ifr.Header)
        {
            SyntaxType = ifr.SyntaxType;
        }

        public Guid SyntaxType { get; internal set; }
    }

    public class IfrQuestionRef1 : ExpressionOpCode
    {
        public IfrQuestionRef1(EFI_IFR_QUESTION_REF1 ifr) : base(ifr.Header)
        {
            QuestionId = ifr.QuestionId;
        }

        public ushort QuestionId { get; internal set; }
    }

    /// <summary>
    /// The three forms differ in length: the short one has no device path, the middle one no
    /// GUID. What a form does not carry reads as zero.
    /// </summary>
    public class IfrQuestionRef3 : ExpressionOpCode
    {
        public IfrQuestionRef3(EFI_IFR_QUESTION_REF3 ifr) : base(ifr.Header)
        {
        }

        public IfrQuestionRef3(EFI_IFR_QUESTION_REF3_2 ifr) : base(ifr.Header)
        {
            DevicePath = ifr.DevicePath;
        }

        public IfrQuestionRef3(EFI_IFR_QUESTION_REF3_3 ifr) : base(ifr.Header)
        {
            DevicePath = ifr.DevicePath;
            Guid = ifr.Guid;
        }

        public ushort DevicePath { get; internal set; }
        public Guid Guid { get; internal set; }
    }

    /// <summary>
    /// Common part of GET and SET. VarStoreInfo is a string id (VarName) for name/value and EFI
    /// variable stores and a byte offset (VarOffset) for buffer stores. The parser fills
    /// VarStorage, ValueWidth and ValueName.
    /// </summary>
    public abstract class IfrGetSet : ExpressionOpCode
    {
        private ushort mVarStoreInfo;

        protected IfrGetSet(EFI_IFR_OP_HEADER header, ushort varStoreId, ushort varStoreInfo, byte varStoreType) : base(header)
        {
            VarStoreId = varStoreId;
            mVarStoreInfo = varStoreInfo;
            VarStoreType = (HiiValue.IfrType)varStoreType;
            ValueName = String.Empty;
        }

        public ushort VarStoreId { get; internal set; }
        public FormSetStorage VarStorage { get; set; }
        public HiiValue.IfrType VarStoreType { get; internal set; }
        public byte ValueWidth { get; set; }
        public ushort VarName { get { return mVarStoreInfo; } }
        public ushort VarOffset { get { return mVarStoreInfo; } }
        public string ValueName { get; set; }
    }

    public class IfrGet : IfrGetSet
    {
        public IfrGet(EFI_IFR_GET ifr) : base(ifr.Header, ifr.VarStoreId, ifr.VarStoreInfo, ifr.VarStoreType)
        {
        }
    }

    public class IfrSet : IfrGetSet
    {
        public IfrSet(EFI_IFR_SET ifr) : base(ifr.Header, ifr.VarStoreId, ifr.VarStoreInfo, ifr.VarStoreType)
        {
        }
    }
}
