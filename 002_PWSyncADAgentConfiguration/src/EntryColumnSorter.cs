using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Compares two list items by the text of one column, in the list's sort order.
/// </summary>
public sealed class EntryColumnSorter : IComparer
{
    private int column;

    public void SetColumn(int value)
    {
        column = value;
    }

    public int Compare(object x, object y)
    {
        ListViewItem itemX = (ListViewItem)x;
        ListViewItem itemY = (ListViewItem)y;
        int result = string.Compare(itemX.SubItems[column].Text, itemY.SubItems[column].Text);
        return itemX.ListView.Sorting == SortOrder.Descending ? -result : result;
    }
}
