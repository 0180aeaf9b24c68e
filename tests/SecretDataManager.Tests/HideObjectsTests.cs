/*
 * Covers three ways of hiding and their limits. Hiding by name moves files or folders out of sight
 * and records them in the user's hide-name list. Hiding in a host appends a file into another
 * file. The HideObjects manager panel lists both kinds and restores them. A fresh GlobalVars reads
 * the records back to show they persist, and deleting a user restores what it hid. The tests also
 * check that a host holding files and a file inside the safe are refused, with an error message
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>Hiding a name, hiding a file in a host file, and the hidden objects manager.</summary>
    [Collection("Store")]
    public class HideObjectsTests
    {
        /// <summary>
        /// A seeded Random makes the same bytes on every run, so restored files can be compared
        /// byte for byte.
        /// </summary>
        private static byte[] RandomBytes(int length, int seed)
        {
            byte[] bytes = new byte[length];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        private static void LogIn(GlobalVars gVars)
        {
            // Types "pw" into the control named "textBox_input" and asserts the login took. The
            // tests call this on a restarted GlobalVars before DeleteUser.
            TestStore.AnswerDialogs(d => TestStore.Find<Control>(d, "textBox_input").Text = "pw", () => gVars.userManager.Login());
            Assert.True(gVars.userManager.beLogined);
        }

        private static XmlNodeList HiddenRecords(GlobalVars gVars)
        {
            // "@hidden_time!=''" is true only where the attribute exists and is non-empty. Records
            // without a hidden_time are therefore not counted.
            return gVars.userManager.GetCurrentHideNameFiles().SelectNodes("hide_name_obj[@hidden_time!='']");
        }

        [Fact]
        public void HiddenNamesSurviveARestartAndComeBackWhenTheUserIsDeleted()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            gVars.userManager.AddNewUser("bob", "pw2", "en", "1", false, false);
            string folder = TestStore.NewFolder();
            byte[] fileBytes = RandomBytes(5000, 1);
            File.WriteAllBytes(Path.Combine(folder, "a.bin"), fileBytes);
            Directory.CreateDirectory(Path.Combine(folder, "sub", "deep"));
            File.WriteAllText(Path.Combine(folder, "sub", "deep", "c.txt"), "in the folder");

            // A list hides the named entries of the folder. A null list with "<tree path>\sub"
            // hides the sub folder as a whole tree.
            new HideNameHelper(gVars, TestStore.TreePath(folder), new List<string>() { "a.bin" }).HideNameObj();   // list
            new HideNameHelper(gVars, TestStore.TreePath(folder) + "\\sub", (List<string>)null).HideNameObj();    // tree

            Assert.Empty(Directory.GetFileSystemEntries(folder));
            GlobalVars restarted = new GlobalVars();
            XmlNodeList records = HiddenRecords(restarted);
            Assert.Equal(2, records.Count);
            // Worked example for the second record, the folder. Its size of 13 is the length of
            // "in the folder", folder_number 1 is "deep" and file_number 1 is c.txt.
            XmlElement folderRecord = (XmlElement)records[1];
            Assert.Equal(new string[] { folder, "sub", "folder", "13", "1", "1" },
                new string[] { folderRecord.GetAttribute("path_name"), folderRecord.GetAttribute("file_name"), folderRecord.GetAttribute("type"),
                    folderRecord.GetAttribute("size"), folderRecord.GetAttribute("folder_number"), folderRecord.GetAttribute("file_number") });
            Assert.True(Directory.Exists(Path.Combine(folderRecord.GetAttribute("storage"), folderRecord.GetAttribute("obj_id"))));

            // A stored copy that is gone keeps the user; what can come back does.
            string stored = Path.Combine(folderRecord.GetAttribute("storage"), folderRecord.GetAttribute("obj_id"));
            // Moving the stored copy away shows that DeleteUser brings back what it can (a.bin)
            // but keeps the user, so ann stays current.
            Directory.Move(stored, stored + ".away");
            LogIn(restarted);
            TestStore.AnswerDialogs(f => f.DialogResult = DialogResult.OK, () => restarted.userManager.DeleteUser());
            Assert.Equal(fileBytes, File.ReadAllBytes(Path.Combine(folder, "a.bin")));
            Assert.Equal("ann", new GlobalVars().userManager.GetCurrentValue("user_name"));

            // With the copy back in place, deleting again restores the nested folder, and bob
            // becomes the current user.
            Directory.Move(stored + ".away", stored);
            LogIn(restarted);
            TestStore.AnswerDialogs(f => f.DialogResult = DialogResult.OK, () => restarted.userManager.DeleteUser());

            Assert.Equal("in the folder", File.ReadAllText(Path.Combine(folder, "sub", "deep", "c.txt")));
            Assert.Equal("bob", new GlobalVars().userManager.GetCurrentValue("user_name"));
        }

        [Fact]
        public void AFileHiddenInAJpgLeavesThePictureAndComesBackOutIntact()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string folder = TestStore.NewFolder();
            string host = Path.Combine(folder, "photo.jpg");
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                bitmap.SetPixel(3, 4, Color.Red);
                bitmap.Save(host, ImageFormat.Jpeg);
            }
            // The host's bytes are kept so the last assert can show that taking every file out
            // restores the picture exactly.
            byte[] hostBytes = File.ReadAllBytes(host);
            byte[] first = RandomBytes(100000, 2);
            byte[] second = RandomBytes(3000, 3);
            File.WriteAllBytes(Path.Combine(folder, "first.doc"), first);
            File.WriteAllBytes(Path.Combine(folder, "second.doc"), second);
            HideInFileHelper hifHelper = new HideInFileHelper(gVars);

            // As the list's "hide_in_file": the picked host's pure path, the source's full path.
            string hostPure = gVars.iou.TransToPureFilePath(TestStore.TreePath(host));
            // Each call returns an empty string on success. The two sources are given in two path
            // forms, but the host is given in its pure form both times.
            Assert.Equal("", hifHelper.HideOneFileToHost(gVars.iou.GetRootDir(TestStore.TreePath(folder)).FullName + "first.doc", hostPure));
            Assert.Equal("", hifHelper.HideOneFileToHost(Path.Combine(folder, "second.doc"), hostPure));

            Assert.False(File.Exists(Path.Combine(folder, "first.doc")));
            Assert.True(HideInFileHelper.IsHostFile(host));
            // The host still opens as the same 40 by 30 picture, and a fresh GlobalVars lists it
            // among the user's host files.
            using (Image image = Image.FromFile(host))
            {
                Assert.Equal(new Size(40, 30), image.Size);
            }
            Assert.True(new GlobalVars().userManager.InHostFiles(host));

            // Taking the first out moves the second forward; the last one out gives the host back.
            string outDir = TestStore.NewFolder();
            List<XmlElement> hidden = hifHelper.GetHiddenFiles(hostPure);
            // The first hidden file is taken out. The list is then read again because the second
            // file has moved forward to index 0.
            Assert.Equal("", hifHelper.TakeOneFileFromHost(hostPure, hidden[0].GetAttribute("id"), outDir));
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(outDir, "first.doc")));
            Assert.Equal("", hifHelper.TakeOneFileFromHost(hostPure, hifHelper.GetHiddenFiles(hostPure)[0].GetAttribute("id"), outDir));
            Assert.Equal(second, File.ReadAllBytes(Path.Combine(outDir, "second.doc")));
            Assert.Equal(hostBytes, File.ReadAllBytes(host));
            Assert.False(HideInFileHelper.IsHostFile(host));
        }

        [Fact]
        public void TheManagerListsHiddenObjectsAndHostsAndRestoresOne()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            GlobalVars gVars = form.globalVars;
            string folder = TestStore.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "hidden name");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "hidden in file");
            File.WriteAllBytes(Path.Combine(folder, "tool.exe"), RandomBytes(700, 4));
            // Here the disk folder is passed directly rather than a tree path. The hidden file
            // goes into tool.exe, which becomes the host.
            new HideNameHelper(gVars, folder, new List<string>() { "a.txt" }).HideNameObj();
            new HideInFileHelper(gVars).HideOneFileToHost(Path.Combine(folder, "b.txt"), Path.Combine(folder, "tool.exe"));

            // The panel is put on a shown Form and messages are pumped so that its lists are
            // filled before they are read.
            HideObjects manager = new HideObjects(form, true, true);
            Form shownManager = new Form();
            shownManager.Controls.Add(manager);
            shownManager.Show();
            Application.DoEvents();
            ListView objects = TestStore.Find<ListView>(manager, "listView_objects");
            ListView hosts = TestStore.Find<ListView>(manager, "listView_hosts");
            ListView files = TestStore.Find<ListView>(manager, "listView_files");
            // Object rows hold the name and then the path. Host rows hold the host path and then
            // the hidden-file count. The files list shows what tool.exe holds.
            Assert.Equal(new string[] { "a.txt", folder }, new string[] { objects.Items[0].Text, objects.Items[0].SubItems[1].Text });
            Assert.Equal(new string[] { Path.Combine(folder, "tool.exe"), "1" }, new string[] { hosts.Items[0].Text, hosts.Items[0].SubItems[1].Text });
            Assert.Equal("b.txt", files.Items[0].Text);

            objects.Items[0].Selected = true;
            HideNamePanel panel = (HideNamePanel)objects.Parent;
            // The private restore handler is invoked with null sender and null args, acting on the
            // selected row.
            typeof(HideNamePanel).GetMethod("linkLabel_restore_LinkClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(panel, new object[] { null, null });

            Assert.Equal("hidden name", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal(0, HiddenRecords(new GlobalVars()).Count);
            // The row is kept after restoring but drawn in the gray text colour. No hidden record
            // is left in the store.
            Assert.Equal(SystemColors.GrayText, objects.Items[0].ForeColor);
            shownManager.Close();
            form.Close();
        }

        [Fact]
        public void AHostFileAndAFileInTheSafeAreNotHidden()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string folder = TestStore.NewFolder();
            File.WriteAllBytes(Path.Combine(folder, "host.exe"), RandomBytes(500, 5));
            File.WriteAllBytes(Path.Combine(folder, "other.exe"), RandomBytes(500, 6));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            HideInFileHelper hifHelper = new HideInFileHelper(gVars);
            hifHelper.HideOneFileToHost(Path.Combine(folder, "a.txt"), Path.Combine(folder, "host.exe"));

            // A host that already holds files cannot itself go into another host.
            byte[] hostBytes = File.ReadAllBytes(Path.Combine(folder, "host.exe"));
            string shown = "";
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () =>
                Assert.NotEqual("", hifHelper.HideOneFileToHost(Path.Combine(folder, "host.exe"), Path.Combine(folder, "other.exe"))));
            Assert.Contains(gVars.culture.GetCultureText("hide_in_file_host_error"), shown);
            Assert.Equal(hostBytes, File.ReadAllBytes(Path.Combine(folder, "host.exe")));
            Assert.False(HideInFileHelper.IsHostFile(Path.Combine(folder, "other.exe")));

            // A file in the safe is neither moved away nor put in a host.
            gVars.fileSafeManager.ChangeLoginUser();
            string safeDir = Path.Combine(gVars.fileSafeManager.GetSafeLocationUserRoot(), "Docs");
            Directory.CreateDirectory(safeDir);
            string inSafe = Path.Combine(safeDir, "s.txt");
            File.WriteAllText(inSafe, "safe");
            shown = "";
            TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () =>
            {
                // Both calls are refused inside one AnswerDialogs, so the captured text must hold
                // both messages, and the file and record count stay as they were.
                new HideNameHelper(gVars, safeDir, new List<string>() { "s.txt" }).HideNameObj();
                Assert.NotEqual("", hifHelper.HideOneFileToHost(inSafe, Path.Combine(folder, "other.exe")));
            });
            Assert.Contains(gVars.culture.GetCultureText("hide_name_error"), shown);
            Assert.Contains(gVars.culture.GetCultureText("hide_in_file_safe_error"), shown);
            Assert.Equal("safe", File.ReadAllText(inSafe));
            Assert.Equal(0, HiddenRecords(gVars).Count);
            Assert.False(HideInFileHelper.IsHostFile(Path.Combine(folder, "other.exe")));
        }
    }
}
