/*
 * Searches VFR tree nodes by case-insensitive text match and rebuilds the IFR parse view for the
 * selected node. Matches accumulate in the shared searchVfrList. ChangeLanguage clears both parse
 * views before reparsing.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace UefiBiosEditor
{
    public partial class UefiUserControl : UserControl
    {
        /// <summary>
        /// Depth-first: a matching node is added before its descendants, and searchVfrList is not
        /// cleared here.
        /// </summary>
        private void SearchVfrByKeyword(TreeNodeCollection nodes, string keyword)
        {
            foreach (TreeNode node in nodes)
            {
                if(node.Text.ToUpper().Contains(keyword.ToUpper()))
                {
                    searchVfrList.Add(node);
                }

                SearchVfrByKeyword(node.Nodes, keyword);
            }
        }

        public void ChangeLanguage()
        {
            // Only an exact EfiIfrParser tag triggers reparsing; any other selection leaves the
            // views unchanged.
            if(tvVfrs.SelectedNode != null && tvVfrs.SelectedNode.Tag.GetType() == typeof(Uefi.EfiIfrParser))
            {
                Uefi.EfiIfrParser ifrItem = (Uefi.EfiIfrParser)tvVfrs.SelectedNode.Tag;
                TreeNode parentNode = tvVfrs.SelectedNode.Parent;
                Uefi.EfiHii ifrRes = (Uefi.EfiHii)parentNode.Tag;

                tvVfrParse.Nodes.Clear();
                rtbVfrParseText.Clear();

                // Redraw stays suspended while ParseIfrOpcode fills tvVfrParse, so EndUpdate must
                // follow.
                tvVfrParse.BeginUpdate();

                ParseIfrOpcode(ifrItem);

                tvVfrParse.EndUpdate();
            }
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion
	}
}
