/*
 * Provides a WinForms panel for a file vault: it shows the vault's location and lists the vault's
 * folders, and two tabs show the selected folder's general settings and its file list. The
 * constructor that takes caller sets the localized texts, places the links by their widths and
 * hands caller to both tab controls. Load then fills in the location, the folder list and the
 * visible tab. Picking a folder or switching tabs goes through RefreshGeneralInfo. Folder actions
 * rebuild the list and select whatever folder the manager returns, and RunActions lets a
 * DlgFileSafe drive those same handlers without a click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace SecretDataManager
{
    /// <summary>
    /// Settings panel for the vault: its location, its folders, and the General and File list tabs
    /// for the selected folder. The handlers all reach the vault through caller.
    /// </summary>
    public class FileSafe : UserControl
    {
        private IContainer components = null;
        private Label label_fileSafeLocation;
        private Label label_folder;
        private TextBox textBox_location;
        private LinkLabel linkLabel_change;
        private LinkLabel linkLabel_cleanAllArchive;
        private LinkLabel linkLabel_verifychecksum;
        private ComboBox comboBox_folders;
        private LinkLabel linkLabel_add;
        private LinkLabel linkLabel_delete;
        private LinkLabel linkLabel_rename;
        private GroupBox groupBox_wholefilesave;
        private TabControl tabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private SecretDataManager.FileSafeGeneral fileSafeGeneral;
        private LinkLabel linkLabel_wipe;
        private SecretDataManager.FileSafeList fileSafeList;
        /// <summary>
        /// Every handler and FileSafe_Load dereference this field, so it must be set by the
        /// constructor that takes caller before the panel loads or is clicked.
        /// </summary>
        private SecretDataManagerForm caller;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls with default texts and fixed positions, and wires every event
        /// handler. General is the selected tab at first, so the first refresh fills the General
        /// tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_fileSafeLocation = new System.Windows.Forms.Label();
            this.label_folder = new System.Windows.Forms.Label();
            this.textBox_location = new System.Windows.Forms.TextBox();
            this.linkLabel_change = new System.Windows.Forms.LinkLabel();
            this.linkLabel_cleanAllArchive = new System.Windows.Forms.LinkLabel();
            this.linkLabel_verifychecksum = new System.Windows.Forms.LinkLabel();
            this.comboBox_folders = new System.Windows.Forms.ComboBox();
            this.linkLabel_add = new System.Windows.Forms.LinkLabel();
            this.linkLabel_delete = new System.Windows.Forms.LinkLabel();
            this.linkLabel_rename = new System.Windows.Forms.LinkLabel();
            this.groupBox_wholefilesave = new System.Windows.Forms.GroupBox();
            this.linkLabel_wipe = new System.Windows.Forms.LinkLabel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.fileSafeGeneral = new SecretDataManager.FileSafeGeneral();
            this.fileSafeList = new SecretDataManager.FileSafeList();
            this.groupBox_wholefilesave.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_fileSafeLocation
            // 
            this.label_fileSafeLocation.Location = new System.Drawing.Point(19, 10);
            this.label_fileSafeLocation.Name = "label_fileSafeLocation";
            this.label_fileSafeLocation.Size = new System.Drawing.Size(109, 15);
            this.label_fileSafeLocation.TabIndex = 0;
            this.label_fileSafeLocation.Text = "filesafelocation";
            this.label_fileSafeLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_folder
            // 
            this.label_folder.Location = new System.Drawing.Point(6, 15);
            this.label_folder.Name = "label_folder";
            this.label_folder.Size = new System.Drawing.Size(113, 15);
            this.label_folder.TabIndex = 1;
            this.label_folder.Text = "folder";
            this.label_folder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_location
            // 
            this.textBox_location.Location = new System.Drawing.Point(132, 6);
            this.textBox_location.Name = "textBox_location";
            this.textBox_location.ReadOnly = true;
            this.textBox_location.Size = new System.Drawing.Size(208, 20);
            this.textBox_location.TabIndex = 2;
            this.textBox_location.TabStop = false;
            // 
            // linkLabel_change
            // 
            this.linkLabel_change.AutoSize = true;
            this.linkLabel_change.Location = new System.Drawing.Point(348, 12);
            this.linkLabel_change.Name = "linkLabel_change";
            this.linkLabel_change.Size = new System.Drawing.Size(43, 13);
            this.linkLabel_change.TabIndex = 3;
            this.linkLabel_change.TabStop = true;
            this.linkLabel_change.Text = "change";
            this.linkLabel_change.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_change_LinkClicked);
            // 
            // linkLabel_cleanAllArchive
            // 
            this.linkLabel_cleanAllArchive.AutoSize = true;
            this.linkLabel_cleanAllArchive.Location = new System.Drawing.Point(606, 12);
            this.linkLabel_cleanAllArchive.Name = "linkLabel_cleanAllArchive";
            this.linkLabel_cleanAllArchive.Size = new System.Drawing.Size(80, 13);
            this.linkLabel_cleanAllArchive.TabIndex = 4;
            this.linkLabel_cleanAllArchive.TabStop = true;
            this.linkLabel_cleanAllArchive.Text = "cleanAllArchive";
            this.linkLabel_cleanAllArchive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_cleanAllArchive_LinkClicked);
            // 
            // linkLabel_verifychecksum
            // 
            this.linkLabel_verifychecksum.AutoSize = true;
            this.linkLabel_verifychecksum.Location = new System.Drawing.Point(516, 12);
            this.linkLabel_verifychecksum.Name = "linkLabel_verifychecksum";
            this.linkLabel_verifychecksum.Size = new System.Drawing.Size(84, 13);
            this.linkLabel_verifychecksum.TabIndex = 5;
            this.linkLabel_verifychecksum.TabStop = true;
            this.linkLabel_verifychecksum.Text = "verify checksum";
            this.linkLabel_verifychecksum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_verifychecksum_LinkClicked);
            // 
            // comboBox_folders
            // 
            this.comboBox_folders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_folders.FormattingEnabled = true;
            this.comboBox_folders.Location = new System.Drawing.Point(123, 13);
            this.comboBox_folders.Name = "comboBox_folders";
            this.comboBox_folders.Size = new System.Drawing.Size(209, 21);
            this.comboBox_folders.TabIndex = 7;
            this.comboBox_folders.SelectedIndexChanged += new System.EventHandler(this.comboBox_folders_SelectedIndexChanged);
            // 
            // linkLabel_add
            // 
            this.linkLabel_add.AutoSize = true;
            this.linkLabel_add.Location = new System.Drawing.Point(343, 15);
            this.linkLabel_add.Name = "linkLabel_add";
            this.linkLabel_add.Size = new System.Drawing.Size(25, 13);
            this.linkLabel_add.TabIndex = 8;
            this.linkLabel_add.TabStop = true;
            this.linkLabel_add.Text = "add";
            this.linkLabel_add.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_add_LinkClicked);
            // 
            // linkLabel_delete
            // 
            this.linkLabel_delete.AutoSize = true;
            this.linkLabel_delete.Location = new System.Drawing.Point(389, 16);
            this.linkLabel_delete.Name = "linkLabel_delete";
            this.linkLabel_delete.Size = new System.Drawing.Size(36, 13);
            this.linkLabel_delete.TabIndex = 9;
            this.linkLabel_delete.TabStop = true;
            this.linkLabel_delete.Text = "delete";
            this.linkLabel_delete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_delete_LinkClicked);
            // 
            // linkLabel_rename
            // 
            this.linkLabel_rename.AutoSize = true;
            this.linkLabel_rename.Location = new System.Drawing.Point(508, 17);
            this.linkLabel_rename.Name = "linkLabel_rename";
            this.linkLabel_rename.Size = new System.Drawing.Size(42, 13);
            this.linkLabel_rename.TabIndex = 10;
            this.linkLabel_rename.TabStop = true;
            this.linkLabel_rename.Text = "rename";
            this.linkLabel_rename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_rename_LinkClicked);
            // 
            // groupBox_wholefilesave
            // 
            this.groupBox_wholefilesave.Controls.Add(this.linkLabel_wipe);
            this.groupBox_wholefilesave.Controls.Add(this.tabControl);
            this.groupBox_wholefilesave.Controls.Add(this.linkLabel_delete);
            this.groupBox_wholefilesave.Controls.Add(this.label_folder);
            this.groupBox_wholefilesave.Controls.Add(this.comboBox_folders);
            this.groupBox_wholefilesave.Controls.Add(this.linkLabel_rename);
            this.groupBox_wholefilesave.Controls.Add(this.linkLabel_add);
            this.groupBox_wholefilesave.Location = new System.Drawing.Point(8, 27);
            this.groupBox_wholefilesave.Name = "groupBox_wholefilesave";
            this.groupBox_wholefilesave.Size = new System.Drawing.Size(684, 470);
            this.groupBox_wholefilesave.TabIndex = 11;
            this.groupBox_wholefilesave.TabStop = false;
            this.groupBox_wholefilesave.Enter += new System.EventHandler(this.groupBox_wholefilesave_Enter);
            // 
            // linkLabel_wipe
            // 
            this.linkLabel_wipe.AutoSize = true;
            this.linkLabel_wipe.Location = new System.Drawing.Point(450, 17);
            this.linkLabel_wipe.Name = "linkLabel_wipe";
            this.linkLabel_wipe.Size = new System.Drawing.Size(29, 13);
            this.linkLabel_wipe.TabIndex = 12;
            this.linkLabel_wipe.TabStop = true;
            this.linkLabel_wipe.Text = "wipe";
            this.linkLabel_wipe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_wipe_LinkClicked);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Location = new System.Drawing.Point(6, 40);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(672, 430);
            this.tabControl.TabIndex = 11;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.fileSafeGeneral);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(664, 404);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.fileSafeList);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(664, 404);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // fileSafeGeneral
            // 
            this.fileSafeGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileSafeGeneral.Location = new System.Drawing.Point(-1, 0);
            this.fileSafeGeneral.Name = "fileSafeGeneral";
            this.fileSafeGeneral.Size = new System.Drawing.Size(662, 401);
            this.fileSafeGeneral.TabIndex = 0;
            // 
            // fileSafeList
            // 
            this.fileSafeList.Location = new System.Drawing.Point(0, 0);
            this.fileSafeList.Name = "fileSafeList";
            this.fileSafeList.Size = new System.Drawing.Size(664, 402);
            this.fileSafeList.TabIndex = 0;
            // 
            // FileSafe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel_cleanAllArchive);
            this.Controls.Add(this.linkLabel_verifychecksum);
            this.Controls.Add(this.groupBox_wholefilesave);
            this.Controls.Add(this.linkLabel_change);
            this.Controls.Add(this.textBox_location);
            this.Controls.Add(this.label_fileSafeLocation);
            this.Name = "FileSafe";
            this.Size = new System.Drawing.Size(700, 500);
            this.Load += new System.EventHandler(this.FileSafe_Load);
            this.groupBox_wholefilesave.ResumeLayout(false);
            this.groupBox_wholefilesave.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Folder to select on the next load. Empty selects the first folder in the list.
        /// </summary>
        private string defaultFolder = "";

        /// <summary>
        /// This constructor leaves caller null. Only the other one sets caller and the localized
        /// texts.
        /// </summary>
        public FileSafe() {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist. Texts are set before positions
        /// because the AutoSize links get their widths from their text. LoadInitials comes last.
        /// </summary>
        public FileSafe(SecretDataManagerForm _caller) {
            InitializeComponent();

            this.caller = _caller;

            this.label_fileSafeLocation.Text = this.caller.globalVars.culture.GetCultureText("file_safe_location");
            this.label_folder.Text = this.caller.globalVars.culture.GetCultureText("file_safe_folder_name");
            this.linkLabel_add.Text = this.caller.globalVars.culture.GetCultureText("add");
            this.linkLabel_change.Text = this.caller.globalVars.culture.GetCultureText("change");
            this.linkLabel_cleanAllArchive.Text = this.caller.globalVars.culture.GetCultureText("clean_all_archive");
            this.linkLabel_delete.Text = this.caller.globalVars.culture.GetCultureText("delete");
            this.linkLabel_wipe.Text = this.caller.globalVars.culture.GetCultureText("wipe");
            this.linkLabel_rename.Text = this.caller.globalVars.culture.GetCultureText("rename");
            this.linkLabel_verifychecksum.Text = this.caller.globalVars.culture.GetCultureText("verify_checksum_all");
            // TabPages[0] is tabPage1, which holds fileSafeGeneral, and TabPages[1] is tabPage2,
            // which holds fileSafeList, in the order InitializeComponent added them.
            this.tabControl.TabPages[0].Text = this.caller.globalVars.culture.GetCultureText("genaerl");
            this.tabControl.TabPages[1].Text = this.caller.globalVars.culture.GetCultureText("file_list");


            // The links are placed from their widths after the localized texts are set. Example:
            // group box X 8 + width 684 = 692, minus width 80 gives X 612. The link then ends at
            // the group box's right edge.
            this.linkLabel_cleanAllArchive.Location = new System.Drawing.Point(this.groupBox_wholefilesave.Location.X + this.groupBox_wholefilesave.Size.Width - this.linkLabel_cleanAllArchive.Size.Width, this.linkLabel_cleanAllArchive.Location.Y);
            // Sits 10 px left of the archive link. With width 84: 612 - 84 - 10 = 518.
            this.linkLabel_verifychecksum.Location = new System.Drawing.Point(this.linkLabel_cleanAllArchive.Location.X - this.linkLabel_verifychecksum.Size.Width - 10, this.linkLabel_cleanAllArchive.Location.Y);
            // Delete, wipe and rename follow add in a row, 10 px apart, at add's Y.
            this.linkLabel_delete.Location = new System.Drawing.Point(this.linkLabel_add.Location.X+this.linkLabel_add.Size.Width+10, this.linkLabel_add.Location.Y);
            // Example with the designer sizes: add at X 343 with width 25 puts delete at 378.
            // Delete's width of 36 puts wipe at 424, and wipe's width of 29 puts rename at 463.
            this.linkLabel_wipe.Location = new System.Drawing.Point(this.linkLabel_delete.Location.X + this.linkLabel_delete.Size.Width + 10, this.linkLabel_add.Location.Y);
            this.linkLabel_rename.Location = new System.Drawing.Point(this.linkLabel_wipe.Location.X + this.linkLabel_wipe.Size.Width + 10, this.linkLabel_add.Location.Y);

            // Both tabs need caller before any Refresh call reaches them.
            this.fileSafeGeneral.LoadInitials(this.caller);
            this.fileSafeList.LoadInitials(this.caller);
        }

        /// <summary>
        /// Clearing and refilling the list can already raise SelectedIndexChanged and refresh the
        /// tab. The explicit refresh afterwards covers loads where no selection event fires, so one
        /// load may refresh the tab more than once.
        /// </summary>
        private void FileSafe_Load(object sender, EventArgs e) {
            // A null sender means the call came from RunActions. Daily maintenance then runs only
            // on the real Load event.
            if (sender != null) { this.caller.globalVars.fileSafeManager.MaintainDaily(); }
            this.GetFileSafeLocation();
            this.GetFolderSubfolder(defaultFolder);
            this.RefreshGeneralInfo();
        }

        /// <summary>
        /// ParentForm must be a DlgFileSafe, or the cast throws. For "properties" the dialog is
        /// shown modally. Other actions reload the panel, run the action, then close the dialog.
        /// The return is the input folder, or for "rename" whatever RenameFolder returned, possibly
        /// empty.
        /// </summary>
        public string RunActions(string folder)
        {
            if (((DlgFileSafe)this.ParentForm).action.Equals("properties"))
            {
                // Set before ShowDialog so the Load it triggers selects this folder.
                this.defaultFolder = folder;
                ((DlgFileSafe)this.ParentForm).ShowDialog();
            }
            else {
                this.defaultFolder = folder;
                // The null sender skips MaintainDaily but still fills the location, the list and
                // the tab, so the handlers below act on defaultFolder as the selected folder.
                this.FileSafe_Load(null, null);
                // The handlers are called directly with null arguments, which works because none
                // of them read sender or e.
                if (((DlgFileSafe)this.ParentForm).action.Equals("new_folder")) { this.linkLabel_add_LinkClicked(null,null); }
                if (((DlgFileSafe)this.ParentForm).action.Equals("delete")) { this.linkLabel_delete_LinkClicked(null, null); }
                if (((DlgFileSafe)this.ParentForm).action.Equals("wipe")) { this.linkLabel_wipe_LinkClicked(null, null); }
                if (((DlgFileSafe)this.ParentForm).action.Equals("rename"))
                {
                    // Calls the manager instead of linkLabel_rename_LinkClicked so that the new
                    // name is kept and returned to the caller.
                    folder = this.caller.globalVars.fileSafeManager.RenameFolder(folder);
                    if (!String.IsNullOrEmpty(folder))
                    {
                        this.GetFolderSubfolder(folder);
                    }
                }
                ((DlgFileSafe)this.ParentForm).Close();
            }
            return folder;
        }

        private void GetFileSafeLocation() {
            // The stored location goes through TransToAbsFilePath before display.
            // linkLabel_change_LinkClicked later compares the new choice against this displayed
            // text.
            this.textBox_location.Text = this.caller.globalVars.iou.TransToAbsFilePath(this.caller.globalVars.fileSafeManager.GetSafeLocation());
        }

        private void RefreshGeneralInfo() {
            // Only the visible tab is refreshed. Switching tabs calls this again, so the other tab
            // is filled when it is shown.
            if (this.tabControl.SelectedIndex == 0) {
                // Both calls take the combo's current Text, which is empty while no folder is
                // selected.
                this.fileSafeGeneral.RefreshBySubfolder(this.comboBox_folders.Text);
                this.fileSafeGeneral.ReadSettingsBySubfolder();
            } else if (this.tabControl.SelectedIndex == 1) {
                // An empty file name is passed along with the folder.
                this.fileSafeList.RefreshBySubfolderFileName(this.comboBox_folders.Text,"");
            }
        }

        private void GetFolderSubfolder(string curFolder) {
            // If GetSafeFolders returns null, the list stays empty.
            this.comboBox_folders.Items.Clear();

            // The manager is queried on every rebuild, so the list reflects additions, deletions
            // and renames made by the actions.
            XmlNodeList folders = this.caller.globalVars.fileSafeManager.GetSafeFolders();
            if (folders == null) { return; }
            for (int i = 0; i < folders.Count; i++) {
                // Each node must be an XmlElement, or the cast throws. A node without a name
                // attribute adds an empty entry, because GetAttribute returns an empty string
                // then.
                this.comboBox_folders.Items.Add(((XmlElement)folders[i]).GetAttribute("name"));
            }
            if (String.IsNullOrEmpty(curFolder))
            {
                // Needs at least one folder here. Items[0] throws on an empty list.
                this.comboBox_folders.Text = this.comboBox_folders.Items[0].ToString();
            }
            else
            {
                // On a DropDownList, setting Text selects the matching item. That raises
                // SelectedIndexChanged, which refreshes the active tab.
                this.comboBox_folders.Text = curFolder;
            }
        }

        private void comboBox_folders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs both on a user pick and on the Text assignments in GetFolderSubfolder.
            this.RefreshGeneralInfo();
        }

        private void groupBox_wholefilesave_Enter(object sender, EventArgs e)
        {

        }

        private void linkLabel_change_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the folder dialog starting at the user manager's DefaultPath. The dialog's
            // result array is read only after ShowDialog returns.
            DlgFolder dlg = new DlgFolder(this.caller, 10, this.caller.globalVars.userManager.DefaultPath);
            dlg.ShowDialog();
            // result[0] is the dialog outcome and result[1] the chosen path. The location changes
            // only on "ok" with a non-empty path.
            if (dlg.result[0] != null && dlg.result[0].Equals("ok") && !String.IsNullOrEmpty(dlg.result[1])){
                string newLocation = dlg.result[1];
                // Only the root directory from GetRootDir is used from here on, and that, rather
                // than the raw chosen path, is what ChangeSafeLocation receives.
                string rootDir = this.caller.globalVars.iou.GetRootDir(newLocation).FullName;
                // The current location and any folder inside it are refused. Both are compared as
                // folder paths ending in a separator, so current C:\Safe refuses C:\Safe\Sub but
                // not C:\Safe2.
                if (rootDir.StartsWith(this.caller.globalVars.iou.GetRootDir(this.textBox_location.Text.Trim()).FullName)) {
                    this.caller.globalVars.dlgMsg.ShowMsg(this.caller.globalVars.culture.GetCultureText("secret_data_manager"), this.caller.globalVars.culture.GetCultureText("safe_file_error_title"), this.caller.globalVars.culture.GetCultureText("cannot_change_safe_file_same_folder"), "info");
                } else {
                    this.caller.globalVars.fileSafeManager.ChangeSafeLocation(rootDir);
                    // Read back from the manager, so the box shows the stored location rather than
                    // the chosen path.
                    this.GetFileSafeLocation();
                }
            }
        }

        private void linkLabel_verifychecksum_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Unlike the clean-archive link, this handler does not refresh the tab afterwards.
            this.caller.globalVars.fileSafeManager.VerifyAllChecksum();
        }

        private void linkLabel_cleanAllArchive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The refresh follows so that the visible tab is read again after the archives are
            // cleaned.
            this.caller.globalVars.fileSafeManager.CleanAllArchived();
            this.RefreshGeneralInfo();
        }

        private void linkLabel_delete_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // DeleteFolder gets the selected name and returns the folder to select next.
            // GetFolderSubfolder then rebuilds the list and selects that folder.
            string folder = this.caller.globalVars.fileSafeManager.DeleteFolder(this.comboBox_folders.Text);
            // An empty result leaves the list and the tab untouched.
            if(!String.IsNullOrEmpty(folder)) {
                this.GetFolderSubfolder(folder);
                this.RefreshGeneralInfo();
            }
        }

        private void linkLabel_wipe_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Follows the same pattern as delete: the returned name, if not empty, becomes the
            // selection after the list is rebuilt.
            string folder = this.caller.globalVars.fileSafeManager.WipeFolder(this.comboBox_folders.Text);
            if (!String.IsNullOrEmpty(folder)) {
                this.GetFolderSubfolder(folder);
                this.RefreshGeneralInfo();
            }
        }

        private void linkLabel_add_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // AddFolder takes no name. The name it returns is selected after the rebuild, and an
            // empty return changes nothing.
            string folder = this.caller.globalVars.fileSafeManager.AddFolder();
            if (!String.IsNullOrEmpty(folder)) {
                this.GetFolderSubfolder(folder);
                this.RefreshGeneralInfo();
            }
        }

        private void linkLabel_rename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Unlike add, delete and wipe, there is no explicit RefreshGeneralInfo call here. The
            // tab refreshes only through the selection event that GetFolderSubfolder's Text
            // assignment raises.
            string folder = this.caller.globalVars.fileSafeManager.RenameFolder(this.comboBox_folders.Text);
            if (!String.IsNullOrEmpty(folder)) {
                this.GetFolderSubfolder(folder);
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex already holds the new tab when this runs, so the tab just shown is the
            // one that gets filled.
            RefreshGeneralInfo();
        }
    }
}
