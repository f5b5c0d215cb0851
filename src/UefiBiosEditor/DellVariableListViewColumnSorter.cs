using System.Globalization;

namespace UefiBiosEditor
{
    /// <summary>
    /// Orders the rows of the Dell variable list by the clicked column. Column 0 holds the decimal
    /// storage index and columns 1-5, 7 and 8 hex numbers, so these compare by value; the
    /// namespace GUID compares as text. With no order chosen the rows keep storage order.
    /// </summary>
    public class DellVariableListViewColumnSorter : VariableListViewColumnSorter
    {
        protected override NumberStyles? ColumnStyle(int column)
        {
            if (column == 0)
            {
                return NumberStyles.Integer;
            }
            return column == 6 ? (NumberStyles?)null : NumberStyles.AllowHexSpecifier;
        }
    }
}
