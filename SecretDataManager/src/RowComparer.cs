/*
 * Orders grid rows by their "fileLength" cell, turning each cell's text into a number with
 * CommonTools.GetFileLength and flipping the result's sign for a descending sort.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
	public class RowComparer : IComparer
	{
		public RowComparer(System.Windows.Forms.SortOrder sortOrder)
		{
			if(sortOrder == System.Windows.Forms.SortOrder.Descending)
				sortOrderModifier = -1;
			else if(sortOrder == System.Windows.Forms.SortOrder.Ascending)
				sortOrderModifier = 1;
		}
		/// <summary>
		/// Static, so every RowComparer shares it; constructing one with SortOrder.None keeps the
		/// direction set by the previous instance.
		/// </summary>
		private static int sortOrderModifier = 1;


		public int Compare(Object x, Object y)
		{
			DataGridViewRow DataGridRow1 = (DataGridViewRow)x;
			DataGridViewRow DataGridRow2 = (DataGridViewRow)y;
			
			// first byte value from the rows
			long byte1 = CommonTools.GetFileLength(DataGridRow1.Cells["fileLength"].Value.ToString());
			// second byte value from the rows
			long byte2 = CommonTools.GetFileLength(DataGridRow2.Cells["fileLength"].Value.ToString());
			
			int CompareResult;
			
			// For example, 1024 against 512 gives 1, which a descending sort turns into -1.
			if(byte1 == byte2)
				CompareResult = 0;
			else if(byte1 > byte2)
				CompareResult = 1;
			else
				CompareResult = -1;
			// Reverse the sort order for descending order
			return CompareResult*sortOrderModifier;
		}
		
	}
	
}
