/*
 * Drives the FileManager's opened-file life cycle. A .plsdm is queued, decrypted to a temporary
 * copy and handed to the default program. The test then shows its own Form titled with the copy's
 * file name to act as that program's window, and CheckOpenedFilesEx follows the file through its
 * manageStatus values. The tests show -1 while queued, 0 while open, 1 when it could not be opened
 * and 2 when finished with the copy removed. 3 and 4 are close and abort requests, and 7 and 8
 * mark requests still waiting. The constructor gives text files a default program that opens
 * nothing and makes a fresh user for each test.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>
    /// Opening an encrypted file (FileManager with the program's GlobalVars): the window of the
    /// default program is a form of the test, titled with the file name, found on the X server
    /// through the user32 stand-in. The default program itself does nothing here.
    /// </summary>
    [Collection("Store")]
    public class OpenedFilesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own user and file
        /// manager.
        /// </summary>
        private GlobalVars gVars;
        private FileManager fm;

        public OpenedFilesTests()
        {
            NoDefaultProgramForText();
            this.gVars = TestStore.WithUser("olga", "pw");
            this.fm = this.gVars.fileManager;
        }

        [Fact]
        public void AnOpenedFileComesBackEncryptedWithItsEditWhenItsWindowCloses()
        {
            string plsdm = this.NewPlsdm("notes.txt", "first");
            // An empty string means the file was queued. Its status stays -1 until the scheduler
            // opens it.
            Assert.Equal("", this.fm.AddOpenedFileByProperty(plsdm, this.gVars.iou.ReadSDMHeaderGeneric(plsdm), true, true, false));
            OpenedFile of = this.fm.openedFiles[plsdm];
            Assert.Equal(-1, of.manageStatus);

            TestStore.AnswerDialogs(null, () => this.fm.DarkSchedule());

            Assert.Equal(0, of.manageStatus);
            // The decrypted copy lies under Safeway.TempDataDir, and its content is the plain text
            // "first".
            Assert.StartsWith(Path.GetFullPath(Safeway.TempDataDir), Path.GetFullPath(of.decryptedFile));
            Assert.Equal("first", File.ReadAllText(of.decryptedFile));
            Assert.Equal(this.gVars.culture.GetCultureText("open_file_number") + " 1", this.fm.OpenedFileMsg());
            Form editor = ShowWindow(Path.GetFileName(of.decryptedFile));
            // One check with the window shown binds the file to it by title while keeping status
            // 0.
            this.fm.CheckOpenedFilesEx(false);
            Assert.Equal(0, of.manageStatus);
            Assert.Equal(Path.GetFileName(of.decryptedFile), of.winTitle);

            File.WriteAllText(of.decryptedFile, "edited");
            // The .plsdm is away when the window closes: the file stays open with its edit.
            File.Move(plsdm, plsdm + ".away");
            // Closing the window while the .plsdm is away leaves the file open, and the check does
            // not touch the edited copy.
            CloseWindow(editor);
            this.fm.CheckOpenedFilesEx(false);
            Assert.Equal(0, of.manageStatus);
            Assert.Equal("edited", File.ReadAllText(of.decryptedFile));

            File.Move(plsdm + ".away", plsdm);
            // Once the .plsdm is back, the next check encrypts the edit into it, deletes the
            // copy's folder and clears the opened-files message.
            this.fm.CheckOpenedFilesEx(false);

            Assert.Equal(2, of.manageStatus);
            Assert.False(Directory.Exists(Path.GetDirectoryName(of.decryptedFile)));
            Assert.Equal("", this.fm.OpenedFileMsg());
            Assert.Equal("edited", this.Decrypted(plsdm));
        }

        [Fact]
        public void AFileNoProgramCanTakeIsReportedAndItsCopyRemoved()
        {
            string plsdm = this.NewPlsdm("j.txt", "j");
            this.fm.AddOpenedFileByProperty(plsdm, null, true, true, false);
            string path = Environment.GetEnvironmentVariable("PATH");
            string shown = "";
            // An empty PATH makes the default program impossible to start. The finally block puts
            // PATH back so later tests can open files.
            Environment.SetEnvironmentVariable("PATH", "");
            try
            {
                TestStore.AnswerDialogs(TestStore.Read(t => shown += t), () => this.fm.OpenWaitingFiles(false, "main"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }

            OpenedFile of = this.fm.openedFiles[plsdm];
            // A failed open gives status 1, removes the copy's folder and reports the
            // open_error_info text.
            Assert.Equal(1, of.manageStatus);
            Assert.False(Directory.Exists(Path.GetDirectoryName(of.decryptedFile)));
            Assert.Contains(this.gVars.culture.GetCultureText("open_error_info"), shown);
        }

        [Fact]
        public void ACloseRequestClosesTheWindowAndKeepsTheEdit()
        {
            OpenedFile of = this.OpenWithWindow("a.txt", out Form editor);
            File.WriteAllText(of.decryptedFile, "edited");

            // Status 3 is set by hand as a close request. One check closes the window, encrypts
            // the edit and finishes with 2.
            of.manageStatus = 3;
            this.fm.CheckOpenedFilesEx(false);

            Assert.Equal(2, of.manageStatus);
            Assert.Equal("edited", this.Decrypted(of.workFileName));
            // The window goes away asynchronously, so the test polls instead of asserting at once.
            Assert.True(WaitFor(() => editor.IsDisposed || !editor.Visible));
        }

        [Fact]
        public void RequestsThatCannotFinishWaitThenCloseKeepsAndAbortDropsTheEdit()
        {
            OpenedFile closing = this.OpenWithWindow("c.txt", out Form closingEditor);
            OpenedFile aborting = this.OpenWithWindow("d.txt", out Form abortingEditor);
            File.WriteAllText(closing.decryptedFile, "kept");
            File.WriteAllText(aborting.decryptedFile, "dropped");
            CloseWindow(closingEditor);
            CloseWindow(abortingEditor);
            closing.manageStatus = 3;
            aborting.manageStatus = 4;

            // Still held by the program: neither can be cleaned yet.
            using (new FileStream(closing.decryptedFile, FileMode.Open, FileAccess.Read, FileShare.None))
            using (new FileStream(aborting.decryptedFile, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                this.fm.CheckOpenedFilesEx(true);
            }
            Assert.Equal(7, closing.manageStatus);
            Assert.Equal(8, aborting.manageStatus);
            Assert.Equal(this.gVars.culture.GetCultureText("open_file_number") + " 2", this.fm.OpenedFileMsg());

            // One file a pass, unless in emergence.
            this.fm.CheckOpenedFilesEx(false);
            Assert.Equal(1, this.fm.OpenedFileNumberByUserId(""));
            this.fm.CheckOpenedFilesEx(false);

            Assert.Equal(2, closing.manageStatus);
            Assert.Equal(2, aborting.manageStatus);
            Assert.Equal("kept", this.Decrypted(closing.workFileName));
            // The abort threw away "dropped", so the .plsdm still holds the original text, which
            // NewPlsdm made equal to the name.
            Assert.Equal("d.txt", this.Decrypted(aborting.workFileName));
        }

        [Fact]
        public void ALockHeldElsewhereSkipsTheTickAtOnceButTheHoldersThreadStillRunsIt()
        {
            string plsdm = this.NewPlsdm("e.txt", "e.txt");
            this.fm.AddOpenedFileByProperty(plsdm, null, true, true, false);
            ManualResetEvent held = new ManualResetEvent(false);
            ManualResetEvent release = new ManualResetEvent(false);
            // Another thread holds the lock until told to let go, so DarkSchedule on this thread
            // must find it busy.
            Thread other = new Thread(() => { this.fm.LockOpenedFiles(0); held.Set(); release.WaitOne(); this.fm.UnLockOpenedFiles(); });
            other.Start();
            held.WaitOne();
            DateTime start = DateTime.Now;
            this.fm.DarkSchedule();
            // A busy lock makes the tick return at once, under 500 ms, with the file still queued
            // at -1.
            Assert.True((DateTime.Now - start).TotalMilliseconds < 500);
            Assert.Equal(-1, this.fm.openedFiles[plsdm].manageStatus);
            release.Set();
            other.Join();

            // A modal dialog opened under the lock runs on the same thread as the timer.
            Assert.True(this.fm.LockOpenedFiles(1000));
            try
            {
                TestStore.AnswerDialogs(null, () => this.fm.DarkSchedule());
            }
            finally
            {
                this.fm.UnLockOpenedFiles();
            }
            Assert.Equal(0, this.fm.openedFiles[plsdm].manageStatus);
        }

        [Fact]
        public void ClosingWithoutPromptAbortsOpenFilesAndKeepsOnlyPermanentBookmarks()
        {
            OpenedFile of = this.OpenWithWindow("f.txt", out Form editor);
            File.WriteAllText(of.decryptedFile, "dropped");
            of.permanent = true;
            // A second file is bookmarked without being marked permanent, so it must not be saved.
            this.fm.AddOpenedFile(this.NewPlsdm("g.txt", "g"), true, false, false, new DateTime());
            int shown = 0;
            this.gVars.showOpenedFiles = (form, showTip, info) => shown++;

            // Mode -1 closes without the prompt: showOpenedFiles is never called, the open file is
            // aborted and only the permanent bookmark is saved.
            Assert.True(this.fm.EnsureCloseOpenedFiles(-1));

            Assert.Equal(0, shown);
            Assert.Equal(2, of.manageStatus);
            Assert.Equal("f.txt", this.Decrypted(of.workFileName));
            XmlNodeList saved = this.gVars.userManager.GetCurrentBookmarks().ChildNodes;
            Assert.Equal(1, saved.Count);
            Assert.Equal(of.workFileName, ((XmlElement)saved[0]).GetAttribute("file_name"));
            CloseWindow(editor);
        }

        [Fact]
        public void OpenFilesAreShownBeforeLogOutAndCloseAndWhatStaysOpenDecides()
        {
            // With nothing open, log-out goes ahead at once.
            Assert.True(this.fm.EnsureCloseOpenedFiles(1));
            OpenedFile of = this.OpenWithWindow("h.txt", out Form editor);
            File.WriteAllText(of.decryptedFile, "dropped");
            int tip = -1;
            string message = null;
            this.gVars.showOpenedFiles = (form, showTip, info) => { tip = showTip; message = info; };

            // Log out: the user leaves the file open, so log-out stops and the file stays open.
            Assert.False(this.fm.EnsureCloseOpenedFiles(1));
            Assert.Equal(1, tip);
            Assert.Equal(this.gVars.culture.GetCultureText("prompt_log_out"), message);
            Assert.Equal(0, of.manageStatus);

            // Closing the program: what is still open after the prompt is aborted.
            Assert.False(this.fm.EnsureCloseOpenedFiles(0));
            Assert.Equal(0, tip);
            Assert.Equal(this.gVars.culture.GetCultureText("promote_before_close_title"), message);
            Assert.Equal(2, of.manageStatus);
            Assert.Equal("h.txt", this.Decrypted(of.workFileName));
            CloseWindow(editor);
        }

        /// <summary>A .plsdm of the current user holding a text file; the text is its content.</summary>
        private string NewPlsdm(string name, string text)
        {
            string plain = Path.Combine(TestStore.NewFolder(), name);
            File.WriteAllText(plain, text);
            // Encoding with an empty target writes beside the plain file. The returned path is
            // made absolute before use as a key.
            string[] ret = this.gVars.iou.EncodeDecodeOne(plain, "", "encode", false);
            Assert.Equal("ok", ret[0]);
            return this.gVars.iou.TransToAbsFilePath(ret[1]);
        }

        private string Decrypted(string plsdm)
        {
            // Decodes into a fresh folder each time, so repeated reads never meet an earlier
            // decoded file.
            return File.ReadAllText(this.gVars.iou.DecodeFile(plsdm, TestStore.NewFolder(), false));
        }

        /// <summary>A file opened as ContextMenuList.OpenFile and the timer do, with its window bound.</summary>
        private OpenedFile OpenWithWindow(string name, out Form editor)
        {
            // The text equals the name, so an aborted file decrypts back to its own name.
            string plsdm = this.NewPlsdm(name, name);
            this.fm.AddOpenedFileByProperty(plsdm, null, true, true, false);
            TestStore.AnswerDialogs(null, () => this.fm.OpenWaitingFiles(false, "main"));
            OpenedFile of = this.fm.openedFiles[plsdm];
            editor = ShowWindow(Path.GetFileName(of.decryptedFile));
            // The emergency check binds the freshly shown window. The non-zero winHandle proves
            // that it was found.
            this.fm.CheckOpenedFilesEx(true);
            Assert.NotEqual(IntPtr.Zero, of.winHandle);
            return of;
        }

        private static Form ShowWindow(string title)
        {
            Form form = new Form();
            form.Text = title;
            form.Show();
            // Waits for the window to become visible, then pumps messages around a 200 ms pause so
            // the window is up before the file manager looks for it by title.
            Assert.True(WaitFor(() => form.Visible));
            Application.DoEvents();
            Thread.Sleep(200);
            Application.DoEvents();
            return form;
        }

        private static void CloseWindow(Form form)
        {
            // Disposes after Close and pumps messages around a pause so the window is gone before
            // the next check.
            form.Close();
            form.Dispose();
            Application.DoEvents();
            Thread.Sleep(200);
            Application.DoEvents();
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Polls up to 50 times, 50 ms apart (about 2.5 s), pumping messages between polls. The
            // final call counts a condition met during the last sleep.
            for (int i = 0; i < 50 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>
        /// xdg-open gets a default program for text files that opens no window, so that no
        /// window but the test's own carries the file's name.
        /// </summary>
        private static void NoDefaultProgramForText()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            // XDG_DATA_HOME falls back to ~/.local/share when it is not set.
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME") ?? Path.Combine(home, ".local/share");
            Directory.CreateDirectory(Path.Combine(data, "applications"));
            // "Exec=true %f" starts a command that exits at once, so no window but the test's own
            // carries the copy's name.
            File.WriteAllText(Path.Combine(data, "applications", "sdm-test-none.desktop"),
                "[Desktop Entry]\nType=Application\nName=None\nExec=true %f\nMimeType=text/plain;\n");
            Directory.CreateDirectory(Path.Combine(home, ".config"));
            // mimeapps.list is overwritten so that text/plain opens with that entry.
            File.WriteAllText(Path.Combine(home, ".config", "mimeapps.list"),
                "[Default Applications]\ntext/plain=sdm-test-none.desktop\n");
        }
    }
}
