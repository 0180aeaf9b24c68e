/*
 * Exercises the per-user file safe through the program's GlobalVars and its dialogs. The helpers
 * make a user with a "Docs" safe folder, paste plain files into it through the copy-for-paste
 * path, and answer each modal dialog by typing text or clicking OK. The tests check several
 * behaviours. Folder add, rename, wipe and delete must hold after a fresh GlobalVars is built.
 * Pasted files must become encrypted .plsdm files, and replaced versions must be archived. Size
 * brackets in the folder settings pick the archive depth, checksum verification must list altered
 * or missing files, and the safe must not move into a folder inside itself. The "Store" collection
 * keeps these tests from running in parallel with the others that share TestStore.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>The file safe: its folders, pasting in and archiving, archive depth, verifying and its location.</summary>
    [Collection("Store")]
    public class FileSafeTests
    {
        /// <summary>Types the answer into an asking dialog's text box, then OK.</summary>
        private static Action<Form> Typing(string text)
        {
            // Handler for TestStore.AnswerDialogs. It fills the editable text box TestStore.Find
            // returns (a read-only one is skipped) and then confirms. A dialog with no editable
            // box is still confirmed, so the call that raised it can return.
            return form =>
            {
                TextBox input = TestStore.Find<TextBox>(form, t => !t.ReadOnly);
                if (input != null)
                {
                    input.Text = text;
                }
                ClickOk(form);
            };
        }

        /// <summary>Clicks the dialog's OK button (a reused dialog keeps its last DialogResult).</summary>
        private static void ClickOk(Form form)
        {
            // Clicking the real OK button lets the dialog's own click handler run. Setting
            // DialogResult directly is only the fallback for a form that has no such button.
            Button ok = TestStore.Find<Button>(form, b => b.DialogResult == DialogResult.OK);
            if (ok != null)
            {
                ok.PerformClick();
                return;
            }
            form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Matches the "name" attribute exactly, with case-sensitive Equals. Null means no folder
        /// has that name, which the rename test asserts for the old name.
        /// </summary>
        private static XmlElement Folder(GlobalVars gVars, string name)
        {
            foreach (XmlElement folder in gVars.fileSafeManager.GetSafeFolders())
            {
                if (folder.GetAttribute("name").Equals(name))
                {
                    return folder;
                }
            }
            return null;
        }

        /// <summary>A user with a safe folder "Docs" made in the store, and a plain file outside the safe.</summary>
        private static GlobalVars WithSafeFolder(out string plain)
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // The manager is switched to the current user before its user root is read. The folder
            // is then made straight on disk, and the assert shows that GetSafeFolders picks it up
            // from the directory.
            gVars.fileSafeManager.ChangeLoginUser();
            Directory.CreateDirectory(Path.Combine(gVars.fileSafeManager.GetSafeLocationUserRoot(), "Docs"));
            Assert.NotNull(Folder(gVars, "Docs"));
            // The plain file sits in a fresh folder outside the safe. Its text "version 1" is
            // later checked to be absent from the encrypted copy, and the file itself is checked
            // to be still present after the paste.
            plain = Path.Combine(TestStore.NewFolder(), "notes.txt");
            File.WriteAllText(plain, "version 1");
            return gVars;
        }

        /// <summary>
        /// The source is given as the tree path of its folder plus the file name. The target is the
        /// localized safe root text and the folder joined by a backslash. The result holds "ok" in
        /// [0] and the stored name in [1], so notes.txt in Docs becomes &lt;user
        /// root&gt;/Docs/notes.txt.plsdm.
        /// </summary>
        private static string Paste(GlobalVars gVars, string plain, string safeFolder)
        {
            string[] res = gVars.iou.CopyFileForPasteToFileSafe(TestStore.TreePath(Path.GetDirectoryName(plain)), Path.GetFileName(plain),
                gVars.culture.GetCultureText("file_safe") + "\\" + safeFolder);
            Assert.Equal("ok", res[0]);
            return Path.Combine(gVars.fileSafeManager.GetSafeLocationUserRoot(), safeFolder, res[1]);
        }

        [Fact]
        public void SafeFoldersAreAddedRenamedWipedAndDeletedFromTheTreeAndKeptOverARestart()
        {
            TestStore.WithUser("ann", "pw");
            SecretDataManagerForm form = new SecretDataManagerForm();
            GlobalVars gVars = form.globalVars;
            string safeText = gVars.culture.GetCultureText("file_safe");

            // Both folders are added under the localized safe root text. Each dialog is a new
            // DlgFileSafe, so no answer carries over from the previous one.
            TestStore.AnswerDialogs(Typing("Docs"), () => new DlgFileSafe(form).AddNewSubfolder(safeText));
            TestStore.AnswerDialogs(Typing("Bills"), () => new DlgFileSafe(form).AddNewSubfolder(safeText));
            string renamed = null;
            TestStore.AnswerDialogs(Typing("Papers"), () => renamed = new DlgFileSafe(form).RenameSubfolder("Docs"));
            Assert.Equal("Papers", renamed);

            // A new GlobalVars reloads everything from the store rather than reusing the form's
            // objects, which is how the rename is shown to have been saved.
            GlobalVars restarted = new GlobalVars();
            string userRoot = restarted.fileSafeManager.GetSafeLocationUserRoot();
            Assert.NotNull(Folder(restarted, "Papers"));
            Assert.Null(Folder(restarted, "Docs"));
            Assert.True(Directory.Exists(Path.Combine(userRoot, "Papers")));
            // IsInFileSafe takes the tree form "<safe text>\Papers", while CheckIfFileSafeFolders
            // takes the disk path. Both must accept the renamed folder.
            Assert.True(restarted.fileSafeManager.IsInFileSafe(safeText + "\\Papers"));
            Assert.True(restarted.fileSafeManager.CheckIfFileSafeFolders(Path.Combine(userRoot, "Papers")));

            // The final asserts show that wiping Papers removes it from disk just as deleting
            // Bills does. Asking to delete the root leaves one folder entry in the list.
            TestStore.AnswerDialogs(ClickOk, () => new DlgFileSafe(form).WipeSubfolder("Papers"));
            TestStore.AnswerDialogs(ClickOk, () => new DlgFileSafe(form).DeleteSubfolder("Bills"));
            // The root stays.
            TestStore.AnswerDialogs(ClickOk, () => new DlgFileSafe(form).DeleteSubfolder(safeText));

            restarted = new GlobalVars();
            Assert.Equal(1, restarted.fileSafeManager.GetSafeFolders().Count);
            Assert.Empty(Directory.GetDirectories(userRoot));
            form.Dispose();
        }

        [Fact]
        public void PasteStoresEncryptedAndEncodingAgainArchivesTheReplacedFile()
        {
            string plain;
            GlobalVars gVars = WithSafeFolder(out plain);

            // The pasted copy gets ".plsdm" appended, has a readable header and does not contain
            // the plain text.
            string inSafe = Paste(gVars, plain, "Docs");
            Assert.Equal("notes.txt.plsdm", Path.GetFileName(inSafe));
            Assert.NotNull(gVars.iou.ReadSDMHeaderGeneric(inSafe));
            Assert.DoesNotContain("version 1", File.ReadAllText(inSafe));
            Assert.True(File.Exists(plain));

            // Decoding from the safe writes into the chosen folder and keeps the safe's file.
            string outside = TestStore.NewFolder();
            // EncodeDecodeOne returns the status and the written path. Decoding into an outside
            // folder leaves the safe's .plsdm in place.
            Assert.Equal(new[] { "ok", Path.Combine(outside, "notes.txt") }, gVars.iou.EncodeDecodeOne(inSafe, outside, "decode", true));
            Assert.True(File.Exists(inSafe));

            // Decoded in the safe folder, changed, encoded again: the replaced one is archived.
            string docs = Path.GetDirectoryName(inSafe);
            gVars.iou.EncodeDecodeOne(inSafe, docs, "decode", true);
            File.WriteAllText(Path.Combine(docs, "notes.txt"), "version 2");
            // Encoding with an empty target writes back beside the plain file and removes it.
            // Because notes.txt.plsdm already exists there, the old one is archived, and the
            // archive's Docs folder then counts exactly one file.
            Assert.Equal("ok", gVars.iou.EncodeDecodeOne(Path.Combine(docs, "notes.txt"), "", "encode", true)[0]);
            Assert.False(File.Exists(Path.Combine(docs, "notes.txt")));
            Assert.Single(gVars.fileSafeManager.GetArchivedFiles(inSafe));
            Assert.Equal("1 " + gVars.culture.GetCultureText("files"), ArchivedCount(gVars));

            // Rename and delete keep the archive in step.
            string renamed = Path.Combine(docs, "memo.txt.plsdm");
            // The rename happens on disk first. RenameFilesInSafe then moves the archive entries
            // from the old name to the new one, and the delete follows the same order.
            File.Move(inSafe, renamed);
            gVars.fileSafeManager.RenameFilesInSafe(inSafe, renamed);
            Assert.Empty(gVars.fileSafeManager.GetArchivedFiles(inSafe));
            Assert.Single(gVars.fileSafeManager.GetArchivedFiles(renamed));
            File.Delete(renamed);
            gVars.fileSafeManager.DeleteEncryptedArchivedFile(renamed);
            Assert.Empty(gVars.fileSafeManager.GetArchivedFiles(renamed));
        }

        /// <summary>
        /// The third element of CalculateSize is read as the file count of the archive's Docs
        /// folder. It is formatted as count, space and the localized word, for example "1 files".
        /// </summary>
        private static string ArchivedCount(GlobalVars gVars)
        {
            string[] size = CommonTools.CalculateSize(new DirectoryInfo(Path.Combine(gVars.fileSafeManager.GetSafeLocationUserRootArchive(), "Docs")));
            return size[2] + " " + gVars.culture.GetCultureText("files");
        }

        [Fact]
        public void ArchiveDepthComesFromTheFolderSettingsBySize()
        {
            string plain;
            GlobalVars gVars = WithSafeFolder(out plain);
            XmlElement docs = Folder(gVars, "Docs");

            // The brackets depend on file size. 500*1024-1 bytes gives 9 but exactly 500*1024
            // gives 7, so each size bound falls in the larger bracket. 1 MiB gives 5, 5 MiB gives
            // 4, 20 MiB gives 2, 100 MiB gives 1 and 500 MiB gives 0.
            Assert.Equal(9, gVars.fileSafeManager.GetArchiveDepth(docs, 500 * 1024 - 1));
            Assert.Equal(7, gVars.fileSafeManager.GetArchiveDepth(docs, 500 * 1024));
            Assert.Equal(5, gVars.fileSafeManager.GetArchiveDepth(docs, 1024 * 1024));
            Assert.Equal(4, gVars.fileSafeManager.GetArchiveDepth(docs, 5 * 1024 * 1024));
            Assert.Equal(2, gVars.fileSafeManager.GetArchiveDepth(docs, 20 * 1024 * 1024));
            Assert.Equal(1, gVars.fileSafeManager.GetArchiveDepth(docs, 100 * 1024 * 1024));
            Assert.Equal(0, gVars.fileSafeManager.GetArchiveDepth(docs, 500L * 1024 * 1024));

            // Depth 2: of three replaced versions the two newest stay.
            docs.SetAttribute("deault_archive_depth_500k", "2");
            // One paste creates the file and three more replace it. That leaves three replaced
            // versions, of which depth 2 keeps two.
            string inSafe = Paste(gVars, plain, "Docs");
            for (int i = 2; i <= 4; i++)
            {
                File.WriteAllText(plain, "version " + i);
                Paste(gVars, plain, "Docs");
            }
            Assert.Equal(2, gVars.fileSafeManager.GetArchivedFiles(inSafe).Count);

            // A lower depth is applied by the daily maintenance, once a day.
            docs.SetAttribute("deault_archive_depth_500k", "1");
            // Lowering the depth to 1 trims to one copy at the next maintenance. The second call,
            // on the same day, changes nothing even though the depth is now 0.
            gVars.fileSafeManager.MaintainDaily();
            Assert.Single(gVars.fileSafeManager.GetArchivedFiles(inSafe));
            docs.SetAttribute("deault_archive_depth_500k", "0");
            gVars.fileSafeManager.MaintainDaily();
            Assert.Single(gVars.fileSafeManager.GetArchivedFiles(inSafe));

            // A folder that does not archive keeps no copy.
            docs.SetAttribute("default_archive", "0");
            // CleanArchivedByFolder empties Docs' archive. With "default_archive" at 0, the next
            // replacing paste stores no copy.
            gVars.fileSafeManager.CleanArchivedByFolder("Docs");
            Paste(gVars, plain, "Docs");
            Assert.Empty(gVars.fileSafeManager.GetArchivedFiles(inSafe));
        }

        [Fact]
        public void VerifyListsTheFilesChangedOrGoneBehindTheProgramsBack()
        {
            string plain;
            GlobalVars gVars = WithSafeFolder(out plain);
            Paste(gVars, plain, "Docs");
            // Copies of the same file under new names give three distinct files in Docs.
            string changed = Paste(gVars, plain, "Docs", "b.txt");
            string gone = Paste(gVars, plain, "Docs", "c.txt");

            // With nothing altered, only the plain DlgMsg appears and no list is shown.
            Assert.Equal(new[] { "DlgMsg" }, Verify(() => gVars.fileSafeManager.VerifyAllChecksum()));

            File.AppendAllText(changed, "x");
            File.Delete(gone);
            // One byte appended and one file deleted: both show up in the list dialog, in the
            // order given.
            Assert.Equal(new[] { "DlgMsgList", "Docs\\b.txt.plsdm", "Docs\\c.txt.plsdm" }, Verify(() => gVars.fileSafeManager.VerifyChecksumByFolder("Docs")));

            // A folder that keeps no checksums reports nothing.
            Folder(gVars, "Docs").SetAttribute("default_check", "0");
            Assert.Equal(new[] { "DlgMsg" }, Verify(() => gVars.fileSafeManager.VerifyAllChecksum()));
        }

        [Fact]
        public void TheSafeIsNotMovedIntoAFolderInsideIt()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            FileSafeManager safe = form.globalVars.fileSafeManager;
            safe.ChangeLoginUser();
            string location = TestStore.NewFolder();
            // The safe is first moved to a fresh folder, so "sub" lies inside the current
            // location.
            safe.ChangeSafeLocation(location);
            string inside = Directory.CreateDirectory(Path.Combine(location, "sub")).FullName;
            FileSafe panel = new FileSafe(form);
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The panel's private location loader runs before its change-link handler, which is
            // invoked directly with a null sender and null args.
            typeof(FileSafe).GetMethod("GetFileSafeLocation", Private).Invoke(panel, null);

            string shown = "";
            // The text of the message box is captured, and every other dialog, such as the folder
            // picker, is answered with the folder inside the safe.
            TestStore.AnswerDialogs(f => (f is DlgMsg ? TestStore.Read(text => shown = text) : TestStore.PickFolder(inside))(f),
                () => typeof(FileSafe).GetMethod("linkLabel_change_LinkClicked", Private).Invoke(panel, new object[] { null, null }));

            Assert.Contains(form.globalVars.culture.GetCultureText("cannot_change_safe_file_same_folder"), shown);
            Assert.Equal(location, safe.GetSafeLocation());
            form.Close();
        }

        /// <summary>The dialog verify shows, and the files it lists (without the safe's text).</summary>
        private static string[] Verify(Action verify)
        {
            // Records each dialog's type name, then every ListView item's text with everything up
            // to and including the first backslash cut off. For example "X\Docs\b.txt.plsdm"
            // becomes "Docs\b.txt.plsdm", and text with no backslash stays whole because IndexOf
            // gives -1.
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            TestStore.AnswerDialogs(form =>
            {
                shown.Add(form.GetType().Name);
                foreach (Control c in TestStore.AllControls(form))
                {
                    if (c is ListView)
                    {
                        foreach (ListViewItem item in ((ListView)c).Items)
                        {
                            shown.Add(item.Text.Substring(item.Text.IndexOf('\\') + 1));
                        }
                    }
                }
                ClickOk(form);
            }, verify);
            return shown.ToArray();
        }

        private static string Paste(GlobalVars gVars, string plain, string safeFolder, string name)
        {
            // Copies the plain file to another name in the same folder, overwriting any earlier
            // copy, and pastes that copy. The safe's path to it is returned.
            string other = Path.Combine(Path.GetDirectoryName(plain), name);
            File.Copy(plain, other, true);
            return Paste(gVars, other, safeFolder);
        }
    }
}
