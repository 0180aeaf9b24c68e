/*
 * Shows the current user's host file records in one list and the files hidden in the selected host
 * in a second list below it. Selecting a host lists its hidden files; adding or removing a host
 * changes the user's host records and saves them; hiding and taking out go through
 * HideInFileHelper. Every change ends by reloading the host list with the same host selected,
 * which also reloads the files and sets the links. The selected host is held in selectedHost, and
 * every action reads it from there and not from the list's own selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// The "hide_in_file" tab of the hide objects manager: the current user's host files and the
    /// files hidden in the selected one. A host is added with the host picker, a file is hidden in
    /// it with the file picker and taken back out into a chosen folder. The host files are written
    /// at once; the host records are kept in the user store.
    /// </summary>
    public class HideInFilePanel : UserControl
    {
        /// <summary>
        /// Gives the panel its global vars: culture texts, the user store, path helpers and the
        /// message dialog.
        /// </summary>
        private SecretDataManagerForm caller;

        private System.ComponentModel.IContainer components = null;
        private Label label_hosts;
        private ListView listView_hosts;
        private ColumnHeader columnHeader_host;
        private ColumnHeader columnHeader_hostFiles;
        private ColumnHeader columnHeader_firstHide;
        private ColumnHeader columnHeader_lastAccess;
        private LinkLabel linkLabel_addHost;
        private LinkLabel linkLabel_removeHost;
        private Label label_files;
        private ListView listView_files;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_size;
        private ColumnHeader columnHeader_location;
        private ColumnHeader columnHeader_hiddenTime;
        private LinkLabel linkLabel_hideFile;
        private LinkLabel linkLabel_takeOut;

        // The host whose files are listed: the list's selection is lost while the list has no
        // handle yet (Mono), so it is kept here too.
        private string selectedHost = "";

        public HideInFilePanel(SecretDataManagerForm _caller)
        {
            // The controls are created first, because the culture texts below are written into
            // them.
            this.InitializeComponent();
            this.caller = _caller;

            this.label_hosts.Text = caller.globalVars.culture.GetCultureText("host_files");
            this.columnHeader_host.Text = caller.globalVars.culture.GetCultureText("file_name");
            this.columnHeader_hostFiles.Text = caller.globalVars.culture.GetCultureText("files");
            this.columnHeader_firstHide.Text = caller.globalVars.culture.GetCultureText("first_hide");
            this.columnHeader_lastAccess.Text = caller.globalVars.culture.GetCultureText("last_access");
            this.linkLabel_addHost.Text = caller.globalVars.culture.GetCultureText("add_host_file");
            this.linkLabel_removeHost.Text = caller.globalVars.culture.GetCultureText("remove_from_list");
            this.label_files.Text = caller.globalVars.culture.GetCultureText("files_in_host");
            this.columnHeader_name.Text = caller.globalVars.culture.GetCultureText("file_name");
            this.columnHeader_size.Text = caller.globalVars.culture.GetCultureText("size");
            this.columnHeader_location.Text = caller.globalVars.culture.GetCultureText("location");
            this.columnHeader_hiddenTime.Text = caller.globalVars.culture.GetCultureText("hidden_time");
            this.linkLabel_hideFile.Text = caller.globalVars.culture.GetCultureText("hide_in_file");
            this.linkLabel_takeOut.Text = caller.globalVars.culture.GetCultureText("take_out_file");

            // Empty selectHost selects the first host, if there is one, and lists its files at
            // once.
            this.LoadHostList(null, "", true);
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
            this.label_hosts = new System.Windows.Forms.Label();
            this.listView_hosts = new System.Windows.Forms.ListView();
            this.columnHeader_host = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_hostFiles = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_firstHide = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_lastAccess = new System.Windows.Forms.ColumnHeader();
            this.linkLabel_addHost = new System.Windows.Forms.LinkLabel();
            this.linkLabel_removeHost = new System.Windows.Forms.LinkLabel();
            this.label_files = new System.Windows.Forms.Label();
            this.listView_files = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_size = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_location = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_hiddenTime = new System.Windows.Forms.ColumnHeader();
            this.linkLabel_hideFile = new System.Windows.Forms.LinkLabel();
            this.linkLabel_takeOut = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label_hosts
            // 
            this.label_hosts.Location = new System.Drawing.Point(6, 8);
            this.label_hosts.Name = "label_hosts";
            this.label_hosts.Size = new System.Drawing.Size(300, 15);
            this.label_hosts.TabIndex = 0;
            this.label_hosts.Text = "hosts";
            // 
            // listView_hosts
            // 
            this.listView_hosts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_hosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_host,
            this.columnHeader_hostFiles,
            this.columnHeader_firstHide,
            this.columnHeader_lastAccess});
            this.listView_hosts.FullRowSelect = true;
            this.listView_hosts.HideSelection = false;
            this.listView_hosts.Location = new System.Drawing.Point(6, 26);
            this.listView_hosts.MultiSelect = false;
            this.listView_hosts.Name = "listView_hosts";
            this.listView_hosts.Size = new System.Drawing.Size(680, 160);
            this.listView_hosts.TabIndex = 1;
            this.listView_hosts.UseCompatibleStateImageBehavior = false;
            this.listView_hosts.View = System.Windows.Forms.View.Details;
            this.listView_hosts.SelectedIndexChanged += new System.EventHandler(this.listView_hosts_SelectedIndexChanged);
            // 
            // columnHeader_host
            // 
            this.columnHeader_host.Width = 340;
            // 
            // columnHeader_hostFiles
            // 
            this.columnHeader_hostFiles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader_hostFiles.Width = 60;
            // 
            // columnHeader_firstHide
            // 
            this.columnHeader_firstHide.Width = 125;
            // 
            // columnHeader_lastAccess
            // 
            this.columnHeader_lastAccess.Width = 125;
            // 
            // linkLabel_addHost
            // 
            this.linkLabel_addHost.AutoSize = true;
            this.linkLabel_addHost.Location = new System.Drawing.Point(6, 192);
            this.linkLabel_addHost.Name = "linkLabel_addHost";
            this.linkLabel_addHost.Size = new System.Drawing.Size(50, 13);
            this.linkLabel_addHost.TabIndex = 2;
            this.linkLabel_addHost.TabStop = true;
            this.linkLabel_addHost.Text = "add host";
            this.linkLabel_addHost.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_addHost_LinkClicked);
            // 
            // linkLabel_removeHost
            // 
            this.linkLabel_removeHost.AutoSize = true;
            this.linkLabel_removeHost.Location = new System.Drawing.Point(160, 192);
            this.linkLabel_removeHost.Name = "linkLabel_removeHost";
            this.linkLabel_removeHost.Size = new System.Drawing.Size(50, 13);
            this.linkLabel_removeHost.TabIndex = 3;
            this.linkLabel_removeHost.TabStop = true;
            this.linkLabel_removeHost.Text = "remove";
            this.linkLabel_removeHost.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_removeHost_LinkClicked);
            // 
            // label_files
            // 
            this.label_files.Location = new System.Drawing.Point(6, 216);
            this.label_files.Name = "label_files";
            this.label_files.Size = new System.Drawing.Size(300, 15);
            this.label_files.TabIndex = 4;
            this.label_files.Text = "files";
            // 
            // listView_files
            // 
            this.listView_files.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_name,
            this.columnHeader_size,
            this.columnHeader_location,
            this.columnHeader_hiddenTime});
            this.listView_files.FullRowSelect = true;
            this.listView_files.HideSelection = false;
            this.listView_files.Location = new System.Drawing.Point(6, 234);
            this.listView_files.MultiSelect = false;
            this.listView_files.Name = "listView_files";
            this.listView_files.Size = new System.Drawing.Size(680, 194);
            this.listView_files.TabIndex = 5;
            this.listView_files.UseCompatibleStateImageBehavior = false;
            this.listView_files.View = System.Windows.Forms.View.Details;
            this.listView_files.SelectedIndexChanged += new System.EventHandler(this.listView_files_SelectedIndexChanged);
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Width = 180;
            // 
            // columnHeader_size
            // 
            this.columnHeader_size.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader_size.Width = 70;
            // 
            // columnHeader_location
            // 
            this.columnHeader_location.Width = 270;
            // 
            // columnHeader_hiddenTime
            // 
            this.columnHeader_hiddenTime.Width = 125;
            // 
            // linkLabel_hideFile
            // 
            this.linkLabel_hideFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel_hideFile.AutoSize = true;
            this.linkLabel_hideFile.Location = new System.Drawing.Point(6, 438);
            this.linkLabel_hideFile.Name = "linkLabel_hideFile";
            this.linkLabel_hideFile.Size = new System.Drawing.Size(50, 13);
            this.linkLabel_hideFile.TabIndex = 6;
            this.linkLabel_hideFile.TabStop = true;
            this.linkLabel_hideFile.Text = "hide file";
            this.linkLabel_hideFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_hideFile_LinkClicked);
            // 
            // linkLabel_takeOut
            // 
            this.linkLabel_takeOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel_takeOut.AutoSize = true;
            this.linkLabel_takeOut.Location = new System.Drawing.Point(160, 438);
            this.linkLabel_takeOut.Name = "linkLabel_takeOut";
            this.linkLabel_takeOut.Size = new System.Drawing.Size(50, 13);
            this.linkLabel_takeOut.TabIndex = 7;
            this.linkLabel_takeOut.TabStop = true;
            this.linkLabel_takeOut.Text = "take out";
            this.linkLabel_takeOut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_takeOut_LinkClicked);
            // 
            // HideInFilePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_hosts);
            this.Controls.Add(this.listView_hosts);
            this.Controls.Add(this.linkLabel_addHost);
            this.Controls.Add(this.linkLabel_removeHost);
            this.Controls.Add(this.label_files);
            this.Controls.Add(this.listView_files);
            this.Controls.Add(this.linkLabel_hideFile);
            this.Controls.Add(this.linkLabel_takeOut);
            this.Name = "HideInFilePanel";
            this.Size = new System.Drawing.Size(692, 460);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The panel writes into the host files at once (hide, take out), so what is left to keep
        /// are the host records: with save they are saved to the user store.
        /// </summary>
        public void SaveToHostFile(bool save)
        {
            // With false nothing is saved; the host records stay changed only in memory.
            if (save)
            {
                caller.globalVars.userManager.SaveUsers();
            }
        }

        /// <summary>
        /// Fills the host list from hostFiles (null: the current user's "hostfiles") and selects
        /// the host whose pure path is selectHost (empty: the first); with loadFiles the files
        /// hidden in the selected host are listed too. A host file that is gone is grey.
        /// </summary>
        public void LoadHostList(XmlNode hostFiles, string selectHost, bool loadFiles)
        {
            if (hostFiles == null)
            {
                // Can still be null, for example when there is no current user; the list is then
                // left empty.
                hostFiles = caller.globalVars.userManager.GetCurrentHostFiles();
            }
            HideInFileHelper hifHelper = new HideInFileHelper(caller.globalVars);
            this.listView_hosts.BeginUpdate();
            this.listView_hosts.Items.Clear();
            if (hostFiles != null)
            {
                foreach (XmlNode node in hostFiles.ChildNodes)
                {
                    // Child nodes that are not elements, such as comments or text, are skipped.
                    XmlElement reg = node as XmlElement;
                    if (reg == null)
                    {
                        continue;
                    }
                    string fileName = reg.GetAttribute("file_name");
                    // The hidden file count is read only from a host file that exists; a host that
                    // is gone shows an empty count.
                    bool exists = caller.globalVars.iou.GetFileInfo(fileName).Exists;
                    ListViewItem item = new ListViewItem(new string[] {
                        caller.globalVars.iou.TransToAbsFilePath(fileName),
                        exists ? hifHelper.GetHiddenFiles(fileName).Count.ToString() : "",
                        reg.GetAttribute("first_hide"),
                        reg.GetAttribute("last_access")});
                    // The Tag keeps the stored path, while the first column shows its absolute
                    // form; selection, selectedHost and every helper call use the stored form.
                    item.Tag = fileName;
                    if (!exists)
                    {
                        item.ForeColor = System.Drawing.SystemColors.GrayText;
                    }
                    this.listView_hosts.Items.Add(item);
                    // An exact, case-sensitive match against the stored path, so selectHost must
                    // be given in the same pure form.
                    if (fileName.Equals(selectHost))
                    {
                        item.Selected = true;
                    }
                }
            }
            // When no host matched selectHost, the first host is selected.
            if (this.listView_hosts.SelectedItems.Count == 0 && this.listView_hosts.Items.Count > 0)
            {
                this.listView_hosts.Items[0].Selected = true;
            }
            // selectedHost is worked out again from the items; with no host it ends as empty,
            // which turns off every link but add host.
            this.selectedHost = "";
            foreach (ListViewItem item in this.listView_hosts.Items)
            {
                if (item.Selected)
                {
                    this.selectedHost = (string)item.Tag;
                }
            }
            this.listView_hosts.EndUpdate();
            // Without loadFiles the file list stays as it was, though the links are still set from
            // the new selection.
            if (loadFiles)
            {
                this.LoadHiddenFiles();
            }
            this.AdjustLinks();
        }

        private string GetSelectedHost()
        {
            return this.selectedHost;
        }

        /// <summary>
        /// Empty first, then filled only when a host is selected, so with no host the file list
        /// ends up empty.
        /// </summary>
        private void LoadHiddenFiles()
        {
            this.listView_files.BeginUpdate();
            this.listView_files.Items.Clear();
            string host = this.GetSelectedHost();
            if (!String.IsNullOrEmpty(host))
            {
                // Each row is built from the element that the helper returns for a hidden file;
                // its attributes give the name, length, original path and hidden time.
                HideInFileHelper hifHelper = new HideInFileHelper(caller.globalVars);
                foreach (XmlElement file in hifHelper.GetHiddenFiles(host))
                {
                    long size;
                    // A length that does not parse as a whole number leaves the size blank; for
                    // example 2048 shows as the KMG text of 2048 bytes.
                    ListViewItem item = new ListViewItem(new string[] {
                        file.GetAttribute("file_name"),
                        Int64.TryParse(file.GetAttribute("length"), out size) ? CommonTools.GetFileLengthKMG(size) : "",
                        caller.globalVars.iou.TransToAbsFilePath(file.GetAttribute("path_name")),
                        file.GetAttribute("hidden_time")});
                    // The whole element is kept, since taking out needs its "path_name" and "id"
                    // attributes.
                    item.Tag = file;
                    this.listView_files.Items.Add(item);
                }
            }
            this.listView_files.EndUpdate();
            this.AdjustLinks();
        }

        private void AdjustLinks()
        {
            // Remove needs only a selected host, so a host whose file is gone can still leave the
            // list; hiding needs the host file to exist, and taking out also needs a selected
            // hidden file.
            string host = this.GetSelectedHost();
            bool hostExists = !String.IsNullOrEmpty(host) && caller.globalVars.iou.GetFileInfo(host).Exists;
            this.linkLabel_removeHost.Enabled = !String.IsNullOrEmpty(host);
            this.linkLabel_hideFile.Enabled = hostExists;
            this.linkLabel_takeOut.Enabled = hostExists && this.listView_files.SelectedItems.Count > 0;
        }

        private void RefreshMainWindow()
        {
            // Only when the main window's file manager and its list exist; otherwise nothing is
            // refreshed.
            if (caller.fileManger != null && caller.fileManger.displayFileList != null)
            {
                caller.fileManger.displayFileList.RefreshContentList(null);
            }
        }

        private void listView_hosts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A change that leaves nothing selected is ignored, so selectedHost keeps the last
            // host and its files stay listed.
            if (this.listView_hosts.SelectedItems.Count == 0)
            {
                return;
            }
            this.selectedHost = (string)this.listView_hosts.SelectedItems[0].Tag;
            this.LoadHiddenFiles();
        }

        private void listView_files_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.AdjustLinks();
        }

        private void linkLabel_addHost_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The picker opens at the user's default path; result[0] is "ok" on confirm and
            // result[1] holds the chosen path.
            DlgFolder dlgFolder = new DlgFolder(caller, 5, caller.globalVars.userManager.DefaultPath);
            dlgFolder.ShowDialog();
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                // Stored in pure form so that it matches the Tags and selectHost comparisons in
                // LoadHostList.
                string host = caller.globalVars.iou.TransToPureFilePath(dlgFolder.result[1]);
                // A host already on the list gets no second record; it is only selected again.
                if (!caller.globalVars.userManager.InHostFiles(host))
                {
                    string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // A new record gets the current time as its first hide and last access times,
                    // and it is saved at once.
                    caller.globalVars.userManager.AddAndUpdateOneHostFile(host, now, "", now);
                    this.SaveToHostFile(true);
                }
                this.LoadHostList(null, host, true);
            }
        }

        /// <summary>
        /// Only a host that holds no file leaves the list, so no hidden file is lost from sight.
        /// </summary>
        private void linkLabel_removeHost_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string host = this.GetSelectedHost();
            if (String.IsNullOrEmpty(host))
            {
                return;
            }
            // The hidden files are read from the host file itself, not from the record.
            if (new HideInFileHelper(caller.globalVars).GetHiddenFiles(host).Count > 0)
            {
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_file_title"), caller.globalVars.culture.GetCultureText("host_still_holds_files"), "warning");
                return;
            }
            // The record is removed, the store saved, and the list reloaded with its first host
            // selected.
            caller.globalVars.userManager.RemoveOneHostFile(host);
            this.SaveToHostFile(true);
            this.LoadHostList(null, "", true);
        }

        private void linkLabel_hideFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string host = this.GetSelectedHost();
            if (String.IsNullOrEmpty(host))
            {
                return;
            }
            // result[1] holds the file that is to be hidden in the selected host.
            DlgFolder dlgFolder = new DlgFolder(caller, 6, caller.globalVars.userManager.DefaultPath);
            dlgFolder.ShowDialog();
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                HideInFileHelper hifHelper = new HideInFileHelper(caller.globalVars);
                // A hidden file's host is recorded and saved by the helper.
                if (String.IsNullOrEmpty(hifHelper.HideOneFileToHost(dlgFolder.result[1], host)))
                {
                    this.RefreshMainWindow();
                }
                // Reloading with the same host selected updates its hidden file count and its file
                // list.
                this.LoadHostList(null, host, true);
            }
        }

        /// <summary>
        /// The folder picker opens at the folder the file came from when it is still there.
        /// </summary>
        private void linkLabel_takeOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string host = this.GetSelectedHost();
            if (String.IsNullOrEmpty(host) || this.listView_files.SelectedItems.Count == 0)
            {
                return;
            }
            // The element stored by LoadHiddenFiles.
            XmlElement file = (XmlElement)this.listView_files.SelectedItems[0].Tag;
            string initialDir = file.GetAttribute("path_name");
            if (!caller.globalVars.iou.GetRootDir(initialDir).Exists)
            {
                initialDir = caller.globalVars.userManager.DefaultPath;
            }
            // result[1] holds the folder that the file is written to.
            DlgFolder dlgFolder = new DlgFolder(caller, ApplicationFlag.COPY_TO_SELECT, initialDir);
            dlgFolder.ShowDialog();
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                HideInFileHelper hifHelper = new HideInFileHelper(caller.globalVars);
                // The file is named by its "id" attribute; an empty message means it was taken
                // out.
                string msg = hifHelper.TakeOneFileFromHost(host, file.GetAttribute("id"), dlgFolder.result[1]);
                if (String.IsNullOrEmpty(msg))
                {
                    string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // Both times given to the host record are the current time; the record is
                    // saved before the main window is refreshed.
                    caller.globalVars.userManager.UpdateTimeForHost(host, now, now);
                    this.SaveToHostFile(true);
                    this.RefreshMainWindow();
                }
                else
                {
                    // A failure shows the helper's message as a warning, and no time or record is
                    // changed.
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_file_title"), msg, "warning");
                }
                // Reloaded after success or failure, so both lists show what the host file now
                // holds.
                this.LoadHostList(null, host, true);
            }
        }
    }
}
