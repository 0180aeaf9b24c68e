/*
 * Shows size, content counts and timestamps for one folder's encrypted copy and its archived copy,
 * edits that folder's stored checksum, archive and per-size archive-depth settings, and starts
 * verify, clean and delete actions on it. The host passes itself to LoadInitials, which localizes
 * every caption; RefreshBySubfolder then records the selected folder in curFolder and fills both
 * property columns. Settings flow between the controls and the folder element whose name attribute
 * equals curFolder: ShowFolderSettings fills the controls from an element, and
 * SaveSettingsBySubfolder writes them back and persists. The default, save and cancel links and
 * the three action links all act on curFolder and do nothing while it is null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// This panel shows properties of one folder's encrypted and archived copies, edits that
    /// folder's checksum, archive and archive-depth defaults, and starts actions on it.
    /// LoadInitials must be called first; RefreshBySubfolder then selects the folder.
    /// </summary>
    public class FileSafeGeneral : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox group_properties;
        private System.Windows.Forms.GroupBox group_setting;
        private System.Windows.Forms.GroupBox group_actions;
        /// <summary>
        /// Labels without the 1 suffix describe the encrypted folder and those with it describe the
        /// archived folder; RefreshBySubfolder fills the two sets from two different root paths.
        /// </summary>
        private System.Windows.Forms.Label label_createTime_value;
        private System.Windows.Forms.Label label_contains_value;
        private System.Windows.Forms.Label label_size_value;
        private System.Windows.Forms.Label label_contains;
        private System.Windows.Forms.Label label_createdTime;
        private System.Windows.Forms.Label label_size;
        private System.Windows.Forms.Label label_modifiedTime_value;
        private System.Windows.Forms.Label label_modifiedTime;
        private System.Windows.Forms.Label label_archivedFolder;
        private System.Windows.Forms.Label label_modifiedTime1_value;
        private System.Windows.Forms.Label label_modifiedTime1;
        private System.Windows.Forms.Label label_createdTime1_value;
        private System.Windows.Forms.Label label_contains1_value;
        private System.Windows.Forms.Label label_size1_value;
        private System.Windows.Forms.Label label_contains1;
        private System.Windows.Forms.Label label_createTime1;
        private System.Windows.Forms.Label label_size1;
        private System.Windows.Forms.Label label_encryptedFolder;
        /// <summary>
        /// Both check boxes are stored as "1" or "0" attributes on the folder element.
        /// </summary>
        private System.Windows.Forms.CheckBox check_checksum;
        private System.Windows.Forms.Label label_archive_depth;
        private System.Windows.Forms.Label label_archive;
        private System.Windows.Forms.CheckBox check_archive;
        private System.Windows.Forms.Label label_saveChecksum;
        /// <summary>
        /// Seven size bands, each holding the archive depth for files in that band, read by
        /// ShowFolderSettings and written by SaveSettingsBySubfolder under matching attribute keys.
        /// </summary>
        private System.Windows.Forms.NumericUpDown num_lt_500k;
        private System.Windows.Forms.Label label_lt_500k;
        private System.Windows.Forms.NumericUpDown num_lt_500m;
        private System.Windows.Forms.Label label_lt_500m;
        private System.Windows.Forms.NumericUpDown num_lt_100m;
        private System.Windows.Forms.Label label_lt_100m;
        private System.Windows.Forms.NumericUpDown num_lt_20m;
        private System.Windows.Forms.Label label_lt_20m;
        private System.Windows.Forms.NumericUpDown num_lt_5m;
        private System.Windows.Forms.Label label_lt_5m;
        private System.Windows.Forms.NumericUpDown num_lt_1m;
        private System.Windows.Forms.Label label_lt_1m;
        private System.Windows.Forms.NumericUpDown num_gt_500m;
        private System.Windows.Forms.Label label_gt_500m;
        private System.Windows.Forms.LinkLabel link_save;
        private System.Windows.Forms.LinkLabel link_default;
        private System.Windows.Forms.LinkLabel link_cancel;
        private System.Windows.Forms.LinkLabel linkLabel_deleteFile;
        private System.Windows.Forms.LinkLabel linkLabel_cleanArchive;
        private System.Windows.Forms.LinkLabel linkLabel_verifyAll;

        /// <summary>
        /// Set only by LoadInitials; every other method reaches shared state through
        /// caller.globalVars, so calls made before LoadInitials fail on a null reference.
        /// </summary>
        private SecretDataManagerForm caller;

        /// <summary>
        /// Null until RefreshBySubfolder runs; the settings methods and action handlers return at
        /// once while it is null.
        /// </summary>
        private string curFolder;

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and the null check in Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three side-by-side groups, with properties at x 5, actions at 259 and
        /// settings at 483, all 371 pixels high. The label texts set here are overwritten later by
        /// LoadInitials and RefreshBySubfolder. BeginInit and EndInit bracket the numeric controls
        /// so their properties apply together.
        /// </summary>
        private void InitializeComponent()
        {
            this.group_properties = new System.Windows.Forms.GroupBox();
            this.label_archivedFolder = new System.Windows.Forms.Label();
            this.label_modifiedTime1_value = new System.Windows.Forms.Label();
            this.label_modifiedTime1 = new System.Windows.Forms.Label();
            this.label_createdTime1_value = new System.Windows.Forms.Label();
            this.label_contains1_value = new System.Windows.Forms.Label();
            this.label_size1_value = new System.Windows.Forms.Label();
            this.label_contains1 = new System.Windows.Forms.Label();
            this.label_createTime1 = new System.Windows.Forms.Label();
            this.label_size1 = new System.Windows.Forms.Label();
            this.label_encryptedFolder = new System.Windows.Forms.Label();
            this.label_modifiedTime_value = new System.Windows.Forms.Label();
            this.label_modifiedTime = new System.Windows.Forms.Label();
            this.label_createTime_value = new System.Windows.Forms.Label();
            this.label_contains_value = new System.Windows.Forms.Label();
            this.label_size_value = new System.Windows.Forms.Label();
            this.label_contains = new System.Windows.Forms.Label();
            this.label_createdTime = new System.Windows.Forms.Label();
            this.label_size = new System.Windows.Forms.Label();
            this.group_setting = new System.Windows.Forms.GroupBox();
            this.link_cancel = new System.Windows.Forms.LinkLabel();
            this.link_save = new System.Windows.Forms.LinkLabel();
            this.link_default = new System.Windows.Forms.LinkLabel();
            this.num_gt_500m = new System.Windows.Forms.NumericUpDown();
            this.label_gt_500m = new System.Windows.Forms.Label();
            this.num_lt_500m = new System.Windows.Forms.NumericUpDown();
            this.label_lt_500m = new System.Windows.Forms.Label();
            this.num_lt_100m = new System.Windows.Forms.NumericUpDown();
            this.label_lt_100m = new System.Windows.Forms.Label();
            this.num_lt_20m = new System.Windows.Forms.NumericUpDown();
            this.label_lt_20m = new System.Windows.Forms.Label();
            this.num_lt_5m = new System.Windows.Forms.NumericUpDown();
            this.label_lt_5m = new System.Windows.Forms.Label();
            this.num_lt_1m = new System.Windows.Forms.NumericUpDown();
            this.label_lt_1m = new System.Windows.Forms.Label();
            this.num_lt_500k = new System.Windows.Forms.NumericUpDown();
            this.label_lt_500k = new System.Windows.Forms.Label();
            this.label_archive_depth = new System.Windows.Forms.Label();
            this.label_archive = new System.Windows.Forms.Label();
            this.check_archive = new System.Windows.Forms.CheckBox();
            this.label_saveChecksum = new System.Windows.Forms.Label();
            this.check_checksum = new System.Windows.Forms.CheckBox();
            this.group_actions = new System.Windows.Forms.GroupBox();
            this.linkLabel_deleteFile = new System.Windows.Forms.LinkLabel();
            this.linkLabel_cleanArchive = new System.Windows.Forms.LinkLabel();
            this.linkLabel_verifyAll = new System.Windows.Forms.LinkLabel();
            this.group_properties.SuspendLayout();
            this.group_setting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_gt_500m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_500m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_100m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_20m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_5m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_1m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_500k)).BeginInit();
            this.group_actions.SuspendLayout();
            this.SuspendLayout();
            //
            // group_properties
            //
            this.group_properties.Controls.Add(this.label_archivedFolder);
            this.group_properties.Controls.Add(this.label_modifiedTime1_value);
            this.group_properties.Controls.Add(this.label_modifiedTime1);
            this.group_properties.Controls.Add(this.label_createdTime1_value);
            this.group_properties.Controls.Add(this.label_contains1_value);
            this.group_properties.Controls.Add(this.label_size1_value);
            this.group_properties.Controls.Add(this.label_contains1);
            this.group_properties.Controls.Add(this.label_createTime1);
            this.group_properties.Controls.Add(this.label_size1);
            this.group_properties.Controls.Add(this.label_encryptedFolder);
            this.group_properties.Controls.Add(this.label_modifiedTime_value);
            this.group_properties.Controls.Add(this.label_modifiedTime);
            this.group_properties.Controls.Add(this.label_createTime_value);
            this.group_properties.Controls.Add(this.label_contains_value);
            this.group_properties.Controls.Add(this.label_size_value);
            this.group_properties.Controls.Add(this.label_contains);
            this.group_properties.Controls.Add(this.label_createdTime);
            this.group_properties.Controls.Add(this.label_size);
            this.group_properties.Location = new System.Drawing.Point(5, 13);
            this.group_properties.Name = "group_properties";
            this.group_properties.Size = new System.Drawing.Size(248, 371);
            this.group_properties.TabIndex = 0;
            this.group_properties.TabStop = false;
            this.group_properties.Text = "properties";
            //
            // label_archivedFolder
            //
            this.label_archivedFolder.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label_archivedFolder.Location = new System.Drawing.Point(8, 153);
            this.label_archivedFolder.Name = "label_archivedFolder";
            this.label_archivedFolder.Size = new System.Drawing.Size(194, 16);
            this.label_archivedFolder.TabIndex = 45;
            this.label_archivedFolder.Text = "label1";
            //
            // label_modifiedTime1_value
            //
            this.label_modifiedTime1_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_modifiedTime1_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_modifiedTime1_value.Location = new System.Drawing.Point(91, 236);
            this.label_modifiedTime1_value.Name = "label_modifiedTime1_value";
            this.label_modifiedTime1_value.Size = new System.Drawing.Size(152, 20);
            this.label_modifiedTime1_value.TabIndex = 44;
            this.label_modifiedTime1_value.Text = "label1";
            //
            // label_modifiedTime1
            //
            this.label_modifiedTime1.Location = new System.Drawing.Point(8, 237);
            this.label_modifiedTime1.Name = "label_modifiedTime1";
            this.label_modifiedTime1.Size = new System.Drawing.Size(77, 16);
            this.label_modifiedTime1.TabIndex = 43;
            this.label_modifiedTime1.Text = "label1";
            this.label_modifiedTime1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_createdTime1_value
            //
            this.label_createdTime1_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_createdTime1_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_createdTime1_value.Location = new System.Drawing.Point(91, 215);
            this.label_createdTime1_value.Name = "label_createdTime1_value";
            this.label_createdTime1_value.Size = new System.Drawing.Size(152, 20);
            this.label_createdTime1_value.TabIndex = 42;
            this.label_createdTime1_value.Text = "label1";
            //
            // label_contains1_value
            //
            this.label_contains1_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_contains1_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_contains1_value.Location = new System.Drawing.Point(91, 195);
            this.label_contains1_value.Name = "label_contains1_value";
            this.label_contains1_value.Size = new System.Drawing.Size(152, 20);
            this.label_contains1_value.TabIndex = 41;
            this.label_contains1_value.Text = "label1";
            //
            // label_size1_value
            //
            this.label_size1_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_size1_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_size1_value.Location = new System.Drawing.Point(91, 174);
            this.label_size1_value.Name = "label_size1_value";
            this.label_size1_value.Size = new System.Drawing.Size(152, 20);
            this.label_size1_value.TabIndex = 40;
            this.label_size1_value.Text = "label1";
            //
            // label_contains1
            //
            this.label_contains1.Location = new System.Drawing.Point(8, 194);
            this.label_contains1.Name = "label_contains1";
            this.label_contains1.Size = new System.Drawing.Size(77, 16);
            this.label_contains1.TabIndex = 39;
            this.label_contains1.Text = "label1";
            this.label_contains1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_createTime1
            //
            this.label_createTime1.Location = new System.Drawing.Point(8, 215);
            this.label_createTime1.Name = "label_createTime1";
            this.label_createTime1.Size = new System.Drawing.Size(77, 16);
            this.label_createTime1.TabIndex = 38;
            this.label_createTime1.Text = "label1";
            this.label_createTime1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_size1
            //
            this.label_size1.Location = new System.Drawing.Point(8, 174);
            this.label_size1.Name = "label_size1";
            this.label_size1.Size = new System.Drawing.Size(77, 16);
            this.label_size1.TabIndex = 37;
            this.label_size1.Text = "label1";
            this.label_size1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_encryptedFolder
            //
            this.label_encryptedFolder.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label_encryptedFolder.Location = new System.Drawing.Point(6, 25);
            this.label_encryptedFolder.Name = "label_encryptedFolder";
            this.label_encryptedFolder.Size = new System.Drawing.Size(196, 16);
            this.label_encryptedFolder.TabIndex = 36;
            this.label_encryptedFolder.Text = "label1";
            //
            // label_modifiedTime_value
            //
            this.label_modifiedTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_modifiedTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_modifiedTime_value.Location = new System.Drawing.Point(91, 108);
            this.label_modifiedTime_value.Name = "label_modifiedTime_value";
            this.label_modifiedTime_value.Size = new System.Drawing.Size(152, 20);
            this.label_modifiedTime_value.TabIndex = 35;
            this.label_modifiedTime_value.Text = "label1";
            //
            // label_modifiedTime
            //
            this.label_modifiedTime.Location = new System.Drawing.Point(8, 109);
            this.label_modifiedTime.Name = "label_modifiedTime";
            this.label_modifiedTime.Size = new System.Drawing.Size(77, 16);
            this.label_modifiedTime.TabIndex = 34;
            this.label_modifiedTime.Text = "label1";
            this.label_modifiedTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_createTime_value
            //
            this.label_createTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_createTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_createTime_value.Location = new System.Drawing.Point(91, 87);
            this.label_createTime_value.Name = "label_createTime_value";
            this.label_createTime_value.Size = new System.Drawing.Size(152, 20);
            this.label_createTime_value.TabIndex = 33;
            this.label_createTime_value.Text = "label1";
            //
            // label_contains_value
            //
            this.label_contains_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_contains_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_contains_value.Location = new System.Drawing.Point(91, 67);
            this.label_contains_value.Name = "label_contains_value";
            this.label_contains_value.Size = new System.Drawing.Size(152, 20);
            this.label_contains_value.TabIndex = 32;
            this.label_contains_value.Text = "label1";
            //
            // label_size_value
            //
            this.label_size_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_size_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_size_value.Location = new System.Drawing.Point(91, 46);
            this.label_size_value.Name = "label_size_value";
            this.label_size_value.Size = new System.Drawing.Size(152, 20);
            this.label_size_value.TabIndex = 31;
            this.label_size_value.Text = "label1";
            //
            // label_contains
            //
            this.label_contains.Location = new System.Drawing.Point(8, 66);
            this.label_contains.Name = "label_contains";
            this.label_contains.Size = new System.Drawing.Size(77, 16);
            this.label_contains.TabIndex = 30;
            this.label_contains.Text = "label1";
            this.label_contains.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_createdTime
            //
            this.label_createdTime.Location = new System.Drawing.Point(8, 87);
            this.label_createdTime.Name = "label_createdTime";
            this.label_createdTime.Size = new System.Drawing.Size(77, 16);
            this.label_createdTime.TabIndex = 29;
            this.label_createdTime.Text = "label1";
            this.label_createdTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_size
            //
            this.label_size.Location = new System.Drawing.Point(8, 46);
            this.label_size.Name = "label_size";
            this.label_size.Size = new System.Drawing.Size(77, 16);
            this.label_size.TabIndex = 28;
            this.label_size.Text = "label1";
            this.label_size.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // group_setting
            //
            this.group_setting.Controls.Add(this.link_cancel);
            this.group_setting.Controls.Add(this.link_save);
            this.group_setting.Controls.Add(this.link_default);
            this.group_setting.Controls.Add(this.num_gt_500m);
            this.group_setting.Controls.Add(this.label_gt_500m);
            this.group_setting.Controls.Add(this.num_lt_500m);
            this.group_setting.Controls.Add(this.label_lt_500m);
            this.group_setting.Controls.Add(this.num_lt_100m);
            this.group_setting.Controls.Add(this.label_lt_100m);
            this.group_setting.Controls.Add(this.num_lt_20m);
            this.group_setting.Controls.Add(this.label_lt_20m);
            this.group_setting.Controls.Add(this.num_lt_5m);
            this.group_setting.Controls.Add(this.label_lt_5m);
            this.group_setting.Controls.Add(this.num_lt_1m);
            this.group_setting.Controls.Add(this.label_lt_1m);
            this.group_setting.Controls.Add(this.num_lt_500k);
            this.group_setting.Controls.Add(this.label_lt_500k);
            this.group_setting.Controls.Add(this.label_archive_depth);
            this.group_setting.Controls.Add(this.label_archive);
            this.group_setting.Controls.Add(this.check_archive);
            this.group_setting.Controls.Add(this.label_saveChecksum);
            this.group_setting.Controls.Add(this.check_checksum);
            this.group_setting.Location = new System.Drawing.Point(483, 13);
            this.group_setting.Name = "group_setting";
            this.group_setting.Size = new System.Drawing.Size(174, 371);
            this.group_setting.TabIndex = 1;
            this.group_setting.TabStop = false;
            this.group_setting.Text = "default_settings";
            //
            // link_cancel
            //
            this.link_cancel.AutoSize = true;
            this.link_cancel.Location = new System.Drawing.Point(135, 304);
            this.link_cancel.Name = "link_cancel";
            this.link_cancel.Size = new System.Drawing.Size(39, 13);
            this.link_cancel.TabIndex = 63;
            this.link_cancel.TabStop = true;
            this.link_cancel.Text = "cancel";
            this.link_cancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_cancel_LinkClicked);
            //
            // link_save
            //
            this.link_save.AutoSize = true;
            this.link_save.Location = new System.Drawing.Point(92, 304);
            this.link_save.Name = "link_save";
            this.link_save.Size = new System.Drawing.Size(30, 13);
            this.link_save.TabIndex = 62;
            this.link_save.TabStop = true;
            this.link_save.Text = "save";
            this.link_save.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_save_LinkClicked);
            //
            // link_default
            //
            this.link_default.AutoSize = true;
            this.link_default.Location = new System.Drawing.Point(36, 304);
            this.link_default.Name = "link_default";
            this.link_default.Size = new System.Drawing.Size(39, 13);
            this.link_default.TabIndex = 61;
            this.link_default.TabStop = true;
            this.link_default.Text = "default";
            this.link_default.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_default_LinkClicked);
            //
            // num_gt_500m
            //
            this.num_gt_500m.Location = new System.Drawing.Point(126, 221);
            this.num_gt_500m.Name = "num_gt_500m";
            this.num_gt_500m.Size = new System.Drawing.Size(38, 20);
            this.num_gt_500m.TabIndex = 60;
            //
            // label_gt_500m
            //
            this.label_gt_500m.Location = new System.Drawing.Point(6, 223);
            this.label_gt_500m.Name = "label_gt_500m";
            this.label_gt_500m.Size = new System.Drawing.Size(112, 16);
            this.label_gt_500m.TabIndex = 59;
            this.label_gt_500m.Text = "gt_500m";
            this.label_gt_500m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_500m
            //
            this.num_lt_500m.Location = new System.Drawing.Point(126, 199);
            this.num_lt_500m.Name = "num_lt_500m";
            this.num_lt_500m.Size = new System.Drawing.Size(38, 20);
            this.num_lt_500m.TabIndex = 58;
            //
            // label_lt_500m
            //
            this.label_lt_500m.Location = new System.Drawing.Point(6, 201);
            this.label_lt_500m.Name = "label_lt_500m";
            this.label_lt_500m.Size = new System.Drawing.Size(112, 16);
            this.label_lt_500m.TabIndex = 57;
            this.label_lt_500m.Text = "lt_500m";
            this.label_lt_500m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_100m
            //
            this.num_lt_100m.Location = new System.Drawing.Point(126, 177);
            this.num_lt_100m.Name = "num_lt_100m";
            this.num_lt_100m.Size = new System.Drawing.Size(38, 20);
            this.num_lt_100m.TabIndex = 56;
            //
            // label_lt_100m
            //
            this.label_lt_100m.Location = new System.Drawing.Point(6, 179);
            this.label_lt_100m.Name = "label_lt_100m";
            this.label_lt_100m.Size = new System.Drawing.Size(112, 16);
            this.label_lt_100m.TabIndex = 55;
            this.label_lt_100m.Text = "lt_100m";
            this.label_lt_100m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_20m
            //
            this.num_lt_20m.Location = new System.Drawing.Point(126, 155);
            this.num_lt_20m.Name = "num_lt_20m";
            this.num_lt_20m.Size = new System.Drawing.Size(38, 20);
            this.num_lt_20m.TabIndex = 54;
            //
            // label_lt_20m
            //
            this.label_lt_20m.Location = new System.Drawing.Point(6, 157);
            this.label_lt_20m.Name = "label_lt_20m";
            this.label_lt_20m.Size = new System.Drawing.Size(112, 16);
            this.label_lt_20m.TabIndex = 53;
            this.label_lt_20m.Text = "lt_20m";
            this.label_lt_20m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_5m
            //
            this.num_lt_5m.Location = new System.Drawing.Point(126, 133);
            this.num_lt_5m.Name = "num_lt_5m";
            this.num_lt_5m.Size = new System.Drawing.Size(38, 20);
            this.num_lt_5m.TabIndex = 52;
            //
            // label_lt_5m
            //
            this.label_lt_5m.Location = new System.Drawing.Point(6, 135);
            this.label_lt_5m.Name = "label_lt_5m";
            this.label_lt_5m.Size = new System.Drawing.Size(112, 16);
            this.label_lt_5m.TabIndex = 51;
            this.label_lt_5m.Text = "lt_5m";
            this.label_lt_5m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_1m
            //
            this.num_lt_1m.Location = new System.Drawing.Point(126, 111);
            this.num_lt_1m.Name = "num_lt_1m";
            this.num_lt_1m.Size = new System.Drawing.Size(38, 20);
            this.num_lt_1m.TabIndex = 50;
            //
            // label_lt_1m
            //
            this.label_lt_1m.Location = new System.Drawing.Point(6, 113);
            this.label_lt_1m.Name = "label_lt_1m";
            this.label_lt_1m.Size = new System.Drawing.Size(112, 16);
            this.label_lt_1m.TabIndex = 49;
            this.label_lt_1m.Text = "lt_1m";
            this.label_lt_1m.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // num_lt_500k
            //
            this.num_lt_500k.Location = new System.Drawing.Point(126, 87);
            this.num_lt_500k.Name = "num_lt_500k";
            this.num_lt_500k.Size = new System.Drawing.Size(38, 20);
            this.num_lt_500k.TabIndex = 48;
            //
            // label_lt_500k
            //
            this.label_lt_500k.Location = new System.Drawing.Point(6, 91);
            this.label_lt_500k.Name = "label_lt_500k";
            this.label_lt_500k.Size = new System.Drawing.Size(112, 16);
            this.label_lt_500k.TabIndex = 47;
            this.label_lt_500k.Text = "lt_500k";
            this.label_lt_500k.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_archive_depth
            //
            this.label_archive_depth.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label_archive_depth.Location = new System.Drawing.Point(6, 69);
            this.label_archive_depth.Name = "label_archive_depth";
            this.label_archive_depth.Size = new System.Drawing.Size(155, 16);
            this.label_archive_depth.TabIndex = 46;
            this.label_archive_depth.Text = "archive_depth";
            //
            // label_archive
            //
            this.label_archive.Location = new System.Drawing.Point(6, 45);
            this.label_archive.Name = "label_archive";
            this.label_archive.Size = new System.Drawing.Size(112, 16);
            this.label_archive.TabIndex = 31;
            this.label_archive.Text = "archive";
            this.label_archive.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // check_archive
            //
            this.check_archive.AutoSize = true;
            this.check_archive.Location = new System.Drawing.Point(139, 45);
            this.check_archive.Name = "check_archive";
            this.check_archive.Size = new System.Drawing.Size(15, 14);
            this.check_archive.TabIndex = 30;
            this.check_archive.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.check_archive.UseVisualStyleBackColor = true;
            //
            // label_saveChecksum
            //
            this.label_saveChecksum.Location = new System.Drawing.Point(6, 25);
            this.label_saveChecksum.Name = "label_saveChecksum";
            this.label_saveChecksum.Size = new System.Drawing.Size(112, 16);
            this.label_saveChecksum.TabIndex = 29;
            this.label_saveChecksum.Text = "save_checksum";
            this.label_saveChecksum.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // check_checksum
            //
            this.check_checksum.AutoSize = true;
            this.check_checksum.Location = new System.Drawing.Point(139, 25);
            this.check_checksum.Name = "check_checksum";
            this.check_checksum.Size = new System.Drawing.Size(15, 14);
            this.check_checksum.TabIndex = 0;
            this.check_checksum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.check_checksum.UseVisualStyleBackColor = true;
            //
            // group_actions
            //
            this.group_actions.Controls.Add(this.linkLabel_deleteFile);
            this.group_actions.Controls.Add(this.linkLabel_cleanArchive);
            this.group_actions.Controls.Add(this.linkLabel_verifyAll);
            this.group_actions.Location = new System.Drawing.Point(259, 13);
            this.group_actions.Name = "group_actions";
            this.group_actions.Size = new System.Drawing.Size(218, 371);
            this.group_actions.TabIndex = 2;
            this.group_actions.TabStop = false;
            this.group_actions.Text = "actions";
            //
            // linkLabel_deleteFile
            //
            this.linkLabel_deleteFile.AutoSize = true;
            this.linkLabel_deleteFile.Location = new System.Drawing.Point(14, 68);
            this.linkLabel_deleteFile.Name = "linkLabel_deleteFile";
            this.linkLabel_deleteFile.Size = new System.Drawing.Size(55, 13);
            this.linkLabel_deleteFile.TabIndex = 64;
            this.linkLabel_deleteFile.TabStop = true;
            this.linkLabel_deleteFile.Text = "delete_file";
            this.linkLabel_deleteFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_deleteFile_LinkClicked);
            //
            // linkLabel_cleanArchive
            //
            this.linkLabel_cleanArchive.AutoSize = true;
            this.linkLabel_cleanArchive.Location = new System.Drawing.Point(14, 45);
            this.linkLabel_cleanArchive.Name = "linkLabel_cleanArchive";
            this.linkLabel_cleanArchive.Size = new System.Drawing.Size(74, 13);
            this.linkLabel_cleanArchive.TabIndex = 63;
            this.linkLabel_cleanArchive.TabStop = true;
            this.linkLabel_cleanArchive.Text = "clean_archive";
            this.linkLabel_cleanArchive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_cleanArchive_LinkClicked);
            //
            // linkLabel_verifyAll
            //
            this.linkLabel_verifyAll.AutoSize = true;
            this.linkLabel_verifyAll.Location = new System.Drawing.Point(14, 24);
            this.linkLabel_verifyAll.Name = "linkLabel_verifyAll";
            this.linkLabel_verifyAll.Size = new System.Drawing.Size(32, 13);
            this.linkLabel_verifyAll.TabIndex = 62;
            this.linkLabel_verifyAll.TabStop = true;
            this.linkLabel_verifyAll.Text = "verify";
            this.linkLabel_verifyAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_verifyAll_LinkClicked);
            //
            // FileSafeGeneral
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.group_actions);
            this.Controls.Add(this.group_setting);
            this.Controls.Add(this.group_properties);
            this.Name = "FileSafeGeneral";
            this.Size = new System.Drawing.Size(660, 400);
            this.Load += new System.EventHandler(this.FileSafeGeneral_Load);
            this.group_properties.ResumeLayout(false);
            this.group_setting.ResumeLayout(false);
            this.group_setting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_gt_500m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_500m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_100m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_20m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_5m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_1m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_lt_500k)).EndInit();
            this.group_actions.ResumeLayout(false);
            this.group_actions.PerformLayout();
            this.ResumeLayout(false);
        }

        public FileSafeGeneral()
        {
            // Only the controls are built here; caller stays null until LoadInitials.
            InitializeComponent();
        }

        /// <summary>
        /// This must run before any other public method, since every method here reaches
        /// caller.globalVars. Until then caller is null.
        /// </summary>
        public void LoadInitials(SecretDataManagerForm _caller)
        {
            // Stored before the caption lines, since each of them reads through caller.
            caller = _caller;

            group_actions.Text = caller.globalVars.culture.GetCultureText("actions");
            group_properties.Text = caller.globalVars.culture.GetCultureText("properties");
            group_setting.Text = caller.globalVars.culture.GetCultureText("default_settings");

            label_encryptedFolder.Text = caller.globalVars.culture.GetCultureText("encrypted_folder");
            label_size.Text = caller.globalVars.culture.GetCultureText("size");
            label_contains.Text = caller.globalVars.culture.GetCultureText("contains");
            label_createdTime.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_modifiedTime.Text = caller.globalVars.culture.GetCultureText("modified_time");

            label_archivedFolder.Text = caller.globalVars.culture.GetCultureText("archived_folder");
            // The archived-folder captions reuse the same culture keys as the encrypted-folder
            // captions.
            label_size1.Text = caller.globalVars.culture.GetCultureText("size");
            label_contains1.Text = caller.globalVars.culture.GetCultureText("contains");
            label_createTime1.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_modifiedTime1.Text = caller.globalVars.culture.GetCultureText("modified_time");

            label_archive.Text = caller.globalVars.culture.GetCultureText("archive");
            label_archive_depth.Text = caller.globalVars.culture.GetCultureText("archive_depth");
            label_gt_500m.Text = caller.globalVars.culture.GetCultureText("gt_500m");
            label_lt_500m.Text = caller.globalVars.culture.GetCultureText("lt_500m");
            label_lt_100m.Text = caller.globalVars.culture.GetCultureText("lt_100m");
            label_lt_20m.Text = caller.globalVars.culture.GetCultureText("lt_20m");
            label_lt_5m.Text = caller.globalVars.culture.GetCultureText("lt_5m");
            label_lt_1m.Text = caller.globalVars.culture.GetCultureText("lt_1m");
            label_lt_500k.Text = caller.globalVars.culture.GetCultureText("lt_500k");
            label_saveChecksum.Text = caller.globalVars.culture.GetCultureText("verify_checksum");

            link_save.Text = caller.globalVars.culture.GetCultureText("save");
            link_default.Text = caller.globalVars.culture.GetCultureText("default");
            link_cancel.Text = caller.globalVars.culture.GetCultureText("cancel");
            // The widths are read after the localized texts are set, because AutoSize resizes each
            // link to its text. With widths 39, 30 and 39 and two 10-pixel gaps, the total is 128.
            // In a 174-wide group the links then start at x = 23, 72 and 112.
            int totalWidth = link_save.Size.Width + 10 + link_default.Size.Width + 10 + link_cancel.Width;
            link_default.Location = new Point((group_setting.Size.Width - totalWidth) / 2, link_default.Location.Y);
            link_save.Location = new Point(link_default.Location.X + link_default.Size.Width + 10, link_default.Location.Y);
            link_cancel.Location = new Point(link_save.Location.X + link_save.Size.Width + 10, link_default.Location.Y);

            // The action links are not repositioned, because they are left-aligned at x 14 and
            // grow to the right with AutoSize.
            linkLabel_verifyAll.Text = caller.globalVars.culture.GetCultureText("verify_checksum_folder");
            linkLabel_cleanArchive.Text = caller.globalVars.culture.GetCultureText("clean_archive_folder");
            linkLabel_deleteFile.Text = caller.globalVars.culture.GetCultureText("delete_file_folder");
        }

        /// <summary>
        /// Empty; all setup happens in LoadInitials, which the host calls explicitly.
        /// </summary>
        private void FileSafeGeneral_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Used both for a stored folder element and for the detached element built by
        /// GetDefaultSettings, so the two paths display values through the same attribute keys.
        /// </summary>
        private void ShowFolderSettings(XmlElement ele)
        {
            check_archive.Checked = CommonTools.EnsureBoolReader(ele, "default_archive", true);
            check_checksum.Checked = CommonTools.EnsureBoolReader(ele, "default_check", true);
            // These attribute keys must match, character for character, the keys written in
            // SaveSettingsBySubfolder, or saved values are not read back. The built-in depths fall
            // as size grows: 9 below 500k, down to 0 above 500m. A NumericUpDown left at its
            // default range accepts only 0 to 100, and setting Value outside that range throws.
            num_gt_500m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_500mp", 0);
            num_lt_500m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_500m", 1);
            num_lt_100m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_100m", 2);
            num_lt_20m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_20m", 4);
            num_lt_5m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_5m", 5);
            num_lt_1m.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_1m", 7);
            num_lt_500k.Value = CommonTools.EnsureIntReader(ele, "deault_archive_depth_500k", 9);
        }

        public void ReadSettingsBySubfolder()
        {
            if (curFolder == null) return;
            // When the list is null, or no element carries the name, control falls through to
            // GetDefaultSettings.
            XmlNodeList folders = caller.globalVars.fileSafeManager.GetSafeFolders();
            if (folders != null) {
                for (int i = 0; i < folders.Count; i++) {
                    // The cast requires every node in the list to be an XmlElement.
                    XmlElement ele = (XmlElement)folders[i];
                    string folderName = ele.GetAttribute("name");
                    // The match is exact and case-sensitive, and the first element with that name
                    // wins.
                    if (folderName != null && folderName.Equals(curFolder)) {
                        ShowFolderSettings(ele);
                        return;
                    }
                }
            }

            // If no folder element matches, the global defaults are shown, so the previous
            // folder's values never stay on screen.
            GetDefaultSettings();
        }

        /// <summary>
        /// Updates only the first element whose name equals curFolder, then returns, so a duplicate
        /// name later in the list is never written.
        /// </summary>
        public void SaveSettingsBySubfolder()
        {
            if (curFolder == null) return;
            XmlNodeList folders = caller.globalVars.fileSafeManager.GetSafeFolders();
            if (folders != null) {
                for (int i = 0; i < folders.Count; i++) {
                    XmlElement ele = (XmlElement)folders[i];
                    string folderName = ele.GetAttribute("name");
                    // Nothing is written when no element matches, so saving a folder that has no
                    // entry changes nothing and persists nothing.
                    if (folderName != null && folderName.Equals(curFolder)) {
                        // Booleans are written as "1" or "0".
                        ele.SetAttribute("default_check", check_checksum.Checked ? "1" : "0");
                        ele.SetAttribute("default_archive", check_archive.Checked ? "1" : "0");
                        // Value is a decimal, so a depth of 9 is written as the text "9".
                        ele.SetAttribute("deault_archive_depth_500k", num_lt_500k.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_500m", num_lt_500m.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_100m", num_lt_100m.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_20m", num_lt_20m.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_5m", num_lt_5m.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_1m", num_lt_1m.Value.ToString());
                        ele.SetAttribute("deault_archive_depth_500mp", num_gt_500m.Value.ToString());
                        // Persist right after the attributes change, because the edits live only
                        // in the in-memory XML until this call.
                        caller.globalVars.fileSafeManager.SaveFileSafe();
                        return;
                    }
                }
            }
        }

        public void GetDefaultSettings()
        {
            // The element lives in a throwaway document and is never attached to the stored
            // folders. Defaults are only displayed here, and they are kept only if the user then
            // clicks save.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<fake_xml />");
            XmlElement ele = xmlDoc.CreateElement("folder");

            // FolderDefaultSettings writes attributes onto the detached element, and
            // ShowFolderSettings reads them back into the controls.
            caller.globalVars.fileSafeManager.FolderDefaultSettings(ele);
            ShowFolderSettings(ele);
        }

        private void link_default_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GetDefaultSettings();
        }

        private void link_save_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveSettingsBySubfolder();
        }

        private void link_cancel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Cancel rereads the stored values and drops unsaved edits. For a folder with no entry
            // it falls back to the global defaults.
            ReadSettingsBySubfolder();
        }

        /// <summary>
        /// Each call recomputes both columns from the file system, so it is also how the action
        /// handlers show the results of their changes.
        /// </summary>
        public void RefreshBySubfolder(string subfolder)
        {
            // curFolder keeps the name exactly as passed, before the root mapping below. Settings
            // lookups and the verify, clean and delete actions all receive that display name,
            // never the empty string.
            curFolder = subfolder;

            // These three values are reused for the archived folder below, so each block reads its
            // own figures before using them.
            long length = 0L;
            long dirN = 0;
            long fileN = 0;

            // The localized display name of the root entry stands for the user root itself, so it
            // becomes an empty subfolder and the path ends in a single backslash. The archive path
            // below reuses this mapped value.
            if (subfolder.Equals(caller.globalVars.culture.GetCultureText("file_safe"))) subfolder = "";
            // With a user root R and subfolder docs the path is R\docs; for the root entry it is
            // R\.
            string directory = caller.globalVars.fileSafeManager.GetSafeLocationUserRoot() + "\\" + subfolder;
            if (Directory.Exists(directory)) {
                DirectoryInfo di = new DirectoryInfo(directory);
                // Index 0 holds the total size in bytes, index 1 the folder count and index 2 the
                // file count. A value of -1 means it could not be determined.
                string[] returns = FormsLibrary.CommonTools.CalculateSize(di);

                // Each entry is a numeric string; both counts go through Convert.ToInt32, so a
                // count must fit in an int even though it is held in a long.
                length = Convert.ToInt64(returns[0]);
                dirN = Convert.ToInt32(returns[1]);
                fileN = Convert.ToInt32(returns[2]);

                // A length of 0 is still formatted; only -1 or below shows the not-available text.
                if (length > -1) {
                    label_size_value.Text = FormsLibrary.CommonTools.GetFileLengthKMG(length);
                } else {
                    label_size_value.Text = caller.globalVars.culture.GetCultureText("not_available");
                }

                // For example, 0 folders and 3 files show 3 and the files caption, while 2 folders
                // and 5 files show 2, the folders caption, 5 and the files caption.
                if ((dirN == -1) || (fileN == -1)) {
                    label_contains_value.Text = caller.globalVars.culture.GetCultureText("not_available");
                } else if (dirN == 0) {
                    label_contains_value.Text = fileN + " " + caller.globalVars.culture.GetCultureText("files");
                } else {
                    label_contains_value.Text = dirN + " " + caller.globalVars.culture.GetCultureText("folders") + " " + fileN + " " + caller.globalVars.culture.GetCultureText("files");
                }

                // The 24-hour format zero-pads every field, and the today suffix is appended to
                // the same text.
                label_createTime_value.Text = di.CreationTime.ToString("yyyy-MM-dd HH:mm:ss")
+ this.TodaySuffix(di.CreationTime);
                label_modifiedTime_value.Text = di.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss") + this.TodaySuffix(di.LastWriteTime);
            } else {
                // A missing directory leaves the fields blank rather than showing the
                // not-available text, which is kept for figures that could not be determined.
                label_size_value.Text = "";
                label_contains_value.Text = "";
                label_createTime_value.Text = "";
                label_modifiedTime_value.Text = "";
            }

            // Uses the already mapped subfolder, so the root entry resolves to the archive root
            // followed by one backslash.
            directory = caller.globalVars.fileSafeManager.GetSafeLocationUserRootArchive() + "\\" + subfolder;
            if (Directory.Exists(directory)) {
                DirectoryInfo di1 = new DirectoryInfo(directory);
                string[] returns = FormsLibrary.CommonTools.CalculateSize(di1);

                length = Convert.ToInt64(returns[0]);
                dirN = Convert.ToInt32(returns[1]);
                fileN = Convert.ToInt32(returns[2]);

                if (length > -1) {
                    label_size1_value.Text = FormsLibrary.CommonTools.GetFileLengthKMG(length);
                } else {
                    label_size1_value.Text = caller.globalVars.culture.GetCultureText("not_available");
                }

                if ((dirN == -1) || (fileN == -1)) {
                    label_contains1_value.Text = caller.globalVars.culture.GetCultureText("not_available");
                } else if (dirN == 0) {
                    label_contains1_value.Text = fileN + " " + caller.globalVars.culture.GetCultureText("files");
                } else {
                    label_contains1_value.Text = dirN + " " + caller.globalVars.culture.GetCultureText("folders") + " " + fileN + " " + caller.globalVars.culture.GetCultureText("files");
                }

                label_createdTime1_value.Text = di1.CreationTime.ToString("yyyy-MM-dd HH:mm:ss") + this.TodaySuffix(di1.CreationTime);
                label_modifiedTime1_value.Text = di1.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss") + this.TodaySuffix(di1.LastWriteTime);
            } else {
                label_size1_value.Text = "";
                label_contains1_value.Text = "";
                label_createdTime1_value.Text = "";
                label_modifiedTime1_value.Text = "";
            }
        }

        /// <summary>
        /// Only the local calendar date counts, so any time earlier today gets the suffix.
        /// 2024-05-01 23:59 viewed on 2024-05-02 gets nothing.
        /// </summary>
        private string TodaySuffix(DateTime dTime)
        {
            // CreationTime, LastWriteTime and DateTime.Now are all in local time, so the
            // comparison uses one clock.
            if (dTime.Date.Equals(DateTime.Now.Date)) {
                return " (" + caller.globalVars.culture.GetCultureText("today") + ")";
            } else {
                return "";
            }
        }

        private void linkLabel_verifyAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // No folder has been selected yet, so there is nothing to verify.
            if (curFolder == null) return;
            // Verification leaves the folder contents as they are, so no refresh follows it.
            caller.globalVars.fileSafeManager.VerifyChecksumByFolder(curFolder);
        }

        private void linkLabel_cleanArchive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no selected folder, neither the cleanup nor the refresh runs.
            if (curFolder == null) return;
            caller.globalVars.fileSafeManager.CleanArchivedByFolder(curFolder);
            // Refresh so the archive size and counts reflect the cleanup.
            RefreshBySubfolder(curFolder);
        }

        private void linkLabel_deleteFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // As with clean, the null check also keeps the refresh from running without a folder.
            if (curFolder == null) return;
            caller.globalVars.fileSafeManager.DeleteEncryptedByFolder(curFolder);
            // Refresh so the encrypted-folder figures reflect the deletion.
            RefreshBySubfolder(curFolder);
        }
    }
}
