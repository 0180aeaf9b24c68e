/*
 * A WinForms main window that builds its layout, creates the shared GlobalVars object, writes one
 * embedded resource to disk and removes old Start Menu shortcuts, then replaces every placeholder
 * caption with culture text before starting its timer. Commands reach either the docked fileManger
 * control or globalVars.userManager. Each toolbar button calls the matching menu handler with a
 * null sender. Enable states come from two places: the timer tick handles login, tools, copy,
 * paste and refresh, and MenuActivate handles the File items and View check marks when the bar
 * opens. Closing the window always goes through SecretDataMaganer_Close(false), and GlobalVars
 * delegates let other code open this form's bookmarks and properties dialogs.
 */
namespace SecretDataManager
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using FormsLibrary;

    /// <summary>
    /// Main window of the file manager. It builds the menus and toolbar, shows or hides tools by
    /// edition, and forwards each command to the docked fileManger control. A 500 ms timer keeps
    /// enable states and the status line in step with the login state and the current selection.
    /// </summary>
    public class SecretDataManagerForm : Form
    {
        /// <summary>
        /// Owns the timer so that Dispose releases it along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Top-level order is File, Edit, Tools, View, Settings, Help. Its MenuActivate event
        /// recomputes the File items and the View check marks each time the bar is entered.
        /// </summary>
        private MenuStrip menuStrip;
        private ToolStripMenuItem toolStripMenuItem_file;
        /// <summary>
        /// Opens a submenu whose only entry is the new-folder command.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_file_new;
        private ToolStripMenuItem toolStripMenuItem_file_new_folder;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Shares its enable rule with the wipe item. Both are set only in MenuActivate, never by
        /// the timer.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_file_delete;
        private ToolStripMenuItem toolStripMenuItem_file_rename;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem_file_properties;
        private ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// Carries the Alt+Shift+E shortcut and, like the toolbar close button, calls Close, which
        /// leads to the FormClosing handler.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_file_close;
        private ToolStripMenuItem toolStripMenuItem_edit;
        /// <summary>
        /// Ctrl+C. The timer enables it for a non-root folder or for a file in either list that
        /// allows DeleteCopyMove.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_edit_copy;
        private ToolStripMenuItem toolStripMenuItem_edit_paste;
        private ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// No code in this class sets Enabled on copy-to-folder or move-to-folder, so both stay
        /// enabled whatever is selected.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_edit_copyToFolder;
        private ToolStripMenuItem toolStripMenuItem_edit_moveToFolder;
        private ToolStripSeparator toolStripSeparator6;
        /// <summary>
        /// Ctrl+A. Like invert selection, it is never disabled here, and the fileManger control
        /// decides what happens on an empty list.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_edit_selectAll;
        private ToolStripMenuItem toolStripMenuItem_edit_invertSelection;
        private ToolStripMenuItem toolStripMenuItem_view;
        private ToolStripMenuItem toolStripMenuItem_view_toolbars;
        private ToolStripMenuItem toolStripMenuItem_view_statusBar;
        private ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Holds four mutually exclusive view modes. Details starts checked, as set in the
        /// designer.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_view_shownBy;
        private ToolStripMenuItem toolStripMenuItem_view_shownBy_details;
        private ToolStripMenuItem toolStripMenuItem_view_shownBy_list;
        private ToolStripMenuItem toolStripMenuItem_view_shownBy_icons;
        private ToolStripMenuItem toolStripMenuItem_view_shownBy_tiles;
        /// <summary>
        /// Holds four sort columns for the display list and one for the search list. Name starts
        /// checked.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy;
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy_name;
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy_size;
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy_type;
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy_modifiedDate;
        private ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Forwards to the toolbar refresh handler, the reverse of the other menu and button pairs.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_view_refresh;
        private ToolStripMenuItem toolStripMenuItem_tools;
        private ToolStripMenuItem toolStripMenuItem_tools_encode;
        private ToolStripMenuItem toolStripMenuItem_tools_decode;
        private ToolStripSeparator toolStripSeparator8;
        /// <summary>
        /// Alt+S toggles the search area. Its Checked mark always mirrors
        /// globalVars.fileManager.searchShow after CloseSearchArea runs.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_search;
        private ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// Calls userManager.OnlineService. No enable rule applies to it in this class.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_onlineService;
        private ToolStripMenuItem toolStripMenuItem_settings;
        private ToolStripMenuItem toolStripMenuItem_settings_userProfile;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem toolStripMenuItem_settings_logIn;
        private ToolStripMenuItem toolStripMenuItem_settings_logOut;
        private ToolStripMenuItem toolStripMenuItem_help;
        private ToolStripMenuItem toolStripMenuItem_help_supportCenter;
        private ToolStripMenuItem toolStripMenuItem_help_about;
        /// <summary>
        /// Uses flow layout, so buttons wrap onto more rows when the window is narrow. View &gt;
        /// Toolbars toggles its visibility.
        /// </summary>
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton_close;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton toolStripButton_copy;
        private ToolStripButton toolStripButton_paste;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripButton toolStripButton_refresh;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton toolStripButton_encode;
        private ToolStripButton toolStripButton_decode;
        private ToolStripButton toolStripButton_search;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripButton toolStripButton_logIn;
        private ToolStripButton toolStripButton_logOut;
        /// <summary>
        /// Contains only the info label. View &gt; Status bar toggles its visibility, and
        /// MenuActivate copies the actual visibility back into the check mark.
        /// </summary>
        private StatusStrip statusStrip;
        /// <summary>
        /// Rewritten on every tick, so any text set elsewhere is replaced within 500 ms.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel_info;
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_add;
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_delete;
        /// <summary>
        /// Opens a user list that is rebuilt on each DropDownOpening, and also handles a plain
        /// click.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_change;
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_viewUser;
        private ToolStripSeparator toolStripSeparator16;
        /// <summary>
        /// Calls userManager.ChangePassword. Like the other profile items it has no enable rule
        /// here.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_password;
        private ToolStripMenuItem toolStripMenuItem_settings_userprofile_subscribe;
        /// <summary>
        /// Fires every 500 ms once the constructor enables it. The Tick handler switches it off
        /// while it runs.
        /// </summary>
        private System.Windows.Forms.Timer timer_checkControlState;
        /// <summary>
        /// The docked browsing control that receives the file commands. It is a separate object
        /// from globalVars.fileManager, which holds the copy lists, opened files and search
        /// visibility that this form also reads.
        /// </summary>
        public fileManger fileManger;
        private ToolStripSeparator toolStripSeparator17;
        /// <summary>
        /// Sorts the search list rather than the display list. It is enabled only while the search
        /// area is shown.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_view_sortedBy_name_search;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem toolStripMenuItem_tools_bookmarks;
        private ToolStripButton toolStripButton_bookmarks;
        /// <summary>
        /// Opens the hide dialog only if the current user has at least one hide option set to "1".
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_hideObjects;
        /// <summary>
        /// Enabled together with delete under one rule in MenuActivate.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_file_wipe;
        /// <summary>
        /// Hidden in editions "2" and "3". When visible, the timer enables it together with encode.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_encrptTo;
        private ToolStripMenuItem toolStripMenuItem_tools_open;
        private ToolStripButton toolStripButton_open;
        private ToolStripButton toolStripButton_encryptTo;
        /// <summary>
        /// Built in the constructor before anything that reads it. It holds the culture texts,
        /// user, file and history managers, message dialogs and the support window used across this
        /// form.
        /// </summary>
        public GlobalVars globalVars;   // to be used by the class, e.g. globaldVars.exeFile
        /// <summary>
        /// Separator before history and file safe in the Tools menu. Only the basic edition hides
        /// it.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem_tools_bar4;
        /// <summary>
        /// Enabled only while a user is logged in, and hidden in the basic edition.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_history;
        private ToolStripMenuItem toolStripMenuItem_tools_fileSafe;
        private ToolStripSeparator toolStripMenuItem_tools_bar5;
        /// <summary>
        /// Hidden in the basic and standard editions and, when shown, enabled only while logged in.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_tools_comrades;
        private ToolStripButton toolStripButton_history;
        private ToolStripButton toolStripButton_fileSafe;
        private ToolStripButton toolStripButton_comrades;
        /// <summary>
        /// Toolbar separator before history, file safe and comrades. Only the basic edition hides
        /// it, because the standard edition keeps history and file safe visible.
        /// </summary>
        private ToolStripSeparator toolStripButton_bar5;

        /// <summary>
        /// Releases the designer components, including the timer, only on an explicit dispose and
        /// not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Under the designer pattern, disposing is false when called from a finalizer, and
            // managed components must not be touched then.
            if (disposing && (components != null))
            {
                // Disposing the container stops and releases the timer, so no tick can run against
                // a disposed form.
                components.Dispose();
            }
            // The base Form disposes its child controls, including the strips and the fileManger
            // control.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every Text set here is a placeholder that the constructor replaces with
        /// culture text. The timer is created disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecretDataManagerForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem_file = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_file_new = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_file_new_folder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_file_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_file_wipe = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_file_rename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_file_properties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_file_close = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit_paste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_edit_copyToFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit_moveToFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_edit_selectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit_invertSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_encode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_encrptTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_decode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_tools_search = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_tools_onlineService = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_tools_bookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_hideObjects = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_bar4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_tools_history = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_fileSafe = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_tools_bar5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_tools_comrades = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_toolbars = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_statusBar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_view_shownBy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_shownBy_details = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_shownBy_list = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_shownBy_icons = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_shownBy_tiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_sortedBy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_sortedBy_name = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_sortedBy_size = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_sortedBy_type = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_view_sortedBy_modifiedDate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_view_sortedBy_name_search = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_view_refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userprofile_add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userprofile_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userprofile_change = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userprofile_viewUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_settings_userprofile_password = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_userprofile_subscribe = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_settings_logIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_settings_logOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_help = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_help_supportCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_help_about = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_close = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_copy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_paste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_refresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_encode = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_encryptTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_decode = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_open = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_bookmarks = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_search = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_logIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_logOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_bar5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_history = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_fileSafe = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_comrades = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_info = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer_checkControlState = new System.Windows.Forms.Timer(this.components);
            this.fileManger = new SecretDataManager.fileManger();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_file,
            this.toolStripMenuItem_edit,
            this.toolStripMenuItem_tools,
            this.toolStripMenuItem_view,
            this.toolStripMenuItem_settings,
            this.toolStripMenuItem_help});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(877, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            this.menuStrip.MenuActivate += new System.EventHandler(this.menuStrip_MenuActivate);
            // 
            // toolStripMenuItem_file
            // 
            this.toolStripMenuItem_file.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_file_new,
            this.toolStripSeparator2,
            this.toolStripMenuItem_file_delete,
            this.toolStripMenuItem_file_wipe,
            this.toolStripMenuItem_file_rename,
            this.toolStripSeparator3,
            this.toolStripMenuItem_file_properties,
            this.toolStripSeparator4,
            this.toolStripMenuItem_file_close});
            this.toolStripMenuItem_file.Name = "toolStripMenuItem_file";
            this.toolStripMenuItem_file.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_file.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_file_new
            // 
            this.toolStripMenuItem_file_new.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_file_new_folder});
            this.toolStripMenuItem_file_new.Name = "toolStripMenuItem_file_new";
            this.toolStripMenuItem_file_new.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_new.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_file_new_folder
            // 
            this.toolStripMenuItem_file_new_folder.Name = "toolStripMenuItem_file_new_folder";
            this.toolStripMenuItem_file_new_folder.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_file_new_folder.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_file_new_folder.Click += new System.EventHandler(this.toolStripMenuItem_file_new_folder_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(229, 6);
            // 
            // toolStripMenuItem_file_delete
            // 
            this.toolStripMenuItem_file_delete.Name = "toolStripMenuItem_file_delete";
            this.toolStripMenuItem_file_delete.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_delete.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_file_delete.Click += new System.EventHandler(this.toolStripMenuItem_file_delete_Click);
            // 
            // toolStripMenuItem_file_wipe
            // 
            this.toolStripMenuItem_file_wipe.Name = "toolStripMenuItem_file_wipe";
            this.toolStripMenuItem_file_wipe.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_wipe.Text = "wipe";
            this.toolStripMenuItem_file_wipe.Click += new System.EventHandler(this.toolStripMenuItem_file_wipe_Click);
            // 
            // toolStripMenuItem_file_rename
            // 
            this.toolStripMenuItem_file_rename.Name = "toolStripMenuItem_file_rename";
            this.toolStripMenuItem_file_rename.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_rename.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_file_rename.Click += new System.EventHandler(this.toolStripMenuItem_file_rename_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(229, 6);
            // 
            // toolStripMenuItem_file_properties
            // 
            this.toolStripMenuItem_file_properties.Name = "toolStripMenuItem_file_properties";
            this.toolStripMenuItem_file_properties.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_properties.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_file_properties.Click += new System.EventHandler(this.toolStripMenuItem_file_properties_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(229, 6);
            // 
            // toolStripMenuItem_file_close
            // 
            this.toolStripMenuItem_file_close.Name = "toolStripMenuItem_file_close";
            this.toolStripMenuItem_file_close.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.E)));
            this.toolStripMenuItem_file_close.Size = new System.Drawing.Size(232, 22);
            this.toolStripMenuItem_file_close.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_file_close.Click += new System.EventHandler(this.toolStripMenuItem_file_close_Click);
            // 
            // toolStripMenuItem_edit
            // 
            this.toolStripMenuItem_edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_edit_copy,
            this.toolStripMenuItem_edit_paste,
            this.toolStripSeparator5,
            this.toolStripMenuItem_edit_copyToFolder,
            this.toolStripMenuItem_edit_moveToFolder,
            this.toolStripSeparator6,
            this.toolStripMenuItem_edit_selectAll,
            this.toolStripMenuItem_edit_invertSelection});
            this.toolStripMenuItem_edit.Name = "toolStripMenuItem_edit";
            this.toolStripMenuItem_edit.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_edit.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_edit_copy
            // 
            this.toolStripMenuItem_edit_copy.Name = "toolStripMenuItem_edit_copy";
            this.toolStripMenuItem_edit_copy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.toolStripMenuItem_edit_copy.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_copy.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_copy.Click += new System.EventHandler(this.toolStripMenuItem_edit_copy_Click);
            // 
            // toolStripMenuItem_edit_paste
            // 
            this.toolStripMenuItem_edit_paste.Name = "toolStripMenuItem_edit_paste";
            this.toolStripMenuItem_edit_paste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.toolStripMenuItem_edit_paste.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_paste.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_paste.Click += new System.EventHandler(this.toolStripMenuItem_edit_paste_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(204, 6);
            // 
            // toolStripMenuItem_edit_copyToFolder
            // 
            this.toolStripMenuItem_edit_copyToFolder.Name = "toolStripMenuItem_edit_copyToFolder";
            this.toolStripMenuItem_edit_copyToFolder.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_copyToFolder.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_copyToFolder.Click += new System.EventHandler(this.toolStripMenuItem_edit_copyToFolder_Click);
            // 
            // toolStripMenuItem_edit_moveToFolder
            // 
            this.toolStripMenuItem_edit_moveToFolder.Name = "toolStripMenuItem_edit_moveToFolder";
            this.toolStripMenuItem_edit_moveToFolder.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_moveToFolder.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_moveToFolder.Click += new System.EventHandler(this.toolStripMenuItem_edit_moveToFolder_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(204, 6);
            // 
            // toolStripMenuItem_edit_selectAll
            // 
            this.toolStripMenuItem_edit_selectAll.Name = "toolStripMenuItem_edit_selectAll";
            this.toolStripMenuItem_edit_selectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.toolStripMenuItem_edit_selectAll.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_selectAll.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_selectAll.Click += new System.EventHandler(this.toolStripMenuItem_edit_selectAll_Click);
            // 
            // toolStripMenuItem_edit_invertSelection
            // 
            this.toolStripMenuItem_edit_invertSelection.Name = "toolStripMenuItem_edit_invertSelection";
            this.toolStripMenuItem_edit_invertSelection.Size = new System.Drawing.Size(207, 22);
            this.toolStripMenuItem_edit_invertSelection.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_edit_invertSelection.Click += new System.EventHandler(this.toolStripMenuItem_edit_invertSelection_Click);
            // 
            // toolStripMenuItem_tools
            // 
            this.toolStripMenuItem_tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_tools_encode,
            this.toolStripMenuItem_tools_encrptTo,
            this.toolStripMenuItem_tools_decode,
            this.toolStripMenuItem_tools_open,
            this.toolStripSeparator8,
            this.toolStripMenuItem_tools_search,
            this.toolStripSeparator10,
            this.toolStripMenuItem_tools_onlineService,
            this.toolStripSeparator18,
            this.toolStripMenuItem_tools_bookmarks,
            this.toolStripMenuItem_tools_hideObjects,
            this.toolStripMenuItem_tools_bar4,
            this.toolStripMenuItem_tools_history,
            this.toolStripMenuItem_tools_fileSafe,
            this.toolStripMenuItem_tools_bar5,
            this.toolStripMenuItem_tools_comrades});
            this.toolStripMenuItem_tools.Name = "toolStripMenuItem_tools";
            this.toolStripMenuItem_tools.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_tools.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_tools_encode
            // 
            this.toolStripMenuItem_tools_encode.Name = "toolStripMenuItem_tools_encode";
            this.toolStripMenuItem_tools_encode.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_encode.Text = "toolStripMenuItem2";
            this.toolStripMenuItem_tools_encode.Click += new System.EventHandler(this.toolStripMenuItem_tools_encode_Click);
            // 
            // toolStripMenuItem_tools_encrptTo
            // 
            this.toolStripMenuItem_tools_encrptTo.Name = "toolStripMenuItem_tools_encrptTo";
            this.toolStripMenuItem_tools_encrptTo.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_encrptTo.Text = "encryptTo";
            this.toolStripMenuItem_tools_encrptTo.Click += new System.EventHandler(this.toolStripMenuItem_tools_encrptTo_Click);
            // 
            // toolStripMenuItem_tools_decode
            // 
            this.toolStripMenuItem_tools_decode.Name = "toolStripMenuItem_tools_decode";
            this.toolStripMenuItem_tools_decode.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_decode.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_tools_decode.Click += new System.EventHandler(this.toolStripMenuItem_tools_decode_Click);
            // 
            // toolStripMenuItem_tools_open
            // 
            this.toolStripMenuItem_tools_open.Name = "toolStripMenuItem_tools_open";
            this.toolStripMenuItem_tools_open.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_open.Text = "open";
            this.toolStripMenuItem_tools_open.Click += new System.EventHandler(this.toolStripMenuItem_tools_open_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(245, 6);
            // 
            // toolStripMenuItem_tools_search
            // 
            this.toolStripMenuItem_tools_search.Name = "toolStripMenuItem_tools_search";
            this.toolStripMenuItem_tools_search.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S)));
            this.toolStripMenuItem_tools_search.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_search.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_tools_search.Click += new System.EventHandler(this.toolStripMenuItem_tools_search_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(245, 6);
            // 
            // toolStripMenuItem_tools_onlineService
            // 
            this.toolStripMenuItem_tools_onlineService.Name = "toolStripMenuItem_tools_onlineService";
            this.toolStripMenuItem_tools_onlineService.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_onlineService.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_tools_onlineService.Click += new System.EventHandler(this.toolStripMenuItem_tools_onlineService_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(245, 6);
            // 
            // toolStripMenuItem_tools_bookmarks
            // 
            this.toolStripMenuItem_tools_bookmarks.Name = "toolStripMenuItem_tools_bookmarks";
            this.toolStripMenuItem_tools_bookmarks.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_bookmarks.Text = "toolStripMenuItem_tools_bookmarks";
            this.toolStripMenuItem_tools_bookmarks.Click += new System.EventHandler(this.toolStripMenuItem_tools_bookmarks_Click);
            // 
            // toolStripMenuItem_tools_hideObjects
            // 
            this.toolStripMenuItem_tools_hideObjects.Name = "toolStripMenuItem_tools_hideObjects";
            this.toolStripMenuItem_tools_hideObjects.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_hideObjects.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_tools_hideObjects.Click += new System.EventHandler(this.toolStripMenuItem_tools_hideObjects_Click);
            // 
            // toolStripMenuItem_tools_bar4
            // 
            this.toolStripMenuItem_tools_bar4.Name = "toolStripMenuItem_tools_bar4";
            this.toolStripMenuItem_tools_bar4.Size = new System.Drawing.Size(245, 6);
            // 
            // toolStripMenuItem_tools_history
            // 
            this.toolStripMenuItem_tools_history.Name = "toolStripMenuItem_tools_history";
            this.toolStripMenuItem_tools_history.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_history.Text = "history";
            this.toolStripMenuItem_tools_history.Click += new System.EventHandler(this.toolStripMenuItem_tools_history_Click);
            // 
            // toolStripMenuItem_tools_fileSafe
            // 
            this.toolStripMenuItem_tools_fileSafe.Name = "toolStripMenuItem_tools_fileSafe";
            this.toolStripMenuItem_tools_fileSafe.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_fileSafe.Text = "fileSafe";
            this.toolStripMenuItem_tools_fileSafe.Click += new System.EventHandler(this.toolStripMenuItem_tools_filesafe_Click);
            // 
            // toolStripMenuItem_tools_bar5
            // 
            this.toolStripMenuItem_tools_bar5.Name = "toolStripMenuItem_tools_bar5";
            this.toolStripMenuItem_tools_bar5.Size = new System.Drawing.Size(245, 6);
            // 
            // toolStripMenuItem_tools_comrades
            // 
            this.toolStripMenuItem_tools_comrades.Name = "toolStripMenuItem_tools_comrades";
            this.toolStripMenuItem_tools_comrades.Size = new System.Drawing.Size(248, 22);
            this.toolStripMenuItem_tools_comrades.Text = "comrades";
            this.toolStripMenuItem_tools_comrades.Click += new System.EventHandler(this.toolStripMenuItem_tools_comrades_Click);
            // 
            // toolStripMenuItem_view
            // 
            this.toolStripMenuItem_view.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_view_toolbars,
            this.toolStripMenuItem_view_statusBar,
            this.toolStripSeparator7,
            this.toolStripMenuItem_view_shownBy,
            this.toolStripMenuItem_view_sortedBy,
            this.toolStripSeparator9,
            this.toolStripMenuItem_view_refresh});
            this.toolStripMenuItem_view.Name = "toolStripMenuItem_view";
            this.toolStripMenuItem_view.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_view.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_view_toolbars
            // 
            this.toolStripMenuItem_view_toolbars.Name = "toolStripMenuItem_view_toolbars";
            this.toolStripMenuItem_view_toolbars.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_toolbars.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_toolbars.Click += new System.EventHandler(this.toolStripMenuItem_view_toolbars_Click);
            // 
            // toolStripMenuItem_view_statusBar
            // 
            this.toolStripMenuItem_view_statusBar.Name = "toolStripMenuItem_view_statusBar";
            this.toolStripMenuItem_view_statusBar.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_statusBar.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_statusBar.Click += new System.EventHandler(this.toolStripMenuItem_view_statusBar_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(165, 6);
            // 
            // toolStripMenuItem_view_shownBy
            // 
            this.toolStripMenuItem_view_shownBy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_view_shownBy_details,
            this.toolStripMenuItem_view_shownBy_list,
            this.toolStripMenuItem_view_shownBy_icons,
            this.toolStripMenuItem_view_shownBy_tiles});
            this.toolStripMenuItem_view_shownBy.Name = "toolStripMenuItem_view_shownBy";
            this.toolStripMenuItem_view_shownBy.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_shownBy.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_view_shownBy_details
            // 
            this.toolStripMenuItem_view_shownBy_details.Checked = true;
            this.toolStripMenuItem_view_shownBy_details.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem_view_shownBy_details.Name = "toolStripMenuItem_view_shownBy_details";
            this.toolStripMenuItem_view_shownBy_details.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_shownBy_details.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_shownBy_details.Click += new System.EventHandler(this.toolStripMenuItem_view_shownBy_details_Click);
            // 
            // toolStripMenuItem_view_shownBy_list
            // 
            this.toolStripMenuItem_view_shownBy_list.Name = "toolStripMenuItem_view_shownBy_list";
            this.toolStripMenuItem_view_shownBy_list.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_shownBy_list.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_shownBy_list.Click += new System.EventHandler(this.toolStripMenuItem_view_shownBy_list_Click);
            // 
            // toolStripMenuItem_view_shownBy_icons
            // 
            this.toolStripMenuItem_view_shownBy_icons.Name = "toolStripMenuItem_view_shownBy_icons";
            this.toolStripMenuItem_view_shownBy_icons.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_shownBy_icons.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_shownBy_icons.Click += new System.EventHandler(this.toolStripMenuItem_view_shownBy_icons_Click);
            // 
            // toolStripMenuItem_view_shownBy_tiles
            // 
            this.toolStripMenuItem_view_shownBy_tiles.Name = "toolStripMenuItem_view_shownBy_tiles";
            this.toolStripMenuItem_view_shownBy_tiles.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_shownBy_tiles.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_shownBy_tiles.Click += new System.EventHandler(this.toolStripMenuItem_view_shownBy_tiles_Click);
            // 
            // toolStripMenuItem_view_sortedBy
            // 
            this.toolStripMenuItem_view_sortedBy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_view_sortedBy_name,
            this.toolStripMenuItem_view_sortedBy_size,
            this.toolStripMenuItem_view_sortedBy_type,
            this.toolStripMenuItem_view_sortedBy_modifiedDate,
            this.toolStripSeparator17,
            this.toolStripMenuItem_view_sortedBy_name_search});
            this.toolStripMenuItem_view_sortedBy.Name = "toolStripMenuItem_view_sortedBy";
            this.toolStripMenuItem_view_sortedBy.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_view_sortedBy_name
            // 
            this.toolStripMenuItem_view_sortedBy_name.Checked = true;
            this.toolStripMenuItem_view_sortedBy_name.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem_view_sortedBy_name.Name = "toolStripMenuItem_view_sortedBy_name";
            this.toolStripMenuItem_view_sortedBy_name.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy_name.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_sortedBy_name.Click += new System.EventHandler(this.toolStripMenuItem_view_sortedBy_name_Click);
            // 
            // toolStripMenuItem_view_sortedBy_size
            // 
            this.toolStripMenuItem_view_sortedBy_size.Name = "toolStripMenuItem_view_sortedBy_size";
            this.toolStripMenuItem_view_sortedBy_size.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy_size.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_sortedBy_size.Click += new System.EventHandler(this.toolStripMenuItem_view_sortedBy_size_Click);
            // 
            // toolStripMenuItem_view_sortedBy_type
            // 
            this.toolStripMenuItem_view_sortedBy_type.Name = "toolStripMenuItem_view_sortedBy_type";
            this.toolStripMenuItem_view_sortedBy_type.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy_type.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_sortedBy_type.Click += new System.EventHandler(this.toolStripMenuItem_view_sortedBy_type_Click);
            // 
            // toolStripMenuItem_view_sortedBy_modifiedDate
            // 
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Name = "toolStripMenuItem_view_sortedBy_modifiedDate";
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Click += new System.EventHandler(this.toolStripMenuItem_view_sortedBy_modifiedDate_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(165, 6);
            // 
            // toolStripMenuItem_view_sortedBy_name_search
            // 
            this.toolStripMenuItem_view_sortedBy_name_search.Name = "toolStripMenuItem_view_sortedBy_name_search";
            this.toolStripMenuItem_view_sortedBy_name_search.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_sortedBy_name_search.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_sortedBy_name_search.Click += new System.EventHandler(this.toolStripMenuItem_view_sortedBy_name_search_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(165, 6);
            // 
            // toolStripMenuItem_view_refresh
            // 
            this.toolStripMenuItem_view_refresh.Name = "toolStripMenuItem_view_refresh";
            this.toolStripMenuItem_view_refresh.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_view_refresh.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_view_refresh.Click += new System.EventHandler(this.toolStripMenuItem_view_refresh_Click);
            // 
            // toolStripMenuItem_settings
            // 
            this.toolStripMenuItem_settings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_settings_userProfile,
            this.toolStripSeparator11,
            this.toolStripMenuItem_settings_logIn,
            this.toolStripMenuItem_settings_logOut});
            this.toolStripMenuItem_settings.Name = "toolStripMenuItem_settings";
            this.toolStripMenuItem_settings.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_settings.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_settings_userProfile
            // 
            this.toolStripMenuItem_settings_userProfile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_settings_userprofile_add,
            this.toolStripMenuItem_settings_userprofile_delete,
            this.toolStripMenuItem_settings_userprofile_change,
            this.toolStripMenuItem_settings_userprofile_viewUser,
            this.toolStripSeparator16,
            this.toolStripMenuItem_settings_userprofile_password,
            this.toolStripMenuItem_settings_userprofile_subscribe});
            this.toolStripMenuItem_settings_userProfile.Name = "toolStripMenuItem_settings_userProfile";
            this.toolStripMenuItem_settings_userProfile.Size = new System.Drawing.Size(204, 22);
            this.toolStripMenuItem_settings_userProfile.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_settings_userprofile_add
            // 
            this.toolStripMenuItem_settings_userprofile_add.Name = "toolStripMenuItem_settings_userprofile_add";
            this.toolStripMenuItem_settings_userprofile_add.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_add.Text = "Add";
            this.toolStripMenuItem_settings_userprofile_add.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_add_Click);
            // 
            // toolStripMenuItem_settings_userprofile_delete
            // 
            this.toolStripMenuItem_settings_userprofile_delete.Name = "toolStripMenuItem_settings_userprofile_delete";
            this.toolStripMenuItem_settings_userprofile_delete.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_delete.Text = "Delete";
            this.toolStripMenuItem_settings_userprofile_delete.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_delete_Click);
            // 
            // toolStripMenuItem_settings_userprofile_change
            // 
            this.toolStripMenuItem_settings_userprofile_change.Name = "toolStripMenuItem_settings_userprofile_change";
            this.toolStripMenuItem_settings_userprofile_change.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_change.Text = "Change";
            this.toolStripMenuItem_settings_userprofile_change.DropDownOpening += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_change_DropDownOpening);
            this.toolStripMenuItem_settings_userprofile_change.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_change_Click);
            // 
            // toolStripMenuItem_settings_userprofile_viewUser
            // 
            this.toolStripMenuItem_settings_userprofile_viewUser.Name = "toolStripMenuItem_settings_userprofile_viewUser";
            this.toolStripMenuItem_settings_userprofile_viewUser.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_viewUser.Text = "View User";
            this.toolStripMenuItem_settings_userprofile_viewUser.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_viewUser_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(157, 6);
            // 
            // toolStripMenuItem_settings_userprofile_password
            // 
            this.toolStripMenuItem_settings_userprofile_password.Name = "toolStripMenuItem_settings_userprofile_password";
            this.toolStripMenuItem_settings_userprofile_password.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_password.Text = "Change Password";
            this.toolStripMenuItem_settings_userprofile_password.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_password_Click);
            // 
            // toolStripMenuItem_settings_userprofile_subscribe
            // 
            this.toolStripMenuItem_settings_userprofile_subscribe.Name = "toolStripMenuItem_settings_userprofile_subscribe";
            this.toolStripMenuItem_settings_userprofile_subscribe.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem_settings_userprofile_subscribe.Text = "Subscribe";
            this.toolStripMenuItem_settings_userprofile_subscribe.Click += new System.EventHandler(this.toolStripMenuItem_settings_userprofile_subscribe_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(201, 6);
            // 
            // toolStripMenuItem_settings_logIn
            // 
            this.toolStripMenuItem_settings_logIn.Name = "toolStripMenuItem_settings_logIn";
            this.toolStripMenuItem_settings_logIn.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.N)));
            this.toolStripMenuItem_settings_logIn.Size = new System.Drawing.Size(204, 22);
            this.toolStripMenuItem_settings_logIn.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_settings_logIn.Click += new System.EventHandler(this.toolStripMenuItem_settings_logIn_Click);
            // 
            // toolStripMenuItem_settings_logOut
            // 
            this.toolStripMenuItem_settings_logOut.Name = "toolStripMenuItem_settings_logOut";
            this.toolStripMenuItem_settings_logOut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.O)));
            this.toolStripMenuItem_settings_logOut.Size = new System.Drawing.Size(204, 22);
            this.toolStripMenuItem_settings_logOut.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_settings_logOut.Click += new System.EventHandler(this.toolStripMenuItem_settings_logOut_Click);
            // 
            // toolStripMenuItem_help
            // 
            this.toolStripMenuItem_help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_help_supportCenter,
            this.toolStripMenuItem_help_about});
            this.toolStripMenuItem_help.Name = "toolStripMenuItem_help";
            this.toolStripMenuItem_help.Size = new System.Drawing.Size(113, 20);
            this.toolStripMenuItem_help.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem_help_supportCenter
            // 
            this.toolStripMenuItem_help_supportCenter.Name = "toolStripMenuItem_help_supportCenter";
            this.toolStripMenuItem_help_supportCenter.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_help_supportCenter.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_help_supportCenter.Click += new System.EventHandler(this.toolStripMenuItem_help_supportCenter_Click);
            // 
            // toolStripMenuItem_help_about
            // 
            this.toolStripMenuItem_help_about.Name = "toolStripMenuItem_help_about";
            this.toolStripMenuItem_help_about.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem_help_about.Text = "toolStripMenuItem1";
            this.toolStripMenuItem_help_about.Click += new System.EventHandler(this.toolStripMenuItem_help_about_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_close,
            this.toolStripSeparator12,
            this.toolStripButton_copy,
            this.toolStripButton_paste,
            this.toolStripSeparator13,
            this.toolStripButton_refresh,
            this.toolStripSeparator14,
            this.toolStripButton_encode,
            this.toolStripButton_encryptTo,
            this.toolStripButton_decode,
            this.toolStripButton_open,
            this.toolStripButton_bookmarks,
            this.toolStripButton_search,
            this.toolStripSeparator15,
            this.toolStripButton_logIn,
            this.toolStripButton_logOut,
            this.toolStripButton_bar5,
            this.toolStripButton_history,
            this.toolStripButton_fileSafe,
            this.toolStripButton_comrades});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(877, 46);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButton_close
            // 
            this.toolStripButton_close.AutoToolTip = false;
            this.toolStripButton_close.Image = Properties.Resources.close;
            this.toolStripButton_close.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_close.Name = "toolStripButton_close";
            this.toolStripButton_close.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_close.Text = "toolStripButton1";
            this.toolStripButton_close.Click += new System.EventHandler(this.toolStripButton_close_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton_copy
            // 
            this.toolStripButton_copy.AutoToolTip = false;
            this.toolStripButton_copy.Image = Properties.Resources.copy;
            this.toolStripButton_copy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_copy.Name = "toolStripButton_copy";
            this.toolStripButton_copy.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_copy.Text = "toolStripButton1";
            this.toolStripButton_copy.Click += new System.EventHandler(this.toolStripButton_copy_Click);
            // 
            // toolStripButton_paste
            // 
            this.toolStripButton_paste.AutoToolTip = false;
            this.toolStripButton_paste.Image = Properties.Resources.paste;
            this.toolStripButton_paste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_paste.Name = "toolStripButton_paste";
            this.toolStripButton_paste.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_paste.Text = "toolStripButton1";
            this.toolStripButton_paste.Click += new System.EventHandler(this.toolStripButton_paste_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton_refresh
            // 
            this.toolStripButton_refresh.AutoToolTip = false;
            this.toolStripButton_refresh.Image = Properties.Resources.refresh;
            this.toolStripButton_refresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_refresh.Name = "toolStripButton_refresh";
            this.toolStripButton_refresh.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_refresh.Text = "toolStripButton1";
            this.toolStripButton_refresh.Click += new System.EventHandler(this.toolStripButton_refresh_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton_encode
            // 
            this.toolStripButton_encode.AutoToolTip = false;
            this.toolStripButton_encode.Image = Properties.Resources.encode;
            this.toolStripButton_encode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_encode.Name = "toolStripButton_encode";
            this.toolStripButton_encode.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_encode.Text = "toolStripButton1";
            this.toolStripButton_encode.Click += new System.EventHandler(this.toolStripButton_encode_Click);
            // 
            // toolStripButton_encryptTo
            // 
            this.toolStripButton_encryptTo.AutoToolTip = false;
            this.toolStripButton_encryptTo.Image = Properties.Resources.encryptto16;
            this.toolStripButton_encryptTo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_encryptTo.Name = "toolStripButton_encryptTo";
            this.toolStripButton_encryptTo.Size = new System.Drawing.Size(76, 20);
            this.toolStripButton_encryptTo.Text = "encryptTo";
            this.toolStripButton_encryptTo.Click += new System.EventHandler(this.toolStripButton_encryptTo_Click);
            // 
            // toolStripButton_decode
            // 
            this.toolStripButton_decode.AutoToolTip = false;
            this.toolStripButton_decode.Image = Properties.Resources.decode;
            this.toolStripButton_decode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_decode.Name = "toolStripButton_decode";
            this.toolStripButton_decode.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_decode.Text = "toolStripButton1";
            this.toolStripButton_decode.Click += new System.EventHandler(this.toolStripButton_decode_Click);
            // 
            // toolStripButton_open
            // 
            this.toolStripButton_open.AutoToolTip = false;
            this.toolStripButton_open.Image = Properties.Resources.open16;
            this.toolStripButton_open.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_open.Name = "toolStripButton_open";
            this.toolStripButton_open.Size = new System.Drawing.Size(51, 20);
            this.toolStripButton_open.Text = "open";
            this.toolStripButton_open.Click += new System.EventHandler(this.toolStripButton_open_Click);
            // 
            // toolStripButton_bookmarks
            // 
            this.toolStripButton_bookmarks.AutoToolTip = false;
            this.toolStripButton_bookmarks.Image = Properties.Resources.star48;
            this.toolStripButton_bookmarks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_bookmarks.Name = "toolStripButton_bookmarks";
            this.toolStripButton_bookmarks.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_bookmarks.Text = "toolStripButton1";
            this.toolStripButton_bookmarks.Click += new System.EventHandler(this.toolStripButton_bookmarks_Click);
            // 
            // toolStripButton_search
            // 
            this.toolStripButton_search.AutoToolTip = false;
            this.toolStripButton_search.Image = Properties.Resources.search;
            this.toolStripButton_search.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_search.Name = "toolStripButton_search";
            this.toolStripButton_search.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_search.Text = "toolStripButton1";
            this.toolStripButton_search.Click += new System.EventHandler(this.toolStripButton_search_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton_logIn
            // 
            this.toolStripButton_logIn.AutoToolTip = false;
            this.toolStripButton_logIn.Image = Properties.Resources.login;
            this.toolStripButton_logIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_logIn.Name = "toolStripButton_logIn";
            this.toolStripButton_logIn.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_logIn.Text = "toolStripButton1";
            this.toolStripButton_logIn.Click += new System.EventHandler(this.toolStripButton_logIn_Click);
            // 
            // toolStripButton_logOut
            // 
            this.toolStripButton_logOut.AutoToolTip = false;
            this.toolStripButton_logOut.Image = Properties.Resources.logout;
            this.toolStripButton_logOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_logOut.Name = "toolStripButton_logOut";
            this.toolStripButton_logOut.Size = new System.Drawing.Size(105, 20);
            this.toolStripButton_logOut.Text = "toolStripButton1";
            this.toolStripButton_logOut.Click += new System.EventHandler(this.toolStripButton_logOut_Click);
            // 
            // toolStripButton_bar5
            // 
            this.toolStripButton_bar5.Name = "toolStripButton_bar5";
            this.toolStripButton_bar5.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton_history
            // 
            this.toolStripButton_history.AutoToolTip = false;
            this.toolStripButton_history.Image = Properties.Resources.history16;
            this.toolStripButton_history.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_history.Name = "toolStripButton_history";
            this.toolStripButton_history.Size = new System.Drawing.Size(60, 20);
            this.toolStripButton_history.Text = "history";
            this.toolStripButton_history.Click += new System.EventHandler(this.toolStripButton_history_Click);
            // 
            // toolStripButton_fileSafe
            // 
            this.toolStripButton_fileSafe.AutoToolTip = false;
            this.toolStripButton_fileSafe.Image = Properties.Resources.filesafe16;
            this.toolStripButton_fileSafe.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_fileSafe.Name = "toolStripButton_fileSafe";
            this.toolStripButton_fileSafe.Size = new System.Drawing.Size(63, 20);
            this.toolStripButton_fileSafe.Text = "fileSafe";
            this.toolStripButton_fileSafe.Click += new System.EventHandler(this.toolStripButton_fileSafe_Click);
            // 
            // toolStripButton_comrades
            // 
            this.toolStripButton_comrades.AutoToolTip = false;
            this.toolStripButton_comrades.Image = Properties.Resources.comrade16;
            this.toolStripButton_comrades.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_comrades.Name = "toolStripButton_comrades";
            this.toolStripButton_comrades.Size = new System.Drawing.Size(73, 20);
            this.toolStripButton_comrades.Text = "comrades";
            this.toolStripButton_comrades.Click += new System.EventHandler(this.toolStripButton_comrades_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_info});
            this.statusStrip.Location = new System.Drawing.Point(0, 434);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(877, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_info
            // 
            this.toolStripStatusLabel_info.Name = "toolStripStatusLabel_info";
            this.toolStripStatusLabel_info.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabel_info.Text = "toolStripStatusLabel1";
            // 
            // timer_checkControlState
            // 
            this.timer_checkControlState.Interval = 500;
            this.timer_checkControlState.Tick += new System.EventHandler(this.timer_checkControlState_Tick);
            // 
            // fileManger
            // 
            this.fileManger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileManger.Location = new System.Drawing.Point(0, 70);
            this.fileManger.Name = "fileManger";
            this.fileManger.Size = new System.Drawing.Size(877, 364);
            this.fileManger.TabIndex = 4;
            // 
            // SecretDataManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(877, 456);
            this.Controls.Add(this.fileManger);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "SecretDataManagerForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.secretDataMaganer_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SecretDataMaganer_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// When true, the first tick that finds no current user opens the add-user dialog in forced
        /// mode. The tick then clears it, so the prompt is shown once rather than every 500 ms.
        /// Other code can set it back to true to prompt again.
        /// </summary>
        public bool promptAddUser = true;
        /// <summary>
        /// Construction order matters: layout first, then GlobalVars, then resource install and
        /// shortcut cleanup, then captions, edition switch, control setup and finally the timer.
        /// </summary>
        public SecretDataManagerForm()
        {
            // Every later statement touches controls that this call creates, so it must come
            // first.
            InitializeComponent();
            // Keeps the timer off until globalVars and the file control are ready, because the
            // tick handler reads both.
            timer_checkControlState.Enabled = false;

            // Must run before InstallExes, which needs globalVars.exeFileClean for the target
            // path.
            globalVars = new GlobalVars();
            // No try block guards this call, so an exception from reading the resource or creating
            // the file propagates out of the constructor, unlike the cleanup that follows.
            InstallExes();
            // Any error in here is swallowed, so a missing or locked Start Menu folder never stops
            // the window from opening.
            CleanLegacy();

            // set the icon
            Icon = CommonTools.GetProjectIcon();

            // culture
            this.Text = globalVars.culture.GetCultureText("secret_data_manager");
            // Each placeholder caption from the designer is replaced by a culture lookup keyed by
            // a short name. A key can differ from the item name, as with "file_name_1" for sort by
            // name.
            this.toolStripMenuItem_file.Text = globalVars.culture.GetCultureText("file");
            this.toolStripMenuItem_file_new.Text = globalVars.culture.GetCultureText("new");
            this.toolStripMenuItem_file_new_folder.Text = globalVars.culture.GetCultureText("folder");
            this.toolStripMenuItem_file_delete.Text = globalVars.culture.GetCultureText("delete");
            this.toolStripMenuItem_file_wipe.Text = globalVars.culture.GetCultureText("wipe");
            this.toolStripMenuItem_file_rename.Text = globalVars.culture.GetCultureText("rename");
            this.toolStripMenuItem_file_properties.Text = globalVars.culture.GetCultureText("properties");
            this.toolStripMenuItem_file_close.Text = globalVars.culture.GetCultureText("close");
            this.toolStripMenuItem_edit.Text = globalVars.culture.GetCultureText("edit");
            this.toolStripMenuItem_edit_copy.Text = globalVars.culture.GetCultureText("copy");
            this.toolStripMenuItem_edit_paste.Text = globalVars.culture.GetCultureText("paste");
            this.toolStripMenuItem_edit_copyToFolder.Text = globalVars.culture.GetCultureText("copy_to_folder");
            this.toolStripMenuItem_edit_moveToFolder.Text = globalVars.culture.GetCultureText("move_to_folder");
            this.toolStripMenuItem_edit_selectAll.Text = globalVars.culture.GetCultureText("select_all");
            this.toolStripMenuItem_edit_invertSelection.Text = globalVars.culture.GetCultureText("invert_selection");
            this.toolStripMenuItem_view.Text = globalVars.culture.GetCultureText("view");
            this.toolStripMenuItem_view_toolbars.Text = globalVars.culture.GetCultureText("toolbars");
            this.toolStripMenuItem_view_statusBar.Text = globalVars.culture.GetCultureText("status_bar");
            this.toolStripMenuItem_view_shownBy.Text = globalVars.culture.GetCultureText("shown_by");
            this.toolStripMenuItem_view_shownBy_details.Text = globalVars.culture.GetCultureText("details");
            this.toolStripMenuItem_view_shownBy_list.Text = globalVars.culture.GetCultureText("list");
            this.toolStripMenuItem_view_shownBy_icons.Text = globalVars.culture.GetCultureText("icons");
            this.toolStripMenuItem_view_shownBy_tiles.Text = globalVars.culture.GetCultureText("tiles");
            this.toolStripMenuItem_view_sortedBy.Text = globalVars.culture.GetCultureText("sorted_by");
            // Uses "file_name_1", while the search-list sort item below uses "file_name_search",
            // so the two name sorts can carry different labels.
            this.toolStripMenuItem_view_sortedBy_name.Text = globalVars.culture.GetCultureText("file_name_1");
            this.toolStripMenuItem_view_sortedBy_size.Text = globalVars.culture.GetCultureText("size");
            this.toolStripMenuItem_view_sortedBy_type.Text = globalVars.culture.GetCultureText("type");
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Text = globalVars.culture.GetCultureText("date_modified");
            this.toolStripMenuItem_view_sortedBy_name_search.Text = globalVars.culture.GetCultureText("file_name_search");
            this.toolStripMenuItem_view_refresh.Text = globalVars.culture.GetCultureText("refresh");
            this.toolStripMenuItem_tools.Text = globalVars.culture.GetCultureText("tools");
            this.toolStripMenuItem_tools_encode.Text = globalVars.culture.GetCultureText("encode");
            // The encrypt-to menu item and toolbar button share the "encrypt_to" key and show the
            // same caption.
            this.toolStripMenuItem_tools_encrptTo.Text = globalVars.culture.GetCultureText("encrypt_to");
            this.toolStripMenuItem_tools_decode.Text = globalVars.culture.GetCultureText("decode");
            this.toolStripMenuItem_tools_open.Text = globalVars.culture.GetCultureText("open");
            this.toolStripMenuItem_tools_search.Text = globalVars.culture.GetCultureText("search");
            this.toolStripMenuItem_tools_onlineService.Text = globalVars.culture.GetCultureText("online_service");
            // The Tools menu uses "open_bookmarks", while the toolbar button uses "bookmarks", so
            // their captions can differ.
            this.toolStripMenuItem_tools_bookmarks.Text = globalVars.culture.GetCultureText("open_bookmarks");
            this.toolStripMenuItem_tools_hideObjects.Text = globalVars.culture.GetCultureText("hide_objects");
            this.toolStripMenuItem_tools_history.Text = globalVars.culture.GetCultureText("history");
            this.toolStripMenuItem_tools_fileSafe.Text = globalVars.culture.GetCultureText("file_safe");
            this.toolStripMenuItem_tools_comrades.Text = globalVars.culture.GetCultureText("comrades");
            this.toolStripMenuItem_settings.Text = globalVars.culture.GetCultureText("settings");
            this.toolStripMenuItem_settings_userProfile.Text = globalVars.culture.GetCultureText("user_profile");
            this.toolStripMenuItem_settings_logIn.Text = globalVars.culture.GetCultureText("log_in");
            this.toolStripMenuItem_settings_logOut.Text = globalVars.culture.GetCultureText("log_out");
            // This overrides the "user_profile" text set a few lines above, so the submenu shows
            // the "users" text.
            this.toolStripMenuItem_settings_userProfile.Text = globalVars.culture.GetCultureText("users");
            this.toolStripMenuItem_settings_userprofile_add.Text = globalVars.culture.GetCultureText("add_user");
            this.toolStripMenuItem_settings_userprofile_delete.Text = globalVars.culture.GetCultureText("delete_user");
            this.toolStripMenuItem_settings_userprofile_change.Text = globalVars.culture.GetCultureText("change_user");
            // Labelled with "current_user_preference". Its click handler calls
            // userManager.UpdateUser.
            this.toolStripMenuItem_settings_userprofile_viewUser.Text = globalVars.culture.GetCultureText("current_user_preference");
            this.toolStripMenuItem_settings_userprofile_password.Text = globalVars.culture.GetCultureText("change_password");
            this.toolStripMenuItem_settings_userprofile_subscribe.Text = globalVars.culture.GetCultureText("apply_subscription");
            this.toolStripMenuItem_help.Text = globalVars.culture.GetCultureText("help");
            this.toolStripMenuItem_help_supportCenter.Text = globalVars.culture.GetCultureText("support_center");
            this.toolStripMenuItem_help_about.Text = globalVars.culture.GetCultureText("about");
            // Toolbar captions show beside their images, and AutoToolTip is off, so only this text
            // labels each button.
            this.toolStripButton_close.Text = globalVars.culture.GetCultureText("close");
            this.toolStripButton_copy.Text = globalVars.culture.GetCultureText("copy");
            this.toolStripButton_paste.Text = globalVars.culture.GetCultureText("paste");
            this.toolStripButton_refresh.Text = globalVars.culture.GetCultureText("refresh");
            this.toolStripButton_encode.Text = globalVars.culture.GetCultureText("encode");
            this.toolStripButton_encryptTo.Text = globalVars.culture.GetCultureText("encrypt_to");
            this.toolStripButton_decode.Text = globalVars.culture.GetCultureText("decode");
            this.toolStripButton_open.Text = globalVars.culture.GetCultureText("open");
            this.toolStripButton_search.Text = globalVars.culture.GetCultureText("search");
            this.toolStripButton_bookmarks.Text = globalVars.culture.GetCultureText("bookmarks");
            this.toolStripButton_logIn.Text = globalVars.culture.GetCultureText("log_in");
            this.toolStripButton_logOut.Text = globalVars.culture.GetCultureText("log_out");
            this.toolStripButton_history.Text = globalVars.culture.GetCultureText("history");
            this.toolStripButton_fileSafe.Text = globalVars.culture.GetCultureText("file_safe");
            this.toolStripButton_comrades.Text = globalVars.culture.GetCultureText("comrades");

            // menu items belongs different versions
            const string sdmVersion = "4";
            // Edition switch. With sdmVersion "4", neither branch runs and every tool stays
            // visible. Basic ("2") hides the separators, encrypt-to, history, file safe and
            // comrades. Standard ("3") hides only encrypt-to, comrades and the separator before
            // comrades. Because these are constants, exactly one outcome is fixed at build time.
            const string sdmVersionBasic = "2";
            const string sdmVersionStandard = "3";
            // With sdmVersion fixed at "4", this comparison and the next are both false. Changing
            // the constant to "2" or "3" is the only way to hide tools.
            if( sdmVersion.Equals(sdmVersionBasic) )
            {
                this.toolStripMenuItem_tools_bar4.Visible = false;
                this.toolStripMenuItem_tools_bar5.Visible = false;
                this.toolStripMenuItem_tools_encrptTo.Visible = false;
                this.toolStripMenuItem_tools_history.Visible = false;
                this.toolStripMenuItem_tools_fileSafe.Visible = false;
                this.toolStripMenuItem_tools_comrades.Visible = false;

                // Basic hides both the toolbar separator before history and the three buttons
                // after it, so the toolbar ends at log out.
                this.toolStripButton_bar5.Visible = false;
                this.toolStripButton_history.Visible = false;
                this.toolStripButton_fileSafe.Visible = false;
                this.toolStripButton_comrades.Visible = false;
                this.toolStripButton_encryptTo.Visible = false;
            }
            else if( sdmVersion.Equals(sdmVersionStandard) )
            {
                // Standard keeps bar4, history and file safe visible, so only the comrades group
                // and encrypt-to go away.
                this.toolStripMenuItem_tools_bar5.Visible = false;
                this.toolStripMenuItem_tools_encrptTo.Visible = false;
                this.toolStripMenuItem_tools_comrades.Visible = false;

                // The toolbar separator bar5 stays visible in standard because history and file
                // safe still follow it.
                this.toolStripButton_comrades.Visible = false;
                this.toolStripButton_encryptTo.Visible = false;
            }
            // the file and folder manager: fileManager
            this.fileManger.InitParas(this);
            // The search area starts visible. This mirrors the shown branch of CloseSearchArea:
            // the menu item is checked and the toolbar button is disabled.
            this.toolStripMenuItem_tools_search.Checked = true;
            // Disabled because a search button that can only reopen the area has nothing to do
            // while the area is already shown.
            this.toolStripButton_search.Enabled = false;
            // Runs after InitParas has given the control this form.
            this.fileManger.ShowPanel2(true);

            // customized function saved in global variable
            globalVars.showOpenedFiles = ShowBookmarksDlg;
            // The delegates let code that only holds globalVars open the bookmarks and properties
            // dialogs owned by this form.
            globalVars.showProperties = ShowhowPropertiesDlg;
       
            // Enabled last so the first tick sees a fully built form.
            timer_checkControlState.Enabled = true;
        }
        /// <summary>
        /// Removes older Start Menu shortcuts. It searches every subfolder of the user's Start
        /// Menu, and for each of the two patterns it deletes only the first match. Any failure,
        /// such as a missing folder, access denied or a locked file, is ignored so startup
        /// continues.
        /// </summary>
        private void CleanLegacy()
        {
            // Resolves the current user's Start Menu folder. The lookup sits outside the try
            // block, and the search below is inside it.
            string startMenuPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
            try
            {
                // The trailing wildcard matches any suffix after the fixed prefix, and
                // AllDirectories also searches every program subfolder.
                string[] files = Directory.GetFiles(startMenuPath, "Secret Data Manager*.url", SearchOption.AllDirectories);
                // Zero matches skips the delete. This is the usual case once the old shortcuts are
                // gone.
                if (files.Length > 0)
                {
                    // Only files[0] is removed. With two matching .url files, one start deletes
                    // one, and the next start finds the other as files[0] and deletes it.
                    File.Delete(files[0]);
                }
                // Reuses the array for the second pattern. If the first delete throws, control
                // jumps to catch and this search does not run on that start.
                files = Directory.GetFiles(startMenuPath, "Secret Data Manager*.appref-ms", SearchOption.AllDirectories);
                if (files.Length > 0)
                {
                    // As above, a single match per start is deleted.
                    File.Delete(files[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extracts an embedded resource to globalVars.exeFileClean the first time only. An
        /// existing file is never overwritten, so a newer resource does not replace an older copy
        /// on disk.
        /// </summary>
        private void InstallExes()
        {
            // Resources are looked up in the assembly that holds this form.
            Assembly asembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The manifest name joins the default namespace, the Resources folder and the file
            // name with dots. A renamed or moved file changes this lookup.
            Stream s = asembly.GetManifestResourceStream("SecretDataManager.Resources.smdsdelete.dat");
            // BinaryReader rejects a null stream, so a missing resource fails here before any file
            // is touched.
            BinaryReader br = new BinaryReader(s);
            // At most 512 * 1024 = 524,288 bytes are read. A shorter stream yields a shorter
            // array, and b.Length is the number actually written.
            byte[] b = br.ReadBytes(512 * 1024);
            // Closing the reader also closes the resource stream it wraps.
            br.Close();
            // File.Exists also returns false for a path it cannot check, so access problems
            // surface at the FileStream constructor instead.
            if (!File.Exists(globalVars.exeFileClean))
            {
                // CreateNew throws if the file appears between the Exists check and this call, so
                // an existing file is never truncated.
                FileStream fs = new FileStream(globalVars.exeFileClean, System.IO.FileMode.CreateNew);
                // Writes exactly the bytes read. A 300,000-byte resource is copied whole, and a
                // 600,000-byte one would be cut to its first 524,288 bytes.
                fs.Write(b, 0, b.Length);
                // Closing flushes the data and releases the file so other code can open it.
                fs.Close();
            }
        }

        /// <summary>
        /// Wired to Load but empty. All setup happens in the constructor.
        /// </summary>
        private void secretDataMaganer_Load(object sender, EventArgs e)
        {
        }

        //--------------------------------------------------------------------------
        public void ShowBookmarksDlg(Form form,int appType, string msg )
        {
            // Reached through globalVars.showOpenedFiles. The caller's appType and message go
            // straight to the dialog, with this form as its owner.
            DlgBookmarks dlgBookmarks = new DlgBookmarks(this,appType, msg);
            // No ShowDialog follows. The dialog is disposed as soon as InitialzeGld returns.
            dlgBookmarks.InitialzeGld();
            dlgBookmarks.Dispose();
        }

        //--------------------------------------------------------------------------
        public void ShowhowPropertiesDlg(Form form, string pathFile, int appType )
        {
            // Reached through globalVars.showProperties. The dialog is shown modally and disposed
            // once it closes.
            DlgProperties dlgProperties = new DlgProperties(this, pathFile, appType);
            dlgProperties.ShowDialog();
            dlgProperties.Dispose();
        }

        //--------------------------------------------------------------------------
        private void toolStripButton_logOut_Click(object sender, EventArgs e)
        {
            // The button and the menu item both call Logout. The next tick, at most 500 ms later,
            // switches the login-dependent tools off.
            globalVars.userManager.Logout();
        }
        private void toolStripMenuItem_settings_logOut_Click(object sender, EventArgs e)
        {
            globalVars.userManager.Logout();
        }

        private void toolStripMenuItem_settings_logIn_Click(object sender, EventArgs e)
        {
            // The menu item and button share this call. The tick re-enables the logged-in tools
            // once beLogined turns true.
            globalVars.userManager.Login();
        }

        private void toolStripButton_logIn_Click(object sender, EventArgs e)
        {
            globalVars.userManager.Login();
        }

        private void toolStripButton_close_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the toolbar, the File menu and the window frame all
            // reach the same shutdown path.
            Close();
        }

        private void toolStripMenuItem_file_close_Click(object sender, EventArgs e)
        {
            // Alt+Shift+E also ends up here.
            Close();
        }
        private void SecretDataMaganer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Always passes false, so every interactive close is treated as a normal exit. The
            // event's Cancel flag is left untouched.
            SecretDataMaganer_Close(false);
        }
        /// <summary>
        /// Shared shutdown path. Opened files are closed in both modes. Only a normal exit writes
        /// the close action, and only for a logged-in user, and then saves the user list. An error
        /// exit skips both.
        /// </summary>
        public void SecretDataMaganer_Close(bool beErrorExit)
        {
            // Opened files are closed first in both modes. Only after that are the history entry
            // and the user list written.
            globalVars.fileManager.CloseOpenedFiles(beErrorExit);

            if (!beErrorExit)
            {
                // A user who is not logged in adds no history entry.
                if (globalVars.userManager.beLogined)
                {
                    // Logged as action type "2".
                    globalVars.historyManager.AddNewAction("2", "Close application.");
                }
                // Runs on every normal exit, whether or not a user is logged in.
                globalVars.userManager.SaveUsers();
            }
        }

        //--------------------------------------------------------------------------
        // Tool buttons and menu 
        private void toolStripButton_decode_Click(object sender, EventArgs e)
        {
            // Every toolbar button forwards with a null sender. The menu handlers ignore the
            // sender, except add-user, where null means forced mode.
            toolStripMenuItem_tools_decode_Click(null, null);
        }

        private void toolStripButton_encode_Click(object sender, EventArgs e)
        {
            // Forwards with nulls, as every toolbar button does. The encode handler does not read
            // its arguments.
            toolStripMenuItem_tools_encode_Click(null, null);
        }

        private void toolStripButton_encryptTo_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_tools_encrptTo_Click(null, null);
        }
        private void toolStripButton_open_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_tools_open_Click(null, null);
        }

        private void toolStripMenuItem_tools_decode_Click(object sender, EventArgs e)
        {
            // The timer enables this only when either list's selection reports Decode.
            fileManger.DecodeContent();
        }

        private void toolStripMenuItem_tools_encode_Click(object sender, EventArgs e)
        {
            // Enabled by the timer when the Encode flag is set in either list.
            fileManger.EncodeContent();
        }
        private void toolStripMenuItem_tools_encrptTo_Click(object sender, EventArgs e)
        {
            // Follows exactly the same enable rule as encode, so the two always switch together.
            fileManger.EncryptToContent();
        }
        private void toolStripMenuItem_tools_open_Click(object sender, EventArgs e)
        {
            // Enabled only when a single list has both Decode and Rename set.
            fileManger.OpenContent();
        }

        //--------------------------------------------------------------------------
        private void toolStripMenuItem_help_about_Click(object sender, EventArgs e)
        {
            // The about dialog receives globalVars, and InitialzeGld runs before it is shown.
            DlgAbout dlgAbout = new DlgAbout(globalVars);
            dlgAbout.InitialzeGld();
            // Modal, so Dispose runs only after the user closes the dialog.
            dlgAbout.ShowDialog();
            dlgAbout.Dispose();
        }

        private void toolStripMenuItem_help_supportCenter_Click(object sender, EventArgs e)
        {
            // Only one support window is kept in globalVars. Any earlier one is disposed before it
            // is replaced. It is shown modeless, so the main window stays usable.
            if (globalVars.dlgHelper != null)
            {
                globalVars.dlgHelper.Dispose();
            }
            globalVars.dlgHelper = new DlgHelper(globalVars);
            globalVars.dlgHelper.InitialzeGld();
            // Show returns at once. The window stays referenced by globalVars.dlgHelper until the
            // next click disposes and replaces it.
            globalVars.dlgHelper.Show();

        }
 
        private void timer_checkControlState_Tick(object sender, EventArgs e)
        {
            // The timer is off for the whole tick and turned back on only at the end. While the
            // forced add-user dialog runs its modal loop, no second tick can start.
            timer_checkControlState.Enabled = false;
            // The && operators short-circuit, so dlgMsgList is examined only while a user is
            // logged in.
            if (globalVars.userManager.beLogined &&
                globalVars.dlgMsgList.Visible == false &&
                globalVars.dlgMsgList.GetListItemLength() == 0)
            {
                // Called only when a user is logged in and the message list is hidden and empty.
                globalVars.fileManager.DarkSchedule();
            }

            // statusStrip info
            if (globalVars.userManager.beLogined)
            {
                // The color is set before the text and chosen from beLogined alone.
                toolStripStatusLabel_info.ForeColor = Color.Green;
            }
            else
            {
                toolStripStatusLabel_info.ForeColor = Color.Indigo;
            }
            // The status line reads: culture "current_user_is" text, a space, the user name, "; ",
            // then the opened-file message. Its color is green when logged in and indigo
            // otherwise.
            toolStripStatusLabel_info.Text = globalVars.culture.GetCultureText("current_user_is") + " " +
            globalVars.userManager.GetCurrentUserName() + "; " +
            globalVars.fileManager.OpenedFileMsg();

            {
                // The three selection states are read once per tick into locals, and every rule
                // below uses them.
                SelectedFileStatus searchStatus = fileManger.SearchListSelectedFiles;
                SelectedFileStatus displayStatus = fileManger.DisplayListSelectedFiles;
                SelectedFolderStatus folderStatus = fileManger.DisplayListSelectedFolder;
                // no user at the begainning of the program
                if (globalVars.userManager.hasCurrentUser())
                {
                    // menus belongs to user management
                    if (globalVars.userManager.beLogined == true)
                    {
                        this.toolStripMenuItem_settings_logIn.Enabled = false;
                        this.toolStripMenuItem_settings_logOut.Enabled = true;
                        this.toolStripMenuItem_tools_bookmarks.Enabled = true;
                        this.toolStripMenuItem_tools_hideObjects.Enabled = true;
                        this.toolStripMenuItem_tools_history.Enabled = true;
                        // Login-dependent tools: bookmarks, hide objects, history, comrades and
                        // file safe. Hide objects has a menu item but no toolbar button.
                        this.toolStripMenuItem_tools_comrades.Enabled = true;
                        this.toolStripMenuItem_tools_fileSafe.Enabled = true;

                        this.toolStripButton_logIn.Enabled = false;
                        this.toolStripButton_logOut.Enabled = true;
                        this.toolStripButton_bookmarks.Enabled = true;
                        this.toolStripButton_history.Enabled = true;
                        this.toolStripButton_comrades.Enabled = true;
                        this.toolStripButton_fileSafe.Enabled = true;
                    }
                    else
                    {
                        // If a user exists but is not logged in, log in is offered and the
                        // login-only tools are off. Encode, decode and open still follow the
                        // selection below.
                        this.toolStripButton_logIn.Enabled = true;
                        this.toolStripButton_logOut.Enabled = false;
                        this.toolStripButton_bookmarks.Enabled = false;
                        this.toolStripButton_history.Enabled = false;
                        this.toolStripButton_comrades.Enabled = false;
                        this.toolStripButton_fileSafe.Enabled = false;

                        this.toolStripMenuItem_settings_logIn.Enabled = true;
                        this.toolStripMenuItem_settings_logOut.Enabled = false;
                        this.toolStripMenuItem_tools_bookmarks.Enabled = false;
                        this.toolStripMenuItem_tools_hideObjects.Enabled = false;
                        this.toolStripMenuItem_tools_history.Enabled = false;
                        this.toolStripMenuItem_tools_comrades.Enabled = false;
                        this.toolStripMenuItem_tools_fileSafe.Enabled = false;
                    }

                    // menus belongs to tools
                    if (displayStatus.Encode || searchStatus.Encode )
                    {
                        // Either list is enough. For example, an encodable file in the display
                        // list with nothing selected in the search list still enables encode and
                        // encrypt-to.
                        this.toolStripButton_encode.Enabled = true;
                        this.toolStripMenuItem_tools_encode.Enabled = true;
                        this.toolStripButton_encryptTo.Enabled = true;
                        this.toolStripMenuItem_tools_encrptTo.Enabled = true;
                    }
                    else
                    {
                        this.toolStripButton_encode.Enabled = false;
                        this.toolStripMenuItem_tools_encode.Enabled = false;
                        this.toolStripButton_encryptTo.Enabled = false;
                        this.toolStripMenuItem_tools_encrptTo.Enabled = false;
                    }
                    if (displayStatus.Decode || searchStatus.Decode)
                    {
                        // Decode, like encode, takes an OR across the two lists.
                        this.toolStripButton_decode.Enabled = true;
                        this.toolStripMenuItem_tools_decode.Enabled = true;
                    }
                    else
                    {
                        this.toolStripButton_decode.Enabled = false;
                        this.toolStripMenuItem_tools_decode.Enabled = false;
                    }
                    // Open needs Decode and Rename both set on the same list. Decode in one list
                    // and Rename in the other does not enable it.
                    if ((displayStatus.Decode && displayStatus.Rename) || (searchStatus.Decode && searchStatus.Rename))
                    {
                        // Example: the display list reports Decode and Rename, so open is enabled.
                        // If the display list reports only Decode and the search list only Rename,
                        // open stays off.
                        this.toolStripButton_open.Enabled = true;
                        this.toolStripMenuItem_tools_open.Enabled = true;
                    }
                    else
                    {
                        this.toolStripButton_open.Enabled = false;
                        this.toolStripMenuItem_tools_open.Enabled = false;
                    }
                    // Runs only while a current user exists. It receives the login state.
                    this.fileManger.displayFileList.AdjustSafeTreeNode(globalVars.userManager.beLogined);
                }
                else // no current user
                {
                    // With no current user there is nobody to log in as, so log in is disabled
                    // too. Every selection-based tool is switched off as well.
                    this.toolStripMenuItem_settings_logIn.Enabled = false;
                    this.toolStripMenuItem_settings_logOut.Enabled = false;
                    this.toolStripMenuItem_tools_bookmarks.Enabled = false;
                    this.toolStripMenuItem_tools_hideObjects.Enabled = false;
                    this.toolStripButton_logIn.Enabled = false;
                    this.toolStripButton_logOut.Enabled = false;
                    this.toolStripButton_bookmarks.Enabled = false;

                    this.toolStripButton_decode.Enabled = false;
                    this.toolStripMenuItem_tools_decode.Enabled = false;
                    this.toolStripButton_open.Enabled = false;
                    this.toolStripMenuItem_tools_open.Enabled = false;
                    this.toolStripButton_encode.Enabled = false;
                    this.toolStripMenuItem_tools_encode.Enabled = false;
                    this.toolStripButton_encryptTo.Enabled = false;
                    this.toolStripMenuItem_tools_encrptTo.Enabled = false;
                    this.toolStripMenuItem_tools_history.Enabled = false;
                    this.toolStripMenuItem_tools_comrades.Enabled = false;
                    this.toolStripMenuItem_tools_fileSafe.Enabled = false;
                    this.toolStripButton_history.Enabled = false;
                    this.toolStripButton_comrades.Enabled = false;
                    this.toolStripButton_fileSafe.Enabled = false;

                    // Passing a null sender puts the add-user dialog into forced mode.
                    if (promptAddUser)
                    {
                        // The dialog is modal and runs inside the tick while the timer is off, so
                        // no second prompt can stack.
                        this.toolStripMenuItem_settings_userprofile_add_Click(null, null);
                    }
                    // Cleared after the dialog closes. If it still leaves no current user, later
                    // ticks keep the tools disabled without prompting again.
                    promptAddUser = false;
                }
                // copy paste
                if( ((globalVars.fileManager.copyDirs.Count > 0) && folderStatus.Selected) ||
                    ((globalVars.fileManager.copyFiles.Count > 0) && (folderStatus.Selected || displayStatus.DeleteCopyMove || searchStatus.DeleteCopyMove)))
                {
                    // Copied folders need a target folder, while copied files can also go to a
                    // file selection. One copied folder and no copied files with only a file
                    // selected leaves paste off, and three copied files with a DeleteCopyMove file
                    // selected turn it on.
                    this.toolStripButton_paste.Enabled = true;
                    this.toolStripMenuItem_edit_paste.Enabled = true;
                }
                else
                {
                    this.toolStripButton_paste.Enabled = false;
                    this.toolStripMenuItem_edit_paste.Enabled = false;
                }
                // The root folder alone cannot be copied. SelectedExceptRoot is used here while
                // paste uses Selected.
                if (folderStatus.SelectedExceptRoot || displayStatus.DeleteCopyMove || searchStatus.DeleteCopyMove)
                {
                    // Copy is enabled even when both copy lists are empty, since it is the step
                    // that fills them.
                    this.toolStripButton_copy.Enabled = true;
                    this.toolStripMenuItem_edit_copy.Enabled = true;
                }
                else
                {
                    this.toolStripButton_copy.Enabled = false;
                    this.toolStripMenuItem_edit_copy.Enabled = false;
                }

                // refresh
                if (folderStatus.Selected || displayStatus.DeleteCopyMove || searchStatus.DeleteCopyMove)
                {
                    // Unlike copy, refresh accepts the root folder, because it uses Selected.
                    this.toolStripButton_refresh.Enabled = true;
                    this.toolStripMenuItem_view_refresh.Enabled = true;
                }
                else
                {
                    this.toolStripButton_refresh.Enabled = false;
                    this.toolStripMenuItem_view_refresh.Enabled = false;
                }
            }
            // Re-armed only after every update above has completed.
            timer_checkControlState.Enabled = true;
        }

        //--------------------------------------------------------------------------
        // user management
        private void toolStripMenuItem_settings_userprofile_add_Click(object sender, EventArgs e)
        {
            // The dialog works on globalVars, so a user it adds becomes visible to the next tick.
            DlgAddUser dlgAddUser = new DlgAddUser(globalVars);
            bool forceAdd = false;
            // A null sender comes only from the timer's first-run prompt. The menu click passes
            // its item, which shows the dialog in normal mode.
            if (sender == null)
            {
                forceAdd = true;
            }
            dlgAddUser.InitialzeGld(forceAdd);
            // Modal, so the caller, either the menu or the tick, waits until the dialog closes.
            dlgAddUser.ShowDialog();
            dlgAddUser.Dispose();
        }

        private void toolStripMenuItem_settings_userprofile_delete_Click(object sender, EventArgs e)
        {
            // The current id is read before deletion so that any change can be detected
            // afterwards.
            string userId = globalVars.userManager.GetCurrentValue("user_id");
            globalVars.userManager.DeleteUser();
            // If the current id differs after the call, for example because another user became
            // current, the view is reset to that user's default folder. An unchanged id leaves the
            // view alone.
            if (!userId.Equals(globalVars.userManager.GetCurrentValue("user_id")))
            {
                this.ShowUserDefaultFolder();
            }
        }

        /// <summary>
        /// After a change of user: lists the now current user's default folder (nothing when it is
        /// not there) and selects it in the tree, as at the start; the search pane shows that
        /// user's look-in and no results.
        /// </summary>
        public void ShowUserDefaultFolder()
        {
            // Clears the tree selection before the search pane is reset and the new folder is
            // listed and selected.
            fileManger.displayFileList.ClearTreeSelectedItems();
            fileManger.searchFiles.SetDefaultPath();
            fileManger.searchFiles.ClearItems();
            fileManger.displayFileList.ShowFileItems(globalVars.userManager.DefaultPath);
            // Runs after the list is filled, so the tree and the list end up on the same default
            // path.
            fileManger.displayFileList.InitTreeNodeByPath(globalVars.userManager.DefaultPath);
        }

        private void toolStripMenuItem_settings_userprofile_change_Click(object sender, EventArgs e)
        {
            // A plain click shows the user menu through the static UsersMeun.Show with this form.
            UsersMeun.Show(this);
        }

        /// <summary>
        /// A new UsersMeun is attached to the Change item each time its drop-down opens, so the
        /// user list reflects the current users.
        /// </summary>
        private void toolStripMenuItem_settings_userprofile_change_DropDownOpening(object sender, EventArgs e)
        {
            // No reference to the new UsersMeun is kept in this class.
            new UsersMeun(toolStripMenuItem_settings_userprofile_change, this);
        }

        private void toolStripMenuItem_settings_userprofile_viewUser_Click(object sender, EventArgs e)
        {
            // Labelled with the current-user preference text. The user manager does the work.
            globalVars.userManager.UpdateUser();
        }

        private void toolStripMenuItem_settings_userprofile_password_Click(object sender, EventArgs e)
        {
            globalVars.userManager.ChangePassword();
        }

        private void toolStripMenuItem_tools_onlineService_Click(object sender, EventArgs e)
        {
            // Sits in the Tools menu but is handled by the user manager.
            globalVars.userManager.OnlineService();
        }

        private void toolStripMenuItem_settings_userprofile_subscribe_Click(object sender, EventArgs e)
        {
            // Sits under the user-profile submenu and is handled by the user manager.
            globalVars.userManager.ApplySubscription();
        }


        //--------------------------------------------------------------------------
        // show search area
        private void toolStripMenuItem_tools_search_Click(object sender, EventArgs e)
        {
            // reverse the property
            globalVars.fileManager.searchShow = !globalVars.fileManager.searchShow;
            // The flag is flipped, then the UI is synced. Starting from shown, a click sets it
            // false, hides the area and enables the button. A later button click sets it true
            // again.
            this.CloseSearchArea();
        }
        private void toolStripButton_search_Click(object sender, EventArgs e)
        {
            // The button is enabled only while the area is hidden, so this path only ever reopens
            // the area.
            toolStripMenuItem_tools_search_Click(null,null);
        }

        /// <summary>
        /// Makes the UI match globalVars.fileManager.searchShow. While the area is shown, the
        /// toolbar button is disabled, so it can only reopen the area. Hiding also clears the
        /// search selection. The selection is restored in both cases.
        /// </summary>
        public void CloseSearchArea()
        {
            if (globalVars.fileManager.searchShow)
            {
                this.toolStripMenuItem_tools_search.Checked = true;
                this.toolStripButton_search.Enabled = false;
                // Shows the second panel of the fileManger control, where the search list sits.
                this.fileManger.ShowPanel2(true);
            }
            else
            {
                this.toolStripMenuItem_tools_search.Checked = false;
                this.toolStripButton_search.Enabled = true;
                this.fileManger.ShowPanel2(false);
                // Search selections are cleared when the area hides, so hidden search rows no
                // longer feed the enable rules.
                this.fileManger.ClearSearchSelected();
            }
            // Runs in both branches, after the panel change.
            this.fileManger.RestoreSelectedItems();
        }            


        //--------------------------------------------------------------------------
        // refresh
        private void toolStripButton_refresh_Click(object sender, EventArgs e)
        {
            // Refresh is the target that the menu item forwards to, not the other way round.
            fileManger.RefreshContent();
        }

        private void toolStripMenuItem_view_refresh_Click(object sender, EventArgs e)
        {
            // Unlike other menu and button pairs, the menu item calls the button handler here.
            toolStripButton_refresh_Click(null, null);
        }

        //--------------------------------------------------------------------------
        // copy and paste
        private void toolStripButton_copy_Click(object sender, EventArgs e)
        {
            // Forwards to the Edit menu handler, which Ctrl+C also triggers.
            toolStripMenuItem_edit_copy_Click(null,null);
        }
        private void toolStripButton_paste_Click(object sender, EventArgs e)
        {
            // Forwards to the Edit menu handler, which Ctrl+V also triggers.
            toolStripMenuItem_edit_paste_Click(null, null);
        }
        //--------------------------------------------------------------------------
        // Edit
        private void toolStripMenuItem_edit_copy_Click(object sender, EventArgs e)
        {
            // The timer rules read copy state from globalVars.fileManager's copyDirs and
            // copyFiles, not from this control.
            fileManger.CopyContent();
        }
        private void toolStripMenuItem_edit_paste_Click(object sender, EventArgs e)
        {
            // The timer enables this only when those copy lists fit the current selection.
            fileManger.PasteContent();
        }
        //--------------------------------------------------------------------------
        // the file menu
        private void toolStripMenuItem_file_delete_Click(object sender, EventArgs e)
        {
            // Enabled in MenuActivate for a non-root folder or for a file in either list that
            // allows DeleteCopyMove.
            fileManger.DeleteContent();
        }
        private void toolStripMenuItem_file_wipe_Click(object sender, EventArgs e)
        {
            // Same enable rule as delete, so the two always switch together.
            fileManger.WipeContent();
        }
        private void toolStripMenuItem_file_rename_Click(object sender, EventArgs e)
        {
            // Enabled for a non-root folder or for a file whose selection reports Rename.
            fileManger.RenameContent();
        }

        private void toolStripMenuItem_file_properties_Click(object sender, EventArgs e)
        {
            // No enable rule applies to properties in this class.
            fileManger.PropertiesFileFolder();
        }

        private void toolStripMenuItem_edit_copyToFolder_Click(object sender, EventArgs e)
        {
            // Always enabled, because no code here sets its Enabled.
            fileManger.CopyToFolder();
        }

        private void toolStripMenuItem_edit_moveToFolder_Click(object sender, EventArgs e)
        {
            // Like copy to folder, it has no enable rule in this form.
            fileManger.MoveToFolder();
        }
        private void toolStripMenuItem_edit_selectAll_Click(object sender, EventArgs e)
        {
            fileManger.SelectAllItems();
        }

        private void toolStripMenuItem_edit_invertSelection_Click(object sender, EventArgs e)
        {
            fileManger.InvertSelection();
        }
        private void toolStripMenuItem_file_new_folder_Click(object sender, EventArgs e)
        {
            // Enabled in MenuActivate whenever any folder is selected, root included.
            fileManger.AddNewFolder();
        }

        /// <summary>
        /// The File, Edit and View enable and check states are computed when the menu bar
        /// activates, not by the timer.
        /// </summary>
        private void menuStrip_MenuActivate(object sender, EventArgs e)
        {
            // Read fresh each time the menu bar activates, so the File items reflect the selection
            // at that moment.
            SelectedFileStatus searchStatus = fileManger.SearchListSelectedFiles;
            SelectedFileStatus displayStatus = fileManger.DisplayListSelectedFiles;
            SelectedFolderStatus folderStatus = fileManger.DisplayListSelectedFolder;
            // forlder menu
            if (folderStatus.Selected)
            {
                // The root folder counts here because Selected, not SelectedExceptRoot, is tested.
                this.toolStripMenuItem_file_new_folder.Enabled = true;
            }
            else
            {
                this.toolStripMenuItem_file_new_folder.Enabled = false;
            }
            // Delete and wipe share one rule: a non-root folder, or a file in either list that
            // allows DeleteCopyMove.
            if (folderStatus.SelectedExceptRoot || displayStatus.DeleteCopyMove || searchStatus.DeleteCopyMove)
            {
                this.toolStripMenuItem_file_delete.Enabled = true;
                this.toolStripMenuItem_file_wipe.Enabled = true;
            }
            else
            {
                this.toolStripMenuItem_file_delete.Enabled = false;
                this.toolStripMenuItem_file_wipe.Enabled = false;
            }
            if (folderStatus.SelectedExceptRoot || displayStatus.Rename || searchStatus.Rename)
            {
                this.toolStripMenuItem_file_rename.Enabled = true;
            }
            else
            {
                this.toolStripMenuItem_file_rename.Enabled = false;
            }
            //
            // display 
            //
            toolStripMenuItem_view_toolbars.Checked = toolStrip.Visible;
            // Both check marks are copied from actual visibility, so they stay correct however the
            // strips were hidden.
            toolStripMenuItem_view_statusBar.Checked = statusStrip.Visible;
            // Sorting by size, type or date is offered only in Details view, where those columns
            // are visible. Name sorting is always available.
            if (fileManger.displayFileList.GetDisplayListView() == View.Details)
            {
                // Details is the only view where these three sort items are offered.
                this.toolStripMenuItem_view_sortedBy_size.Enabled = true;
                this.toolStripMenuItem_view_sortedBy_type.Enabled = true;
                this.toolStripMenuItem_view_sortedBy_modifiedDate.Enabled = true;
            }
            else
            {
                this.toolStripMenuItem_view_sortedBy_size.Enabled = false;
                this.toolStripMenuItem_view_sortedBy_type.Enabled = false;
                this.toolStripMenuItem_view_sortedBy_modifiedDate.Enabled = false;
            }
            // Sort column index: 0 name, 1 size, 2 type, 3 modified date. Any other value leaves
            // all four unchecked.
            int column = fileManger.displayFileList.GetCurrentColumn();
            // All four are cleared first, so a column index outside 0 to 3 leaves none checked.
            this.toolStripMenuItem_view_sortedBy_name.Checked = false;
            this.toolStripMenuItem_view_sortedBy_size.Checked = false;
            this.toolStripMenuItem_view_sortedBy_type.Checked = false;
            this.toolStripMenuItem_view_sortedBy_modifiedDate.Checked = false;
            if (column == 0)
            {
                this.toolStripMenuItem_view_sortedBy_name.Checked = true;
            }
            else if (column == 1)
            {
                this.toolStripMenuItem_view_sortedBy_size.Checked = true;
            }
            else if (column == 2)
            {
                this.toolStripMenuItem_view_sortedBy_type.Checked = true;
            }
            else if (column == 3)
            {
                this.toolStripMenuItem_view_sortedBy_modifiedDate.Checked = true;
            }
            // The variable is reused for the search list. Only index 0 has an item there, so any
            // other column leaves the search-name item unchecked.
            column = fileManger.searchFiles.GetCurrentColumn();
            if (column == 0)
            {
                this.toolStripMenuItem_view_sortedBy_name_search.Checked = true;
            }
            else
            {
                this.toolStripMenuItem_view_sortedBy_name_search.Checked = false;
            }
            // A disabled search button means the search area is shown, and only then can the
            // search list be sorted.
            this.toolStripMenuItem_view_sortedBy_name_search.Enabled = !this.toolStripButton_search.Enabled;
        }

        private void toolStripMenuItem_view_toolbars_Click(object sender, EventArgs e)
        {
            // The check mark is toggled first and then drives visibility. MenuActivate re-syncs
            // the check mark from the strip's actual state.
            toolStripMenuItem_view_toolbars.Checked = !toolStripMenuItem_view_toolbars.Checked;
            // The strip follows the new check mark. When hidden it keeps its state, and the timer
            // still updates its buttons.
            this.toolStrip.Visible = toolStripMenuItem_view_toolbars.Checked;
        }

        private void toolStripMenuItem_view_statusBar_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_view_statusBar.Checked = !toolStripMenuItem_view_statusBar.Checked;
            // The tick keeps rewriting the label while the status bar is hidden.
            this.statusStrip.Visible = toolStripMenuItem_view_statusBar.Checked;
        }

        /// <summary>
        /// Exactly one view mode stays checked. The menu labels map to View values as follows: list
        /// to List, details to Details, icons to SmallIcon, tiles to LargeIcon.
        /// </summary>
        private void toolStripMenuItem_view_shownBy_list_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_view_shownBy_list.Checked = true;
            toolStripMenuItem_view_shownBy_details.Checked = false;
            toolStripMenuItem_view_shownBy_icons.Checked = false;
            toolStripMenuItem_view_shownBy_tiles.Checked = false;
            // Check marks are set before the view changes. MenuActivate later reads the view to
            // enable or disable the size, type and date sorts.
            fileManger.displayFileList.ChangeListView(View.List);
        }
        private void toolStripMenuItem_view_shownBy_details_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_view_shownBy_list.Checked = false;
            toolStripMenuItem_view_shownBy_details.Checked = true;
            toolStripMenuItem_view_shownBy_icons.Checked = false;
            toolStripMenuItem_view_shownBy_tiles.Checked = false;
            // Details is the only mode in which MenuActivate allows sorting by size, type or date.
            fileManger.displayFileList.ChangeListView(View.Details);
        }

        private void toolStripMenuItem_view_shownBy_icons_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_view_shownBy_list.Checked = false;
            toolStripMenuItem_view_shownBy_details.Checked = false;
            toolStripMenuItem_view_shownBy_icons.Checked = true;
            toolStripMenuItem_view_shownBy_tiles.Checked = false;
            // The icons item maps to SmallIcon.
            fileManger.displayFileList.ChangeListView(View.SmallIcon);
        }

        private void toolStripMenuItem_view_shownBy_tiles_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_view_shownBy_list.Checked = false;
            toolStripMenuItem_view_shownBy_details.Checked = false;
            toolStripMenuItem_view_shownBy_icons.Checked = false;
            toolStripMenuItem_view_shownBy_tiles.Checked = true;
            // The tiles item maps to LargeIcon.
            fileManger.displayFileList.ChangeListView(View.LargeIcon);
        }

        /// <summary>
        /// The column index passed here follows the order listed in MenuActivate.
        /// </summary>
        private void toolStripMenuItem_view_sortedBy_name_Click(object sender, EventArgs e)
        {
            // Every sort call passes SortOrder.None, so the choice of direction is left to
            // SortDisplayList.
            fileManger.displayFileList.SortDisplayList(0, SortOrder.None);
        }

        private void toolStripMenuItem_view_sortedBy_size_Click(object sender, EventArgs e)
        {
            fileManger.displayFileList.SortDisplayList(1,SortOrder.None);
        }

        private void toolStripMenuItem_view_sortedBy_type_Click(object sender, EventArgs e)
        {
            fileManger.displayFileList.SortDisplayList(2, SortOrder.None);
        }

        private void toolStripMenuItem_view_sortedBy_modifiedDate_Click(object sender, EventArgs e)
        {
            fileManger.displayFileList.SortDisplayList(3,SortOrder.None);
        }

        private void toolStripMenuItem_view_sortedBy_name_search_Click(object sender, EventArgs e)
        {
            // Sorts the search list by its first column. The item is usable only while the search
            // area is shown.
            fileManger.searchFiles.SortDisplayList(0, SortOrder.None);
        }

        private void toolStripButton_bookmarks_Click(object sender, EventArgs e)
        {
            // The toolbar route goes through the same locking handler as the menu.
            toolStripMenuItem_tools_bookmarks_Click(null, null);
        }

        private void toolStripMenuItem_tools_bookmarks_Click(object sender, EventArgs e)
        {
            // If LockOpenedFiles(1000) returns false, the dialog is not opened. Once it succeeds,
            // the finally block always unlocks and disposes, even when the dialog throws.
            if (globalVars.fileManager.LockOpenedFiles(1000))
            {
                // Starts as null so the finally block can tell whether construction succeeded
                // before disposing.
                DlgBookmarks dlgBookmarks = null;
                try
                {
                    // Passes an appType of -1 and the bookmarks-manager title. The showOpenedFiles
                    // path passes the caller's own values.
                    dlgBookmarks = new DlgBookmarks(this, -1, globalVars.culture.GetCultureText("bookmarks_manager"));
                    // Like the showOpenedFiles path, the dialog is not passed to ShowDialog.
                    // InitialzeGld is the only call made on it.
                    dlgBookmarks.InitialzeGld();
                }
                finally
                {
                    if (dlgBookmarks != null)
                    {
                        dlgBookmarks.Dispose();
                    }
                    // The lock is released only after the dialog is disposed, so opened files stay
                    // locked for its whole lifetime.
                    globalVars.fileManager.UnLockOpenedFiles();
                }
            }
        }
        #region hideObjects

        private void toolStripMenuItem_tools_hideObjects_Click(object sender, EventArgs e)
        {
            // Each option is on only when the current user's value equals "1". Any other value,
            // including an empty one, turns it off. The dialog opens when either option is on.
            bool canHideFileName = globalVars.userManager.GetCurrentValue("hide_name").Equals("1");
            bool canHideFileContent = globalVars.userManager.GetCurrentValue("hide_in_file").Equals("1");
            if (canHideFileName || canHideFileContent)
            {
                // Both flags go to the dialog, so it can offer only the options this user has.
                DlgHideObjects dlgHideObjects = new DlgHideObjects(this, canHideFileName, canHideFileContent);
                dlgHideObjects.ShowDialog();
                dlgHideObjects.Dispose();
            }
            else
            {
                // With neither option set, a message is shown instead, passing the application
                // name, a title text, a body text and the "info" argument.
                globalVars.dlgMsg.ShowMsg(globalVars.culture.GetCultureText("secret_data_manager"), 
                globalVars.culture.GetCultureText("no_hide_feature_title"), globalVars.culture.GetCultureText("no_hide_feature"), "info");
            }
        }

        #endregion
        //--------------------------------------------------------------------------
        // common tool buttons
        private void toolStripButton_history_Click(object sender, EventArgs e)
        {
            // Forwards to the menu handler, so the button and menu open the same modal history
            // dialog.
            toolStripMenuItem_tools_history_Click(null, null);
        }

        private void toolStripButton_fileSafe_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_tools_filesafe_Click(null, null);
        }

        private void toolStripButton_comrades_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_tools_comrades_Click(null, null);
        }
        private void toolStripMenuItem_tools_history_Click(object sender, EventArgs e)
        {
            // History receives globalVars and is disposed once the modal dialog closes.
            DlgHistory dlgHistory = new DlgHistory(globalVars);
            dlgHistory.ShowDialog();
            dlgHistory.Dispose();
        }
        private void toolStripMenuItem_tools_comrades_Click(object sender, EventArgs e)
        {
            // Comrades follows the same modal pattern with globalVars.
            DlgComrades dlgComrades = new DlgComrades(globalVars);
            dlgComrades.ShowDialog();
            dlgComrades.Dispose();
        }
        private void toolStripMenuItem_tools_filesafe_Click(object sender, EventArgs e)
        {
            // Unlike history and comrades, which receive globalVars, the file safe dialog receives
            // this form.
            DlgFileSafe dlgFileSafe = new DlgFileSafe(this);
            // File safe is shown modally with this form as its argument, then disposed.
            dlgFileSafe.ShowDialog();
            dlgFileSafe.Dispose();
        }
    }
}
