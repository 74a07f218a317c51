using System;
using System.Windows.Forms;

/// <summary>
/// This class is an implementation of the 'IComparer' interface.
/// </summary>
public sealed class ListViewItemComparer : System.Collections.IComparer
{
    /// <summary>
    /// Specifies the column to be sorted
    /// </summary>
    private int ColumnToSort;
    private int lastColumn;

    /// <summary>
    /// This method is inherited from the IComparer interface.  It compares the texts of the sort column of the two items, following the list view's sort order.
    /// </summary>
    /// <param name="x">First object to be compared</param>
    /// <param name="y">Second object to be compared</param>
    /// <returns>The result of the comparison, "0" if either object is not a list view item.</returns>
    public int Compare(object x, object y)
    {
        if (!(x is ListViewItem))
            return 0;
        if (!(y is ListViewItem))
            return 0;

        // Cast the objects to be compared to ListViewItem objects
        ListViewItem listviewY = (ListViewItem)y;
        // orderA comes from y and orderB from x, so the ascending branch compares y against x.
        string orderA = listviewY.SubItems[GetSortColumn()].Text;

        ListViewItem listviewX = (ListViewItem)x;
        string orderB = listviewX.SubItems[GetSortColumn()].Text;

        // Calculate the result of the comparison
        int compareResult;
        // The order is read from the list view on each call, and the column click handler flips it
        // before sorting, so each click reverses the order.
        if (listviewY.ListView.Sorting == SortOrder.Ascending)
            compareResult = String.Compare(orderA, orderB);
        else
            compareResult = String.Compare(orderB, orderA);

        // Records the column used by the last comparison.
        SetLastColumn(GetSortColumn());
        // Return the result of the comparison
        return compareResult;
    }

    /// <summary>
    /// Gets the number of the column to which to apply the sorting operation (Defaults to '0').
    /// </summary>
    public int GetSortColumn()
    {
        return ColumnToSort;
    }

    public void SetSortColumn(int value)
    {
        ColumnToSort = value;
    }

    public int GetLastColumn()
    {
        return lastColumn;
    }

    public void SetLastColumn(int value)
    {
        lastColumn = value;
    }
}
