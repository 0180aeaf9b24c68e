/*
 * Tests for the encryption paths: plain files become .plsdm files through the main window's list
 * or through iou.EncodeDecodeOne. Each test then reads the .plsdm header back with
 * ReadSDMHeaderGeneric and checks its owner_id, share_subscription_emails and file_name
 * attributes. BelongToCurrentUser decides from those attributes whether the current user may
 * decode the file. The tests share TestStore state through the "Store" collection. A file must be
 * selected in the list before a fileManger action runs on it, and the user must be switched before
 * ownership is checked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>
    /// Encode, decode, comrades and encrypt to, from the main window's list as the program joins
    /// them (fileManger -> displayFileList -> ContextMenuList -> IOUtility), and the header and
    /// ownership rules they rest on.
    /// </summary>
    [Collection("Store")]
    public class EncryptionTests
    {
        /// <summary>
        /// The content mixes a CRLF, non-ASCII letters, a NUL and a control byte, so a
        /// byte-for-byte round trip shows that decoding keeps every byte and does not just keep
        /// readable text.
        /// </summary>
        private static readonly byte[] Content = Encoding.UTF8.GetBytes("top secret line\r\n\u00e4\u00f6\u00fc\0\u0001 end");

        private static string NewPlainFile()
        {
            // Each call gets its own new folder, so tests never see each other's files; the name
            // notes.txt is what the list text and the header's file_name are checked against.
            string plain = Path.Combine(TestStore.NewFolder(), "notes.txt");
            File.WriteAllBytes(plain, Content);
            return plain;
        }

        /// <summary>Opens the file's folder in the list and selects the file there.</summary>
        private static ListView Select(SecretDataManagerForm form, string file)
        {
            // The steps run in order: open the folder so the list shows its files, select the file
            // by name, then clear the tree's selection so the action works on the list selection.
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(Path.GetDirectoryName(file)));
            form.fileManger.displayFileList.RefreshContentList(new[] { Path.GetFileName(file) });
            form.fileManger.displayFileList.ClearTreeSelectedItems();
            return TestStore.Find<ListView>(form.fileManger.displayFileList, "listView");
        }

        private static XmlElement Header(GlobalVars gVars, string plsdm)
        {
            // Callers pass only .plsdm paths; for other files ReadSDMHeaderGeneric returns null,
            // so DocumentElement could not be read.
            return gVars.iou.ReadSDMHeaderGeneric(plsdm).DocumentElement;
        }

        private static bool Owned(GlobalVars gVars, string plsdm)
        {
            XmlElement h = Header(gVars, plsdm);
            // Ownership is decided from three header attributes: the owner id, the owner's
            // subscription e-mail and the shared e-mails.
            return gVars.fileManager.BelongToCurrentUser(h.GetAttribute("owner_id"),
                h.GetAttribute("owner_subscription_email"), h.GetAttribute("share_subscription_emails"));
        }

        private static void Click(Form dialog, string button)
        {
            TestStore.Find<Button>(dialog, button).PerformClick();
        }

        private static void SwitchToNewUser(GlobalVars gVars, string name)
        {
            gVars.userManager.AddNewUser(name, "pw2", "en", "1", true, true);
            // AddNewUser appends the user, so the last child of the users document is the new one,
            // and its id is made current.
            gVars.userManager.ChangeUser(((XmlElement)gVars.userManager.xmlUserDoc.DocumentElement.LastChild).GetAttribute("user_id"));
        }

        [Fact]
        public void EncodeFromTheListBeforeLogInHidesTheContentAndListsTheFileBlue()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string plain = NewPlainFile();
            ListView list = Select(form, plain);

            // No login happens first, so encoding works for the current user without logging in.
            form.fileManger.EncodeContent();

            Assert.False(File.Exists(plain));
            // The plain file is gone, and the plaintext cannot be found anywhere in the .plsdm
            // bytes.
            Assert.DoesNotContain("top secret", Encoding.UTF8.GetString(File.ReadAllBytes(plain + ".plsdm")));
            Assert.Equal(form.globalVars.userManager.GetCurrentValue("user_id"), Header(form.globalVars, plain + ".plsdm").GetAttribute("owner_id"));
            Assert.Equal("notes.txt.plsdm", list.Items[0].Text);
            // Blue marks a .plsdm file that the current user owns.
            Assert.Equal(Color.Blue, list.Items[0].ForeColor);
            form.Dispose();
        }

        [Fact]
        public void DecodeFromTheListNeedsLogInAndGivesTheFileBackByteForByte()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            string plain = NewPlainFile();
            // EncodeDecodeOne returns a status at index 0 and the output path at index 1.
            string plsdm = form.globalVars.iou.EncodeDecodeOne(plain, "", "encode", false)[1];
            Select(form, plsdm);

            // Before login, decoding shows exactly one dialog and does nothing else, so the .plsdm
            // stays on disk.
            Assert.Equal(1, TestStore.AnswerDialogs(null, () => form.fileManger.DecodeContent()));
            Assert.True(File.Exists(plsdm));

            TestStore.AnswerDialogs(d => TestStore.Find<Control>(d, "textBox_input").Text = "pw", () => form.globalVars.userManager.Login());
            // The list is selected again after the login so that it holds the .plsdm item when
            // decoding runs.
            ListView list = Select(form, plsdm);
            form.fileManger.DecodeContent();

            Assert.Equal(Content, File.ReadAllBytes(plain));
            Assert.False(File.Exists(plsdm));
            Assert.Equal("notes.txt", list.Items[0].Text);
            form.Dispose();
        }

        [Fact]
        public void ComradesAddedAndDeletedInTheDialogAreKeptInTheUsersXml()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");

            TestStore.AnswerDialogs(d =>
            {
                TestStore.Find<Control>(d, "textBox_name").Text = "Bob";
                TestStore.Find<Control>(d, "textBox_email").Text = "bob@example.org";
                Click(d, "button_add");
                TestStore.Find<Control>(d, "textBox_name").Text = "Cleo";
                TestStore.Find<Control>(d, "textBox_email").Text = "cleo@example.org";
                Click(d, "button_add");
                // Items[1] is the second comrade added, so after the delete only the first comrade
                // should remain.
                TestStore.Find<ListView>(d, "listView_comrades").Items[1].Selected = true;
                Click(d, "button_delete");
                Click(d, "button_ok");
            }, () => new DlgComrades(gVars).ShowDialog());

            // A fresh GlobalVars reads the stored data again, so this checks what was saved and
            // not only the list in memory.
            string[] kept = Assert.Single(new GlobalVars().comradesManager.GetComrades());
            Assert.Equal(new[] { "Bob", "bob@example.org" }, kept);
        }

        [Fact]
        public void EncryptToFromTheListWritesTheTickedComradesE_mailsInTheHeader()
        {
            SecretDataManagerForm form = TestStore.ShownForm();
            form.globalVars.comradesManager.AddComrade("Bob", "bob@example.org");
            form.globalVars.comradesManager.AddComrade("Cleo", "cleo@example.org");
            string plain = NewPlainFile();
            Select(form, plain);

            // Cancelling the comrades dialog stops the encryption, so the plain file stays.
            TestStore.AnswerDialogs(d => Click(d, "button_cancel"), () => form.fileManger.EncryptToContent());
            Assert.True(File.Exists(plain));

            TestStore.AnswerDialogs(d =>
            {
                TestStore.Find<ListView>(d, "listView_comrades").Items[1].Checked = true;
                Click(d, "button_ok");
            }, () => form.fileManger.EncryptToContent());

            // The header holds exactly the ticked second comrade's e-mail and nothing from the
            // unticked one.
            Assert.Equal("cleo@example.org", Header(form.globalVars, plain + ".plsdm").GetAttribute("share_subscription_emails"));
            Assert.False(File.Exists(plain));
            form.Dispose();
        }

        [Fact]
        public void AComradeWhoseE_mailIsSharedOwnsTheFileAndHisProgramDecodesIt()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // The encode below runs with this semicolon-separated list in place, and the second
            // user's ownership depends on it.
            gVars.comradesManager.myComrades = "cleo@example.org;bob@example.org";
            string plsdm = gVars.iou.EncodeDecodeOne(NewPlainFile(), "", "encode", false)[1];

            SwitchToNewUser(gVars, "bob");
            // The e-mail differs from the shared one only in letter case, so ownership here shows
            // that the match ignores case.
            gVars.userManager.SetCurrentValue("subscription_email", "Bob@Example.org");

            Assert.True(Owned(gVars, plsdm));
            // DecodeFile returns the path of the decoded copy, which must match the original
            // content byte for byte.
            Assert.Equal(Content, File.ReadAllBytes(gVars.iou.DecodeFile(plsdm, TestStore.NewFolder(), false)));
        }

        [Fact]
        public void AFileOfAnotherUserIsNotOwnedAndIsNotDecoded()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            gVars.userManager.SetCurrentValue("subscription_email", "ann@example.org");
            // With no comrades, the file carries only the owner's id and e-mail.
            gVars.comradesManager.myComrades = "";
            string plsdm = gVars.iou.EncodeDecodeOne(NewPlainFile(), "", "encode", false)[1];
            // The bytes are kept to prove that the failed decodes below leave the .plsdm
            // unchanged.
            byte[] encrypted = File.ReadAllBytes(plsdm);

            // carl has no subscription e-mail: the owner's "ann@example.org;" must not match his "".
            SwitchToNewUser(gVars, "carl");

            Assert.False(Owned(gVars, plsdm));
            // Both decode paths refuse: EncodeDecodeOne reports "error", and DecodeFile returns an
            // empty path.
            Assert.Equal("error", gVars.iou.EncodeDecodeOne(plsdm, "", "decode", false)[0]);
            Assert.Equal("", gVars.iou.DecodeFile(plsdm, TestStore.NewFolder(), false));
            Assert.Equal(encrypted, File.ReadAllBytes(plsdm));
        }

        [Fact]
        public void AnEditedOpenedCopyIsEncryptedBackUnderTheSameHeader()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            gVars.comradesManager.myComrades = "bob@example.org";
            string plsdm = gVars.iou.EncodeDecodeOne(NewPlainFile(), "", "encode", false)[1];
            // The file is registered as opened, then its decoded copy is placed in another folder
            // and edited there.
            OpenedFile of = gVars.fileManager.AddOpenedFile(plsdm, true, false, false, DateTime.Now);
            of.decryptedFile = gVars.iou.DecodeFile(plsdm, TestStore.NewFolder(), false);
            File.WriteAllText(of.decryptedFile, "edited");

            // The edited copy is encrypted back into the original .plsdm path.
            gVars.iou.EncodeOpenedFile(of);

            Assert.Equal("bob@example.org", Header(gVars, plsdm).GetAttribute("share_subscription_emails"));
            Assert.Equal("notes.txt", Header(gVars, plsdm).GetAttribute("file_name"));
            Assert.Equal("edited", File.ReadAllText(gVars.iou.DecodeFile(plsdm, TestStore.NewFolder(), false)));
            // Only one file is left in the folder, so re-encryption writes over the .plsdm in
            // place and adds no extra file.
            Assert.Single(Directory.GetFiles(Path.GetDirectoryName(plsdm)));
        }

        [Fact]
        public void OnlyAPlsdmHeaderIsReadAsOne()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            string plain = NewPlainFile();

            Assert.Null(gVars.iou.ReadSDMHeaderGeneric(plain));
            // The user manager's file is not a .plsdm header either, so it also yields null.
            Assert.Null(gVars.iou.ReadSDMHeaderGeneric(Safeway.UserManagerFile));
            Assert.Equal("error", gVars.iou.EncodeDecodeOne(plain, "", "decode", false)[0]);
            // The failed decode leaves the plain file untouched.
            Assert.Equal(Content, File.ReadAllBytes(plain));
        }

        [Fact]
        public void AnEmptyItemIsInNoList()
        {
            // An empty item never counts as a member, even though the trailing divider leaves an
            // empty segment.
            Assert.False(CommonTools.ContainsByDivider("ann@example.org;", "", ';'));
            Assert.True(CommonTools.ContainsByDivider("ann@example.org;b@example.org", "b@example.org", ';'));
            // Only whole items match; a mere prefix of an item does not.
            Assert.False(CommonTools.ContainsByDivider("ann@example.org;b@example.org", "b@example", ';'));
        }
    }
}
