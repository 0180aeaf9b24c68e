/*
 * Lists one safe folder's files in a read-only grid, one row per file with its name, size text,
 * last write time and the number of archived copies that the file safe manager holds for it.
 * LoadInitials must be called before RefreshBySubfolderFileName, because it stores the form whose
 * global vars supply the culture texts, the folder lookup and the archive count. The size column
 * is sorted by the length each text stands for, so that, for example, "900 B" comes before "1.2
 * KB".
 */
using System;
using System.IO;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// The "file list" tab of the FileSafe panel: the encrypted files of one safe folder with their
    /// size, modified time and number of archived copies.
    /// </summary>
    public class FileSafeList : UserControl
    {
        /// <summary>
        /// Null until LoadInitials runs; every other method reads its global vars through it.
        /// </summary>
        private SecretDataManagerForm caller;
        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView_files;
        private DataGridViewTextBoxColumn fileName;
        private DataGridViewTextBoxColumn fileLength;
        private DataGridViewTextBoxColumn modifiedTime;
        private DataGridViewTextBoxColumn archivedCopies;

        public FileSafeList()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView_files = new System.Windows.Forms.DataGridView();
            this.fileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fileLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modifiedTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.archivedCopies = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_files)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_files
            // 
            this.dataGridView_files.AllowUserToAddRows = false;
            this.dataGridView_files.AllowUserToDeleteRows = false;
            this.dataGridView_files.AllowUserToResizeRows = false;
            this.dataGridView_files.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView_files.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_files.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fileName,
            this.fileLength,
            this.modifiedTime,
            this.archivedCopies});
            this.dataGridView_files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_files.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_files.MultiSelect = false;
            this.dataGridView_files.Name = "dataGridView_files";
            this.dataGridView_files.ReadOnly = true;
            this.dataGridView_files.RowHeadersVisible = false;
            this.dataGridView_files.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_files.Size = new System.Drawing.Size(664, 402);
            this.dataGridView_files.TabIndex = 0;
            this.dataGridView_files.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridView_files_SortCompare);
            // 
            // fileName
            // 
            this.fileName.Name = "fileName";
            this.fileName.Width = 300;
            // 
            // fileLength
            // 
            this.fileLength.Name = "fileLength";
            this.fileLength.Width = 100;
            // 
            // modifiedTime
            // 
            this.modifiedTime.Name = "modifiedTime";
            this.modifiedTime.Width = 140;
            // 
            // archivedCopies
            // 
            this.archivedCopies.Name = "archivedCopies";
            this.archivedCopies.Width = 100;
            // 
            // FileSafeList
            // 
            this.Controls.Add(this.dataGridView_files);
            this.Name = "FileSafeList";
            this.Size = new System.Drawing.Size(664, 402);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_files)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the four column headers from the culture texts, so it is called again to show a
        /// changed culture.
        /// </summary>
        public void LoadInitials(SecretDataManagerForm _caller)
        {
            this.caller = _caller;
            this.fileName.HeaderText = this.caller.globalVars.culture.GetCultureText("file_name");
            this.fileLength.HeaderText = this.caller.globalVars.culture.GetCultureText("size");
            this.modifiedTime.HeaderText = this.caller.globalVars.culture.GetCultureText("modified_time");
            this.archivedCopies.HeaderText = this.caller.globalVars.culture.GetCultureText("archived_copies");
        }

        /// <summary>
        /// Lists the files of the safe folder with that display name (the root's is the culture
        /// text of "file_safe"); a non-empty nameFilter lists only the names containing it.
        /// </summary>
        public void RefreshBySubfolderFileName(string subfolder, string nameFilter)
        {
            // The grid is emptied first, so an unknown or missing folder leaves an empty list and
            // not the previous folder's rows.
            this.dataGridView_files.Rows.Clear();
            string directory = this.caller.globalVars.fileSafeManager.GetFolderDirectory(subfolder);
            if (directory == null || !Directory.Exists(directory))
            {
                return;
            }
            foreach (FileInfo fi in new DirectoryInfo(directory).GetFiles())
            {
                // An ordinal, case-insensitive substring match: the filter "rep" keeps
                // "Report.pdf" and "old_REP.txt" and drops "notes.txt".
                if (!String.IsNullOrEmpty(nameFilter) && fi.Name.IndexOf(nameFilter, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                // The archive count is looked up by the file's full path, once for each listed
                // file.
                this.dataGridView_files.Rows.Add(fi.Name,
                                                 CommonTools.GetFileLengthKMG(fi.Length),
                                                 fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                 this.caller.globalVars.fileSafeManager.GetArchivedFiles(fi.FullName).Count);
            }
        }

        private void dataGridView_files_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Sizes are texts like "1.2 KB"; they are compared by the length they stand for.
            if (e.Column.Name.Equals("fileLength"))
            {
                e.SortResult = CommonTools.GetFileLength(e.CellValue1.ToString()).CompareTo(CommonTools.GetFileLength(e.CellValue2.ToString()));
                // Marking the result as handled makes the grid use this length comparison in place
                // of its own text comparison; every other column keeps the default sort.
                e.Handled = true;
            }
        }
    }
}
