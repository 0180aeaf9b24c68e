/*
 * A Windows Forms user control that splits its area into a file display pane on the left and a
 * collapsible search pane on the right, and passes file commands from the owning form to whichever
 * pane takes them. Call InitParas after construction so that both panes get a reference to the
 * owning form. Most command methods ask the display tree, then the display list, then the search
 * list, and stop at the first one that returns true. Encode, encrypt, decode, open and the
 * selection commands skip the tree step. The selection properties query the panes on every read
 * and cache nothing.
 */
using System.Windows.Forms;
using System.Security.Cryptography;


namespace SecretDataManager
{
    /// <summary>
    /// Description of fileManger.
    /// </summary>
    public class fileManger : System.Windows.Forms.UserControl
	{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.SplitContainer splitContainer;
	public displayFileList displayFileList;
	public searchFiles searchFiles;
	/// <summary>
	/// Owning form, set only by InitParas and null until then.
	/// </summary>
	private SecretDataManagerForm caller;

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.displayFileList = new SecretDataManager.displayFileList();
			this.searchFiles = new SecretDataManager.searchFiles();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.displayFileList);
			this.splitContainer.Panel2.Controls.Add(this.searchFiles);
			this.splitContainer.Panel2MinSize = 100;
			this.splitContainer.Size = new System.Drawing.Size(374, 281);
			this.splitContainer.SplitterDistance = 155;
			this.splitContainer.SplitterWidth = 1;
			this.splitContainer.TabIndex = 0;
			// 
			// displayFileList
			// 
			this.displayFileList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.displayFileList.Location = new System.Drawing.Point(0, 0);
			this.displayFileList.Name = "displayFileList";
			this.displayFileList.Size = new System.Drawing.Size(155, 281);
			this.displayFileList.TabIndex = 0;
			// 
			// searchFiles
			// 
			this.searchFiles.AutoSize = true;
			this.searchFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchFiles.Location = new System.Drawing.Point(0, 0);
			this.searchFiles.Name = "searchFiles";
			this.searchFiles.Size = new System.Drawing.Size(218, 281);
			this.searchFiles.TabIndex = 0;
			// 
			// fileManger
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "fileManger";
			this.Size = new System.Drawing.Size(374, 281);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public fileManger()
		{
		    //
		    // The InitializeComponent() call is required for Windows Forms designer support.
		    //
		    InitializeComponent();
		}
		/// <summary>
		/// Must run before any command that needs the owning form. The same form is passed to both
		/// child panes, so they share one owner.
		/// </summary>
		public void InitParas(SecretDataManagerForm _caller)
		{
		    caller = _caller;
		    searchFiles.InitParas(caller);
		    displayFileList.InitParas(caller);
		}
		/// <summary>
		/// Showing the pane raises its minimum width before moving the splitter, so the search pane
		/// opens at exactly 211 pixels. For example, at the designer width of 374 the splitter
		/// distance becomes 374 - 211 = 163.
		/// </summary>
		public void ShowPanel2(bool show)
		{
		    if (show == true)
		    {
			splitContainer.Panel2Collapsed = false;
			splitContainer.Panel2MinSize = 211;
			splitContainer.SplitterDistance = splitContainer.Size.Width - 211;
			// The search pane's path is reset to its default each time the pane is shown.
			searchFiles.SetDefaultPath();
		    }
		    else
		    {
			splitContainer.Panel2Collapsed = true;
			// While the pane is collapsed its minimum width drops to 1.
			splitContainer.Panel2MinSize = 1;
		    }
		}
		public void ClearSearchSelected()
		{
		    searchFiles.ClearSelectedItems();
		}
		public void ClearDisplaySelected()
		{
		    displayFileList.ClearListSelectedItems();
		    displayFileList.ClearTreeSelectedItems();
		}
		/// <summary>
		/// Reads the display pane's current file and folder selection through the properties below
		/// and calls Select on each result. The search pane's selection is not touched.
		/// </summary>
		public void RestoreSelectedItems()
		{
		    DisplayListSelectedFiles.Select();
		    DisplayListSelectedFolder.Select();
		}
		/// <summary>
		/// Each read calls into the search pane, so two reads can return different objects if the
		/// selection changes between them.
		/// </summary>
		public SelectedFileStatus SearchListSelectedFiles
		{
		    get
		    {
			return searchFiles.GetSelectedFiles();
		    }
		}
		public SelectedFileStatus DisplayListSelectedFiles
		{
		    get
		    {
			return displayFileList.GetSelectedFiles();
		    }
		}
		public SelectedFolderStatus DisplayListSelectedFolder
		{
		    get
		    {
			return displayFileList.GetSelectedFolder();
		    }
		}
		/// <summary>
		/// The order sets priority: the tree, then the display list, then the search list. The
		/// first handler that returns true ends the chain. If all three return false, nothing
		/// happens and the caller is not told.
		/// </summary>
		public void RefreshContent()
		{
		    if (displayFileList.RefreshContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.RefreshContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.RefreshContentList() == true)
		    {
			return;
		    }
		}
		public void RenameContent()
		{
		    if (displayFileList.RenameContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.RenameContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.RenameContentList() == true)
		    {
			return;
		    }
		}
		public void PropertiesFileFolder()
		{
		    if (displayFileList.PropertiesTree() == true)
		    {
			return;
		    }
		    if (displayFileList.PropertiesList() == true)
		    {
			return;
		    }
		    if (searchFiles.PropertiesList() == true)
		    {
			return;
		    }
		}
		public void DeleteContent()
		{
		    if (displayFileList.DeleteContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.DeleteContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.DeleteContentList() == true)
		    {
			return;
		    }
		}
		public void WipeContent()
		{
		    if (displayFileList.WipeContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.WipeContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.WipeContentList() == true)
		    {
			return;
		    }
		}
		public void CopyToFolder()
		{
		    if (displayFileList.CopyToFolderTree() == true)
		    {
			return;
		    }
		    if (displayFileList.CopyToFolderList() == true)
		    {
			return;
		    }
		    if (searchFiles.CopyToFolderList() == true)
		    {
			return;
		    }
		}
		public void MoveToFolder()
		{
		    if (displayFileList.MoveToFolderTree() == true)
		    {
			return;
		    }
		    if (displayFileList.MoveToFolderList() == true)
		    {
			return;
		    }
		    if (searchFiles.MoveToFolderList() == true)
		    {
			return;
		    }
		}
		public void CopyContent()
		{
		    if (displayFileList.CopyContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.CopyContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.CopyContentList() == true)
		    {
			return;
		    }
		}
		public void PasteContent()
		{
		    if (displayFileList.PasteContentTree() == true)
		    {
			return;
		    }
		    if (displayFileList.PasteContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.PasteContentList() == true)
		    {
			return;
		    }
		}
		/// <summary>
		/// There is no tree step here, so folders selected in the tree are never encoded. Only the
		/// display list and then the search list are tried.
		/// </summary>
		public void EncodeContent()
		{
		    if (displayFileList.EncodeContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.EncodeContentList() == true)
		    {
			return;
		    }
		}
		public void EncryptToContent()
		{
		    if (displayFileList.EncryptToContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.EncryptToContentList() == true)
		    {
			return;
		    }
		}
		public void DecodeContent()
		{
		    if (displayFileList.DecodeContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.DecodeContentList() == true)
		    {
			return;
		    }
		}
		public void OpenContent()
		{
		    if (displayFileList.OpenContentList() == true)
		    {
			return;
		    }
		    if (searchFiles.OpenContentList() == true)
		    {
			return;
		    }
		}
		/// <summary>
		/// The display pane is tried first, and the search pane only if the display pane returns
		/// false.
		/// </summary>
		public void SelectAllItems()
		{
		    if (displayFileList.SelectAllItems() == true)
		    {
			return;
		    }
		    if (searchFiles.SelectAllItems() == true)
		    {
			return;
		    }
		}
		public void InvertSelection()
		{
		    if (displayFileList.InvertSelection() == true)
		    {
			return;
		    }
		    if (searchFiles.InvertSelection() == true)
		    {
			return;
		    }
		}
		/// <summary>
		/// Only the display tree can add a folder. Its return value is ignored, and the search pane
		/// is never tried.
		/// </summary>
		public void AddNewFolder()
		{
		    displayFileList.AddNewFolderTree();
		}
	}
}
