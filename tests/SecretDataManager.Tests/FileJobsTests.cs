/*
 * Tests for browsing and changing files from the main window, run through form.fileManger and its
 * displayFileList. Most tests follow the same order: open a folder with InitTreeNodeByPath, select
 * items in the list or a node in the tree, run the action, then check the disk and the refreshed
 * list. TestStore.AnswerDialogs runs each action and answers its dialogs, counts them, or reads
 * their text. Other tests call helpers directly: the tree-path mapping in IOUtility,
 * ListViewSorter, the CommonTools size functions, WipeOutHelper and the copy helpers. Tree paths
 * are built with "\\", while disk paths use the platform separator.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>
    /// Browsing and managing files from the main window (list, tree, new folder, copy, move,
    /// delete, wipe, rename, properties, search), and the tree path mapping, the list sorter and
    /// the copy and wipe helpers these jobs rest on.
    /// </summary>
    [Collection("Store")]
    public class FileJobsTests
    {
        /// <summary>
        /// Expected disk paths are built with this separator, since only tree paths are written
        /// with "\\".
        /// </summary>
        private static string Sep = Path.DirectorySeparatorChar.ToString();

        private static void Invoke(object target, string method, params object[] args)
        {
            // Private event handlers such as the label-edit and search-click ones are reached by
            // reflection, so a test can fire them without real input.
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Answers a dialog with OK. The dialogs in gVars are shown again and again, and Mono keeps
        /// the last DialogResult, so it is set here rather than left to AnswerDialogs.
        /// </summary>
        private static readonly Action<Form> Ok = f => f.DialogResult = DialogResult.OK;

        /// <summary>A folder with a.txt (5 bytes), b.log (2 KB) and a subfolder sub, opened in the list.</summary>
        private static string OpenFolder(SecretDataManagerForm form)
        {
            // The sizes are fixed so later sums can be checked: a.txt is 5 bytes and b.log is 2048
            // bytes, and a 3-byte c.txt added in sub makes 2056.
            string folder = TestStore.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "12345");
            File.WriteAllBytes(Path.Combine(folder, "b.log"), new byte[2048]);
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            // Opening the folder selects its node in the tree and fills the list with its files.
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder));
            return folder;
        }

        /// <summary>Selects files in the list; as a click on the list, this clears the tree's selection.</summary>
        private static void SelectFiles(SecretDataManagerForm form, params string[] names)
        {
            form.fileManger.displayFileList.RefreshContentList(names);
            // Clearing the tree's selection makes the list selection the one that actions use.
            form.fileManger.displayFileList.ClearTreeSelectedItems();
        }

        private static ListView List(SecretDataManagerForm form)
        {
            return TestStore.Find<ListView>(form.fileManger.displayFileList, "listView");
        }

        private static TreeView Tree(SecretDataManagerForm form)
        {
            return TestStore.Find<TreeView>(form.fileManger.displayFileList, "treeView");
        }

        [Fact]
        public void BrowseShowsTheRootsTheFoldersAndTheFiles()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);

            TreeView tree = Tree(form);
            // The tree's roots are culture texts: the first is the desktop and the fourth is the
            // music folder.
            Assert.Equal(form.globalVars.culture.GetCultureText("desktop"), tree.Nodes[0].Text);
            Assert.Equal(form.globalVars.culture.GetCultureText("my_music"), tree.Nodes[3].Text);
            // The "/" root appears exactly once among the top-level nodes.
            Assert.Single(tree.Nodes.Find("/", false));
            // The opened folder is the selected node, and its only child is sub, so files do not
            // become nodes in this tree.
            Assert.Equal("sub", tree.SelectedNode.Nodes[0].Text);
            // Opening a folder also stores its tree path as the user's DefaultPath.
            Assert.Equal(TestStore.TreePath(folder), form.globalVars.userManager.DefaultPath);
            ListViewItem item = List(form).Items[0];
            // a.txt comes first because the list is sorted by name and holds no folders. The
            // columns are name, size text, extension without the dot, last write time as
            // yyyy-MM-dd HH:mm:ss, an empty column, and the action tag for a plain file.
            Assert.Equal(new string[] { "a.txt", "5 B", "txt", File.GetLastWriteTime(Path.Combine(folder, "a.txt")).ToString("yyyy-MM-dd HH:mm:ss"), "", "ED:ENCODE;" },
                new string[] { item.Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text, item.SubItems[4].Text, item.SubItems[5].Text });

            // An own .plsdm is blue and can be decoded, another user's is orange.
            WriteHeader(Path.Combine(folder, "own.plsdm"), form.globalVars.userManager.GetCurrentValue("user_id"));
            // The owner id here differs from the current user's, so this file belongs to someone
            // else.
            WriteHeader(Path.Combine(folder, "other.plsdm"), "someone-else");
            // RefreshContent reads the folder again, so the two new files show up in the list.
            form.fileManger.RefreshContent();
            ListViewItem own = List(form).FindItemWithText("own.plsdm");
            ListViewItem other = List(form).FindItemWithText("other.plsdm");
            Assert.Equal(System.Drawing.Color.Blue, own.ForeColor);
            Assert.Equal("ED:DECODE;", own.SubItems[5].Text);
            Assert.Equal(System.Drawing.Color.OrangeRed, other.ForeColor);
            // Another user's file gets the NON tag, so neither encode nor decode is offered for
            // it.
            Assert.Equal("ED:NON;", other.SubItems[5].Text);
            form.Close();
        }

        private static void WriteHeader(string path, string ownerId)
        {
            using (FileStream stream = File.Create(path))
            {
                // The header holds only owner_id, which is enough for the list to sort files into
                // own and other.
                IOUtility.WriteSDMHeader(stream, "<" + IOUtility.PlsdmHeaderName + " owner_id=\"" + ownerId + "\" />");
            }
        }

        [Fact]
        public void ViewSortsByTheChosenColumnAndSwitchesMode()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            OpenFolder(form);

            // Column 1 is size. The first sort is ascending, so 5 bytes comes before 2048; sorting
            // the same column again reverses the order.
            form.fileManger.displayFileList.SortDisplayList(1, SortOrder.None);
            Assert.Equal(1, form.fileManger.displayFileList.GetCurrentColumn());
            Assert.Equal("a.txt b.log", Names(List(form)));
            form.fileManger.displayFileList.SortDisplayList(1, SortOrder.None);
            Assert.Equal("b.log a.txt", Names(List(form)));
            // ChangeListView only switches the view mode, and GetDisplayListView reports the new
            // mode.
            form.fileManger.displayFileList.ChangeListView(View.LargeIcon);
            Assert.Equal(View.LargeIcon, form.fileManger.displayFileList.GetDisplayListView());
            form.Close();
        }

        [Fact]
        public void RefreshShowsWhatChangedOnDisk()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            File.WriteAllText(Path.Combine(folder, "c.txt"), "new");
            Directory.CreateDirectory(Path.Combine(folder, "sub2"));

            form.fileManger.RefreshContent();

            Assert.Equal("a.txt b.log c.txt", Names(List(form)));
            // The new file joins the list while the new folder becomes a second child node, so the
            // tree and the list are both refreshed.
            Assert.Equal(2, Tree(form).SelectedNode.Nodes.Count);
            form.Close();
        }

        [Fact]
        public void NewFolderTakesTheNameOrANumberedOne()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);

            // The first new folder takes the plain name and becomes the selected node. The parent
            // is opened again so that the second one is created beside the first and not inside
            // it.
            TestStore.AnswerDialogs(Ok, () => form.fileManger.AddNewFolder());
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder));
            TestStore.AnswerDialogs(Ok, () => form.fileManger.AddNewFolder());

            Assert.True(Directory.Exists(Path.Combine(folder, "NewFolder")));
            Assert.True(Directory.Exists(Path.Combine(folder, "NewFolder(1)")));
            // The second folder gets the "(1)" suffix and ends up selected.
            Assert.Equal("NewFolder(1)", Tree(form).SelectedNode.Text);
            form.Close();
        }

        [Fact]
        public void CopyAndPasteFilesAndFolders()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            string target = TestStore.NewFolder();

            SelectFiles(form, "a.txt", "b.log");
            form.fileManger.CopyContent();
            form.fileManger.PasteContent();
            // Pasting into the same folder numbers each copy before its extension, so a.txt
            // becomes a(1).txt; the list stays sorted by name.
            Assert.Equal("a(1).txt a.txt b(1).log b.log", Names(List(form)));
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(target));
            form.fileManger.displayFileList.ClearTreeSelectedItems();
            // The copied files are still held after the first paste, so pasting into another
            // folder copies them again under their own names.
            form.fileManger.PasteContent();
            Assert.Equal("12345", File.ReadAllText(Path.Combine(target, "a.txt")));

            File.WriteAllText(Path.Combine(folder, "sub", "c.txt"), "in sub");
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder));
            // Nothing is selected in the list, so the copy takes the opened folder itself.
            form.fileManger.CopyContent();
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(target));
            form.fileManger.PasteContent();
            // The whole tree, including sub and its file, is pasted under the folder's own name.
            Assert.Equal("in sub", File.ReadAllText(Path.Combine(target, Path.GetFileName(folder), "sub", "c.txt")));
            Assert.Equal(Path.GetFileName(folder), Tree(form).SelectedNode.Text);
            form.Close();
        }

        [Fact]
        public void PastingWhatIsGoneGivesTheProgramsMessage()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            // A tree path ending in "\\sub" selects the subfolder, so the copy takes that folder,
            // which is then deleted on disk before the paste.
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder) + "\\sub");
            form.fileManger.CopyContent();
            Directory.Delete(Path.Combine(folder, "sub"));
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder));

            string shown = "";
            // The paste shows exactly one dialog, and its text is collected so the error message
            // can be found in it.
            Assert.Equal(1, TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => form.fileManger.PasteContent()));
            Assert.Contains(form.globalVars.culture.GetCultureText("paste_error_info"), shown);
            form.Close();
        }

        [Fact]
        public void CopyAndMoveToFolder()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            string target = TestStore.NewFolder();

            SelectFiles(form, "a.txt");
            // PickFolder answers the folder picker with the target folder. The copy keeps the
            // source, while the move below removes it.
            TestStore.AnswerDialogs(TestStore.PickFolder(target), () => form.fileManger.CopyToFolder());
            SelectFiles(form, "b.log");
            TestStore.AnswerDialogs(TestStore.PickFolder(target), () => form.fileManger.MoveToFolder());
            Assert.True(File.Exists(Path.Combine(folder, "a.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "b.log")));
            Assert.True(File.Exists(Path.Combine(target, "a.txt")) && File.Exists(Path.Combine(target, "b.log")));

            // With a folder selected in the tree, moving acts on the folder and takes its contents
            // with it.
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder) + "\\sub");
            TestStore.AnswerDialogs(TestStore.PickFolder(target), () => form.fileManger.MoveToFolder());
            Assert.False(Directory.Exists(Path.Combine(folder, "sub")));
            Assert.True(Directory.Exists(Path.Combine(target, "sub")));
            form.Close();
        }

        [Fact]
        public void DeleteAndWipeFilesAndFolders()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            // sub2 holds a file, so wiping has to remove contents and not just an empty folder.
            Directory.CreateDirectory(Path.Combine(folder, "sub2"));
            File.WriteAllText(Path.Combine(folder, "sub2", "x.txt"), "x");

            SelectFiles(form, "a.txt");
            TestStore.AnswerDialogs(Ok, () => form.fileManger.DeleteContent());
            SelectFiles(form, "b.log");
            TestStore.AnswerDialogs(Ok, () => form.fileManger.WipeContent());
            // Both delete and wipe ask for confirmation, answered with OK; afterwards no files are
            // listed.
            Assert.Equal("", Names(List(form)));

            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder) + "\\sub");
            TestStore.AnswerDialogs(Ok, () => form.fileManger.DeleteContent());
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder) + "\\sub2");
            TestStore.AnswerDialogs(Ok, () => form.fileManger.WipeContent());
            // Deleting sub and wiping sub2 through the tree leaves the folder with no entries at
            // all.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            form.Close();
        }

        [Fact]
        public void RenameChecksTheNameBeforeMoving()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            displayFileList display = form.fileManger.displayFileList;
            string shown = "";

            SelectFiles(form, "a.txt");
            form.fileManger.RenameContent();
            // RenameContent starts the label edit, and the handler is called directly with the new
            // label. A name that is already taken is refused with a message.
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => Invoke(display, "listView_AfterLabelEdit", List(form), new LabelEditEventArgs(0, "b.log")));
            SelectFiles(form, "a.txt");
            form.fileManger.RenameContent();
            // A new name ending in .plsdm is also refused with its own message.
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => Invoke(display, "listView_AfterLabelEdit", List(form), new LabelEditEventArgs(0, "a.txt.plsdm")));
            Assert.Contains(form.globalVars.culture.GetCultureText("rename_duplicated_error"), shown);
            Assert.Contains(form.globalVars.culture.GetCultureText("cannot_rename_plsdm_error"), shown);
            // a.txt is still there after both refused renames.
            Assert.True(File.Exists(Path.Combine(folder, "a.txt")));

            SelectFiles(form, "a.txt");
            form.fileManger.RenameContent();
            // A valid name actually renames the file on disk.
            Invoke(display, "listView_AfterLabelEdit", List(form), new LabelEditEventArgs(0, "c.txt"));
            Assert.True(File.Exists(Path.Combine(folder, "c.txt")));

            display.InitTreeNodeByPath(TestStore.TreePath(folder) + "\\sub");
            form.fileManger.RenameContent();
            // Renaming a tree node renames the folder on disk.
            Invoke(display, "treeView_AfterLabelEdit", Tree(form), new NodeLabelEditEventArgs(Tree(form).SelectedNode, "docs"));
            Assert.True(Directory.Exists(Path.Combine(folder, "docs")));
            form.Close();
        }

        [Fact]
        public void SelectAllAndInvertSelection()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            OpenFolder(form);
            SelectFiles(form, "a.txt");

            form.fileManger.InvertSelection();
            // Inverting a selection of a.txt leaves only b.log selected, since the list holds just
            // the two files.
            Assert.Equal("b.log", List(form).SelectedItems[0].Text);
            form.fileManger.SelectAllItems();
            Assert.Equal(2, List(form).SelectedItems.Count);
            form.Close();
        }

        [Fact]
        public void PropertiesShowTheFileAndTheFolder()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            string shown = "";

            SelectFiles(form, "b.log");
            // The properties text is collected from the dialog and checked for whole field values,
            // each written between bars.
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => form.fileManger.PropertiesFileFolder());
            Assert.Contains("|b.log|", shown);
            Assert.Contains("|2048 B|", shown);

            File.WriteAllText(Path.Combine(folder, "sub", "c.txt"), "123");
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(folder));
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => form.fileManger.PropertiesFileFolder());
            // The folder's total is 5 + 2048 + 3 = 2056 bytes. The counts go into subfolders: one
            // folder (sub) and three files.
            Assert.Contains("|2056 B|", shown);
            Assert.Contains("|1 " + form.globalVars.culture.GetCultureText("folders") + " 3 " + form.globalVars.culture.GetCultureText("files") + "|", shown);
            form.Close();
        }

        [Fact]
        public void FilePickerPropertiesShowTheFile()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            // Built with mode 6, the picker shows files as tree nodes, and each node's key is
            // "plsdm_file_flag_" followed by the file name.
            displayFileList picker = new displayFileList(form, 6, TestStore.TreePath(folder));
            TreeView pickerTree = TestStore.Find<TreeView>(picker, "treeView");
            pickerTree.SelectedNode = pickerTree.SelectedNode.Nodes.Find("plsdm_file_flag_a.txt", false)[0];
            string shown = "";

            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => picker.PropertiesTree());

            Assert.Contains("|a.txt|", shown);
            Assert.Contains("|5 B|", shown);
            form.Close();
        }

        [Fact]
        public void SearchListsTheMatchingFiles()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string folder = OpenFolder(form);
            searchFiles search = form.fileManger.searchFiles;

            TestStore.Find<TextBox>(search, "textBox_lookIn").Text = folder;
            TestStore.Find<TextBox>(search, "textBox_searchCriteria").Text = "*.txt";
            Invoke(search, "button_search_Click", null, null);

            // Only a.txt matches *.txt; b.log and the sub folder do not.
            Assert.Equal("a.txt", Names(TestStore.Find<ListView>(search, "listView")));
            // The search saves its look-in folder as DefaultPathSearch, which maps back to the
            // folder on disk.
            Assert.Equal(folder, form.globalVars.iou.TransToPureFilePath(form.globalVars.userManager.DefaultPathSearch));
            form.Close();
        }

        [Fact]
        public void TreePathsMapToFoldersAndBack()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string folder = TestStore.NewFolder();

            // A root text maps to its special folder, and the rest of the path follows it;
            // GetRootDir's FullName ends with a separator.
            Assert.Equal(desktop + Sep + "Docs" + Sep, gVars.iou.GetRootDir(gVars.culture.GetCultureText("desktop") + "\\Docs").FullName);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + Sep, gVars.iou.GetRootDir(gVars.culture.GetCultureText("my_music")).FullName);
            // An ordinary folder's tree path maps back to that folder.
            Assert.Equal(folder + Sep, gVars.iou.GetRootDir(TestStore.TreePath(folder)).FullName);
            // The search pane turns "/" into "\" and adds one at the end.
            Assert.Equal(folder + Sep, gVars.iou.GetRootDir(folder.Replace('/', '\\') + "\\").FullName);
            // GetFileInfo maps a tree path that ends in a file name to that file.
            Assert.Equal(folder + Sep + "a.txt", gVars.iou.GetFileInfo(TestStore.TreePath(folder) + "\\a.txt").FullName);
            // A name that merely starts like a root text is no root.
            Assert.Equal(gVars.culture.GetCultureText("desktop") + "2" + Sep + "x", gVars.iou.TransToAbsFilePath(gVars.culture.GetCultureText("desktop") + "2\\x"));

            string pure = gVars.iou.TransToPureFilePath(TestStore.TreePath(folder) + "\\a.txt");
            Assert.Equal(folder + Sep + "a.txt", pure);
            // Going from a pure path to an abs path and back gives the same pure path.
            Assert.Equal(pure, gVars.iou.TransToPureFilePath(gVars.iou.TransToAbsFilePath(pure)));
            // TransToPureFilePath drops the trailing separator that GetRootDir's FullName has.
            Assert.Equal(folder, gVars.iou.TransToPureFilePath(gVars.iou.GetRootDir(TestStore.TreePath(folder)).FullName));
        }

        private static ListView SortedList(out ListViewSorter sorter)
        {
            // Mono sorts a ListView only once it has a window.
            ListView listView = new ListView();
            Form form = new Form();
            form.Controls.Add(listView);
            form.Show();
            listView.Columns.Add("file_name");
            listView.Columns.Add("size");
            listView.Columns.Add("type");
            listView.Columns.Add("date_modified");
            // Sizes are stored as display text: 2048 becomes "2 KB", 900 becomes "900 B" and
            // 1572864 becomes "1.5 MB". This way the size column only sorts right when the text is
            // read back as bytes.
            string[][] rows = new string[][] {
                new string[] { "beta.txt", CommonTools.GetFileLengthKMG(2048), "txt", "2024-01-02 10:00:00" },
                new string[] { "Alpha.doc", CommonTools.GetFileLengthKMG(900), "doc", "2023-12-31 23:59:59" },
                new string[] { "gamma.bin", CommonTools.GetFileLengthKMG(3 * 1024 * 1024 / 2), "bin", "2024-01-02 09:00:00" },
            };
            foreach (string[] row in rows)
            {
                listView.Items.Add(new ListViewItem(row));
            }
            ListViewSorter.Comparer[] comparers = new ListViewSorter.Comparer[4];
            for (int i = 0; i < comparers.Length; i++)
            {
                // Column 1 compares file lengths, and every other column compares strings.
                comparers[i] = i == 1 ? new ListViewSorter.Comparer(ListViewSorter.CompareFileLength) : new ListViewSorter.Comparer(ListViewSorter.CompareStrings);
            }
            sorter = new ListViewSorter(listView, comparers);
            return listView;
        }

        private static string Names(ListView listView)
        {
            // The names are joined with spaces in their current order; an empty list gives "".
            string names = "";
            foreach (ListViewItem item in listView.Items)
            {
                names += item.Text + " ";
            }
            return names.Trim();
        }

        [Fact]
        public void SorterOrdersByNameSizeAndDate()
        {
            ListViewSorter sorter;
            ListView listView = SortedList(out sorter);

            // With no arguments, SortColumn sorts column 0 in ascending order.
            sorter.SortColumn();
            Assert.Equal("Alpha.doc beta.txt gamma.bin", Names(listView));

            // Sizes by bytes, not as text: "900 B" < "2 KB" < "1.5 MB".
            sorter.SortColumn(1, SortOrder.None);
            Assert.Equal(1, sorter.GetCurrentColumnIndex());
            Assert.Equal("Alpha.doc beta.txt gamma.bin", Names(listView));
            // The same column again reverses the order.
            sorter.SortColumn(1, SortOrder.None);
            Assert.Equal("gamma.bin beta.txt Alpha.doc", Names(listView));

            // The dates are in yyyy-MM-dd HH:mm:ss form, so a string compare sorts them in time
            // order: 2023-12-31, then 09:00 and 10:00 on 2024-01-02.
            sorter.SortColumn(3, SortOrder.None);
            Assert.Equal("Alpha.doc gamma.bin beta.txt", Names(listView));
            // Asking for Descending sets the order directly, instead of toggling it.
            sorter.SortColumn(0, SortOrder.Descending);
            Assert.Equal("gamma.bin beta.txt Alpha.doc", Names(listView));
            listView.FindForm().Close();
        }

        [Fact]
        public void SizeTextsReadBackAsTheirLength()
        {
            // Sizes below 1024 stay in bytes; larger ones are scaled by 1024, so 1572864 becomes
            // 1.5 MB.
            Assert.Equal("900 B", CommonTools.GetFileLengthKMG(900));
            Assert.Equal("2 KB", CommonTools.GetFileLengthKMG(2048));
            Assert.Equal("1.5 MB", CommonTools.GetFileLengthKMG(3 * 1024 * 1024 / 2));
            Assert.Equal(2048, CommonTools.GetFileLength("2 KB"));
            // GetFileLength reads the text back: "1.5 GB" is 1.5 × 1024³ = 1610612736 bytes.
            Assert.Equal(3L * 1024 * 1024 * 1024 / 2, CommonTools.GetFileLength("1.5 GB"));
            // Lengths are compared as numbers: 1572864 is greater than 1047552. By the same rule
            // "9 B" is less than "10 B", even though as text "9" sorts after "1".
            Assert.True(ListViewSorter.CompareFileLength("1.5 MB", "1023 KB") > 0);
            Assert.True(ListViewSorter.CompareFileLength("9 B", "10 B") < 0);
        }

        [Fact]
        public void FolderSizeCountsEveryLevel()
        {
            string folder = TestStore.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "12345");
            Directory.CreateDirectory(Path.Combine(folder, "sub", "deeper"));
            File.WriteAllText(Path.Combine(folder, "sub", "deeper", "b.txt"), "123");

            // The result is the total size, 5 + 3 = 8 bytes, then two counts that are both 2 here:
            // the folders sub and deeper, and the files a.txt and b.txt.
            Assert.Equal(new string[] { "8", "2", "2" }, CommonTools.CalculateSize(new DirectoryInfo(folder)));
            // A folder that does not exist gives "-1" in all three places.
            Assert.Equal(new string[] { "-1", "-1", "-1" }, CommonTools.CalculateSize(new DirectoryInfo(Path.Combine(folder, "none"))));
        }

        [Fact]
        public void WipeRemovesTheFolderButNotWhatALinkPointsTo()
        {
            string folder = TestStore.NewFolder();
            string outside = Path.Combine(TestStore.NewFolder(), "keep.txt");
            File.WriteAllText(outside, "keep me");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "secret.txt"), "secret");
            // The ln program makes link.txt a symbolic link to a file outside the folder.
            System.Diagnostics.Process.Start("ln", "-s " + outside + " " + Path.Combine(folder, "sub", "link.txt")).WaitForExit();

            // WipeFolder reports success, the folder is gone, and the file the link points to
            // still has its content.
            Assert.True(new WipeOutHelper(folder).WipeFolder(folder));

            Assert.False(Directory.Exists(folder));
            Assert.Equal("keep me", File.ReadAllText(outside));
        }

        [Fact]
        public void CopyHelpersKeepExistingFilesAndRefuseAFolderIntoItself()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string folder = TestStore.NewFolder();
            string target = TestStore.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "one");

            // Pasting a file into its own folder gives a numbered name, and the result is {"ok",
            // new name}; a missing source gives "error".
            Assert.Equal(new string[] { "ok", "a(1).txt" }, gVars.iou.CopyFileForPaste(TestStore.TreePath(folder), "a.txt", TestStore.TreePath(folder)));
            Assert.Equal("one", File.ReadAllText(Path.Combine(folder, "a(1).txt")));
            Assert.Equal("error", gVars.iou.CopyFileForPaste(TestStore.TreePath(folder), "none.txt", TestStore.TreePath(target))[0]);

            // A move keeps the file's name in the target and removes the source.
            Assert.Equal(new string[] { "ok", "a.txt" }, gVars.iou.CopyMoveOne("move", Path.Combine(folder, "a.txt"), TestStore.TreePath(target)));
            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));
            // A copy leaves the source in place.
            Assert.Equal(new string[] { "ok", "a(1).txt" }, gVars.iou.CopyMoveOne("copy", Path.Combine(folder, "a(1).txt"), TestStore.TreePath(target)));
            Assert.True(File.Exists(Path.Combine(folder, "a(1).txt")));

            string parent = Path.GetDirectoryName(folder);
            // A folder copied into its own parent gets "(1)" and a trailing separator.
            Assert.Equal(folder + "(1)" + Sep, gVars.iou.GetNewPathCopyDirForPaste(folder, parent));
            // Copying a folder into itself, or a parent into its own subfolder, gives "", meaning
            // no target.
            Assert.Equal("", gVars.iou.GetNewPathCopyDirForPaste(folder, folder));
            Assert.Equal("", gVars.iou.GetNewPathCopyDirForPaste(parent, folder));
        }

        [Fact]
        public void FolderCopyListCreatesTheTreeOrStopsAtTheLimit()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string folder = TestStore.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "sub", "empty"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "b");
            string dest = Path.Combine(TestStore.NewFolder(), "copy");

            // The tree holds 2 bytes, one in each file. With a last argument of 1 the call returns
            // null and creates no folders.
            Assert.Null(gVars.iou.GetFolderCopyFileAndCreateFolder(gVars.iou.GetRootDir(folder), gVars.iou.GetRootDir(dest), "", "", 1));
            Assert.False(Directory.Exists(dest));

            // With a last argument of 2048, the two files are listed and the whole folder tree is
            // created, down to the empty folder.
            Assert.Equal(2, gVars.iou.GetFolderCopyFileAndCreateFolder(gVars.iou.GetRootDir(folder), gVars.iou.GetRootDir(dest), "", "", 2048).Count);
            Assert.True(Directory.Exists(Path.Combine(dest, "sub", "empty")));
        }

        [Fact]
        public void AnEmptyHiddenPathHidesNothing()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");

            // A newly created folder does not count as hidden, while the program's own folder
            // does.
            Assert.False(gVars.fileManager.CheckIfHidenFolder(TestStore.NewFolder()));
            Assert.True(gVars.fileManager.CheckIfHidenFolder(Path.GetDirectoryName(Application.ExecutablePath)));
        }
    }
}
