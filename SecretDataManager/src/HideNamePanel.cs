/*
 * Builds a tab that lists the current user's hidden-name records and lets the user hide, restore,
 * hide again or drop them. Records come from the user manager as XML elements, and each list row
 * keeps its element in Tag so the link handlers read its attributes directly. An empty hidden_time
 * attribute marks a restored record, and AdjustLinks uses that flag to enable only the links that
 * fit the selected row. Each action that changes records rebuilds the list through
 * LoadHideNameList, and actions that hide or restore also redraw the main window's folder tree.
 * The storage combo box and the change link store the default storage folder and save the users.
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
    /// The "hide_name" tab of the hide objects manager: the current user's hidden names (and the
    /// restored ones still on record), the storage folder new objects go to, and the links that
    /// hide a folder or file, restore, hide again and remove a restored record.
    /// </summary>
    public class HideNamePanel : UserControl
    {
        private SecretDataManagerForm caller;

        private System.ComponentModel.IContainer components = null;
        private Label label_storage;
        private ComboBox comboBox_storage;
        private LinkLabel linkLabel_change;
        private ListView listView_objects;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_location;
        private ColumnHeader columnHeader_type;
        private ColumnHeader columnHeader_size;
        private ColumnHeader columnHeader_hiddenTime;
        private ColumnHeader columnHeader_modifiedTime;
        private LinkLabel linkLabel_hideFolder;
        private LinkLabel linkLabel_hideFile;
        private LinkLabel linkLabel_restore;
        private LinkLabel linkLabel_hideAgain;
        private LinkLabel linkLabel_remove;

        // Set while the storage list is filled, so the selection made then is not stored.
        private bool beLoading;

        public HideNamePanel(SecretDataManagerForm _caller)
        {
            this.InitializeComponent();
            this.caller = _caller;

            this.label_storage.Text = caller.globalVars.culture.GetCultureText("storage_folder");
            this.linkLabel_change.Text = caller.globalVars.culture.GetCultureText("change");
            this.columnHeader_name.Text = caller.globalVars.culture.GetCultureText("file_name");
            this.columnHeader_location.Text = caller.globalVars.culture.GetCultureText("location");
            this.columnHeader_type.Text = caller.globalVars.culture.GetCultureText("type");
            this.columnHeader_size.Text = caller.globalVars.culture.GetCultureText("size");
            this.columnHeader_hiddenTime.Text = caller.globalVars.culture.GetCultureText("hidden_time");
            this.columnHeader_modifiedTime.Text = caller.globalVars.culture.GetCultureText("modified_time");
            this.linkLabel_hideFolder.Text = caller.globalVars.culture.GetCultureText("hide_folder_name");
            this.linkLabel_hideFile.Text = caller.globalVars.culture.GetCultureText("hide_file_name");
            this.linkLabel_restore.Text = caller.globalVars.culture.GetCultureText("restore_hidden_name");
            this.linkLabel_hideAgain.Text = caller.globalVars.culture.GetCultureText("hide_again");
            this.linkLabel_remove.Text = caller.globalVars.culture.GetCultureText("remove_from_list");

            // The storage list is filled first. Then the record list is loaded with an empty id,
            // which leaves no row selected, so AdjustLinks starts with every record link disabled.
            this.LoadStorageList();
            this.LoadHideNameList("");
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
            this.label_storage = new System.Windows.Forms.Label();
            this.comboBox_storage = new System.Windows.Forms.ComboBox();
            this.linkLabel_change = new System.Windows.Forms.LinkLabel();
            this.listView_objects = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_location = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_type = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_size = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_hiddenTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_modifiedTime = new System.Windows.Forms.ColumnHeader();
            this.linkLabel_hideFolder = new System.Windows.Forms.LinkLabel();
            this.linkLabel_hideFile = new System.Windows.Forms.LinkLabel();
            this.linkLabel_restore = new System.Windows.Forms.LinkLabel();
            this.linkLabel_hideAgain = new System.Windows.Forms.LinkLabel();
            this.linkLabel_remove = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label_storage
            // 
            this.label_storage.Location = new System.Drawing.Point(6, 12);
            this.label_storage.Name = "label_storage";
            this.label_storage.Size = new System.Drawing.Size(110, 15);
            this.label_storage.TabIndex = 0;
            this.label_storage.Text = "storage";
            this.label_storage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_storage
            // 
            this.comboBox_storage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBox_storage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_storage.FormattingEnabled = true;
            this.comboBox_storage.Location = new System.Drawing.Point(122, 9);
            this.comboBox_storage.Name = "comboBox_storage";
            this.comboBox_storage.Size = new System.Drawing.Size(470, 21);
            this.comboBox_storage.TabIndex = 1;
            this.comboBox_storage.SelectedIndexChanged += new System.EventHandler(this.comboBox_storage_SelectedIndexChanged);
            // 
            // linkLabel_change
            // 
            this.linkLabel_change.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel_change.AutoSize = true;
            this.linkLabel_change.Location = new System.Drawing.Point(602, 12);
            this.linkLabel_change.Name = "linkLabel_change";
            this.linkLabel_change.Size = new System.Drawing.Size(43, 13);
            this.linkLabel_change.TabIndex = 2;
            this.linkLabel_change.TabStop = true;
            this.linkLabel_change.Text = "change";
            this.linkLabel_change.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_change_LinkClicked);
            // 
            // listView_objects
            // 
            this.listView_objects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_objects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_name,
            this.columnHeader_location,
            this.columnHeader_type,
            this.columnHeader_size,
            this.columnHeader_hiddenTime,
            this.columnHeader_modifiedTime});
            this.listView_objects.FullRowSelect = true;
            this.listView_objects.HideSelection = false;
            this.listView_objects.Location = new System.Drawing.Point(6, 38);
            this.listView_objects.MultiSelect = false;
            this.listView_objects.Name = "listView_objects";
            this.listView_objects.Size = new System.Drawing.Size(680, 390);
            this.listView_objects.TabIndex = 3;
            this.listView_objects.UseCompatibleStateImageBehavior = false;
            this.listView_objects.View = System.Windows.Forms.View.Details;
            this.listView_objects.SelectedIndexChanged += new System.EventHandler(this.listView_objects_SelectedIndexChanged);
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Width = 120;
            // 
            // columnHeader_location
            // 
            this.columnHeader_location.Width = 170;
            // 
            // columnHeader_type
            // 
            this.columnHeader_type.Width = 55;
            // 
            // columnHeader_size
            // 
            this.columnHeader_size.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader_size.Width = 60;
            // 
            // columnHeader_hiddenTime
            // 
            this.columnHeader_hiddenTime.Width = 125;
            // 
            // columnHeader_modifiedTime
            // 
            this.columnHeader_modifiedTime.Width = 125;
            // 
            // linkLabel_hideFolder
            // 
            this.linkLabel_hideFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel_hideFolder.AutoSize = true;
            this.linkLabel_hideFolder.Location = new System.Drawing.Point(6, 438);
            this.linkLabel_hideFolder.Name = "linkLabel_hideFolder";
            this.linkLabel_hideFolder.Size = new System.Drawing.Size(60, 13);
            this.linkLabel_hideFolder.TabIndex = 4;
            this.linkLabel_hideFolder.TabStop = true;
            this.linkLabel_hideFolder.Text = "hide folder";
            this.linkLabel_hideFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_hideFolder_LinkClicked);
            // 
            // linkLabel_hideFile
            // 
            this.linkLabel_hideFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel_hideFile.AutoSize = true;
            this.linkLabel_hideFile.Location = new System.Drawing.Point(136, 438);
            this.linkLabel_hideFile.Name = "linkLabel_hideFile";
            this.linkLabel_hideFile.Size = new System.Drawing.Size(50, 13);
            this.linkLabel_hideFile.TabIndex = 5;
            this.linkLabel_hideFile.TabStop = true;
            this.linkLabel_hideFile.Text = "hide file";
            this.linkLabel_hideFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_hideFile_LinkClicked);
            // 
            // linkLabel_restore
            // 
            this.linkLabel_restore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel_restore.AutoSize = true;
            this.linkLabel_restore.Location = new System.Drawing.Point(400, 438);
            this.linkLabel_restore.Name = "linkLabel_restore";
            this.linkLabel_restore.Size = new System.Drawing.Size(45, 13);
            this.linkLabel_restore.TabIndex = 6;
            this.linkLabel_restore.TabStop = true;
            this.linkLabel_restore.Text = "restore";
            this.linkLabel_restore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_restore_LinkClicked);
            // 
            // linkLabel_hideAgain
            // 
            this.linkLabel_hideAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel_hideAgain.AutoSize = true;
            this.linkLabel_hideAgain.Location = new System.Drawing.Point(490, 438);
            this.linkLabel_hideAgain.Name = "linkLabel_hideAgain";
            this.linkLabel_hideAgain.Size = new System.Drawing.Size(60, 13);
            this.linkLabel_hideAgain.TabIndex = 7;
            this.linkLabel_hideAgain.TabStop = true;
            this.linkLabel_hideAgain.Text = "hide again";
            this.linkLabel_hideAgain.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_hideAgain_LinkClicked);
            // 
            // linkLabel_remove
            // 
            this.linkLabel_remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel_remove.AutoSize = true;
            this.linkLabel_remove.Location = new System.Drawing.Point(580, 438);
            this.linkLabel_remove.Name = "linkLabel_remove";
            this.linkLabel_remove.Size = new System.Drawing.Size(45, 13);
            this.linkLabel_remove.TabIndex = 8;
            this.linkLabel_remove.TabStop = true;
            this.linkLabel_remove.Text = "remove";
            this.linkLabel_remove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_remove_LinkClicked);
            // 
            // HideNamePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_storage);
            this.Controls.Add(this.comboBox_storage);
            this.Controls.Add(this.linkLabel_change);
            this.Controls.Add(this.listView_objects);
            this.Controls.Add(this.linkLabel_hideFolder);
            this.Controls.Add(this.linkLabel_hideFile);
            this.Controls.Add(this.linkLabel_restore);
            this.Controls.Add(this.linkLabel_hideAgain);
            this.Controls.Add(this.linkLabel_remove);
            this.Name = "HideNamePanel";
            this.Size = new System.Drawing.Size(692, 460);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The default storage first, then every other storage the records use; the default is
        /// selected.
        /// </summary>
        private void LoadStorageList()
        {
            this.beLoading = true;
            this.comboBox_storage.Items.Clear();
            // The default storage is converted with TransToPureFilePath before it is wrapped,
            // while stored storages are wrapped as they are. The default always lands at index 0
            // because the list was just cleared.
            StorageItem defaultItem = new StorageItem(caller, caller.globalVars.iou.TransToPureFilePath(caller.globalVars.userManager.GetDefaultStorageForHideName()));
            this.comboBox_storage.Items.Add(defaultItem);
            foreach (string storage in caller.globalVars.userManager.GetStorageListForHideName())
            {
                StorageItem item = new StorageItem(caller, storage);
                // Items.Contains compares with Equals, so a stored storage is skipped when an
                // entry equal to it, such as the default, is already listed.
                if (!this.comboBox_storage.Items.Contains(item))
                {
                    this.comboBox_storage.Items.Add(item);
                }
            }
            this.comboBox_storage.SelectedIndex = 0;
            // The flag is reset only after SelectedIndex has been set, because that assignment
            // raises SelectedIndexChanged, which must see the flag still set.
            this.beLoading = false;
        }

        /// <summary>
        /// Lists every record; a restored object (empty hidden_time) is grey. The record whose
        /// obj_id is selectId is selected.
        /// </summary>
        private void LoadHideNameList(string selectId)
        {
            this.listView_objects.BeginUpdate();
            this.listView_objects.Items.Clear();
            XmlNode xnKeys = caller.globalVars.userManager.GetCurrentHideNameFiles();
            if (xnKeys != null)
            {
                foreach (XmlNode node in xnKeys.ChildNodes)
                {
                    XmlElement reg = node as XmlElement;
                    if (reg == null)
                    {
                        continue;
                    }
                    long size;
                    // A size that is missing, not a number or negative leaves the cell empty
                    // instead of failing the whole list.
                    string sizeText = Int64.TryParse(reg.GetAttribute("size"), out size) && size >= 0 ? CommonTools.GetFileLengthKMG(size) : "";
                    ListViewItem item = new ListViewItem(new string[] {
                        reg.GetAttribute("file_name"),
                        caller.globalVars.iou.TransToAbsFilePath(reg.GetAttribute("path_name")),
                        caller.globalVars.culture.GetCultureText(reg.GetAttribute("type")),
                        sizeText,
                        reg.GetAttribute("hidden_time"),
                        reg.GetAttribute("modified_time")});
                    // The handlers read obj_id, path_name, file_name and storage back from this
                    // element, so the row must carry the record itself.
                    item.Tag = reg;
                    if (String.IsNullOrEmpty(reg.GetAttribute("hidden_time")))
                    {
                        item.ForeColor = System.Drawing.SystemColors.GrayText;
                    }
                    this.listView_objects.Items.Add(item);
                    // Only a row whose obj_id equals selectId is selected. The restore handler
                    // uses this to keep the same record selected after a reload.
                    if (reg.GetAttribute("obj_id").Equals(selectId))
                    {
                        item.Selected = true;
                    }
                }
            }
            this.listView_objects.EndUpdate();
            // Clearing the items drops any selection, so the links are re-evaluated after every
            // rebuild.
            this.AdjustLinks();
        }

        private XmlElement GetSelectedRecord()
        {
            if (this.listView_objects.SelectedItems.Count == 0)
            {
                return null;
            }
            // MultiSelect is off, so index 0 is the only possible selection.
            return this.listView_objects.SelectedItems[0].Tag as XmlElement;
        }

        private void AdjustLinks()
        {
            XmlElement reg = this.GetSelectedRecord();
            // Restore is enabled only for a selected record that is still hidden. Hide again and
            // remove are enabled only for a selected restored record. With no selection, all three
            // are disabled.
            bool hidden = reg != null && !String.IsNullOrEmpty(reg.GetAttribute("hidden_time"));
            this.linkLabel_restore.Enabled = hidden;
            this.linkLabel_hideAgain.Enabled = reg != null && !hidden;
            this.linkLabel_remove.Enabled = reg != null && !hidden;
        }

        /// <summary>
        /// The main window shows the folder it showed, without what was hidden and with what came
        /// back.
        /// </summary>
        private void RefreshMainWindow()
        {
            // When the file manager or its display list does not exist, nothing is refreshed.
            if (caller.fileManger != null && caller.fileManger.displayFileList != null)
            {
                caller.fileManger.displayFileList.RefreshContentTree(caller.globalVars.userManager.DefaultPath);
            }
        }

        private void listView_objects_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.AdjustLinks();
        }

        private void comboBox_storage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This ignores the selection that LoadStorageList makes while it fills the combo box,
            // so a rebuild never writes the default back or saves the users.
            if (this.beLoading)
            {
                return;
            }
            StorageItem item = this.comboBox_storage.SelectedItem as StorageItem;
            if (item != null)
            {
                // The item's pure form is stored, matching the form LoadStorageList puts in the
                // first entry.
                caller.globalVars.userManager.SetDefaultStorageForHideName(item.GetPureStorage());
                caller.globalVars.userManager.SaveUsers();
            }
        }

        private void linkLabel_change_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DlgFolder dlgFolder = new DlgFolder(caller, 7, caller.globalVars.userManager.GetDefaultStorageForHideName());
            dlgFolder.ShowDialog();
            // The dialog reports through result: a first element of "ok" plus a non-empty second
            // element, the path, is required. Anything else, such as a closed dialog, leaves the
            // settings unchanged.
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                // The chosen path is stored in pure form and saved before LoadStorageList rebuilds
                // the combo box, so the new default appears first and selected.
                caller.globalVars.userManager.SetDefaultStorageForHideName(caller.globalVars.iou.TransToPureFilePath(dlgFolder.result[1]));
                caller.globalVars.userManager.SaveUsers();
                this.LoadStorageList();
            }
        }

        private void linkLabel_hideFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DlgFolder dlgFolder = new DlgFolder(caller, 8, caller.globalVars.userManager.DefaultPath);
            dlgFolder.ShowDialog();
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                // A folder is hidden by passing its path with no name list.
                HideNameHelper hideNameHelper = new HideNameHelper(caller.globalVars, dlgFolder.result[1], (List<string>)null);
                hideNameHelper.HideNameObj();
                // An empty id reloads the list with nothing selected, so the new record is not
                // pre-selected.
                this.LoadHideNameList("");
                this.RefreshMainWindow();
            }
        }

        private void linkLabel_hideFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DlgFolder dlgFolder = new DlgFolder(caller, 9, caller.globalVars.userManager.DefaultPath);
            dlgFolder.ShowDialog();
            if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !String.IsNullOrEmpty(dlgFolder.result[1]))
            {
                FileInfo fi = caller.globalVars.iou.GetFileInfo(dlgFolder.result[1]);
                HideNameHelper hnHelper = new HideNameHelper(caller.globalVars, fi.DirectoryName, new List<string>() { fi.Name });
                hnHelper.HideNameObj();
                this.LoadHideNameList("");
                this.RefreshMainWindow();
            }
        }

        private void linkLabel_restore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            XmlElement reg = this.GetSelectedRecord();
            if (reg == null)
            {
                return;
            }
            string objId = reg.GetAttribute("obj_id");
            // The record's path_name, file_name, storage and obj_id are passed unchanged as read
            // from the XML.
            HideNameHelper hn = new HideNameHelper(caller.globalVars, reg.GetAttribute("path_name"), reg.GetAttribute("file_name"), reg.GetAttribute("storage"), objId);
            hn.HideNameObjBack();
            // Reloading with this record's obj_id keeps it selected, so AdjustLinks sets the links
            // from its new hidden_time.
            this.LoadHideNameList(objId);
            this.RefreshMainWindow();
        }

        private void linkLabel_hideAgain_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            XmlElement reg = this.GetSelectedRecord();
            if (reg == null)
            {
                return;
            }
            // The stored path_name is passed as read, not through TransToAbsFilePath as the
            // location column shows it, together with a one-name list.
            HideNameHelper hnHelper = new HideNameHelper(caller.globalVars, reg.GetAttribute("path_name"), new List<string>() { reg.GetAttribute("file_name") });
            hnHelper.HideNameObj();
            this.LoadHideNameList("");
            this.RefreshMainWindow();
        }

        private void linkLabel_remove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            XmlElement reg = this.GetSelectedRecord();
            // The hidden_time check is repeated here, so a record that is still hidden is never
            // removed from the list even if the handler runs while that record is selected.
            if (reg == null || !String.IsNullOrEmpty(reg.GetAttribute("hidden_time")))
            {
                return;
            }
            // The record is removed by obj_id and the users are saved before the list is rebuilt
            // from the updated data.
            caller.globalVars.userManager.RemoveOneFromHideName(reg.GetAttribute("obj_id"));
            caller.globalVars.userManager.SaveUsers();
            this.LoadHideNameList("");
        }
    }
}
