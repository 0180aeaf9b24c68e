/*
 * Builds the right-click menu for a folder tree and carries out the folder operations behind it.
 * Each action acts on the tree's selected node, whose FullPath is resolved to a real directory
 * through iou.GetRootDir. Paths under the "file_safe" culture-text root are handed to DlgFileSafe
 * instead of the file system. Copy records one folder plus a timestamp in the shared
 * globalVars.fileManager lists; paste and copy-to-folder build a file list and run PasteFolderJob
 * through the dlgBar progress dialog, passing its inputs in a dictionary keyed 0, 1 and 2.
 * Renaming takes two calls: RenameDir starts the label edit, and TreeNodeLabelEdit finishes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using FormsLibrary;

namespace SecretDataManager
{
    class ContextMenuTree
    {
        /// <summary>
        /// Form whose globalVars supply culture text, dialogs and path helpers, and whose
        /// fileManger refreshes the displayed tree after each change.
        /// </summary>
        private SecretDataManagerForm caller;
        /// <summary>
        /// Every operation acts on this tree's SelectedNode, so a node must be selected before any
        /// public operation is called.
        /// </summary>
        private TreeView treeView;
        private ContextMenuStrip contextMenuStrip;

        /// <summary>
        /// ApplicationFlag value that decides which menu items exist; ShowProperties also compares
        /// it with the literal numbers 4, 5, 6 and 9.
        /// </summary>
        private int appType;

        /// <summary>
        /// Text the node had when RenameDir began the edit. TreeNodeLabelEdit compares against it
        /// and uses it to build the source path, so RenameDir must run first.
        /// </summary>
        private string originalLabel = "";

        /// <summary>
        /// The menu is built right away, so caller.globalVars.culture and userManager must be ready
        /// before this object is created.
        /// </summary>
        public ContextMenuTree(SecretDataManagerForm _caller, TreeView _treeView, ContextMenuStrip _contextMenuStrip, int _appType)
        {
            caller = _caller;
            treeView = _treeView;
            contextMenuStrip = _contextMenuStrip;
            appType = _appType;
            CreateContextMenuTree();
        }

        /// <summary>
        /// Each item's Name serves both as the culture-text key and as the key AdjustEnableMenuTree
        /// looks items up by. The strip is cleared first, so a rebuild replaces the old items and
        /// their handlers instead of adding duplicates.
        /// </summary>
        private void CreateContextMenuTree()
        {
            contextMenuStrip.Items.Clear();
            if (appType == ApplicationFlag.SDMANAGER)
            {
                ToolStripSeparator toolStripSeparator;
                ToolStripMenuItem toolStripMenuItem;
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "new";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerNew;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "copy";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerCopy;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "paste";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerPaste;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "copy_to_folder";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerCopyTo;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "move_to_folder";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerMoveTo;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "delete";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerDelete;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "wipe";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerWipe;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "rename";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerRename;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);

                // The hide_name item and its trailing separator exist only while the user setting
                // "hide_name" equals "1". AdjustEnableMenuTree rebuilds the menu, so a changed
                // setting shows up at the next adjustment.
                if (caller.globalVars.userManager.GetCurrentValue("hide_name").Equals("1"))
                {
                    toolStripMenuItem = new ToolStripMenuItem();
                    toolStripMenuItem.Name = "hide_name";
                    toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                    toolStripMenuItem.Click += this.HandlerHideName;
                    contextMenuStrip.Items.Add(toolStripMenuItem);

                    toolStripSeparator = new ToolStripSeparator();
                    contextMenuStrip.Items.Add(toolStripSeparator);
                }

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "properties";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerProperties;
                contextMenuStrip.Items.Add(toolStripMenuItem);
            }
            else if (appType == ApplicationFlag.FILE_READER)
            {
                // In FILE_READER mode the strip is left with no items at all.
                contextMenuStrip.Items.Clear();
            }
            else if (appType == ApplicationFlag.COPY_TO_SELECT || appType == ApplicationFlag.MOVE_TO_SELECT || appType == ApplicationFlag.CHOOSE_FOLDER)
            {
                // The folder-selection modes offer only New and Properties.
                ToolStripSeparator toolStripSeparator;
                ToolStripMenuItem toolStripMenuItem;
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "new";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerNew;
                contextMenuStrip.Items.Add(toolStripMenuItem);

                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "properties";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerProperties;
                contextMenuStrip.Items.Add(toolStripMenuItem);
            }
            else
            {
                // Any other mode gets Properties alone.
                ToolStripMenuItem toolStripMenuItem;
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = "properties";
                toolStripMenuItem.Text = caller.globalVars.culture.GetCultureText(toolStripMenuItem.Name);
                toolStripMenuItem.Click += this.HandlerProperties;
                contextMenuStrip.Items.Add(toolStripMenuItem);
            }
        }

        /// <summary>
        /// Has an effect only in SDMANAGER mode. It rebuilds the menu first so that hide_name is
        /// present or absent to match the current setting. Every other name indexed below is always
        /// created by the SDMANAGER branch, so that branch and this method must stay in step.
        /// </summary>
        public void AdjustEnableMenuTree(SelectedFolderStatus sfs)
        {
            if (appType == ApplicationFlag.SDMANAGER)
            {
                CreateContextMenuTree();

                // New and Properties need only a selection; the structural actions below also need
                // the selection not to be the root.
                contextMenuStrip.Items["new"].Enabled = sfs.Selected;

                contextMenuStrip.Items["delete"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["rename"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["copy"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["copy_to_folder"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["move_to_folder"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["wipe"].Enabled = sfs.SelectedExceptRoot;
                contextMenuStrip.Items["properties"].Enabled = sfs.Selected;

                if (contextMenuStrip.Items.ContainsKey("hide_name"))
                {
                    // Hide name is additionally disabled when the selection lies in the file safe.
                    contextMenuStrip.Items["hide_name"].Enabled = sfs.SelectedExceptRoot && !sfs.IsFileSafe;
                }

                // Paste is enabled when either shared clipboard list holds an entry. CopyDir fills
                // copyDirs and empties copyFiles.
                if (caller.globalVars.fileManager.copyDirs.Count == 0 && caller.globalVars.fileManager.copyFiles.Count == 0)
                {
                    contextMenuStrip.Items["paste"].Enabled = false;
                }
                else
                {
                    contextMenuStrip.Items["paste"].Enabled = true;
                }
            }
        }

        private void HandlerNew(object sender, EventArgs e)
        {
            AddNewFolder();
        }

        private void HandlerDelete(object sender, EventArgs e)
        {
            DeleteDir();
        }

        private void HandlerRename(object sender, EventArgs e)
        {
            RenameDir();
        }

        private void HandlerCopy(object sender, EventArgs e)
        {
            CopyDir();
        }

        /// <summary>
        /// Pasting goes through the form's file manager, not through PasteDir in this class.
        /// </summary>
        private void HandlerPaste(object sender, EventArgs e)
        {
            caller.fileManger.PasteContent();
        }

        private void HandlerCopyTo(object sender, EventArgs e)
        {
            // The string argument picks the copy branch of CopyMoveToFolder; "move" picks the move
            // branch.
            CopyMoveToFolder("copy");
        }

        private void HandlerMoveTo(object sender, EventArgs e)
        {
            CopyMoveToFolder("move");
        }

        private void HandlerWipe(object sender, EventArgs e)
        {
            WipeDir();
        }

        private void HandlerHideName(object sender, EventArgs e)
        {
            HideFolder();
        }

        private void HandlerProperties(object sender, EventArgs e)
        {
            ShowProperties();
        }

        /// <summary>
        /// Returns the new folder's tree path with a trailing backslash. It returns "" when nothing
        /// is selected, the prompt is cancelled or creation fails, and the unchanged selected path
        /// in the file-safe case.
        /// </summary>
        public string AddNewFolder()
        {
            if (treeView.SelectedNode == null)
            {
                return "";
            }
            string curPath = treeView.SelectedNode.FullPath;

            // Inside the file safe, DlgFileSafe creates the subfolder and the tree is reloaded at
            // the selected path.
            if (curPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                DlgFileSafe dlgFileSafe = new DlgFileSafe(caller);
                dlgFileSafe.AddNewSubfolder(curPath);

                caller.fileManger.displayFileList.InitTreeNodeByPath(curPath);
                return curPath;
            }
            DirectoryInfo directoryInfo = caller.globalVars.iou.GetRootDir(curPath);

            int extansionNumber = 0;
            string folderBaseName = "NewFolder";
            string folderNewName = folderBaseName;
            // result[0] carries the button that was pressed and result[1] the typed text; the
            // prompt is pre-filled with "NewFolder".
            string[] result = caller.globalVars.dlgAsk.ShowAsk(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                     
                                                  caller.globalVars.culture.GetCultureText("new_folder_name"),
                                                  caller.globalVars.culture.GetCultureText("please_input_new_folder_name"),
                                                  "goon", -1, 0, folderBaseName);

            if (result[0] != null && result[0].Equals("ok"))
            {
                // A blank name or one with characters invalid in a file name falls back to
                // "NewFolder" without a warning.
                if (result[1].Trim().Length > 0 && result[1].IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1)
                {
                    folderBaseName = result[1].Trim();
                }
                // The base name is trimmed before the uniqueness check, so "  Docs " becomes
                // "Docs".
                folderNewName = folderBaseName;
                bool newFolderOk = true;
                try
                {
                    // GetDirectories treats the name as a search pattern. Wildcard characters are
                    // already rejected as invalid file-name characters, so this finds only an
                    // exact name. Example: if NewFolder and NewFolder(1) exist, the loop stops at
                    // NewFolder(2).
                    while (directoryInfo.GetDirectories(folderNewName, SearchOption.TopDirectoryOnly).Length > 0)
                    {
                        extansionNumber++;
                        folderNewName = folderBaseName + "(" + Convert.ToString(extansionNumber) + ")";
                    }
                    directoryInfo.CreateSubdirectory(folderNewName);
                    // Creation is confirmed by resolving the new tree path again, so a folder that
                    // is not visible through GetRootDir counts as a failure.
                    if (!Directory.Exists(caller.globalVars.iou.GetRootDir(curPath + "\\" + folderNewName).FullName))
                    {
                        newFolderOk = false;
                    }
                    // The trailing backslash makes InitTreeNodeByPath open the new folder itself.
                    curPath = curPath + "\\" + folderNewName + "\\";
                }
                catch
                {
                    // Any exception during lookup or creation is reported by the same warning as a
                    // failed existence check.
                    newFolderOk = false;
                }

                if (newFolderOk)
                {
                    // When the tree sits inside a DlgFolder selection dialog, that dialog's tree
                    // is refreshed instead of the main file list.
                    if (treeView.FindForm() is DlgFolder)
                    {
                        ((DlgFolder)treeView.FindForm()).GetCurrentFormControl().InitTreeNodeByPath(curPath);
                    }
                    else
                    {
                        caller.fileManger.displayFileList.InitTreeNodeByPath(curPath);
                    }
                    return curPath;
                }
                else
                {
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                            caller.globalVars.culture.GetCultureText("new_folder_error_title"),
                                            caller.globalVars.culture.GetCultureText("new_folder_error"),
                                            "warning");
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Both lists are replaced, so the clipboard holds exactly this one folder. copyTime feeds
        /// the seven-second check in PasteDir.
        /// </summary>
        public void CopyDir()
        {
            caller.globalVars.fileManager.copyDirs = new List<string>();
            caller.globalVars.fileManager.copyFiles = new List<string>();

            caller.globalVars.fileManager.copyDirs.Add(treeView.SelectedNode.FullPath);

            caller.globalVars.fileManager.copyTime = DateTime.Now;
        }

        /// <summary>
        /// Returns the path the tree was reloaded at: the file-safe root, the parent after a
        /// confirmed delete, or the unchanged selected path when the user declines.
        /// </summary>
        public string DeleteDir()
        {
            string curPath = treeView.SelectedNode.FullPath;
            if (curPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                // The file-safe prefix is cut off and separators are removed, so a selection of
                // prefix + "\Work" yields "Work". The safe root itself yields "", which falls back
                // to the prefix text.
                String subFolderName = treeView.SelectedNode.FullPath.Substring(caller.globalVars.culture.GetCultureText("file_safe").Length).Replace("\\", "").Replace("/", "");
                if (string.IsNullOrEmpty(subFolderName))
                {
                    subFolderName = caller.globalVars.culture.GetCultureText("file_safe");
                }
                DlgFileSafe dlgFileSafe = new DlgFileSafe(caller);
                dlgFileSafe.DeleteSubfolder(subFolderName);

                caller.fileManger.displayFileList.InitTreeNodeByPath(caller.globalVars.culture.GetCultureText("file_safe"));
                return caller.globalVars.culture.GetCultureText("file_safe");
            }

            string promoteMsgDel = caller.globalVars.culture.GetCultureText("promote_before_delete");
            // The list is filled only to show which folder will be deleted; after confirmation it
            // is cleared again and reused to collect failures.
            caller.globalVars.dlgMsgList.CleanListItems();
            caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
            string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                      caller.globalVars.culture.GetCultureText("promote_before_delete_title_dir"),
                                                      promoteMsgDel, null, "ask");

            if (result[0] != null && result[0].Equals("ok"))
            {
                DirectoryInfo directoryInfo = caller.globalVars.iou.GetRootDir(curPath);
                caller.globalVars.dlgMsgList.CleanListItems();
                // A read-only folder is not deleted but listed as a failure.
                if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    caller.globalVars.dlgMsgList.AddItemToList(treeView.SelectedNode.FullPath, "folder");
                }
                else
                {
                    try
                    {
                        // The parent path is taken before deleting, so the tree reload lands on
                        // the parent even if the delete fails.
                        curPath = treeView.SelectedNode.Parent.FullPath;

                        // Delete(true) removes the folder together with all of its contents.
                        directoryInfo.Delete(true);
                    }
                    catch
                    {
                        caller.globalVars.dlgMsgList.AddItemToList(treeView.SelectedNode.FullPath, "folder");
                    }
                }
                caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                         caller.globalVars.culture.GetCultureText("delete_error_title_dir"),
                                                         caller.globalVars.culture.GetCultureText("delete_error"),
                                                         null, "warning");
                // The tree is reloaded at the parent whether the delete succeeded or not.
                caller.fileManger.displayFileList.InitTreeNodeByPath(curPath);
                return curPath;
            }
            return curPath;
        }

        /// <summary>
        /// Follows the same flow as DeleteDir, but securely wipes the folder through WipeOutHelper.
        /// It returns the selected path (or the file-safe root) instead of the parent.
        /// </summary>
        public string WipeDir()
        {
            string curPath = treeView.SelectedNode.FullPath;
            if (curPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                String subFolderName = treeView.SelectedNode.FullPath.Substring(caller.globalVars.culture.GetCultureText("file_safe").Length).Replace("\\", "").Replace("/", "");
                if (string.IsNullOrEmpty(subFolderName))
                {
                    subFolderName = caller.globalVars.culture.GetCultureText("file_safe");
                }
                DlgFileSafe dlgFileSafe = new DlgFileSafe(caller);
                dlgFileSafe.WipeSubfolder(subFolderName);

                caller.fileManger.displayFileList.InitTreeNodeByPath(caller.globalVars.culture.GetCultureText("file_safe"));
                return caller.globalVars.culture.GetCultureText("file_safe");
            }

            string promoteMsgWipe = caller.globalVars.culture.GetCultureText("promote_before_wipe");
            caller.globalVars.dlgMsgList.CleanListItems();
            caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
            string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                      caller.globalVars.culture.GetCultureText("promote_before_wipe_title_dir"),
                                                      promoteMsgWipe, null, "ask");
            if (result[0] != null && result[0].Equals("ok"))
            {
                DirectoryInfo directoryInfo = caller.globalVars.iou.GetRootDir(curPath);
                caller.globalVars.dlgMsgList.CleanListItems();
                // The parent path is read before wiping, because the selected folder is expected
                // to be gone afterwards.
                string parentPath = treeView.SelectedNode.Parent.FullPath;

                bool wipeSuccess = true;
                if (!directoryInfo.Exists)
                {
                    wipeSuccess = false;
                }
                else if (!(new WipeOutHelper(caller.globalVars.iou.GetRootDir(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName)).WipeFolder(directoryInfo.FullName))
                {
                    wipeSuccess = false;
                }

                // A fresh DirectoryInfo is built because DirectoryInfo caches Exists. A wipe that
                // reported success but left the folder in place still counts as a failure.
                directoryInfo = caller.globalVars.iou.GetRootDir(curPath);
                if (directoryInfo.Exists)
                {
                    wipeSuccess = false;
                }
                if (!wipeSuccess)
                {
                    caller.globalVars.dlgMsgList.AddItemToList(treeView.SelectedNode.FullPath, "folder");
                    caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                             caller.globalVars.culture.GetCultureText("wipe_error_title_dir"),
                                                             caller.globalVars.culture.GetCultureText("wipe_error"),
                                                             null, "warning");
                }
                caller.fileManger.displayFileList.InitTreeNodeByPath(parentPath);
                return curPath;
            }
            return curPath;
        }

        public void RenameDir()
        {
            // In the file safe, DlgFileSafe renames and returns the new subfolder name. An empty
            // result reloads the safe root; otherwise the tree opens at prefix + "\" + name.
            if (treeView.SelectedNode.FullPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                String subFolderName = treeView.SelectedNode.FullPath.Substring(caller.globalVars.culture.GetCultureText("file_safe").Length).Replace("\\", "").Replace("/", "");
                if (string.IsNullOrEmpty(subFolderName))
                {
                    subFolderName = caller.globalVars.culture.GetCultureText("file_safe");
                }
                DlgFileSafe dlgFileSafe = new DlgFileSafe(caller);
                String destPath = dlgFileSafe.RenameSubfolder(subFolderName);
                if (string.IsNullOrEmpty(destPath))
                {
                    destPath = caller.globalVars.culture.GetCultureText("file_safe");
                }
                if (!destPath.Equals(caller.globalVars.culture.GetCultureText("file_safe")))
                {
                    destPath = caller.globalVars.culture.GetCultureText("file_safe") + "\\" + destPath;
                }
                caller.fileManger.displayFileList.InitTreeNodeByPath(destPath);
                return;
            }

            // Outside the file safe this only starts an in-place edit. The folder on disk is
            // renamed later, when TreeNodeLabelEdit receives the finished edit.
            originalLabel = treeView.SelectedNode.Text;
            treeView.LabelEdit = true;
            treeView.SelectedNode.BeginEdit();
            return;
        }

        public void ShowProperties()
        {
            // The literal appType checks come before the file-safe check, so in modes 4, 5, 6 and
            // 9 file-safe nodes are resolved through iou like any other node. In mode 4, a node
            // whose ImageKey contains "blue_plsdm" is shown as a read-only file.
            if (appType == 4 && treeView.SelectedNode.ImageKey.Contains("blue_plsdm"))
            {
                string filePath = caller.globalVars.iou.GetFileInfo(treeView.SelectedNode.FullPath).FullName;
                DlgProperties dlgProperties = new DlgProperties(caller, filePath, ApplicationFlag.ONLYDISPLAY);
                dlgProperties.ShowDialog();
            }
            else if(appType == 5 || appType == 6 || appType == 9)
            {
                string folderPath;

                // A node Name starting with "plsdm_file_flag_" is resolved as a file; any other
                // node is resolved as a folder.
                if (treeView.SelectedNode.Name.StartsWith("plsdm_file_flag_"))
                {
                    folderPath = caller.globalVars.iou.GetFileInfo(treeView.SelectedNode.FullPath).FullName;
                }
                else
                {
                    folderPath = caller.globalVars.iou.GetRootDir(treeView.SelectedNode.FullPath).FullName;
                }
                DlgProperties dlgProperties = new DlgProperties(caller, folderPath, ApplicationFlag.ONLYDISPLAY);
                dlgProperties.ShowDialog();
            }
            else if (treeView.SelectedNode.FullPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                String subFolderName = treeView.SelectedNode.FullPath.Substring(caller.globalVars.culture.GetCultureText("file_safe").Length).Replace("\\", "").Replace("/", "");
                if (string.IsNullOrEmpty(subFolderName))
                {
                    subFolderName = caller.globalVars.culture.GetCultureText("file_safe");
                }
                DlgFileSafe dlgFileSafe = new DlgFileSafe(caller);
                dlgFileSafe.ShowProperties(subFolderName);
                return;
            }
            else
            {
                // In the default case a properties dialog opens only if the resolved folder
                // exists; otherwise nothing happens.
                string folderPath = caller.globalVars.iou.GetRootDir(treeView.SelectedNode.FullPath).FullName;
                if (Directory.Exists(folderPath))
                {
                    DlgProperties dlgProperties = new DlgProperties(caller, folderPath, ApplicationFlag.FOLDER_MANAGER);
                    dlgProperties.ShowDialog();
                }
            }
        }


        /// <summary>
        /// Completes the edit started by RenameDir, using the NodeLabelEditEventArgs of the
        /// finished edit. Label editing is switched off first, so renaming again requires another
        /// RenameDir call.
        /// </summary>
        public void TreeNodeLabelEdit(NodeLabelEditEventArgs args)
        {
            treeView.LabelEdit = false;
            string newLabel =args.Label;
            TreeNode node = args.Node;
            // Label is null when the edit is cancelled or left unchanged; an identical label also
            // needs no rename.
            if (newLabel == null || originalLabel.Equals(newLabel))
            {
                return;
            }
            if (newLabel.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1)
            {
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                caller.globalVars.culture.GetCultureText("rename_error_title_dir"),
                                                caller.globalVars.culture.GetCultureText("rename_invalid_error"), "warning");
                // CancelEdit restores the node's old text, and the node is selected again.
                args.CancelEdit = true;
                treeView.SelectedNode = node;
                return;
            }
            TreeNodeCollection nodes = node.Parent.Nodes;

            // Duplicates are checked only among siblings in the tree, with an ordinal,
            // case-sensitive comparison. A case-only clash that the file system rejects is caught
            // later, when Directory.Move fails.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Text.Equals(newLabel) && nodes[i] != node)
                {
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                caller.globalVars.culture.GetCultureText("rename_error_title_dir"),
                                                caller.globalVars.culture.GetCultureText("rename_duplicated_error"), "warning");
                    args.CancelEdit = true;
                    treeView.SelectedNode = node;
                    return;
                }
            }

            // The parent's FullName is joined directly to the label, so it must end in a
            // separator. For example, "C:\Data\" + "Old" gives "C:\Data\Old".
            string fromPath = caller.globalVars.iou.GetRootDir(node.Parent.FullPath).FullName + originalLabel;
            string toPath = caller.globalVars.iou.GetRootDir(node.Parent.FullPath).FullName + newLabel;

            try
            {
                Directory.Move(fromPath, toPath);
                // EndEdit(false) commits the new text only after the move on disk has succeeded.
                node.EndEdit(false);
            }
            catch
            {
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                 caller.globalVars.culture.GetCultureText("rename_error_title_dir"),
                                                 caller.globalVars.culture.GetCultureText("rename_error"), "warning");
                args.CancelEdit = true;
                treeView.SelectedNode = node;
            }

        }

        /// <summary>
        /// Asks for confirmation and then lets HideNameHelper hide the selected folder's name,
        /// passing no file list.
        /// </summary>
        public void HideFolder()
        {
            string curPath = treeView.SelectedNode.FullPath;
            string promoteMsgHide = caller.globalVars.culture.GetCultureText("promote_before_hide_folder_name");
            caller.globalVars.dlgMsgList.CleanListItems();
            caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
            string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                                caller.globalVars.culture.GetCultureText("hide_folder_name"),
                                                                promoteMsgHide, null, "ask");

            if (result[0] != null && result[0].Equals("ok"))
            {
                // The parent node is captured before the helper runs, so the reload target is
                // still known after the folder changes.
                TreeNode parentNode = treeView.SelectedNode.Parent;
                HideNameHelper hideNameHelper = new HideNameHelper(caller.globalVars, curPath, (List<string>)null);
                hideNameHelper.HideNameObj();
                // The tree is reloaded at the parent only when the folder no longer exists under
                // its old path; otherwise the tree is left as it is.
                if (!Directory.Exists(caller.globalVars.iou.GetRootDir(curPath).FullName))
                {
                    caller.fileManger.displayFileList.InitTreeNodeByPath(parentNode.FullPath);
                }
            }
        }

        /// <summary>
        /// ty is "copy" or "move"; any other value runs as a copy-style selection without copying
        /// or moving anything. This local appType shadows the field and tells DlgFolder which
        /// selection mode to show.
        /// </summary>
        public void CopyMoveToFolder(string ty)
        {
            string destPath = "";
            string chsPath = "";
            string curPath = treeView.SelectedNode.FullPath;
            string progressInfo = "";

            int appType = ApplicationFlag.CHOOSE_FOLDER;
            // speedVar is handed to GetTaskStyleByFile in the copy branch to help choose the
            // progress style.
            float speedVar = 1.0f;
            if (ty.Equals("copy"))
            {
                progressInfo = "copy_to_folder_please_wait";
                appType = ApplicationFlag.COPY_TO_SELECT;
            }
            else if (ty.Equals("move"))
            {
                progressInfo = "move_to_folder_please_wait";
                appType = ApplicationFlag.MOVE_TO_SELECT;
                speedVar = 0.01f;
            }
            else
            {
                progressInfo = "copy_to_folder_please_wait";
            }

            bool actResult = true;

            caller.globalVars.dlgMsgList.CleanListItems();
            string retInfo = "";


            if (Directory.Exists(caller.globalVars.iou.GetRootDir(curPath).FullName))
            {
                // DlgFolder is modal. result[0] is "ok" when the user confirms, and result[1]
                // holds the chosen tree path. Cancelling returns silently; an empty path shows a
                // stop message.
                DlgFolder dlgFolder = new DlgFolder(caller, appType, curPath);
                dlgFolder.ShowDialog();
                if (dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok"))
                {
                    if (string.IsNullOrEmpty(dlgFolder.result[1]))
                    {
                        caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("folder_select_error"), caller.globalVars.culture.GetCultureText("folder_is_not_available"), "stop");
                        return;
                    }
                    chsPath = dlgFolder.result[1];
                }
                else
                {
                    return;
                }
                // GetNewPathCopyDirForPaste works out the destination folder for the source under
                // the chosen folder. An empty result is treated as failure.
                destPath = caller.globalVars.iou.GetNewPathCopyDirForPaste(caller.globalVars.iou.GetRootDir(curPath).FullName, caller.globalVars.iou.GetRootDir(chsPath).FullName);
                if (!string.IsNullOrEmpty(destPath))
                {
                    if (ty.Equals("copy"))
                    {
                        // A null file list gets the specific "copy_error_info_dir_over" message
                        // instead of the generic copy error.
                        List<FileInfo> copyFiles = caller.globalVars.iou.GetFolderCopyFileAndCreateFolder(caller.globalVars.iou.GetRootDir(curPath), caller.globalVars.iou.GetRootDir(destPath), "", "", 2048);
                        if (copyFiles != null)
                        {
                            // The task style decides between a silent run and a visible progress
                            // bar; both run PasteFolderJob with the same parameters.
                            int taskStyle = caller.globalVars.dlgBar.GetTaskStyleByFile(copyFiles, speedVar);
                            ProgressJob progressJob = new ProgressJob(PasteFolderJob);
                            ParaToProgressJob paraToProgressJob = GetParaToProgressJobForCopy(copyFiles, caller.globalVars.iou.GetRootDir(destPath).FullName, caller.globalVars.iou.GetRootDir(curPath).FullName);

                            if (taskStyle == ProgressStyle.NO_PROGRESS)
                            {
                                caller.globalVars.dlgBar.ShowNoProgress(progressJob, paraToProgressJob);
                            }
                            else
                            {

                                caller.globalVars.dlgBar.ShowProgress(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                                    caller.globalVars.culture.GetCultureText(progressInfo),
                                                                    taskStyle, copyFiles.Count, 0,
                                                                    progressJob, paraToProgressJob);
                            }
                        }
                        else
                        {
                            caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
                            retInfo = caller.globalVars.culture.GetCultureText("copy_error_info_dir_over");
                            actResult = false;
                        }
                    }
                    else
                    {//for move to folder
                        try
                        {
                            // Moving is a single Directory.Move with no progress dialog. A source
                            // inside the file safe is then passed to
                            // fileSafeManager.DeleteFolderInBack.
                            Directory.Move(caller.globalVars.iou.GetRootDir(curPath).FullName, caller.globalVars.iou.GetRootDir(destPath).FullName);
                            if (curPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
                            {
                                caller.globalVars.fileSafeManager.DeleteFolderInBack(curPath);
                            }
                        }
                        catch
                        {
                            caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
                            actResult = false;
                        }
                    }
                }
                else
                {
                    caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
                    actResult = false;
                }
            }
            else
            {
                caller.globalVars.dlgMsgList.AddItemToList(curPath, "folder");
                actResult = false;
            }

            if (!actResult)
            {
                if (ty.Equals("copy"))
                {
                    if (string.IsNullOrEmpty(retInfo))
                    {
                        retInfo = caller.globalVars.culture.GetCultureText("copy_to_folder_error_info");
                    }
                    caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                         caller.globalVars.culture.GetCultureText("copy_to_folder_do_not_finish"),
                                                         retInfo, null, "warning");
                }
                else if (ty.Equals("move"))
                {
                    caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                         caller.globalVars.culture.GetCultureText("move_to_folder_do_not_finish"),
                                                         caller.globalVars.culture.GetCultureText("move_to_folder_error_info"),
                                                         null, "warning");
                }
            }
            else
            {
                // This relies on destPath ending in a separator. For "D:\Dest\Work\",
                // GetDirectoryName gives "D:\Dest\Work" and GetFileName gives "Work", so the tree
                // opens at chsPath + "\Work\".
                destPath = chsPath + "\\" + Path.GetFileName(Path.GetDirectoryName(destPath)) + "\\";
                caller.fileManger.displayFileList.InitTreeNodeByPath(destPath);
            }
        }

        /// <summary>
        /// The keys and value types must match the casts in PasteFolderJob: 0 is a
        /// List&lt;FileInfo&gt;, 1 is the destination string and 2 is the source root string. The
        /// second dictionary maps each ProgressStyle outcome to the text shown for it.
        /// </summary>
        private ParaToProgressJob GetParaToProgressJobForCopy(object copyFiles, object destPath, object originalPath)
        {
            Dictionary<int, object> basicObjList = new Dictionary<int, object>();
            basicObjList.Add(0, copyFiles);
            basicObjList.Add(1, destPath);
            basicObjList.Add(2, originalPath);

            Dictionary<int, string> exInfoObjList = new Dictionary<int, string>();
            exInfoObjList.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("copy_to_folder_quit_info"));
            exInfoObjList.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
            exInfoObjList.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
            return new ParaToProgressJob(basicObjList, exInfoObjList, caller.globalVars.culture.GetCultureText("copy_to_folder_do_not_finish"));
        }

        /// <summary>
        /// Pastes the first folder in copyDirs into the selected folder. It returns the new
        /// folder's tree path, or "" when the target is in the file safe, the user declines or the
        /// paste fails.
        /// </summary>
        public string PasteDir()
        {
            if (treeView.SelectedNode.FullPath.StartsWith(caller.globalVars.culture.GetCultureText("file_safe")))
            {
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                 caller.globalVars.culture.GetCultureText("file_safe"),
                                                 caller.globalVars.culture.GetCultureText("cannot_paste_folder_file_safe"),
                                                "info");
                return "";
            }
            DateTime currentTime = DateTime.Now;
            string destPath = "";
            string curPath = treeView.SelectedNode.FullPath;
            // A copy taken more than seven seconds ago needs confirmation. Copied at second 0, a
            // paste at second 8 asks first; a paste at second 5 goes ahead directly.
            if (currentTime.AddSeconds(-7).CompareTo(caller.globalVars.fileManager.copyTime) > 0)
            {
                caller.globalVars.dlgMsgList.CleanListItems();
                caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.fileManager.copyDirs[0], "folder");
                string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                          caller.globalVars.culture.GetCultureText("promote_before_paste_title_dir"),
                                                          caller.globalVars.culture.GetCultureText("promote_before_paste"), null, "ask");
                if (result[0] == null || !result[0].Equals("ok"))
                {
                    return destPath;
                }
            }

            bool actResult = true;
            string retInfo = "";
            caller.globalVars.dlgMsgList.CleanListItems();
            if (Directory.Exists(caller.globalVars.iou.GetRootDir(treeView.SelectedNode.FullPath).FullName) && caller.globalVars.fileManager.copyDirs.Count > 0)
            {
                // Only copyDirs[0] is pasted; any further entries are ignored.
                destPath = caller.globalVars.iou.GetNewPathCopyDirForPaste(caller.globalVars.iou.GetRootDir(caller.globalVars.fileManager.copyDirs[0]).FullName, caller.globalVars.iou.GetRootDir(treeView.SelectedNode.FullPath).FullName);
                if (!string.IsNullOrEmpty(destPath))
                {                    
                    // A null list marks the "paste_error_info_dir_over" case and is reported with
                    // that message.
                    List<FileInfo> copyFiles = caller.globalVars.iou.GetFolderCopyFileAndCreateFolder(caller.globalVars.iou.GetRootDir(caller.globalVars.fileManager.copyDirs[0]), caller.globalVars.iou.GetRootDir(destPath), "", "", 2048);
                    if (copyFiles != null)
                    {
                        int taskStyle = caller.globalVars.dlgBar.GetTaskStyleByFile(copyFiles, 1.0f);
                        ProgressJob progressJob = new ProgressJob(PasteFolderJob);
                        ParaToProgressJob paraToProgressJob = GetParaToProgressJobForPaste(copyFiles, caller.globalVars.iou.GetRootDir(destPath).FullName, caller.globalVars.iou.GetRootDir(caller.globalVars.fileManager.copyDirs[0]).FullName);

                        if (taskStyle == ProgressStyle.NO_PROGRESS)
                        {
                            caller.globalVars.dlgBar.ShowNoProgress(progressJob, paraToProgressJob);
                        }
                        else
                        {
                            caller.globalVars.dlgBar.ShowProgress(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                                caller.globalVars.culture.GetCultureText("paste_please_wait"),
                                                                taskStyle, copyFiles.Count, 0,
                                                                progressJob, paraToProgressJob);

                        }
                    }
                    else
                    {
                        caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.fileManager.copyDirs[0], "folder");
                        retInfo = caller.globalVars.culture.GetCultureText("paste_error_info_dir_over");
                        actResult = false;
                    }
                }
                else
                {
                    caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.fileManager.copyDirs[0], "folder");
                    actResult = false;
                }
            }
            else
            {
                caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.fileManager.copyDirs[0], "folder");
                actResult = false;
            }
            if (!actResult)
            {
                if (string.IsNullOrEmpty(retInfo))
                {
                    retInfo = caller.globalVars.culture.GetCultureText("paste_error_info");
                }
                caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),
                                                         caller.globalVars.culture.GetCultureText("paste_do_not_finish"),
                                                         retInfo, null, "warning");
                return "";
            }
            // The new folder's name is taken from destPath as in CopyMoveToFolder and attached to
            // the selected tree path.
            destPath = curPath + "\\" + Path.GetFileName(Path.GetDirectoryName(destPath)) + "\\";
            caller.fileManger.displayFileList.InitTreeNodeByPath(destPath);
            return destPath;
        }

        /// <summary>
        /// Runs inside the dlgBar dialog and copies each listed file from originalPath to the same
        /// relative place under destPath. returnType starts at 0 and ends as QUIT_BY_USER or
        /// ERROR_ABNORMAL when the run stops early or a file fails.
        /// </summary>
        public void PasteFolderJob(BatchReturnInfo brInfo)
        {
            Dictionary<int, object> dictionary = (Dictionary<int, object>)brInfo.paraToProgressJob.basicObj;
            List<FileInfo> copyFiles = (List<FileInfo>)dictionary[0];
            string destPath = (string)dictionary[1];
            string originalPath = (string)dictionary[2];

            string dpPath;
            brInfo.returnType = 0;
            for (int i = 0; i < copyFiles.Count; i++)
            {
                // The quit flag is checked before each file, so cancelling stops between files and
                // leaves the files already copied in place.
                if (caller.globalVars.dlgBar.GetBeQuit())
                {
                    brInfo.returnType = ProgressStyle.QUIT_BY_USER;
                    return;
                }
                try
                {
                    if (copyFiles[i].Exists)
                    {
                        // The source root is stripped from the file's full name. With originalPath
                        // "C:\Src\" and destPath "D:\Dst", the file "C:\Src\a\b.txt" goes to
                        // "D:\Dst\a\b.txt". Target folders are not created here and must already
                        // exist.
                        dpPath = destPath + "\\" + copyFiles[i].FullName.Remove(0, originalPath.Length);
                        // Existing target files are overwritten.
                        copyFiles[i].CopyTo(dpPath, true);
                        brInfo.successItems.Add(dpPath);
                    }
                    else
                    {
                        // A missing or failing file is listed and marks the run as failed, but the
                        // loop goes on with the remaining files.
                        caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(copyFiles[i].FullName), "folder");
                        brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
                    }
                }
                catch
                {
                    caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(copyFiles[i].FullName), "folder");
                    brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
                }
                // The bar is set to the zero-based index of the file just handled.
                caller.globalVars.dlgBar.SetProgressValue(i);
            }
        }

        /// <summary>
        /// Same layout as GetParaToProgressJobForCopy, but with the paste texts.
        /// </summary>
        private ParaToProgressJob GetParaToProgressJobForPaste(object copyFiles, object destPath, object originalPath)
        {
            Dictionary<int, object> basicObjList = new Dictionary<int, object>();
            basicObjList.Add(0, copyFiles);
            basicObjList.Add(1, destPath);
            basicObjList.Add(2, originalPath);

            Dictionary<int, string> exInfoObjList = new Dictionary<int, string>();
            exInfoObjList.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("paste_quit_info"));
            exInfoObjList.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("paste_error_info"));
            exInfoObjList.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("paste_error_info"));
            return new ParaToProgressJob(basicObjList, exInfoObjList, caller.globalVars.culture.GetCultureText("paste_do_not_finish"));
        }
    }
}
