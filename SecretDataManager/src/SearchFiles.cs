/*
 * Lists the files in one folder that match a wildcard pattern, marks each with its encryption
 * state, and passes file actions on the selection to a ContextMenuList helper. InitParas must run
 * before the search and list handlers, because they read state through the caller it stores; it
 * sets the localized captions and builds the three columns and the sorter. A search reads both
 * text boxes, normalizes the folder path, lists the non-hidden files at the top level of that
 * folder, and gives each item a note, a tag in a hidden third column and an icon at the item's own
 * image index. The public ...List methods return false when nothing is selected (for paste, when
 * nothing has been copied), and otherwise hand the last searched folder, saved as the user's
 * default search path, to the helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager {
	public partial class searchFiles : UserControl {

		/// <summary>
		/// Stays null until InitParas runs, so a handler that reaches the caller before then throws
		/// a NullReferenceException.
		/// </summary>
		private SecretDataManagerForm caller;
		private ListViewSorter lvSorter;
		/// <summary>
		/// One comparer per column, at the same index as the column. All three compare text.
		/// </summary>
		private ListViewSorter.Comparer[] comparers;
		private ContextMenuList contextMenuList;

		public searchFiles() {
			InitializeComponent();
			
			listView.View = System.Windows.Forms.View.Details;
			listView.SmallImageList = this.imageList;
			listView.LargeImageList = this.imageList;
			listView.Sorting = SortOrder.Ascending; 
		}

		public void InitParas(SecretDataManagerForm _caller) {
			this.caller = _caller;
			this.label_searchCriteria.Text = caller.globalVars.culture.GetCultureText("all_part_file_name");
			this.linkLabel_close.Text = caller.globalVars.culture.GetCultureText("close");
			this.linkLabel_lookIn.Text = caller.globalVars.culture.GetCultureText("look_in");
			this.button_search.Text = caller.globalVars.culture.GetCultureText("search");
			// Sets the search button's width after its caption is localized, replacing the
			// designer's 84 pixels. panel_Resize uses this width to right-align the button.
			this.button_search.Size = new Size(105, 22);
			
			this.listView.Columns.Add("file_name", caller.globalVars.culture.GetCultureText("file_name_1"), 140);
			this.listView.Columns.Add("note", caller.globalVars.culture.GetCultureText("note"), 70);
			// Zero-width column that holds each item's tag ("ED:DECODE;", "ED:ENCODE;" or
			// "ED:NON;"). panel_Resize never changes its width, so it stays hidden.
			this.listView.Columns.Add("hidden_attribute", String.Empty, 0);

			this.contextMenuList = new ContextMenuList(caller, this.listView, this.contextMenuStrip_list, HelperMethods.listViewNameForSearch);

			// The array length follows the column count, which is 3 here, so indices 0 to 2 each
			// get a comparer.
			comparers = new ListViewSorter.Comparer[listView.Columns.Count];
			comparers[0] = new ListViewSorter.Comparer(ListViewSorter.CompareStrings);
			comparers[1] = new ListViewSorter.Comparer(ListViewSorter.CompareStrings);
			comparers[2] = new ListViewSorter.Comparer(ListViewSorter.CompareStrings);

			lvSorter = new ListViewSorter(listView, comparers);
		}

		private void panel_Resize(object sender, EventArgs e) {
			// Subtracting 12 leaves a 6-pixel margin on each side of the text boxes.
			this.textBox_lookIn.Size = new Size(this.panel.Size.Width - 12, this.textBox_lookIn.Size.Height);
			this.textBox_searchCriteria.Size = new Size(this.panel.Size.Width - 12, this.textBox_searchCriteria.Size.Height);

			// Right-aligns with a 6-pixel margin. With a panel 211 wide and the label 73 wide,
			// Left is 211 - 6 - 73 = 132, the designer's position.
			this.linkLabel_close.Left = this.panel.Size.Width - 6 - this.linkLabel_close.Size.Width;
			this.button_search.Left = this.panel.Size.Width - 6 - this.button_search.Size.Width;

			this.panel1.Left = 0;
			// The results area starts below the inputs at y = 99 and takes the rest of the height.
			// A 309-high panel gives a list 210 high.
			this.panel1.Top = 99;
			this.panel1.Size = new Size(this.panel.Size.Width - 2, this.panel.Size.Height - 99);

			// Resize can fire before InitParas has added the columns, and looking up the columns
			// by name would then fail. Integer division with width 211 gives 209 * 2 / 3 = 139 and
			// 209 / 3 = 69.
			if (listView.Columns.Count > 1) {
				listView.Columns["file_name"].Width = ((this.panel.Size.Width - 2) * 2) / 3;	/*2/3*/
				listView.Columns["note"].Width = ((this.panel.Size.Width - 2)) / 3;	/*1/3*/
			}
		}

		private void textBox_searchCriteria_Enter(object sender, EventArgs e) {
			// Clears the selection held by caller.fileManger, but only while the search area is
			// flagged as shown.
			if (caller.globalVars.fileManager.searchShow) {
				caller.fileManger.ClearDisplaySelected();
			}
		}

		private void textBox_lookIn_Enter(object sender, EventArgs e) {
			if (caller.globalVars.fileManager.searchShow) {
				caller.fileManger.ClearDisplaySelected();
			}
		}

		private void linkLabel_lookIn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			caller.fileManger.ClearDisplaySelected();

			// The folder dialog opens at the last saved search path.
			DlgFolder dlg = new DlgFolder(caller, (int) DlgFolder.selectMode.select_folder, caller.globalVars.userManager.DefaultPathSearch);
			dlg.ShowDialog();

			// result[0] set to "ok" means the user confirmed, and result[1] holds the chosen
			// folder. An empty folder shows a warning and leaves the text box unchanged.
			if (dlg.result[0] != null && dlg.result[0].Equals("ok")) {
				if (string.IsNullOrEmpty(dlg.result[1])) {
					caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), 
						caller.globalVars.culture.GetCultureText("folder_select_error"), 
						caller.globalVars.culture.GetCultureText("folder_is_not_available"),
						"warning");
					
					return;
				}

				textBox_lookIn.Text = dlg.result[1];

				// Runs the search at once. The null sender and args are never read by
				// button_search_Click.
				button_search_Click(null, null);
			}
		}

		private void button_search_Click(object sender, EventArgs e) {
			caller.fileManger.ClearDisplaySelected();

			// A pattern containing ".." or an invalid path character ends the search silently and
			// leaves the current list as it is.
			if (textBox_searchCriteria.Text.Contains("..")
				|| textBox_searchCriteria.Text.IndexOfAny(Path.GetInvalidPathChars()) > -1) {
				return;
			}
		
			// A blank pattern becomes "*.*" and is written back to the box, so the shown pattern
			// matches the one used.
			if (textBox_searchCriteria.Text.Trim().Length == 0) {
				textBox_searchCriteria.Text = "*.*";
			}

			string lookInDir = textBox_lookIn.Text.Trim();

			// The trailing backslash is added before normalizing, so "C:/data" becomes "C:/data\"
			// and then "C:\data\".
			if (!lookInDir.EndsWith("\\")) {
				lookInDir += "\\";
			}

			// Turns forward slashes into backslashes, then collapses each pair of backslashes into
			// one.
			lookInDir = lookInDir.Replace("/", "\\").Replace("\\\\", "\\");

			// A null or nonexistent result goes to the error branch below.
			DirectoryInfo lookInDirInfo = caller.globalVars.iou.GetRootDir(lookInDir);

			if (lookInDirInfo != null && lookInDirInfo.Exists) {
				string[] foundFiles = Directory.GetFiles(lookInDirInfo.FullName, textBox_searchCriteria.Text, SearchOption.TopDirectoryOnly); 

				// Saves the normalized path. Every later action on the selection uses it as the
				// folder that holds the listed names.
				caller.globalVars.userManager.DefaultPathSearch = lookInDir;

				// Items and images are cleared together, so imgIndex starting at 0 lines up with
				// positions in the image list.
				listView.Items.Clear();
				imageList.Images.Clear();

				int imgIndex = 0;

				for (int i = 0; i < foundFiles.Length; i++) {
					// Hidden files are skipped and add no image, so imgIndex advances only for
					// listed files.
					if ((File.GetAttributes(foundFiles[i]) & FileAttributes.Hidden) != FileAttributes.Hidden) {
						ListViewItem item = new ListViewItem(Path.GetFileName(foundFiles[i]));

						// For files of this type, a header that can't be read is shown gray and
						// tagged "ED:NON;". Otherwise the owner and share attributes decide
						// between blue "ED:DECODE;" and orange "ED:NON;".
						if (foundFiles[i].EndsWith(HelperMethods.FILETYPE)) {
							XmlDocument xmlHeader = caller.globalVars.iou.ReadSDMHeaderGeneric(foundFiles[i]);

							if (xmlHeader != null) {
								if (caller.globalVars.fileManager.BelongToCurrentUser(xmlHeader.DocumentElement.GetAttribute("owner_id"), xmlHeader.DocumentElement.GetAttribute("owner_subscription_email"), xmlHeader.DocumentElement.GetAttribute("share_subscription_emails"))) {
									item.SubItems.Add(caller.globalVars.culture.GetCultureText("your_encrypted_file"));
									item.SubItems.Add("ED:DECODE;");
									item.ForeColor = Color.Blue;

									imageList.Images.Add(SecretDataManager.Properties.Resources.blue16);
								}
								else {
									item.SubItems.Add(caller.globalVars.culture.GetCultureText("not_your_encrypted_file"));
									item.SubItems.Add("ED:NON;");
									item.ForeColor = Color.OrangeRed;

									imageList.Images.Add(SecretDataManager.Properties.Resources.orange16);
								}
							}
							else {
								item.SubItems.Add(caller.globalVars.culture.GetCultureText("not_encrypted_file"));
								item.SubItems.Add("ED:NON;");
								item.ForeColor = Color.Gray;

								imageList.Images.Add(SecretDataManager.Properties.Resources.unknown16);
							}
						}
						else {
							// Other files get an empty note and the "ED:ENCODE;" tag, with their
							// own icon or the unknown icon if none is found.
							item.SubItems.Add("");
							item.SubItems.Add("ED:ENCODE;");

							Icon icon = UtilitiesAPI.GetIconByFile(foundFiles[i]);

							if (icon != null) {
								imageList.Images.Add(icon);
							}
							else {
								imageList.Images.Add(SecretDataManager.Properties.Resources.unknown16);
							}
						}

						// Each branch above adds exactly one image, so the post-increment makes
						// ImageIndex point to the image just added.
						item.ImageIndex = imgIndex++;						
						listView.Items.Add(item);
					}
				}

				// Sorts the refilled list again by the sorter's current column.
				lvSorter.SortColumn();
			}
			else {
				string msg = caller.globalVars.culture.GetCultureText("folder_do_not_exist") + "\r\n\r\n" + lookInDir;
				
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
					caller.globalVars.culture.GetCultureText("folder_error_title"), 
					msg,
					"stop");

				// On a missing folder, the old results are removed so they aren't mistaken for
				// results from the path typed now.
				listView.Items.Clear();
			}
		}

		public void SetDefaultPath() {
			textBox_lookIn.Text = caller.globalVars.userManager.DefaultPathSearch;
		}

		public void SortDisplayList(int column, SortOrder order) {
			lvSorter.SortColumn(column, order);
		}

		public int GetCurrentColumn() {
			return lvSorter.GetCurrentColumnIndex();
		}

		private void linkLabel_close_Click(object sender, EventArgs e) {
			caller.globalVars.fileManager.searchShow = false;
			caller.CloseSearchArea();
		}

		private void textBox_lookIn_KeyPress(object sender, KeyPressEventArgs e) {
			if (e.KeyChar == '\r') {
				button_search_Click(null, null);
			}
		}

		public SelectedFileStatus GetSelectedFiles() {
			// Combines the saved search folder with the list view so the helper can resolve the
			// selected names to full paths.
			SelectedFileStatus selFileStatus = new SelectedFileStatus(caller.globalVars.userManager.DefaultPathSearch, listView, caller.globalVars);
			return selFileStatus;
		}

		#region right click list

		private void listView_MouseUp(object sender, MouseEventArgs e) {
			caller.fileManger.ClearDisplaySelected();
	
			if (e.Button == MouseButtons.Right) {
				// Menu items are enabled for the current selection before the strip is attached
				// and shown. It is detached again on close, so it never opens with stale states.
				contextMenuList.AdjustEnableMenuList(GetSelectedFiles());
				
				listView.ContextMenuStrip = contextMenuStrip_list;
				contextMenuStrip_list.Show(listView, e.Location);
			}
		}

		/// <summary>
		/// Closes the menu as soon as the pointer leaves it.
		/// </summary>
		private void contextMenuStrip_list_MouseLeave(object sender, EventArgs e) {
			contextMenuStrip_list.Close();
		}

		private void contextMenuStrip_list_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
			// Detaching the strip means the menu only appears through listView_MouseUp, after its
			// states are set.
			listView.ContextMenuStrip = null;
		}

		public void ClearSelectedItems() {
			listView.SelectedItems.Clear();
		}

		public void ClearItems() {
			listView.Items.Clear();
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e) {
			caller.fileManger.ClearDisplaySelected();
		}

		public bool RefreshContentList() {
			// Names are captured before the search clears the list, then selected again by name
			// after the refill.
			if (listView.SelectedItems.Count == 0) {
				return false;
			}
			
			string[] refreshFileName = new string[listView.SelectedItems.Count];

			for (int i = 0; i < listView.SelectedItems.Count; i++) {
				refreshFileName[i] = listView.SelectedItems[i].Text;
			}

			button_search_Click(null, null);			
			contextMenuList.ResetSelectedFiles(refreshFileName);
			
			return true;
		}

		/// <summary>
		/// Reselects the given names instead of the current selection, and returns true even when
		/// the array is empty.
		/// </summary>
		public bool RefreshContentList(string[] files) {
			button_search_Click(null, null);
			contextMenuList.ResetSelectedFiles(files);

			return true;
		}

		public bool SelectAllItems() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.SelectAllItems(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool InvertSelection() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.InvertSelection(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool EncodeContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}
		
			contextMenuList.EncodeFiles(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool EncryptToContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.EncryptToFiles(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool DecodeContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.DecodeFiles(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool OpenContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.OpenFile(caller.globalVars.userManager.DefaultPathSearch);
			
			return true;
		}

		public bool CopyContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.CopyFiles(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool PasteContentList() {
			// Paste checks the shared copy buffer rather than the selection, so it works on a list
			// with nothing selected.
			if (caller.globalVars.fileManager.copyFiles.Count == 0) {
				return false;
			}

			contextMenuList.PasteFiles(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool DeleteContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}
		
			contextMenuList.DeleteFiles(caller.globalVars.userManager.DefaultPathSearch);
		
			return true;
		}

		public bool WipeContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}
		
			contextMenuList.WipeFiles(caller.globalVars.userManager.DefaultPathSearch);
		
			return true;
		}

		public bool CopyToFolderList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			// Copy and move share one helper, told apart by the mode string.
			contextMenuList.CopyMoveToFolder(caller.globalVars.userManager.DefaultPathSearch, "copy");

			return true;
		}

		public bool MoveToFolderList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.CopyMoveToFolder(caller.globalVars.userManager.DefaultPathSearch, "move");
		
			return true;
		}

		public bool RenameContentList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.RenameFile(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		public bool PropertiesList() {
			if (listView.SelectedItems.Count == 0) {
				return false;
			}

			contextMenuList.ShowProperties(caller.globalVars.userManager.DefaultPathSearch);

			return true;
		}

		private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e) {
			contextMenuList.ListNodeLabelEdit(e);
		}

		private void listView_MouseDoubleClick(object sender, MouseEventArgs e) {
			// Double-click acts only when exactly one item is selected.
			if (listView.SelectedItems.Count == 1)
				contextMenuList.MouseDoubleClick(caller.globalVars.userManager.DefaultPathSearch);
		}
		#endregion

	}
}
