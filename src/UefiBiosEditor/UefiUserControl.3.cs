/*
 * Turns the parsed IFR opcode list into two views at once: a tree in tvVfrParse and VFR-style
 * source text in rtbVfrParseText. One pass walks ifrParser.IfrList in order. An opcode whose Scope
 * is above zero opens a nesting level: its tree node becomes the parent of the nodes that follow,
 * and the text indent grows by two spaces. Each END opcode closes the most recent level. Every
 * tree node is created empty one step ahead, then tagged with its opcode and labeled by the
 * switch. Strings come from the parser's Hii database, and all text builds up in one StringBuilder
 * whose last characters several branches rewrite, so the order of appends matters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace UefiBiosEditor
{
    using Uefi;

    public partial class UefiUserControl : UserControl
    {
        /// <summary>
        /// Expects an END opcode for every opcode with Scope above zero, properly nested. Each END
        /// reads the Tag of the current parent node, trims two characters from the indent and two
        /// from the text, then moves to the parent's parent. The new root node is added without
        /// clearing tvVfrParse, and the text box is replaced only after the loop.
        /// </summary>
        private void ParseIfrOpcode(EfiIfrParser ifrParser)
        {
            // Source of every string lookup in this pass; GetString gets the string id cast to int
            // plus both language selectors.
            var efiHiiDb = ifrParser.Hii;
            // lang is the index chosen in cbUni and language is the text of the cbLanguage item,
            // left empty when nothing is selected. Both are read once, so every GetString call in
            // this pass uses the same pair.
            var lang = cbUni.SelectedIndex;
            var language = string.Empty;
            // Indent prefix for the text output. It grows by two spaces for each scoped opcode and
            // shrinks by two on each END, so its length divided by two is the current nesting
            // depth.
            var ifrlevel = string.Empty;
            // Holds the formatted value for DEFAULT and ONE_OF_OPTION; those branches reassign it
            // before use.
            var ifrValue = string.Empty;
            var nl = Environment.NewLine;
            // Decides whether a newline plus the current indent follows this opcode's text. It is
            // reset to true for each opcode and cleared by END handling or by InvisibleOpCode.
            var addLine = true;
            var setVfrOutput = new StringBuilder();

            var treeNodes = tvVfrParse.Nodes;
            // Last child node added under curNode. Only the banner branch reads it back, appending
            // the alignment word.
            TreeNode treeNode = null;
            // prevNode is the parent under which the next opcode's node is created; curNode is the
            // node being labeled for the current opcode.
            TreeNode prevNode = null;
            TreeNode curNode = null;

            if (cbLanguage.SelectedItem != null)
            {
                language = cbLanguage.SelectedItem.ToString();
            }
            // The starting node serves as the first opcode's node, so that opcode's label replaces
            // the "*" text; it is also the first parent. Later nodes are created empty at the
            // bottom of the loop.
            curNode = treeNodes.Add("*");
            prevNode = curNode;

            // Opcodes are handled strictly in list order, and nesting is rebuilt from Scope values
            // and END opcodes alone.
            for (var i = 0; i < ifrParser.IfrList.Count; ++i)
            {
                var efiIfr = ifrParser.IfrList[i];
                addLine = true;
                // A scoped opcode makes its own node the parent until the matching END. The indent
                // grows before the switch runs, so text written for this opcode with ifrlevel is
                // already one level deeper. For example, a formset at depth zero writes its title
                // line and trailing newline with two spaces.
                if (efiIfr.Scope > 0)
                {
                    prevNode = curNode;
                    ifrlevel += "  ";
                }
                // Tagging happens before the switch so that a later END can find the opener of its
                // scope through prevNode.Tag.
                curNode.Tag = efiIfr;
                switch (efiIfr.OpCode)
                {
                    case EfiIfrParser.OpCode.EFI_IFR_FORM_SET_OP:
                        var formSet = (FormBrowserFormSet)efiIfr;
                        // The node shows FormSetTitle as four hex digits with its string in
                        // parentheses, for example "formset title = 0x0002 (Main)" for id 2 whose
                        // string is "Main".
                        curNode.Text = "formset title = 0x" + formSet.FormSetTitle.ToString("X4") + " (" + efiHiiDb.GetString((int)formSet.FormSetTitle, language, lang) + ")";
                        treeNode = curNode.Nodes.Add("guid = " + formSet.Guid.ToString().ToUpper());
                        // Unlike the tree, the text puts the GUID on the formset line and ends it
                        // with ',', so the indented title and classguid lines continue the
                        // statement. One classguid line is written per ClassGuid entry, and none
                        // when ClassGuid is null.
                        setVfrOutput.Append("formset guid = " + formSet.Guid.ToString().ToUpper() + ",");
                        setVfrOutput.Append(nl + ifrlevel + "title = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + formSet.FormSetTitle.ToString("X4") + ") /*" + efiHiiDb.GetString((int)formSet.FormSetTitle, language, lang) + "*/,");
                        if (formSet.ClassGuid != null)
                        {
                            for (var j = 0; j < formSet.ClassGuid.Length; ++j)
                            {
                                setVfrOutput.Append(nl + ifrlevel + "classguid = " + formSet.ClassGuid[j].ToString().ToUpper() + ",");
                            }
                        }
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_FORM_OP:
                        var form = (FormBrowserForm)efiIfr;
                        // Form text is "form formid = 0x0001," for id 1, followed by an indented
                        // title line whose comment holds the string looked up for FormTitle.
                        curNode.Text = "form title = 0x" + form.FormTitle.ToString("X4") + " (" + efiHiiDb.GetString((int)form.FormTitle, language, lang) + ")";
                        treeNode = curNode.Nodes.Add("formid = 0x" + form.FormId.ToString("X4"));
                        setVfrOutput.Append("form formid = 0x" + form.FormId.ToString("X4") + ",");
                        setVfrOutput.Append(nl + ifrlevel + "title = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + form.FormTitle.ToString("X4") + ") /*" + efiHiiDb.GetString((int)form.FormTitle, language, lang) + "*/;");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_FORM_MAP_OP:
                        var formMap = (FormBrowserFormMap)efiIfr;
                        // The tree repeats the form id. The text gets one maptitle and mapguid
                        // line pair for each MethodList entry, and no pair when the list is empty.
                        curNode.Text = "form formid = 0x" + formMap.FormId.ToString("X4");
                        setVfrOutput.Append("form formid = 0x" + formMap.FormId.ToString("X4"));
                        foreach (var method in formMap.MethodList)
                        {
                            setVfrOutput.Append(nl + ifrlevel + "maptitle = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + method.MethodTitle.ToString("X4") + ") /*" + efiHiiDb.GetString((int)method.MethodTitle, language, lang) + "*/;");
                            setVfrOutput.Append(nl + ifrlevel + "mapguid = " + method.MethodIdentifier.ToString().ToUpper() + ";");
                        }
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_VARSTORE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_VARSTORE_NAME_VALUE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_VARSTORE_EFI_OP:
                        // The three varstore opcodes share this branch and are told apart by
                        // BrowserStorage.Type, not by opcode. A Type not matched below writes no
                        // keyword and no label, but the rest of the branch still runs.
                        var varstore = (FormSetStorage)efiIfr;
                        switch (varstore.BrowserStorage.Type)
                        {
                            case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_BUFFER:
                                curNode.Text = "varstore";
                                setVfrOutput.Append("varstore");
                                break;
                            case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE:
                            case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER:
                                curNode.Text = "efivarstore";
                                setVfrOutput.Append("efivarstore");
                                break;
                            case BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE:
                                curNode.Text = "namevaluevarstore";
                                setVfrOutput.Append("namevaluevarstore");
                                break;
                        }
                        // Buffer and EFI-variable stores show their single Name in the node text;
                        // name/value stores instead get one child node per NameValueList entry.
                        if (varstore.BrowserStorage.Type != BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
                        {
                            curNode.Text += " name = " + varstore.BrowserStorage.Name;
                        }
                        else
                        {
                            foreach (string name in varstore.BrowserStorage.NameValueList)
                            {
                                treeNode = curNode.Nodes.Add("name = " + name);
                            }
                        }
                        // Every varstore type gets guid and varid child nodes, whichever Type
                        // branch ran above.
                        treeNode = curNode.Nodes.Add("guid = " + (varstore.BrowserStorage.Guid).ToString().ToUpper());
                        treeNode = curNode.Nodes.Add("varid = 0x" + ((varstore.VarStoreId).ToString("X4")));
                        // Non name/value stores print varid, then attribute as eight hex digits
                        // (for the two EFI-variable types only), then name and guid, closing with
                        // ';'. Lines use ifrlevel plus two spaces so they indent under the keyword
                        // even without a scope. Example: varid 1 with attributes 7 gives
                        // "efivarstore varid = 0x0001," then "  attribute = 0x00000007,".
                        if (varstore.BrowserStorage.Type != BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
                        {
                            setVfrOutput.Append(" varid = 0x" + ((varstore.VarStoreId).ToString("X4")) + ",");
                            if (varstore.BrowserStorage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE || varstore.BrowserStorage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_EFI_VARIABLE_BUFFER)
                            {
                                setVfrOutput.Append(nl + ifrlevel + "  attribute = 0x" + (varstore.BrowserStorage.Attributes.ToString("X8")) + ",");
                            }
                            setVfrOutput.Append(nl + ifrlevel + "  name = " + varstore.BrowserStorage.Name + ",");
                            setVfrOutput.Append(nl + ifrlevel + "  guid = " + (varstore.BrowserStorage.Guid).ToString().ToUpper() + ";");
                        }
                        else
                        {
                            // Name/value stores list their names from NameValueIdList as
                            // STRING_TOKEN ids with the looked-up text, not from the NameValueList
                            // shown in the tree, then close with the guid line.
                            setVfrOutput.Append(" varid = 0x" + ((varstore.VarStoreId).ToString("X4")) + ",");
                            foreach (ushort nameValue in varstore.BrowserStorage.NameValueIdList)
                            {
                                setVfrOutput.AppendFormat(nl + ifrlevel + "  name = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/,", nameValue.ToString("X4"), efiHiiDb.GetString((int)nameValue, language, lang));
                            }
                            setVfrOutput.Append(nl + ifrlevel + "  guid = " + (varstore.BrowserStorage.Guid).ToString().ToUpper() + ";");
                        }
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_DEFAULTSTORE_OP:
                        // Both views show DefaultName as four hex digits and DefaultId as the
                        // attribute. The text is one complete statement ending in ';'.
                        var defaultStore = (FormSetDefaultStore)efiIfr;
                        curNode.Text = "defaultstore prompt = " + defaultStore.DefaultName.ToString("X4") + " (" + efiHiiDb.GetString((int)defaultStore.DefaultName, language, lang) + ")";
                        treeNode = curNode.Nodes.Add("attribute = " + defaultStore.DefaultId.ToString("X4"));
                        setVfrOutput.AppendFormat("defaultstore prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/, attribute = 0x{2};", defaultStore.DefaultName.ToString("X4"), efiHiiDb.GetString((int)defaultStore.DefaultName, language, lang), defaultStore.DefaultId.ToString("X4"));
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SUBTITLE_OP:
                        // Subtitle, text and resetbutton write their own prompt and help text
                        // instead of calling AddStatementText. The subtitle line ends with ';'; if
                        // it opens a scope, its END strips the trailing indent without writing an
                        // end keyword.
                        var subTitle = (FormBrowserSubtitle)efiIfr;
                        curNode.Text = "subtitle";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.AppendFormat("subtitle text = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/;", subTitle.Prompt.ToString("X4"), efiHiiDb.GetString((int)subTitle.Prompt, language, lang));
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_TEXT_OP:
                        // The text lists Help first, then Prompt and TextTwo, each as a
                        // STRING_TOKEN id followed by its looked-up string in a comment.
                        var text = (FormBrowserText)efiIfr;
                        curNode.Text = "text";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.AppendFormat("text help = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/, text = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{2}) /*{3}*/, text = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{4}) /*{5}*/;", text.Help.ToString("X4"), efiHiiDb.GetString((int)text.Help, language, lang), text.Prompt.ToString("X4"), efiHiiDb.GetString((int)text.Prompt, language, lang), text.TextTwo.ToString("X4"), efiHiiDb.GetString((int)text.TextTwo, language, lang));
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_RESET_BUTTON_OP:
                        // The line ends with ',', and the endresetbutton written at END lands on
                        // the next line once the trailing indent is removed.
                        var resetButton = (FormBrowserResetButton)efiIfr;
                        curNode.Text = "resetbutton";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.AppendFormat("resetbutton defaultstore = 0x{0}, prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{1}) /*{2}*/, help = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{3}) /*{4}*/,", resetButton.DefaultId.ToString("X4"), resetButton.Prompt.ToString("X4"), efiHiiDb.GetString((int)resetButton.Prompt, language, lang), resetButton.Help.ToString("X4"), efiHiiDb.GetString((int)resetButton.Help, language, lang));
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_ACTION_OP:
                        // The question opcodes from here share one shape. Both AddStatementNode
                        // helpers fill the tree, the keyword is written, AddStatementText adds the
                        // common part with the current indent, and any type-specific lines follow,
                        // each ending with ','.
                        var action = (FormBrowserAction)efiIfr;
                        curNode.Text = "action";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("action");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        // QuestionConfig is written as four hex digits.
                        setVfrOutput.Append(nl + ifrlevel + "config = 0x" + action.QuestionConfig.ToString("X4") + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_REF_OP:
                        // goto writes its form id first, then the common statement text. With no
                        // scope, the indent passed to AddStatementText gets two extra spaces,
                        // matching the indent a scoped goto gets from the increase at the top of
                        // the loop.
                        var refe = (FormBrowserRef)efiIfr;
                        curNode.Text = "goto";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("goto 0x" + refe.FormId.ToString("X4") + ",");
                        if (efiIfr.Scope > 0)
                        {
                            AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        }
                        else
                        {
                            AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel + "  ", nl);
                        }
                        setVfrOutput.Replace(',', ';', setVfrOutput.Length - 1, 1);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OP:
                        var oneOf = (FormBrowserOneOf)efiIfr;
                        curNode.Text = "oneof";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("oneof");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        // Maximum and minimum are joined by string concatenation, so they print in
                        // decimal, as for numeric.
                        setVfrOutput.Append(nl + ifrlevel + "maximum = " + oneOf.Maximum + ",");
                        setVfrOutput.Append(nl + ifrlevel + "minimum = " + oneOf.Minimum + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_NUMERIC_OP:
                        var numeric = (FormBrowserNumeric)efiIfr;
                        curNode.Text = "numeric";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("numeric");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        // Numeric bounds and step are written in decimal.
                        setVfrOutput.Append(nl + ifrlevel + "maximum = " + numeric.Maximum + ",");
                        setVfrOutput.Append(nl + ifrlevel + "minimum = " + numeric.Minimum + ",");
                        setVfrOutput.Append(nl + ifrlevel + "step = " + numeric.Step + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_ORDERED_LIST_OP:
                        // Ordered list, checkbox, date and time write nothing beyond the keyword
                        // and the common statement text.
                        var orderedList = (FormBrowserOrderedList)efiIfr;
                        curNode.Text = "orderedlist";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("orderedlist");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_CHECKBOX_OP:
                        var checkBox = (FormBrowserCheckBox)efiIfr;
                        curNode.Text = "checkbox";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("checkbox");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_STRING_OP:
                        var stringOp = (FormBrowserString)efiIfr;
                        curNode.Text = "string";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("string");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        // String and password sizes are written in decimal.
                        setVfrOutput.Append(nl + ifrlevel + "minsize = " + stringOp.MinSize + ",");
                        setVfrOutput.Append(nl + ifrlevel + "maxsize = " + stringOp.MaxSize + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_PASSWORD_OP:
                        var password = (FormBrowserPassword)efiIfr;
                        curNode.Text = "password";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("password");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        setVfrOutput.Append(nl + ifrlevel + "minsize = " + password.MinSize + ",");
                        setVfrOutput.Append(nl + ifrlevel + "maxsize = " + password.MaxSize + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_DATE_OP:
                        var date = (FormBrowserDate)efiIfr;
                        curNode.Text = "date";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("date");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_TIME_OP:
                        var time = (FormBrowserTime)efiIfr;
                        curNode.Text = "time";
                        AddStatementNode((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        AddStatementNode2((FormBrowserStatement)efiIfr, curNode, efiHiiDb, language, lang);
                        setVfrOutput.Append("time");
                        AddStatementText((FormBrowserStatement)efiIfr, setVfrOutput, efiHiiDb, language, lang, ifrlevel, nl);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_DEFAULT_OP:
                        // A default is written as "value = <expression>" when ValueExpression is
                        // set, and otherwise as "= <value>". A string-typed value is wrapped in
                        // STRING_TOKEN with the prefix and 0x before the formatted id.
                        var qDefault = (QuestionDefault)efiIfr;
                        ifrValue = string.Empty;
                        if (qDefault.ValueExpression != null)
                        {
                            ifrValue = EfiIfrParser.ExpressionToString(qDefault.ValueExpression);
                            ifrValue = "value = " + ifrValue;
                        }
                        else
                        {
                            ifrValue = EfiIfrParser.IfrValueToString(qDefault.Value.Value, qDefault.Value.Type);
                            if (qDefault.Value.Type == HiiValue.IfrType.EFI_IFR_TYPE_STRING)
                            {
                                ifrValue = "STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + ifrValue + ")";
                            }
                            ifrValue = "= " + ifrValue;
                        }
                        curNode.Text = "default " + ifrValue;
                        // The tree shows DefaultId through its own ToString, while the text casts
                        // it to ushort and prints four hex digits. With DefaultId 0 the text ends
                        // "defaultstore = 0x0000,".
                        treeNode = curNode.Nodes.Add("defaultstore = " + qDefault.DefaultId.ToString());
                        setVfrOutput.Append("default " + ifrValue + ", defaultstore = 0x" + ((ushort)qDefault.DefaultId).ToString("X4") + ",");

                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                        var option = (QuestionOption)efiIfr;
                        ifrValue = EfiIfrParser.IfrValueToString(option.Value.Value, option.Value.Type);
                        curNode.Text = "option text = 0x" + option.Option.ToString("X4") + " (" + efiHiiDb.GetString((int)option.Option, language, lang) + ")";
                        treeNode = curNode.Nodes.Add("value = " + ifrValue);
                        treeNode = curNode.Nodes.Add("flags = 0x" + option.Flags.ToString("X2"));
                        setVfrOutput.AppendFormat("option text = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/, value = {2}, flags = 0x{3};", option.Option.ToString("X4"), efiHiiDb.GetString((int)option.Option, language, lang), ifrValue, option.Flags.ToString("X2"));
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_DISABLE_IF_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_READ_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_WRITE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_WARNING_IF_OP:
                        // Conditions and read/write share this branch. The inner switch writes the
                        // keyword; nosubmitif, inconsistentif and warningif also write a prompt
                        // ending with ','. The condition itself is then rendered on the next line
                        // by ExpressionToString.
                        switch (efiIfr.OpCode)
                        {
                            case EfiIfrParser.OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                                curNode.Text = "nosubmitif";
                                setVfrOutput.Append("nosubmitif");
                                // The nosubmitif and inconsistentif prompt is the Error string id.
                                // For warningif it is Warning, followed by TimeOut in decimal.
                                setVfrOutput.AppendFormat(" prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/,", ((FormExpressionNoSubmitIf)efiIfr).Error.ToString("X4"), efiHiiDb.GetString((int)((FormExpressionNoSubmitIf)efiIfr).Error, language, lang));
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                                curNode.Text = "inconsistentif";
                                setVfrOutput.Append("inconsistentif");
                                setVfrOutput.AppendFormat(" prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/,", ((FormExpressionInconsistentIf)efiIfr).Error.ToString("X4"), efiHiiDb.GetString((int)((FormExpressionInconsistentIf)efiIfr).Error, language, lang));
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_WARNING_IF_OP:
                                curNode.Text = "warningif";
                                setVfrOutput.Append("warningif");
                                setVfrOutput.AppendFormat(" prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x{0}) /*{1}*/, timeout = {2},", ((FormExpressionWarningIf)efiIfr).Warning.ToString("X4"), efiHiiDb.GetString((int)((FormExpressionWarningIf)efiIfr).Warning, language, lang), ((FormExpressionWarningIf)efiIfr).TimeOut);
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                                curNode.Text = "suppressif";
                                setVfrOutput.Append("suppressif");
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                                curNode.Text = "grayoutif";
                                setVfrOutput.Append("grayoutif");
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_DISABLE_IF_OP:
                                curNode.Text = "disableif";
                                setVfrOutput.Append("disableif");
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_READ_OP:
                                curNode.Text = "read";
                                setVfrOutput.Append("read");
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_WRITE_OP:
                                curNode.Text = "write";
                                setVfrOutput.Append("write");
                                break;
                        }
                        // The expression goes on its own line. A condition with no scope gets two
                        // extra spaces, because the indent was not raised for it.
                        setVfrOutput.Append(nl + ifrlevel);
                        if (efiIfr.Scope == 0)
                        {
                            setVfrOutput.Append("  ");
                        }
                        setVfrOutput.Append(EfiIfrParser.ExpressionToString((FormExpression)efiIfr));
                        // Only the five kinds without a prompt close the expression with ';'. The
                        // three prompt kinds leave it without a terminator.
                        switch (efiIfr.OpCode)
                        {
                            case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_DISABLE_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_READ_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_WRITE_OP:
                                setVfrOutput.Append(";");
                                break;
                        }
                        break;
                    // From here through the map case, opcodes only label their tree node and
                    // append no text; a condition's text already came from ExpressionToString.
                    case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_OP:
                        curNode.Text = "ideqval 0x" + ((IfrEqIdVal)efiIfr).QuestionId.ToString("X4") + " == " + ((IfrEqIdVal)efiIfr).Value;
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_ID_OP:
                        curNode.Text = "ideqid 0x" + ((IfrEqIdId)efiIfr).QuestionId1.ToString("X4") + " == 0x" + ((IfrEqIdId)efiIfr).QuestionId2.ToString("X4");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                        // Builds "ideqvallist 0x0005 == 1 2 3" for question 5 with values 1, 2 and
                        // 3. An empty ValueList leaves the text ending in "==".
                        curNode.Text = "ideqvallist 0x" + ((IfrEqIdValList)efiIfr).QuestionId.ToString("X4") + " ==";
                        for (var j = 0; j < ((IfrEqIdValList)efiIfr).ValueList.Count; ++j)
                        {
                            curNode.Text += (" " + ((IfrEqIdValList)efiIfr).ValueList[j]);
                        }
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_STRING_REF1_OP:
                        // The string reference shows its id in hex inside STRING_TOKEN, without
                        // looking the string up.
                        curNode.Text = "stringref(STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + ((IfrStringRef1)efiIfr).StringId.ToString("X4") + "))";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_QUESTION_REF1_OP:
                        curNode.Text = "questionref(0x" + ((IfrQuestionRef1)efiIfr).QuestionId.ToString("X4") + ")";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_QUESTION_REF3_OP:
                        // DevicePath is shown as a string id in four hex digits, and the GUID in
                        // upper case.
                        curNode.Text = string.Format("questionrefval(devicepath = STRING_TOKEN({0}0x{1}), guid = {2})", EfiUniParser.STRING_TOKEN_PREFIX, ((IfrQuestionRef3)efiIfr).DevicePath.ToString("X4"), ((IfrQuestionRef3)efiIfr).Guid.ToString().ToUpper());
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_GET_OP:
                        // Shows the varstore id and offset as hex pairs, for example
                        // "get(0x0001.0x0010)" for store 1 at offset 16.
                        curNode.Text = "get(0x" + ((IfrGet)efiIfr).VarStoreId.ToString("X4") + ".0x" + ((IfrGet)efiIfr).VarOffset.ToString("X4") + ")";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SET_OP:
                        curNode.Text = "set(0x" + ((IfrSet)efiIfr).VarStoreId.ToString("X4") + ".0x" + ((IfrSet)efiIfr).VarOffset.ToString("X4") + ")";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SECURITY_OP:
                        // Permissions and SyntaxType are shown through their ToString,
                        // upper-cased.
                        curNode.Text = "security(" + ((IfrSecurity)efiIfr).Permissions.ToString().ToUpper() + ")";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_MATCH2_OP:
                        curNode.Text = "match2(" + ((IfrMatch2)efiIfr).SyntaxType.ToString().ToUpper() + ")";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_THIS_OP:
                        curNode.Text = "pushthis";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_ADD_OP:
                        // Arithmetic, logical, comparison, bitwise and shift opcodes are labeled
                        // with an operator symbol only.
                        curNode.Text = "+";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SUBTRACT_OP:
                        curNode.Text = "-";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_MULTIPLY_OP:
                        curNode.Text = "*";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_DIVIDE_OP:
                        curNode.Text = "/";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_MODULO_OP:
                        curNode.Text = "%";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_NOT_OP:
                        curNode.Text = "NOT";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_AND_OP:
                        curNode.Text = "AND";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_OR_OP:
                        curNode.Text = "OR";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_EQUAL_OP:
                        curNode.Text = "==";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_NOT_EQUAL_OP:
                        curNode.Text = "!=";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_LESS_THAN_OP:
                        curNode.Text = "<";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_LESS_EQUAL_OP:
                        curNode.Text = "<=";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_GREATER_EQUAL_OP:
                        curNode.Text = ">=";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_GREATER_THAN_OP:
                        curNode.Text = ">";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_BITWISE_AND_OP:
                        curNode.Text = "&";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_BITWISE_OR_OP:
                        curNode.Text = "|";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_BITWISE_NOT_OP:
                        curNode.Text = "~";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SHIFT_LEFT_OP:
                        curNode.Text = "<<";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                        curNode.Text = ">>";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_CONDITIONAL_OP:
                        curNode.Text = "cond";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_MAP_OP:
                        curNode.Text = "map";
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_VERSION_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_UINT8_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_UINT16_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_UINT32_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_UINT64_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_TRUE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_FALSE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_ZERO_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_ONE_OP:
                    case EfiIfrParser.OpCode.EFI_IFR_ONES_OP:
                        // Constant-like opcodes show their HiiValue through IfrValueToString, the
                        // same formatter used for defaults and options.
                        curNode.Text = EfiIfrParser.IfrValueToString(((ExpressionOpCode)efiIfr).HiiValue.Value, ((ExpressionOpCode)efiIfr).HiiValue.Type);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_UNDEFINED_OP:
                        curNode.Text = EfiIfrParser.IfrValueToString((((ExpressionOpCode)efiIfr).HiiValue.Value), ((ExpressionOpCode)efiIfr).HiiValue.Type);
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_VALUE_OP:
                        // These opcodes show only their opcode's enum name; rule also writes the
                        // "rule" keyword to the text.
                        curNode.Text = efiIfr.OpCode.ToString();
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_RULE_OP:
                        curNode.Text = efiIfr.OpCode.ToString();
                        setVfrOutput.Append("rule");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_IMAGE_OP:
                        curNode.Text = efiIfr.OpCode.ToString();
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_REFRESH_OP:
                        // The refresh interval and refresh GUID lines end with ',', continuing the
                        // statement that encloses them.
                        curNode.Text = "refresh interval = " + ((IfrRefresh)efiIfr).RefreshInterval;
                        setVfrOutput.Append("refresh interval = " + ((IfrRefresh)efiIfr).RefreshInterval + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_REFRESH_ID_OP:
                        curNode.Text = "refreshguid = " + ((IfrRefreshId)efiIfr).RefreshEventGroupId.ToString().ToUpper();
                        setVfrOutput.Append("refreshguid = " + ((IfrRefreshId)efiIfr).RefreshEventGroupId.ToString().ToUpper() + ",");
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_MODAL_TAG_OP:
                        curNode.Text = efiIfr.OpCode.ToString();
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_LOCKED_OP:
                        curNode.Text = efiIfr.OpCode.ToString();
                        break;
                    // GUID opcodes of the Tiano GUID are split by their extended opcode. Any other
                    // GUID or unknown extension falls back to printing its GUID as a generic guidop.
                    case EfiIfrParser.OpCode.EFI_IFR_GUID_OP:
                        var guidOp = (FormBrowserGuid)efiIfr;
                        // The -1 cast is the marker for a non-Tiano GUID and sends it to default,
                        // which holds only while no IfrExtend member equals -1.
                        switch (guidOp.Guid == FormBrowserGuid.EfiIfrTianoGuid ? guidOp.ExtendOpCode : (FormBrowserGuid.IfrExtend)(-1))
                        {
                            case FormBrowserGuid.IfrExtend.EFI_IFR_EXTEND_OP_LABEL:
                                // Label writes its number in decimal and ends with ';'.
                                curNode.Text = "label " + ((FormBrowserGuidLabel)guidOp).Number;
                                setVfrOutput.Append("label " + ((FormBrowserGuidLabel)guidOp).Number + ";");
                                break;
                            case FormBrowserGuid.IfrExtend.EFI_IFR_EXTEND_OP_BANNER:
                                // The banner's tree gets line and align children, and the align
                                // child stays in treeNode so the alignment word can be appended to
                                // it. The text prints the title as a bare hex id, with no
                                // looked-up string. An Alignment other than left, center or right
                                // leaves "align " with nothing after it in both views.
                                curNode.Text = "banner title 0x" + ((FormBrowserGuidBanner)guidOp).Title.ToString("X4") + " (" + efiHiiDb.GetString((int)((FormBrowserGuidBanner)guidOp).Title, language, lang) + ")";
                                treeNode = curNode.Nodes.Add("line " + ((FormBrowserGuidBanner)guidOp).LineNumber);
                                treeNode = curNode.Nodes.Add("align ");
                                setVfrOutput.Append("banner");
                                setVfrOutput.Append(nl + ifrlevel + "  title 0x" + ((FormBrowserGuidBanner)guidOp).Title.ToString("X4") + ",");
                                setVfrOutput.Append(nl + ifrlevel + "  line " + ((FormBrowserGuidBanner)guidOp).LineNumber + ",");
                                setVfrOutput.Append(nl + ifrlevel + "  align ");
                                if (((FormBrowserGuidBanner)guidOp).Alignment == FormBrowserGuidBanner.IfrBanner.EFI_IFR_BANNER_ALIGN_LEFT)
                                {
                                    treeNode.Text += "left";
                                    setVfrOutput.Append("left");
                                }
                                else if (((FormBrowserGuidBanner)guidOp).Alignment == FormBrowserGuidBanner.IfrBanner.EFI_IFR_BANNER_ALIGN_CENTER)
                                {
                                    treeNode.Text += "center";
                                    setVfrOutput.Append("center");
                                }
                                else if (((FormBrowserGuidBanner)guidOp).Alignment == FormBrowserGuidBanner.IfrBanner.EFI_IFR_BANNER_ALIGN_RIGHT)
                                {
                                    treeNode.Text += "right";
                                    setVfrOutput.Append("right");
                                }
                                setVfrOutput.Append(";");
                                break;
                            case FormBrowserGuid.IfrExtend.EFI_IFR_EXTEND_OP_TIMEOUT:
                                // Timeout ends with ';', while class and subclass end with ','.
                                curNode.Text = "timeout = " + ((FormBrowserGuidTimeout)guidOp).TimeOut;
                                setVfrOutput.Append("timeout " + ((FormBrowserGuidTimeout)guidOp).TimeOut + ";");
                                break;
                            case FormBrowserGuid.IfrExtend.EFI_IFR_EXTEND_OP_CLASS:
                                curNode.Text = "class = " + ((FormBrowserGuidClass)guidOp).Class;
                                setVfrOutput.Append("class " + ((FormBrowserGuidClass)guidOp).Class + ",");
                                break;
                            case FormBrowserGuid.IfrExtend.EFI_IFR_EXTEND_OP_SUBCLASS:
                                curNode.Text = "subclass = " + ((FormBrowserGuidSubClass)guidOp).SubClass;
                                setVfrOutput.Append("subclass " + ((FormBrowserGuidSubClass)guidOp).SubClass + ",");
                                break;
                            default:
                                // The fallback shows the GUID on the node and writes guidop with
                                // an indented guid line that has no terminator.
                                curNode.Text = "guidop guid = " + guidOp.Guid.ToString().ToUpper();
                                setVfrOutput.Append("guidop");
                                setVfrOutput.Append(nl + ifrlevel + "guid = " + guidOp.Guid.ToString().ToUpper());
                                break;
                        }
                        break;
                    case EfiIfrParser.OpCode.EFI_IFR_END_OP:
                        // endif holds the closing keyword, and print says whether that keyword and
                        // ';' are written. The opener comes from prevNode.Tag, set when the scoped
                        // opcode's node was tagged.
                        var endif = string.Empty;
                        var print = true;
                        // Maps the opener to its end keyword, with all condition kinds sharing
                        // "endif". Opcodes listed with a bare break, and any opcode not listed,
                        // keep print true with an empty keyword, so only ';' is written.
                        switch (((EfiIfr)(prevNode.Tag)).OpCode)
                        {
                            case EfiIfrParser.OpCode.EFI_IFR_FORM_SET_OP:
                                endif = "endformset";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_FORM_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_FORM_MAP_OP:
                                endif = "endform";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_RESET_BUTTON_OP:
                                endif = "endresetbutton";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_ACTION_OP:
                                endif = "endaction";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OP:
                                endif = "endoneof";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_NUMERIC_OP:
                                endif = "endnumeric";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_ORDERED_LIST_OP:
                                endif = "endlist";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_CHECKBOX_OP:
                                endif = "endcheckbox";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_STRING_OP:
                                endif = "endstring";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_PASSWORD_OP:
                                endif = "endpassword";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_DATE_OP:
                                endif = "enddate";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_TIME_OP:
                                endif = "endtime";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_GUID_OP:
                                endif = "endguidop";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_NO_SUBMIT_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_INCONSISTENT_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_GRAY_OUT_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_DISABLE_IF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_WARNING_IF_OP:
                                endif = "endif";
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_SUBTITLE_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_DEFAULT_OP:
                                // Subtitle, ideqvallist and default write no closing text and
                                // suppress the trailing newline, so the next opcode continues on
                                // the current line.
                                print = false;
                                addLine = false;
                                break;
                            case EfiIfrParser.OpCode.EFI_IFR_TEXT_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_IMAGE_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_LOCKED_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_REF_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_ID_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_AND_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_OR_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_NOT_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_RULE_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_REFRESH_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_ANIMATION_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_TO_LOWER_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_TO_UPPER_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_MAP_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_DEFAULTSTORE_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_CATENATE_OP:
                                break;
                        }
                        // Openers that InvisibleOpCode reports also close silently, with no
                        // keyword and no newline.
                        if (InvisibleOpCode(((EfiIfr)(prevNode.Tag)).OpCode))
                        {
                            print = false;
                            addLine = false;
                        }
                        // Subtitle and default have print false, so the removal in the print block
                        // does not run for them. Their two trailing indent spaces are removed here
                        // instead. One level in, "subtitle text = ...;" plus a newline and four
                        // spaces becomes the same line plus a newline and two spaces.
                        switch (((EfiIfr)(prevNode.Tag)).OpCode)
                        {
                            case EfiIfrParser.OpCode.EFI_IFR_SUBTITLE_OP:
                            case EfiIfrParser.OpCode.EFI_IFR_DEFAULT_OP:
                                setVfrOutput.Remove(setVfrOutput.Length - 2, 2);
                                break;
                        }
                        // Dropping the END's own placeholder keeps END opcodes out of the tree.
                        // The parent then moves up one level and becomes null once the outermost
                        // scope closes, which stops new placeholders from being created.
                        prevNode.Nodes.Remove(curNode);
                        prevNode = prevNode.Parent;
                        if (print)
                        {
                            // Removes the two trailing spaces left by the last line inside the
                            // scope, so the end keyword sits at the opener's indent. Inside a
                            // formset the text ends in a newline and two spaces, and becomes a
                            // newline plus "endformset;". Remove throws
                            // ArgumentOutOfRangeException if the builder holds fewer than two
                            // characters.
                            setVfrOutput.Remove(setVfrOutput.Length - 2, 2);
                            setVfrOutput.Append(endif + ";");
                        }
                        // Drops one level. An END with no matching scoped opener leaves fewer than
                        // two characters here, and String.Remove throws
                        // ArgumentOutOfRangeException. The newline added below then uses the
                        // reduced indent.
                        ifrlevel = ifrlevel.Remove(ifrlevel.Length - 2);
                        break;
                    default:
                        // Unhandled opcodes show their enum name in the tree and an OPUNSUPPORTED2
                        // marker in the text.
                        curNode.Text = efiIfr.OpCode.ToString();
                        setVfrOutput.Append("OPUNSUPPORTED2: " + efiIfr.OpCode.ToString());
                        break;
                }
                // Opcodes that InvisibleOpCode reports get no trailing newline, so any text they
                // wrote runs on into the next opcode's.
                if (InvisibleOpCode(efiIfr.OpCode))
                {
                    addLine = false;
                }
                // Creates the empty node the next opcode will tag and label, under the current
                // parent. When prevNode is null after the outermost END, no node is added and
                // curNode keeps referring to the node removed at that END.
                if (prevNode != null)
                {
                    curNode = prevNode.Nodes.Add(string.Empty);
                }
                // Starts the next opcode on a new line at the current indent. Closing branches
                // strip this two-space indent by length, so it must be the last thing written
                // before them.
                if (addLine)
                {
                    setVfrOutput.Append(nl + ifrlevel);
                }
            }
            // The text box receives the whole output in one assignment after the loop.
            rtbVfrParseText.Text = setVfrOutput.ToString();
        }
    }
}
