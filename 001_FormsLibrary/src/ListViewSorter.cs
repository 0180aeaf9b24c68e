/*
 * Built from a ListView and an array of Comparer delegates, each comparing two strings as an int.
 * The static CompareStrings and CompareFileLength match that delegate, so they can fill the array.
 * SortColumn sorts either without arguments or by a given column and SortOrder.
 */
using System;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class ListViewSorter
    {
        public delegate int Comparer(string a, string b);

        public ListViewSorter(ListView listView, Comparer[] comparers)
        {
        }

        public static int CompareStrings(string a, string b) { throw new NotImplementedException(); }
        public static int CompareFileLength(string a, string b) { throw new NotImplementedException(); }
        public void SortColumn() { throw new NotImplementedException(); }
        public void SortColumn(int column, SortOrder order) { throw new NotImplementedException(); }
        public int GetCurrentColumnIndex() { throw new NotImplementedException(); }
    }
}
