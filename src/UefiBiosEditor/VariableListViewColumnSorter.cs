using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace UefiBiosEditor
{
    /// <summary>
    /// Orders the rows of the variable list by the clicked column. Column 0 holds the decimal
    /// storage index and columns 1, 4 and 5 hex numbers, so these compare by value; the name and
    /// GUID compare as text. With no order chosen the rows keep storage order: Mono sorts again,
    /// and unstably, on every Add while a sorter is set, so "equal" would scramble the list.
    /// </summary>
    public class VariableListViewColumnSorter : IComparer
    {
        public VariableListViewColumnSorter()
        {
            SortColumn = 0;
            Order = SortOrder.None;
        }

        /// <summary>
        /// Index of the column to sort by.
        /// </summary>
        public int SortColumn { get; set; }

        /// <summary>
        /// Ascending, Descending, or None for storage order.
        /// </summary>
        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            int result = 0;

            if (Order != SortOrder.None)
            {
                string textX = itemX.SubItems[SortColumn].Text;
                string textY = itemY.SubItems[SortColumn].Text;
                NumberStyles? style = ColumnStyle(SortColumn);
                result = style.HasValue ? CompareNumber(textX, textY, style.Value)
                    : string.Compare(textX, textY, StringComparison.OrdinalIgnoreCase);
                if (Order == SortOrder.Descending)
                {
                    result = -result;
                }
            }

            // Equal rows, and every row when no order is chosen, stay in storage order.
            if (result == 0)
            {
                result = CompareNumber(itemX.Text, itemY.Text, NumberStyles.Integer);
            }
            return result;
        }

        /// <summary>
        /// How a column's text compares: as a decimal or hex number, or as text when null.
        /// </summary>
        protected virtual NumberStyles? ColumnStyle(int column)
        {
            switch (column)
            {
                case 0:
                    return NumberStyles.Integer;
                case 1:
                case 4:
                case 5:
                    return NumberStyles.AllowHexSpecifier;
                default:
                    return null;
            }
        }

        private static int CompareNumber(string x, string y, NumberStyles style)
        {
            long valueX;
            long valueY;
            long.TryParse(x, style, CultureInfo.InvariantCulture, out valueX);
            long.TryParse(y, style, CultureInfo.InvariantCulture, out valueY);
            return valueX.CompareTo(valueY);
        }
    }
}
