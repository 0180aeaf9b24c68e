using System;
using System.Collections;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Sorts a ListView by one column with that column's comparer. A column click sorts by the
    /// column, or reverses the order when it is the current one.
    /// </summary>
    public class ListViewSorter : IComparer
    {
        public delegate int Comparer(string a, string b);

        private ListView listView;
        private Comparer[] comparers;
        private int currentColumn = 0;
        private SortOrder currentOrder = SortOrder.Ascending;

        public ListViewSorter(ListView listView, Comparer[] comparers)
        {
            this.listView = listView;
            this.comparers = comparers;
            this.listView.ColumnClick += new ColumnClickEventHandler(this.listView_ColumnClick);
        }

        /// <summary>
        /// File names, types and "yyyy-MM-dd HH:mm:ss" dates, ignoring case.
        /// </summary>
        public static int CompareStrings(string a, string b)
        {
            return String.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Size texts made by CommonTools.GetFileLengthKMG, by the length they stand for.
        /// </summary>
        public static int CompareFileLength(string a, string b)
        {
            return CommonTools.GetFileLength(a).CompareTo(CommonTools.GetFileLength(b));
        }

        /// <summary>
        /// Sorts again by the current column and order, after the list was refilled.
        /// </summary>
        public void SortColumn()
        {
            this.listView.ListViewItemSorter = this;
            this.listView.Sort();
        }

        /// <summary>
        /// SortOrder.None sorts by the column ascending, or reverses the order when the column is
        /// already the sorted one.
        /// </summary>
        public void SortColumn(int column, SortOrder order)
        {
            if (order == SortOrder.None)
            {
                if (column == this.currentColumn)
                    order = (this.currentOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
                else
                    order = SortOrder.Ascending;
            }
            this.currentColumn = column;
            this.currentOrder = order;
            this.SortColumn();
        }

        public int GetCurrentColumnIndex()
        {
            return this.currentColumn;
        }

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            string textX = this.currentColumn < itemX.SubItems.Count ? itemX.SubItems[this.currentColumn].Text : "";
            string textY = this.currentColumn < itemY.SubItems.Count ? itemY.SubItems[this.currentColumn].Text : "";
            int result = this.comparers[this.currentColumn](textX, textY);
            // Equal keys keep a fixed order by name.
            if (result == 0 && this.currentColumn != 0)
                result = CompareStrings(itemX.Text, itemY.Text);
            return (this.currentOrder == SortOrder.Descending) ? -result : result;
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            this.SortColumn(e.Column, SortOrder.None);
        }
    }
}
