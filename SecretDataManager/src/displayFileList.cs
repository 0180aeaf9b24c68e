/*
 * Pairs a folder tree with a file list to browse the disk, either as the main browser
 * (parameterless constructor followed by InitParas, list pane shown) or as a tree-only picker
 * (three-argument constructor, where appType decides which file nodes the tree shows and what
 * GetTreeValue accepts). Tree nodes are filled lazily: each one gets an empty placeholder child so
 * it shows an expand glyph, and BeforeExpand replaces that with real children through
 * ShowChildNodes. Selecting a node lists its files through ShowFileItems, which also stores the
 * folder as userManager.DefaultPath. The public command methods pass that path to the context-menu
 * helpers. The beRefreshed flag mutes the tree events while InitTreeNodeByPath walks to a saved
 * path.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using System.Xml;
using System.Collections.Generic;

using FormsLibrary;

namespace SecretDataManager
{
    public class displayFileList : UserControl
    {
        /// <summary>
        /// Set by InitTreeNodeByPath while it walks a path. While it is set, the AfterSelect and
        /// BeforeExpand handlers return at once, so expanding and selecting along the way does not
        /// reload children or the list again. It is cleared before the final selection, so that
        /// selection fills the list once.
        /// </summary>
        private bool beRefreshed;

        private IContainer components;
        private SplitContainer splitContainer;

        private TreeView treeView;
        private ContextMenuStrip contextMenuStrip_tree;
        private ImageList imageList_tree;

        private ListView listView;
        private ImageList imageList_list;
        private ContextMenuStrip contextMenuStrip_list;
        private ImageList imageList_list_large;

        /// <summary>
        /// Hosting form whose globalVars supplies culture text, the user manager, file helpers and
        /// I/O. Nearly every method dereferences it. The parameterless constructor leaves it null
        /// until InitParas runs.
        /// </summary>
        private SecretDataManagerForm caller = null;
        /// <summary>
        /// Chooses the mode. The value is ApplicationFlag.SDMANAGER for the main browser and is set
        /// by the popup constructor otherwise. ShowChildNodes, GetTreeValue and SavePreviousFolder
        /// branch on values 4 through 10.
        /// </summary>
        private int appType = ApplicationFlag.SDMANAGER;

        /// <summary>
        /// Built only in InitParas. ShowFileItems calls it after each reload, and SortDisplayList
        /// and GetCurrentColumn delegate to it.
        /// </summary>
        private ListViewSorter lvSorter;
        /// <summary>
        /// Holds one comparer per list column, indexed by column position.
        /// </summary>
        private ListViewSorter.Comparer[] comparers;

        /// <summary>
        /// Created only in InitParas, so the list commands depend on the main-browser path having
        /// run.
        /// </summary>
        private ContextMenuList contextMenuList = null;
        /// <summary>
        /// Created in both InitParas and InitializePopup, so the tree commands work in either mode.
        /// </summary>
        private ContextMenuTree contextMenuTree = null;        

        /// <summary>
        /// The designer container owns both context menus and all three image lists, so disposing
        /// it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        { if (disposing && components != null) components.Dispose(); base.Dispose(disposing); }
       
        /// <summary>
        /// Builds the split layout: the tree docks in the left panel and the list in the right
        /// panel, and the tree, list and menu events are wired here. Layout stays suspended until
        /// every child is configured, then resumes once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeView = new System.Windows.Forms.TreeView();
            this.listView = new System.Windows.Forms.ListView();
            this.contextMenuStrip_tree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageList_tree = new System.Windows.Forms.ImageList(this.components);
            this.imageList_list = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip_list = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageList_list_large = new System.Windows.Forms.ImageList(this.components);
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
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.listView);
            this.splitContainer.Size = new System.Drawing.Size(378, 367);
            this.splitContainer.SplitterDistance = 125;
            this.splitContainer.SplitterWidth = 1;
            this.splitContainer.TabIndex = 0;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.FullRowSelect = true;
            this.treeView.ItemHeight = 16;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(125, 367);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(252, 367);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // contextMenuStrip_tree
            // 
            this.contextMenuStrip_tree.Name = "contextMenuStrip_tree";
            this.contextMenuStrip_tree.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip_tree.ShowImageMargin = false;
            this.contextMenuStrip_tree.ShowItemToolTips = false;
            this.contextMenuStrip_tree.Size = new System.Drawing.Size(36, 4);
            this.contextMenuStrip_tree.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_tree_Closed);
            this.contextMenuStrip_tree.MouseLeave += new System.EventHandler(this.contextMenuStrip_tree_MouseLeave);
            // 
            // imageList_tree
            // 
            this.imageList_tree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_tree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList_tree.TransparentColor = System.Drawing.Color.White;
            // 
            // imageList_list
            // 
            this.imageList_list.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_list.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList_list.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStrip_list
            // 
            this.contextMenuStrip_list.Name = "contextMenuStrip_list";
            this.contextMenuStrip_list.ShowImageMargin = false;
            this.contextMenuStrip_list.ShowItemToolTips = false;
            this.contextMenuStrip_list.Size = new System.Drawing.Size(36, 4);
            this.contextMenuStrip_list.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_list_Closed);
            this.contextMenuStrip_list.MouseLeave += new System.EventHandler(this.contextMenuStrip_list_MouseLeave);
            // 
            // imageList_list_large
            // 
            this.imageList_list_large.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_list_large.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList_list_large.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // displayFileList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "displayFileList";
            this.Size = new System.Drawing.Size(378, 367);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }        

        /// <summary>
        /// Only builds the controls. InitParas must follow, because building the tree and the list
        /// needs caller.
        /// </summary>
        public displayFileList()
        {
            this.InitializeComponent();           
        }

        /// <summary>
        /// Sets up the main browser. It builds the tree roots and list columns, creates both menu
        /// helpers, builds one comparer per column, then navigates to the user's saved default
        /// path. CreateList must run before the comparer array is sized, because the array length
        /// comes from the column count (6 after CreateList).
        /// </summary>
        public void InitParas(SecretDataManagerForm _caller)
        {
            caller = _caller;
            appType = ApplicationFlag.SDMANAGER;
            this.CreateTree(this.treeView);
            this.CreateList(this.listView);
            this.contextMenuList = new ContextMenuList(caller, this.listView, this.contextMenuStrip_list, HelperMethods.listViewNameForDisplay);
            this.contextMenuTree = new ContextMenuTree(caller, this.treeView, this.contextMenuStrip_tree, this.appType);

            comparers = new ListViewSorter.Comparer[this.listView.Columns.Count];
            for (int i = 0; i < comparers.Length; i++)
            {
                // Index 1 is the "size" column, the second one added in CreateList, so it is
                // ordered by file length instead of by its text.
                if (i == 1)
                    comparers[i] = new ListViewSorter.Comparer(ListViewSorter.CompareFileLength);
                else
                    comparers[i] = new ListViewSorter.Comparer(ListViewSorter.CompareStrings);
            }
            lvSorter = new ListViewSorter(this.listView, comparers);

            // The final selection inside InitTreeNodeByPath fires AfterSelect, which fills the
            // list for this path.
            this.InitTreeNodeByPath(caller.globalVars.userManager.DefaultPath);
        }
        
        /// <summary>
        /// Clears the tree and reloads its image list under string keys. The ImageKey values set in
        /// AddTreeRoots, AdjustSafeTreeNode and ShowChildNodes refer to these keys, so renaming a
        /// key here leaves those nodes without an icon. Returns what AddTreeRoots returns.
        /// </summary>
        private bool CreateTree(TreeView treeView)
        {            
            treeView.Nodes.Clear();

            this.imageList_tree.Images.Clear();
            this.imageList_tree.Images.Add("desktop", SecretDataManager.Properties.Resources.dir_desktop);
            this.imageList_tree.Images.Add("drive", SecretDataManager.Properties.Resources.dir_drive);
            this.imageList_tree.Images.Add("drive_cd", SecretDataManager.Properties.Resources.dir_drive_cd);
            this.imageList_tree.Images.Add("drive_disk", SecretDataManager.Properties.Resources.dir_drive_disk);
            this.imageList_tree.Images.Add("folder", SecretDataManager.Properties.Resources.dir_folder);
            this.imageList_tree.Images.Add("folder_open", SecretDataManager.Properties.Resources.dir_folder_open);
            this.imageList_tree.Images.Add("folder_user", SecretDataManager.Properties.Resources.dir_folder_user);
            this.imageList_tree.Images.Add("folder_music", SecretDataManager.Properties.Resources.dir_music);
            this.imageList_tree.Images.Add("folder_picture", SecretDataManager.Properties.Resources.dir_picture);

            this.imageList_tree.Images.Add("drive_disk_removable", SecretDataManager.Properties.Resources.dir_drive_removable);
            this.imageList_tree.Images.Add("blue_plsdm", SecretDataManager.Properties.Resources.blue16);
            this.imageList_tree.Images.Add("file_safe", SecretDataManager.Properties.Resources.filesafe16);

            treeView.ImageList = this.imageList_tree;
            return this.AddTreeRoots();
        }

        /// <summary>
        /// Adds or removes a root node for the file safe, depending on add. It only acts in the
        /// SDMANAGER, CHOOSE_FOLDER and 4 modes. AddTreeRoots calls it with the login state, and
        /// outside callers can toggle it on login or logout.
        /// </summary>
        public void AdjustSafeTreeNode(bool add)
        {
            if (!"4".Equals("2"))
            {
                if (appType == ApplicationFlag.SDMANAGER || appType == ApplicationFlag.CHOOSE_FOLDER || appType == 4)
                {
                    if (add)
                    {
                        // Root nodes are keyed by their lowercased localized text (set below), so
                        // this lookup finds an existing safe node. Returning here keeps a second
                        // one from being added.
                        int i = this.treeView.Nodes.IndexOfKey(this.caller.globalVars.culture.GetCultureText("file_safe").ToLower());
                        if (i > -1)
                            return;

                        TreeNode safeNode = new TreeNode();
                        safeNode.Text = this.caller.globalVars.culture.GetCultureText("file_safe");
                        safeNode.Name = safeNode.Text.ToLower();
                        // The Tag keeps the location from GetSafeLocationUserRoot. Path-based code
                        // uses FullPath, which for a root is just its display text.
                        safeNode.Tag = this.caller.globalVars.fileSafeManager.GetSafeLocationUserRoot();

                        // Placeholder child so the node shows an expand glyph. ShowChildNodes
                        // clears it on the first expand.
                        safeNode.Nodes.Add("");
                        safeNode.ImageKey = "file_safe";
                        safeNode.SelectedImageKey = "file_safe";
                        // Inserts the node just after the music root. With Desktop, Documents,
                        // Pictures and Music at indexes 0 to 3, the safe node lands at 4, ahead of
                        // the drives. If no music node is found, IndexOfKey gives -1 and the node
                        // goes to index 0.
                        this.treeView.Nodes.Insert(this.treeView.Nodes.IndexOfKey(this.caller.globalVars.culture.GetCultureText("my_music").ToLower()) + 1, safeNode);
                    }
                    else
                    {
                        // Uses the same key as the add branch. Nothing happens when the node is
                        // absent.
                        int i = this.treeView.Nodes.IndexOfKey(this.caller.globalVars.culture.GetCultureText("file_safe").ToLower());
                        if (i > -1)
                            this.treeView.Nodes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Adds four special-folder roots, one root per drive, then the safe root if the user is
        /// logged in. It returns true only when at least one drive was added without an exception.
        /// An exception leaves the nodes added so far in place and returns false.
        /// </summary>
        private bool AddTreeRoots()
        {
            bool rootAdded = false;
            try
            {
                TreeNode desktopNode = new TreeNode();
                desktopNode.Text = this.caller.globalVars.culture.GetCultureText("desktop");
                // The lowercased display text becomes the key. InitTreeNodeByPath looks up the
                // first path segment, lowercased, among root keys, so a saved path that starts
                // with this localized name resolves to this node.
                desktopNode.Name = desktopNode.Text.ToLower();
                // The Tag records the real folder, but ShowChildNodes and ShowFileItems work from
                // FullPath, which is built from node Text.
                desktopNode.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                desktopNode.Nodes.Add("");
                desktopNode.ImageKey = "desktop";
                desktopNode.SelectedImageKey = "desktop";
                treeView.Nodes.Add(desktopNode);

                TreeNode documentsNode = new TreeNode();
                documentsNode.Text = this.caller.globalVars.culture.GetCultureText("my_documents");
                documentsNode.Name = documentsNode.Text.ToLower();
                documentsNode.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                documentsNode.Nodes.Add("");
                documentsNode.ImageKey = "folder_user";
                documentsNode.SelectedImageKey = "folder_user";
                this.treeView.Nodes.Add(documentsNode);

                TreeNode picturesNode = new TreeNode();
                picturesNode.Text = this.caller.globalVars.culture.GetCultureText("my_pictures");
                picturesNode.Name = picturesNode.Text.ToLower();
                picturesNode.Tag = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                picturesNode.Nodes.Add("");
                picturesNode.ImageKey = "folder_picture";
                picturesNode.SelectedImageKey = "folder_picture";
                this.treeView.Nodes.Add(picturesNode);


                TreeNode musicNode = new TreeNode();
                musicNode.Text = this.caller.globalVars.culture.GetCultureText("my_music");
                musicNode.Name = musicNode.Text.ToLower();
                musicNode.Tag = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

                musicNode.Nodes.Add("");
                musicNode.ImageKey = "folder_music";
                musicNode.SelectedImageKey = "folder_music";
                this.treeView.Nodes.Add(musicNode);

                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    TreeNode driveNode = new TreeNode();
                    string imageKey;
                    // Any drive whose name starts with "a" or "b" gets the floppy icon before
                    // DriveType is checked, so for example "A:\" never gets the removable icon.
                    if (drive.Name.ToLower().StartsWith("a") || drive.Name.ToLower().StartsWith("b"))
                        imageKey = "drive_disk";
                    else if (drive.DriveType == DriveType.CDRom)
                        imageKey = "drive_cd";
                    else if (drive.DriveType == DriveType.Removable)
                        imageKey = "drive_disk_removable";
                    else
                        imageKey = "drive";
                    driveNode.ImageKey = imageKey;
                    driveNode.SelectedImageKey = imageKey;
                    // Trimming turns "C:\" into "C:", so a child folder's FullPath reads
                    // "C:\Windows" with the tree's default backslash separator, and the key "c:"
                    // matches the first segment of such a path after Split and ToLower.
                    driveNode.Text = drive.Name.Trim(new char[] { '\\' });
                    driveNode.Tag = drive.Name;
                    driveNode.Name = driveNode.Text.ToLower().Trim(new char[] { '\\' });
                    // Placeholder child so every drive shows an expand glyph before its folders
                    // are read.
                    driveNode.Nodes.Add("");
                    this.treeView.Nodes.Add(driveNode);

                    rootAdded = true;
                }

                // The safe root appears only when the user manager reports a login.
                AdjustSafeTreeNode(caller.globalVars.userManager.beLogined);
            }
            catch
            {
                rootAdded = false;
            }
            return rootAdded;
        }
        
        /// <summary>
        /// Defines six columns. The last one has zero width and carries a hidden marker per item
        /// ("ED:DECODE;", "ED:ENCODE;" or "ED:NON;"), which ShowFileItems writes as the sixth
        /// subitem. Always returns true.
        /// </summary>
        private bool CreateList(ListView listView)
        {
            listView.Items.Clear();            
            listView.Columns.Clear();
            listView.Columns.Add("file_name", this.caller.globalVars.culture.GetCultureText("file_name_1"), 260);
            listView.Columns.Add("size", this.caller.globalVars.culture.GetCultureText("size"), 50);
            listView.Columns.Add("type", this.caller.globalVars.culture.GetCultureText("type"), 50);
            listView.Columns.Add("date_modified", this.caller.globalVars.culture.GetCultureText("date_modified"), 120);
            listView.Columns.Add("note", this.caller.globalVars.culture.GetCultureText("note"), 200);

            // Zero width keeps the marker column out of sight while its subitems remain readable
            // by code.
            listView.Columns.Add("hidden_attribute", string.Empty, 0);

            listView.Columns["size"].TextAlign = HorizontalAlignment.Right;
            listView.Columns["hidden_attribute"].Width = 0;

            listView.View = View.Details;
            listView.SmallImageList = this.imageList_list;
            listView.LargeImageList = this.imageList_list_large;
            // Ascending sorting is the initial order. ListViewSorter re-sorts after every reload.
            listView.Sorting = SortOrder.Ascending;

            return true;
        }

        #region Event, method functions     
        
        /// <summary>
        /// Fills the list for the newly selected node unless a path walk is in progress.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.beRefreshed)
                return;

            this.ShowFileItems(e.Node);
        }

        /// <summary>
        /// Reloads the node's children from disk on every expand, replacing earlier children and
        /// the placeholder. It then selects the node, which fires AfterSelect and so lists its
        /// files too.
        /// </summary>
        private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (this.beRefreshed)
                return;

            this.ShowChildNodes(e.Node);
            this.treeView.SelectedNode = e.Node;          
        }
            
        /// <summary>
        /// Lists the files of one folder in the main browser and returns false in any other mode.
        /// Hidden files are skipped. Each item gets name, size, extension, modified time, note and
        /// hidden marker subitems. Both image lists are cleared and rebuilt with exactly one image
        /// per listed item. An exception stops listing, keeps the items added so far, and returns
        /// false, and the sort is still applied.
        /// </summary>
        public bool ShowFileItems(string parentNodePath)
        {
            if (this.appType != ApplicationFlag.SDMANAGER)
                return false;

            bool listed = true;
            try
            {
                System.IO.DirectoryInfo parentDir = caller.globalVars.iou.GetRootDir(parentNodePath);
                // DefaultPath is updated before listing, so it changes even when enumeration later
                // fails. Every list command reads this value.
                this.caller.globalVars.userManager.DefaultPath = parentNodePath;

                // Each listed file adds one image to each image list, so the n-th visible file
                // uses index n in both. For example, the third visible file gets ImageIndex 2.
                int fileImageIndex = 0;
                listView.Items.Clear();
                this.imageList_list.Images.Clear();
                this.imageList_list_large.Images.Clear();

                ListViewItem item;
                string fileSize;
                XmlDocument doc;
                foreach (FileInfo file in parentDir.GetFiles())
                {
                    if ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        item = new ListViewItem(file.Name);
                        fileSize = CommonTools.GetFileLengthKMG(file.Length);
                        item.SubItems.Add(fileSize);
                        item.SubItems.Add(file.Extension.Replace(".", ""));
                        item.SubItems.Add(file.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        // Files with the application's extension are classified by their header.
                        // Files owned by or shared with the current user are blue with marker
                        // DECODE. Files with a header belonging to someone else are orange with
                        // marker NON. Files whose header cannot be read (null) are gray with
                        // marker NON.
                        if (file.FullName.EndsWith(HelperMethods.FILETYPE))
                        {
                            #region
                            doc = this.caller.globalVars.iou.ReadSDMHeaderGeneric(file.FullName);
                            if (doc != null)
                            {
                                // Ownership is decided from three attributes of the header's root
                                // element: owner id, owner email and shared emails.
                                if (this.caller.globalVars.fileManager.BelongToCurrentUser(
                                    doc.DocumentElement.GetAttribute("owner_id"),
                                    doc.DocumentElement.GetAttribute("owner_subscription_email"),
                                    doc.DocumentElement.GetAttribute("share_subscription_emails")))
                                {
                                    item.SubItems.Add(this.caller.globalVars.culture.GetCultureText("your_encrypted_file"));
                                    item.SubItems.Add("ED:DECODE;");
                                    item.ForeColor = Color.Blue;
                                    imageList_list.Images.Add(SecretDataManager.Properties.Resources.blue16);
                                    imageList_list_large.Images.Add(SecretDataManager.Properties.Resources.blue32);
                                }
                                else
                                {
                                    item.SubItems.Add(this.caller.globalVars.culture.GetCultureText("not_your_encrypted_file"));
                                    item.SubItems.Add("ED:NON;");
                                    item.ForeColor = Color.OrangeRed;
                                    imageList_list.Images.Add(SecretDataManager.Properties.Resources.orange16);
                                    imageList_list_large.Images.Add(SecretDataManager.Properties.Resources.orange32);
                                }
                            }
                            else
                            {
                                item.SubItems.Add(this.caller.globalVars.culture.GetCultureText("not_encrypted_file"));
                                item.SubItems.Add("ED:NON;");
                                item.ForeColor = Color.Gray;
                                imageList_list.Images.Add(SecretDataManager.Properties.Resources.unknown16);
                                imageList_list_large.Images.Add(SecretDataManager.Properties.Resources.unknown32);
                            }
                            #endregion
                        }
                        else
                        {
                            // Every other file has an empty note and marker ENCODE, and takes its
                            // small and large icons from UtilitiesAPI, falling back to the
                            // "unknown" images when no icon is returned.
                            item.SubItems.Add("");
                            item.SubItems.Add("ED:ENCODE;");

                            System.Drawing.Icon _icon;
                            _icon = UtilitiesAPI.GetIconByFile(file.FullName);
                            if (_icon != null)
                                imageList_list.Images.Add(_icon);
                            else
                                imageList_list.Images.Add(SecretDataManager.Properties.Resources.unknown16);

                            _icon = UtilitiesAPI.GetLargeIconByFile(file.FullName);
                            if (_icon != null)
                                imageList_list_large.Images.Add(_icon);
                            else
                                imageList_list_large.Images.Add(SecretDataManager.Properties.Resources.unknown32);                            
                        }
                        // Post-increment assigns the current index, then advances it for the next
                        // file.
                        item.ImageIndex = fileImageIndex++;

                        listView.Items.Add(item);
                    }
                }                
            }
            catch
            {
                listed = false;
            }

            // Re-applies the sorter's current column and order to the new items, whether or not
            // listing succeeded.
            lvSorter.SortColumn();

            return listed;
        }
        
        /// <summary>
        /// Lists by FullPath, which is the node texts joined by the tree's path separator.
        /// </summary>
        public void ShowFileItems(TreeNode parentNode)
        {                        
            this.ShowFileItems(parentNode.FullPath);
        }
        
        /// <summary>
        /// Rebuilds a node's children from disk. Visible folders come first, each with a
        /// placeholder child. The mode then decides which file nodes follow: owned application
        /// files for mode 4, .exe/.jpeg/.jpg for mode 5, and every visible file for modes 6 and 9.
        /// Exceptions are swallowed. Because the children are cleared before enumeration, a failure
        /// can leave the node empty.
        /// </summary>
        public void ShowChildNodes(TreeNode parentNode)
        {
            try
            {   
                System.IO.DirectoryInfo parentDir = caller.globalVars.iou.GetRootDir(parentNode.FullPath);
                parentNode.Nodes.Clear();

                TreeNode newNode;
                foreach (System.IO.DirectoryInfo subDir in parentDir.GetDirectories())
                {
                    // A folder is skipped if it has the Hidden attribute or if the file manager
                    // reports it as a hidden folder.
                    if ((subDir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden
                        && !caller.globalVars.fileManager.CheckIfHidenFolder(subDir.FullName))
                    {
                        // File-safe folders are left out everywhere except directly under the safe
                        // root, whose FullPath equals its localized text.
                        if (!parentNode.FullPath.Equals(this.caller.globalVars.culture.GetCultureText("file_safe"))
                            && this.caller.globalVars.fileSafeManager.CheckIfFileSafeFolders(subDir.FullName))
                            continue;

                        newNode = new TreeNode();
                        newNode.Text = subDir.Name;
                        newNode.Name = newNode.Text.ToLower();
                        newNode.ImageKey = "folder";
                        newNode.SelectedImageKey = "folder_open";

                        newNode.Nodes.Add("");
                        parentNode.Nodes.Add(newNode);
                    }
                }

                // Mode 4 adds only application files whose header belongs to the current user.
                // Unreadable or foreign ones are left out. File nodes get no placeholder, so they
                // show no expand glyph.
                if (appType == 4)
                {
                    XmlDocument doc;
                    TreeNode newPlsdmNode;
                    foreach (FileInfo file in parentDir.GetFiles("*" + HelperMethods.FILETYPE))
                    {
                        if ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden
                            && file.FullName.EndsWith(HelperMethods.FILETYPE))
                        {
                            #region
                            doc = this.caller.globalVars.iou.ReadSDMHeaderGeneric(file.FullName);
                            if (doc != null)
                            {
                                if (this.caller.globalVars.fileManager.BelongToCurrentUser(
                                    doc.DocumentElement.GetAttribute("owner_id"),
                                    doc.DocumentElement.GetAttribute("owner_subscription_email"),
                                    doc.DocumentElement.GetAttribute("share_subscription_emails")))
                                {
                                    newPlsdmNode = new TreeNode();
                                    newPlsdmNode.Text = file.Name;
                                    newPlsdmNode.Name = newPlsdmNode.Text.ToLower();
                                    newPlsdmNode.ImageKey = "blue_plsdm";
                                    newPlsdmNode.SelectedImageKey = "blue_plsdm";

                                    newPlsdmNode.ExpandAll();
                                    newPlsdmNode.Expand();

                                    parentNode.Nodes.Add(newPlsdmNode);
                                }
                            }
                            #endregion
                        }
                    }
                }

                if (appType == 5)
                {
                    string _fileName;
                    foreach (FileInfo file in parentDir.GetFiles())
                    {
                        if ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            // Lowercasing makes the extension test case-insensitive, so
                            // "PHOTO.JPG" matches.
                            _fileName = file.FullName.ToLower();
                            if (_fileName.EndsWith(".exe") || _fileName.EndsWith(".jpeg") || _fileName.EndsWith(".jpg"))
                            {
                                newNode = new TreeNode();
                                newNode.Text = file.Name;
                                // The prefix keeps file keys apart from folder keys. Path
                                // navigation looks up plain lowercased names, so it only matches
                                // folders.
                                newNode.Name = "plsdm_file_flag_" + newNode.Text.ToLower();

                                SetImageKeysForFile(newNode, file.FullName);

                                newNode.ExpandAll();
                                newNode.Expand();

                                parentNode.Nodes.Add(newNode);
                            }
                        }
                    }
                }

                // Modes 6 and 9 show every non-hidden file, with icons from SetImageKeysForFile.
                if (appType == 6 || appType == 9)
                {
                    foreach (FileInfo file in parentDir.GetFiles())
                    {
                        if ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            newNode = new TreeNode();
                            newNode.Text = file.Name;
                            newNode.Name = "plsdm_file_flag_" + newNode.Text.ToLower();

                            SetImageKeysForFile(newNode, file.FullName);

                            newNode.ExpandAll();
                            newNode.Expand();

                            parentNode.Nodes.Add(newNode);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the file's full path as its key in the tree image list, so each file's icon is
        /// built once and reused when the folder is expanded again. The keys build up until
        /// CreateTree clears the list. RefreshContentTree rebuilds the roots without clearing them.
        /// The color and icon rules match those in ShowFileItems.
        /// </summary>
        private void SetImageKeysForFile(TreeNode node, string fullName)
        {
            if (!imageList_tree.Images.ContainsKey(fullName))
            {
                if (fullName.EndsWith(HelperMethods.FILETYPE))
                {
                    #region
                    XmlDocument doc = this.caller.globalVars.iou.ReadSDMHeaderGeneric(fullName);
                    if (doc != null)
                    {
                        if (this.caller.globalVars.fileManager.BelongToCurrentUser(
                            doc.DocumentElement.GetAttribute("owner_id"),
                            doc.DocumentElement.GetAttribute("owner_subscription_email"),
                            doc.DocumentElement.GetAttribute("share_subscription_emails")))
                        {
                            node.ForeColor = Color.Blue;
                            imageList_tree.Images.Add(fullName, SecretDataManager.Properties.Resources.blue16);
                        }
                        else
                        {
                            node.ForeColor = Color.OrangeRed;
                            imageList_tree.Images.Add(fullName, SecretDataManager.Properties.Resources.orange16);
                        }
                    }
                    else
                    {
                        node.ForeColor = Color.Gray;
                        imageList_tree.Images.Add(fullName, SecretDataManager.Properties.Resources.unknown16);
                    }
                    #endregion
                }
                else
                {
                    Icon _icon = UtilitiesAPI.GetIconByFile(fullName);
                    if (_icon != null)
                        imageList_tree.Images.Add(fullName, _icon);
                    else
                        imageList_tree.Images.Add(fullName, SecretDataManager.Properties.Resources.unknown16);
                }
            }

            node.ImageKey = fullName;
            node.SelectedImageKey = fullName;
        }

        /// <summary>
        /// Walks the tree along a backslash path, loading each level as it goes. The first segment,
        /// lowercased, must match a root key, and each later non-empty segment must match a child
        /// key. For example, "C:\Data\Reports\" becomes "c:", "data", "reports" and "", and the
        /// empty last segment is skipped. If any segment is missing, it stops quietly and leaves
        /// the tree expanded up to that point.
        /// </summary>
        public void InitTreeNodeByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            this.beRefreshed = true;

            char[] separator = new char[] { '\\' };
            string[] pathList = path.Split(separator);
            if (pathList.Length == 0)
            {
                // Every early return clears the flag, so the tree events are never left muted.
                this.beRefreshed = false;
                return;
            }
            // The false argument limits the search to the root level.
            TreeNode[] nodeList = treeView.Nodes.Find(pathList[0].ToLower(), false);
            if (nodeList.Length == 0)
            {
                this.beRefreshed = false;
                return;
            }
            TreeNode node = nodeList[0];
            // Loads the children of the current level before the next segment is looked up among
            // them. The BeforeExpand handler would not do it while the flag is set.
            this.ShowChildNodes(node);

            for (int i = 1; i < pathList.Length; i++)
            {
                if (!string.IsNullOrEmpty(pathList[i]))
                {
                    nodeList = node.Nodes.Find(pathList[i].ToLower(), false);
                    if (nodeList.Length == 0)
                    {
                        this.beRefreshed = false;
                        return;
                    }
                    node = nodeList[0];
                    this.ShowChildNodes(node);
                }
            }

            // Expand fires BeforeExpand, which returns early because the flag is still set. The
            // children are already loaded at this point.
            node.Expand();
            node.EnsureVisible();
            this.beRefreshed = false;
            // Runs after the flag is cleared so that AfterSelect lists this folder's files.
            this.treeView.SelectedNode = node;
        }
        
        /// <summary>
        /// Picks the item alignment that suits the chosen view, then switches the view.
        /// </summary>
        public void ChangeListView(View _view)
        {
            if (_view == View.SmallIcon)
            {
                this.listView.Alignment = ListViewAlignment.SnapToGrid;
            }
            else if (_view == View.LargeIcon)
            {
                this.listView.Alignment = ListViewAlignment.Top;
            }
            else
            {
                this.listView.Alignment = ListViewAlignment.Left;
            }
            this.listView.View = _view;
        }        

        #endregion

        public View GetDisplayListView()
        {
            return listView.View;
        }

        /// <summary>
        /// Delegates to the sorter, which exists only after InitParas.
        /// </summary>
        public void SortDisplayList(int column, SortOrder order)
        {
            lvSorter.SortColumn(column, order);
        }

        public int GetCurrentColumn()
        {
            return lvSorter.GetCurrentColumnIndex();
        }

        /// <summary>
        /// Selects the clicked node before adjusting the menu, so the enabled items reflect the
        /// folder under the cursor.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                treeView.SelectedNode = e.Node;
                this.contextMenuTree.AdjustEnableMenuTree(this.GetSelectedFolder());

                // The menu is attached and shown only for this right-click and detached when it
                // closes, so other clicks show no menu.
                this.treeView.ContextMenuStrip = this.contextMenuStrip_tree;
                this.contextMenuStrip_tree.Show(this.treeView, e.Location);
            }
        }

        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.contextMenuTree.TreeNodeLabelEdit(e);
        }

        /// <summary>
        /// Closing the menu when the pointer leaves it also runs the Closed handler, which detaches
        /// it.
        /// </summary>
        private void contextMenuStrip_tree_MouseLeave(object sender, EventArgs e)
        {
            this.contextMenuStrip_tree.Close();
        }

        private void contextMenuStrip_tree_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.treeView.ContextMenuStrip = null;
        }

        /// <summary>
        /// A click in the list clears the tree selection and the search selection, so only one area
        /// holds a selection. On a right-click, the menu items are enabled from the current file
        /// selection before the menu is attached and shown.
        /// </summary>
        private void listView_MouseUp(object sender, MouseEventArgs e)
        {
            ClearTreeSelectedItems();
            caller.fileManger.ClearSearchSelected();

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.contextMenuList.AdjustEnableMenuList(this.GetSelectedFiles());

                this.listView.ContextMenuStrip = this.contextMenuStrip_list;
                this.contextMenuStrip_list.Show(this.listView, e.Location);
            }
        }

        private void contextMenuStrip_list_MouseLeave(object sender, EventArgs e)
        {
            this.contextMenuStrip_list.Close();
        }

        /// <summary>
        /// Detaching the menu after it closes means it only appears through the MouseUp handler.
        /// </summary>
        private void contextMenuStrip_list_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.listView.ContextMenuStrip = null;
        }

        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            this.contextMenuList.ListNodeLabelEdit(e);
        }

        /// <summary>
        /// Builds a selection snapshot from the folder last listed and the list's current items.
        /// </summary>
        public SelectedFileStatus GetSelectedFiles()
        {
            return new SelectedFileStatus(caller.globalVars.userManager.DefaultPath, this.listView, this.caller.globalVars);
        }
        /// <summary>
        /// Reports an empty path when no node is selected.
        /// </summary>
        public SelectedFolderStatus GetSelectedFolder()
        {
            string path = "";
            if (this.treeView.SelectedNode != null)
            {
                path = this.treeView.SelectedNode.FullPath;
            }
            return new SelectedFolderStatus(path, this.treeView, this.caller.globalVars);
        }

        public void ClearTreeSelectedItems()
        {
            this.treeView.SelectedNode = null;
        }

        public void ClearListSelectedItems()
        {
            this.listView.SelectedItems.Clear();
        }

        /// <summary>
        /// Mirrors the list's MouseUp handler: a click in the tree clears the list selection and
        /// the search selection.
        /// </summary>
        private void treeView_MouseUp(object sender, MouseEventArgs e)
        {
            ClearListSelectedItems();
            caller.fileManger.ClearSearchSelected();
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ClearTreeSelectedItems();
            caller.fileManger.ClearSearchSelected();
        }

        /// <summary>
        /// Saves the names of the selected items, reloads the folder, then asks the list helper to
        /// reselect those names. When nothing is selected, it returns false without reloading.
        /// </summary>
        public bool RefreshContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            string[] files = new string[this.listView.SelectedItems.Count];
            for (int i = 0; i < this.listView.SelectedItems.Count; i++)
            {
                files[i] = this.listView.SelectedItems[i].Text;
            }

            this.ShowFileItems(this.caller.globalVars.userManager.DefaultPath);
            this.contextMenuList.ResetSelectedFiles(files);
            return true;
        }
        /// <summary>
        /// Reloads unconditionally and reselects the given names.
        /// </summary>
        public bool RefreshContentList(string[] files)
        {
            this.ShowFileItems(this.caller.globalVars.userManager.DefaultPath);
            this.contextMenuList.ResetSelectedFiles(files);
            return true;
        }

        /// <summary>
        /// Rebuilds the roots and walks back to the selected node's path, reloading each level from
        /// disk. The image list is kept because AddTreeRoots is called instead of CreateTree.
        /// Returns false and changes nothing when no node is selected.
        /// </summary>
        public bool RefreshContentTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                string path = this.treeView.SelectedNode.FullPath;
                this.treeView.Nodes.Clear();
                this.listView.Items.Clear();
                this.AddTreeRoots();
                this.InitTreeNodeByPath(path);

                return true;
            }

            return false;
        }
        /// <summary>
        /// Same rebuild, but for an explicit path. An empty or null path returns false without
        /// touching the tree.
        /// </summary>
        public bool RefreshContentTree(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                this.treeView.Nodes.Clear();
                this.listView.Items.Clear();
                this.AddTreeRoots();
                this.InitTreeNodeByPath(path);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like the other list commands below, this one needs at least one selected item, returns
        /// false otherwise, and passes the last listed folder to the list helper.
        /// </summary>
        public bool SelectAllItems()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.SelectAllItems(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool InvertSelection()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.InvertSelection(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool EncodeContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.EncodeFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool EncryptToContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.EncryptToFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool DecodeContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.DecodeFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool OpenContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.OpenFile(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool CopyContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.CopyFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        /// <summary>
        /// Like the other tree commands below, this one needs a selected node and returns false
        /// otherwise.
        /// </summary>
        public bool CopyContentTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.CopyDir();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Depends on the file manager's clipboard of copied files, not on the current selection.
        /// </summary>
        public bool PasteContentList()
        {
            if (this.caller.globalVars.fileManager.copyFiles.Count == 0)
                return false;

            this.contextMenuList.PasteFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        /// <summary>
        /// Acts only when copied folders are waiting in the file manager.
        /// </summary>
        public bool PasteContentTree()
        {
            if (this.caller.globalVars.fileManager.copyDirs.Count > 0)
            {
                this.contextMenuTree.PasteDir();
                return true;
            }

            return false;
        }

        public bool AddNewFolderTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.AddNewFolder();
                return true;
            }

            return false;
        }

        public bool DeleteContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.DeleteFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool DeleteContentTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.DeleteDir();
                return true;
            }

            return false;
        }

        public bool WipeContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.WipeFiles(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool WipeContentTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.WipeDir();
                return true;
            }

            return false;
        }

        public bool CopyToFolderList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.CopyMoveToFolder(this.caller.globalVars.userManager.DefaultPath, "copy");

            return true;
        }

        public bool CopyToFolderTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.CopyMoveToFolder("copy");
                return true;
            }

            return false;
        }

        public bool MoveToFolderList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.CopyMoveToFolder(this.caller.globalVars.userManager.DefaultPath, "move");

            return true;
        }

        public bool MoveToFolderTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.CopyMoveToFolder("move");
                return true;
            }

            return false;
        }

        public bool RenameContentList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.RenameFile(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool RenameContentTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.RenameDir();
                return true;
            }

            return false;
        }

        public bool PropertiesList()
        {
            if (this.listView.SelectedItems.Count == 0)
                return false;

            this.contextMenuList.ShowProperties(this.caller.globalVars.userManager.DefaultPath);

            return true;
        }

        public bool PropertiesTree()
        {
            if (this.treeView.SelectedNode != null)
            {
                this.contextMenuTree.ShowProperties();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the selected node against the rules for the given mode. If it passes, it records
        /// the folder for next time and returns the node's FullPath. Otherwise, or on any
        /// exception, it returns an empty string. The rules are: 4, an existing application file.
        /// 5, an existing writable .exe/.jpeg/.jpg. 6, an existing writable file that is not a host
        /// file. 7 and 10, an existing writable folder on a hard drive. 8, the same but not a drive
        /// root. 9, an existing writable file on a hard drive. Any other mode, an existing folder.
        /// </summary>
        public string GetTreeValue(int _appType)
        {
            try
            {
                if (this.treeView.SelectedNode != null)
                {
                    FileInfo fileInfo;
                    if (_appType == 4)
                    {   /// .plsdm
                        fileInfo = caller.globalVars.iou.GetFileInfo(this.treeView.SelectedNode.FullPath);
                        // Both checks are needed: the file must carry the application's extension
                        // and exist on disk.
                        if (fileInfo.FullName.EndsWith(HelperMethods.FILETYPE) && fileInfo.Exists)
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                    else if (_appType == 5)
                    {   /// .exe or .jpg
                        fileInfo = caller.globalVars.iou.GetFileInfo(this.treeView.SelectedNode.FullPath);
                        string filePath = fileInfo.FullName.ToLower();
                        if (filePath.EndsWith(".exe")
                            || filePath.EndsWith(".jpeg")
                            || filePath.EndsWith(".jpg"))
                        {
                            if (fileInfo.Exists && (fileInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                            {
                                this.SavePreviousFolder();
                                return this.treeView.SelectedNode.FullPath;
                            }
                        }
                        return string.Empty;
                    }
                    else if (_appType == 6)
                    {
                        fileInfo = caller.globalVars.iou.GetFileInfo(this.treeView.SelectedNode.FullPath);
                        if (fileInfo.Exists && (fileInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly
                            && !FormsLibrary.HideInFileHelper.IsHostFile(fileInfo.FullName))
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;

                    }
                    else if (_appType == 7)
                    {
                        DirectoryInfo dirInfo = caller.globalVars.iou.GetRootDir(this.treeView.SelectedNode.FullPath);
                        string dirPath = dirInfo.FullName;
                        if (dirInfo.Exists && (dirInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly
                            && FormsLibrary.CommonTools.IsHardDrive(dirPath))
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                    else if (_appType == 8)
                    {
                        DirectoryInfo dirInfo = caller.globalVars.iou.GetRootDir(this.treeView.SelectedNode.FullPath);
                        string dirPath = dirInfo.FullName;
                        if (dirInfo.Exists && (dirInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly
                            && FormsLibrary.CommonTools.IsHardDrive(dirPath)
                            && !FormsLibrary.CommonTools.IsDriveRoot(dirPath))
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                    else if (_appType == 9)
                    {
                        fileInfo = caller.globalVars.iou.GetFileInfo(this.treeView.SelectedNode.FullPath);
                        string filePath = fileInfo.FullName.ToLower();
                        if (fileInfo.Exists && (fileInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly
                            && FormsLibrary.CommonTools.IsHardDrive(filePath))
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                    if (_appType == 10)
                    {
                        DirectoryInfo dirInfo = caller.globalVars.iou.GetRootDir(this.treeView.SelectedNode.FullPath);
                        string dirPath = dirInfo.FullName;
                        if (dirInfo.Exists && (dirInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly
                            && FormsLibrary.CommonTools.IsHardDrive(dirPath))
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                    else
                    {
                        DirectoryInfo dirInfo = caller.globalVars.iou.GetRootDir(this.treeView.SelectedNode.FullPath);
                        if (dirInfo.Exists)
                        {
                            this.SavePreviousFolder();
                            return this.treeView.SelectedNode.FullPath;
                        }
                        return string.Empty;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the tree-only picker for the given mode. The list pane stays collapsed and no
        /// list helper or sorter is created.
        /// </summary>
        public displayFileList(SecretDataManagerForm _caller, int _appType, string _initialDir)
        {            
            this.InitializeComponent();

            caller = _caller;
            appType = _appType;
            this.InitializePopup(_initialDir);
        }

        /// <summary>
        /// Remembers where the picker was last used, per mode, in the user manager. In file modes
        /// (4, 5, 6, 9) the selection is a file, so the last segment is cut off. For example,
        /// "C:\Pics\a.jpg" is stored as "C:\Pics". The index &gt; 0 guard leaves paths without an
        /// inner backslash unchanged.
        /// </summary>
        private void SavePreviousFolder()
        {
            string folder = this.treeView.SelectedNode.FullPath;
            if (this.appType == 4 || this.appType == 5 || this.appType == 6 || this.appType == 9)
            {
                int index = folder.LastIndexOf("\\");
                if(index > 0)
                    folder = folder.Substring(0, index);
            }

            if (caller.globalVars.userManager.PreviousFolders.ContainsKey(this.appType))
                caller.globalVars.userManager.PreviousFolders[this.appType] = folder;
            else
                caller.globalVars.userManager.PreviousFolders.Add(this.appType, folder);
        }

        /// <summary>
        /// Collapses the list pane, builds the tree and its menu helper, then opens the remembered
        /// folder for this mode if there is one, otherwise the given folder. ShowFileItems returns
        /// at once outside the main mode, so selecting a node here neither lists files nor changes
        /// DefaultPath.
        /// </summary>
        private void InitializePopup(string _initialDir)
        {
            this.splitContainer.Panel2Collapsed = true;

            this.treeView.BackColor = SystemColors.Control;
            this.CreateTree(this.treeView);
            this.contextMenuTree = new ContextMenuTree(caller, this.treeView, this.contextMenuStrip_tree, this.appType);

            string initialDir = _initialDir;
            if (caller.globalVars.userManager.PreviousFolders.ContainsKey(this.appType))
            {
                initialDir = caller.globalVars.userManager.PreviousFolders[this.appType];
            }
            this.InitTreeNodeByPath(initialDir);
        }

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Acts only when exactly one item is selected. Double-clicking with several items
            // selected does nothing.
            if (listView.SelectedItems.Count == 1)
            {
                this.contextMenuList.MouseDoubleClick(this.caller.globalVars.userManager.DefaultPath);
            }
        }
    }
}
