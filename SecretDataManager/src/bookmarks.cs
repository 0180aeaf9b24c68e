/*
 * Lists the current user's entries from the file manager's opened-files dictionary in a grid. It
 * lets the user change their flags and ask for status changes. Each row keeps its dictionary key
 * in Tag, and every later read goes back through that key, so a row whose entry has left the
 * dictionary is skipped. Check-box edits are written straight into the OpenedFile objects and are
 * followed by RefreshBookmarksNode. The buttons only set manageStatus values or remove entries.
 * InitializeGridByUser must run to fill the grid and start the one-second timer that redraws
 * status, access time and button states.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// Info area of DlgBookmarks: the current user's entries of fileManager.openedFiles, with
    /// their status, flags and last access. Call type -1 is Tools > Bookmarks; 0 to 3 come from
    /// FileManager.EnsureCloseOpenedFiles (close, log out, change user, delete user), where only
    /// closing and aborting are offered. The dialog runs while its caller holds the opened-files
    /// lock; the main timer goes on opening and closing the files, and the grid follows it.
    /// </summary>
    public class bookmarks : UserControl
    {
        /// <summary>
        /// Gives access to globalVars, through which every file, user and culture call goes.
        /// </summary>
        private SecretDataManagerForm caller;
        /// <summary>
        /// Read only in the constructor, where any value other than -1 hides Add and Open.
        /// </summary>
        private int callType;
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView_files;
        private DataGridViewTextBoxColumn column_file;
        private DataGridViewTextBoxColumn column_status;
        private DataGridViewCheckBoxColumn column_update;
        private DataGridViewCheckBoxColumn column_autoOpen;
        private DataGridViewCheckBoxColumn column_permanent;
        private DataGridViewTextBoxColumn column_access;
        private FlowLayoutPanel flowLayoutPanel_buttons;
        private Button button_add;
        private Button button_open;
        private Button button_close;
        private Button button_abort;
        private Button button_remove;
        /// <summary>
        /// Created inside components, so Dispose releases it; its Tick redraws status and buttons
        /// once a second after InitializeGridByUser starts it.
        /// </summary>
        private Timer timer_refresh;

        public bookmarks(SecretDataManagerForm _caller, int callType)
        {
            this.caller = _caller;
            this.callType = callType;
            // Must run first, because every line below reads the columns and buttons it creates.
            InitializeComponent();
            // The File column takes the grid's free width. It is set once the other columns have
            // their widths, as the fill is not worked out again when they change.
            this.column_file.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Header and button texts come from the culture table, since the designer code sets
            // none.
            this.column_file.HeaderText = caller.globalVars.culture.GetCultureText("file");
            this.column_status.HeaderText = caller.globalVars.culture.GetCultureText("status");
            this.column_update.HeaderText = caller.globalVars.culture.GetCultureText("edit");
            this.column_autoOpen.HeaderText = caller.globalVars.culture.GetCultureText("auto_open");
            this.column_permanent.HeaderText = caller.globalVars.culture.GetCultureText("permanent");
            this.column_access.HeaderText = caller.globalVars.culture.GetCultureText("access_time");
            this.button_add.Text = caller.globalVars.culture.GetCultureText("add");
            this.button_open.Text = caller.globalVars.culture.GetCultureText("open");
            this.button_close.Text = caller.globalVars.culture.GetCultureText("close");
            this.button_abort.Text = caller.globalVars.culture.GetCultureText("abort");
            this.button_remove.Text = caller.globalVars.culture.GetCultureText("delete");
            // While files are being closed, nothing new is opened.
            this.button_add.Visible = (this.callType == -1);
            this.button_open.Visible = (this.callType == -1);
        }

        /// <summary>
        /// Designer layout with six columns. The handlers read each column's Index, so no position
        /// is hard-coded, and only the three check-box columns are editable. The button panel is
        /// added after the grid, so it is docked first at the bottom and the Fill-docked grid takes
        /// the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView_files = new DataGridView();
            this.column_file = new DataGridViewTextBoxColumn();
            this.column_status = new DataGridViewTextBoxColumn();
            this.column_update = new DataGridViewCheckBoxColumn();
            this.column_autoOpen = new DataGridViewCheckBoxColumn();
            this.column_permanent = new DataGridViewCheckBoxColumn();
            this.column_access = new DataGridViewTextBoxColumn();
            this.flowLayoutPanel_buttons = new FlowLayoutPanel();
            this.button_add = new Button();
            this.button_open = new Button();
            this.button_close = new Button();
            this.button_abort = new Button();
            this.button_remove = new Button();
            this.timer_refresh = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_files)).BeginInit();
            this.flowLayoutPanel_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView_files
            // 
            this.dataGridView_files.AllowUserToAddRows = false;
            this.dataGridView_files.AllowUserToDeleteRows = false;
            this.dataGridView_files.AllowUserToResizeRows = false;
            this.dataGridView_files.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView_files.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_files.Columns.AddRange(new DataGridViewColumn[] {
            this.column_file,
            this.column_status,
            this.column_update,
            this.column_autoOpen,
            this.column_permanent,
            this.column_access});
            this.dataGridView_files.Dock = DockStyle.Fill;
            this.dataGridView_files.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_files.Name = "dataGridView_files";
            this.dataGridView_files.RowHeadersVisible = false;
            this.dataGridView_files.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_files.Size = new System.Drawing.Size(720, 217);
            this.dataGridView_files.TabIndex = 0;
            this.dataGridView_files.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridView_files_CurrentCellDirtyStateChanged);
            this.dataGridView_files.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView_files_CellValueChanged);
            this.dataGridView_files.SelectionChanged += new EventHandler(this.dataGridView_files_SelectionChanged);
            // 
            // column_file
            // 
            this.column_file.Name = "column_file";
            this.column_file.ReadOnly = true;
            this.column_file.Width = 110;
            // 
            // column_status
            // 
            this.column_status.Name = "column_status";
            this.column_status.ReadOnly = true;
            this.column_status.Width = 85;
            // 
            // column_update
            // 
            this.column_update.Name = "column_update";
            this.column_update.Width = 40;
            // 
            // column_autoOpen
            // 
            this.column_autoOpen.Name = "column_autoOpen";
            this.column_autoOpen.Width = 85;
            // 
            // column_permanent
            // 
            this.column_permanent.Name = "column_permanent";
            this.column_permanent.Width = 45;
            // 
            // column_access
            // 
            this.column_access.Name = "column_access";
            this.column_access.ReadOnly = true;
            this.column_access.Width = 110;
            // 
            // flowLayoutPanel_buttons
            // 
            this.flowLayoutPanel_buttons.Controls.Add(this.button_add);
            this.flowLayoutPanel_buttons.Controls.Add(this.button_open);
            this.flowLayoutPanel_buttons.Controls.Add(this.button_close);
            this.flowLayoutPanel_buttons.Controls.Add(this.button_abort);
            this.flowLayoutPanel_buttons.Controls.Add(this.button_remove);
            this.flowLayoutPanel_buttons.Dock = DockStyle.Bottom;
            this.flowLayoutPanel_buttons.Location = new System.Drawing.Point(0, 217);
            this.flowLayoutPanel_buttons.Name = "flowLayoutPanel_buttons";
            this.flowLayoutPanel_buttons.Size = new System.Drawing.Size(720, 34);
            this.flowLayoutPanel_buttons.TabIndex = 1;
            // 
            // button_add
            // 
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(85, 25);
            this.button_add.TabIndex = 0;
            this.button_add.Click += new EventHandler(this.button_add_Click);
            // 
            // button_open
            // 
            this.button_open.Name = "button_open";
            this.button_open.Size = new System.Drawing.Size(85, 25);
            this.button_open.TabIndex = 1;
            this.button_open.Click += new EventHandler(this.button_open_Click);
            // 
            // button_close
            // 
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(85, 25);
            this.button_close.TabIndex = 2;
            this.button_close.Click += new EventHandler(this.button_close_Click);
            // 
            // button_abort
            // 
            this.button_abort.Name = "button_abort";
            this.button_abort.Size = new System.Drawing.Size(85, 25);
            this.button_abort.TabIndex = 3;
            this.button_abort.Click += new EventHandler(this.button_abort_Click);
            // 
            // button_remove
            // 
            this.button_remove.Name = "button_remove";
            this.button_remove.Size = new System.Drawing.Size(85, 25);
            this.button_remove.TabIndex = 4;
            this.button_remove.Click += new EventHandler(this.button_remove_Click);
            // 
            // timer_refresh
            // 
            this.timer_refresh.Interval = 1000;
            this.timer_refresh.Tick += new EventHandler(this.timer_refresh_Tick);
            // 
            // bookmarks
            // 
            this.Controls.Add(this.dataGridView_files);
            this.Controls.Add(this.flowLayoutPanel_buttons);
            this.Name = "bookmarks";
            this.Size = new System.Drawing.Size(720, 251);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_files)).EndInit();
            this.flowLayoutPanel_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposing components also releases the refresh timer created in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fills the grid with the current user's files and keeps it up to date while it is shown.
        /// </summary>
        public void InitializeGridByUser()
        {
            // Clearing first lets Add and Remove call this again to rebuild the whole list.
            this.dataGridView_files.Rows.Clear();
            String userId = caller.globalVars.userManager.GetCurrentValue("user_id");
            // Entries of other users stay in the dictionary but get no row; rows follow the
            // dictionary's enumeration order.
            foreach (OpenedFile of in caller.globalVars.fileManager.openedFiles.Values)
            {
                if (userId.Equals(of.userId))
                {
                    int index = this.dataGridView_files.Rows.Add();
                    DataGridViewRow row = this.dataGridView_files.Rows[index];
                    row.Cells[this.column_file.Index].Value = of.workFileName;
                    row.Cells[this.column_update.Index].Value = of.update;
                    row.Cells[this.column_autoOpen.Index].Value = of.autoOpen;
                    row.Cells[this.column_permanent.Index].Value = of.permanent;
                    this.RefreshRow(row, of);
                    // Set last, so filling the cells changes no flag.
                    row.Tag = of.workFileName;
                }
            }
            this.RefreshButtons();
            // Start on a timer already running keeps it running, so a refill adds no second tick.
            this.timer_refresh.Start();
        }

        /// <summary>
        /// True when no file of the current user is still open.
        /// </summary>
        public bool CheckNoFileOpened()
        {
            return caller.globalVars.fileManager.OpenedFileNumberByUserId("") == 0;
        }

        /// <summary>
        /// Status text and colour come from the file manager by manageStatus. The selection colour
        /// is set equal to it, so a selected row still shows the status colour.
        /// </summary>
        private void RefreshRow(DataGridViewRow row, OpenedFile of)
        {
            DataGridViewCell cell = row.Cells[this.column_status.Index];
            cell.Value = caller.globalVars.fileManager.GetSatausName(of.manageStatus);
            cell.Style.ForeColor = caller.globalVars.fileManager.GetSatausColor(of.manageStatus);
            cell.Style.SelectionForeColor = cell.Style.ForeColor;
            // A DateTime of zero ticks, as the Add button gives new bookmarks, shows as an empty
            // cell. Any other time uses a 24-hour clock, so 2:05 pm shows as 14:05:00.
            row.Cells[this.column_access.Index].Value = (of.latestAccess.Ticks == 0 ? "" : of.latestAccess.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Redraws only status and access time, not the flag cells, so a flag changed elsewhere
        /// shows only after the next InitializeGridByUser. Also called directly with null arguments
        /// after each button, so the change shows at once.
        /// </summary>
        private void timer_refresh_Tick(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dataGridView_files.Rows)
            {
                OpenedFile of = this.GetOpenedFile(row);
                if (of != null)
                {
                    this.RefreshRow(row, of);
                }
            }
            this.RefreshButtons();
        }

        private OpenedFile GetOpenedFile(DataGridViewRow row)
        {
            // Tag is null while InitializeGridByUser is still filling the row. The key may also
            // have left openedFiles since the grid was filled. Both cases give null.
            String wFile = (String)row.Tag;
            if (wFile != null && caller.globalVars.fileManager.openedFiles.ContainsKey(wFile))
            {
                return caller.globalVars.fileManager.openedFiles[wFile];
            }
            return null;
        }

        private List<OpenedFile> GetSelectedFiles()
        {
            // Returns a new list, so callers may remove dictionary entries while looping over it;
            // with nothing selected it is empty.
            List<OpenedFile> files = new List<OpenedFile>();
            foreach (DataGridViewRow row in this.dataGridView_files.SelectedRows)
            {
                OpenedFile of = this.GetOpenedFile(row);
                if (of != null)
                {
                    files.Add(of);
                }
            }
            return files;
        }

        /// <summary>
        /// Each button is enabled when one of the selected files can take its action: open when
        /// idle or closed (1, 2), close when opening (0), abort when opening or closing (0, 3, 7),
        /// remove when not open.
        /// </summary>
        private void RefreshButtons()
        {
            bool canOpen = false;
            bool canClose = false;
            bool canAbort = false;
            bool canRemove = false;
            // The flags are ORed over the selection. Selecting one file at 0 and one at 2 enables
            // Open (from 2), Close and Abort (from 0), and Remove if either is not open. With no
            // selection every button is disabled.
            foreach (OpenedFile of in this.GetSelectedFiles())
            {
                canOpen = canOpen || CanOpen(of);
                canClose = canClose || CanClose(of);
                canAbort = canAbort || CanAbort(of);
                canRemove = canRemove || this.CanRemove(of);
            }
            this.button_open.Enabled = canOpen;
            this.button_close.Enabled = canClose;
            this.button_abort.Enabled = canAbort;
            this.button_remove.Enabled = canRemove;
        }

        private static bool CanOpen(OpenedFile of)
        {
            return of.manageStatus == 1 || of.manageStatus == 2;
        }

        private static bool CanClose(OpenedFile of)
        {
            return of.manageStatus == 0;
        }

        private static bool CanAbort(OpenedFile of)
        {
            return of.manageStatus == 0 || of.manageStatus == 3 || of.manageStatus == 7;
        }

        private bool CanRemove(OpenedFile of)
        {
            // Decided by IsOpened on the file name, not by manageStatus.
            return !caller.globalVars.fileManager.IsOpened(of.workFileName);
        }

        private void dataGridView_files_SelectionChanged(object sender, EventArgs e)
        {
            this.RefreshButtons();
        }

        private void dataGridView_files_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box takes effect at once, not when the cell is left.
            if (this.dataGridView_files.IsCurrentCellDirty)
            {
                // CommitEdit raises CellValueChanged right away, and that handler writes the flag.
                this.dataGridView_files.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridView_files_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative for the header row.
            if (e.RowIndex < 0)
            {
                return;
            }
            // Only the three check-box columns map to flags; the read-only columns are set by code
            // and must not write back.
            if (e.ColumnIndex != this.column_update.Index && e.ColumnIndex != this.column_autoOpen.Index
                && e.ColumnIndex != this.column_permanent.Index)
            {
                return;
            }
            DataGridViewRow row = this.dataGridView_files.Rows[e.RowIndex];
            OpenedFile of = this.GetOpenedFile(row);
            if (of == null)
            {
                return;
            }
            // Convert.ToBoolean turns a null cell value into false.
            bool value = Convert.ToBoolean(row.Cells[e.ColumnIndex].Value);
            if (e.ColumnIndex == this.column_update.Index)
            {
                of.update = value;
            }
            else if (e.ColumnIndex == this.column_autoOpen.Index)
            {
                of.autoOpen = value;
            }
            else
            {
                of.permanent = value;
            }
            // Called after every flag change so the saved bookmarks follow it.
            caller.globalVars.fileManager.RefreshBookmarksNode();
        }

        /// <summary>
        /// Picks one of the user's .plsdm files and keeps it as a bookmark: editable, not opened at
        /// log-in, permanent.
        /// </summary>
        private void button_add_Click(object sender, EventArgs e)
        {
            // On confirm, the dialog fills result with "ok" as the first element and the chosen
            // path as the second.
            DlgFolder dlgFolder = new DlgFolder(caller, 4, caller.globalVars.userManager.DefaultPath);
            dlgFolder.ShowDialog();
            String[] result = dlgFolder.result;
            dlgFolder.Dispose();
            // Cancel, or ok with an empty path, leaves everything unchanged.
            if (result[0] == null || !result[0].Equals("ok") || String.IsNullOrEmpty(result[1]))
            {
                return;
            }
            // The saved bookmarks are brought in step with the list first, so that a file no longer
            // kept is not taken for an existing bookmark.
            caller.globalVars.fileManager.RefreshBookmarksNode();
            String error = caller.globalVars.userManager.AddOneBookmark(result[1], true, false, true);
            // An error is shown only in the form "title|message". The part before the first '|' is
            // the title, the next part is the message, and any further parts are dropped.
            if (!String.IsNullOrEmpty(error) && error.IndexOf('|') >= 0)
            {
                String[] titleAndMessage = error.Split('|');
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), titleAndMessage[0], titleAndMessage[1], "warning");
                return;
            }
            // The absolute path is the key looked up in openedFiles.
            String fileName = caller.globalVars.iou.TransToAbsFilePath(result[1]);
            // A file already in the list only becomes permanent; its other flags and its status
            // stay.
            if (caller.globalVars.fileManager.openedFiles.ContainsKey(fileName))
            {
                caller.globalVars.fileManager.openedFiles[fileName].permanent = true;
            }
            else
            {
                // Uses the same flags as the bookmark; the zero DateTime leaves the access cell
                // empty.
                caller.globalVars.fileManager.AddOpenedFile(fileName, true, false, true, new DateTime());
            }
            caller.globalVars.fileManager.RefreshBookmarksNode();
            // Refilled so the new entry gets a row with its Tag.
            this.InitializeGridByUser();
        }

        /// <summary>
        /// The selected idle or closed files wait to open (-1) and are opened now.
        /// </summary>
        private void button_open_Click(object sender, EventArgs e)
        {
            // Only files at status 1 or 2 are changed; the rest of the selection is left as it is.
            foreach (OpenedFile of in this.GetSelectedFiles())
            {
                if (CanOpen(of))
                {
                    of.manageStatus = -1;
                }
            }
            caller.globalVars.fileManager.OpenWaitingFiles(false, "bookmark");
            // Redraws at once instead of waiting for the next tick.
            this.timer_refresh_Tick(null, null);
        }

        /// <summary>
        /// Asks the selected open files to close (3); their edits are kept.
        /// </summary>
        private void button_close_Click(object sender, EventArgs e)
        {
            // Only files at 0 move to 3; the rest of the selection is left as it is.
            foreach (OpenedFile of in this.GetSelectedFiles())
            {
                if (CanClose(of))
                {
                    of.manageStatus = 3;
                }
            }
            this.timer_refresh_Tick(null, null);
        }

        /// <summary>
        /// Asks the selected open files to abort (4); their edits are dropped.
        /// </summary>
        private void button_abort_Click(object sender, EventArgs e)
        {
            // Files at 0, 3 or 7 move to 4, so a close already asked for can still be turned into
            // an abort.
            foreach (OpenedFile of in this.GetSelectedFiles())
            {
                if (CanAbort(of))
                {
                    of.manageStatus = 4;
                }
            }
            this.timer_refresh_Tick(null, null);
        }

        /// <summary>
        /// Drops the selected files that are not open, and with them their bookmarks.
        /// </summary>
        private void button_remove_Click(object sender, EventArgs e)
        {
            foreach (OpenedFile of in this.GetSelectedFiles())
            {
                if (this.CanRemove(of))
                {
                    // Removing by key inside the loop works because the loop runs over the list
                    // built by GetSelectedFiles, not over the dictionary.
                    caller.globalVars.fileManager.openedFiles.Remove(of.workFileName);
                }
            }
            // The bookmarks follow the removal, then the grid is rebuilt without the removed rows.
            caller.globalVars.fileManager.RefreshBookmarksNode();
            this.InitializeGridByUser();
        }
    }
}
