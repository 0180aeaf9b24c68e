/*
 * Drives real dialogs in-process. TestStore.AnswerDialogs runs an action and answers each dialog
 * that opens during it, and the tests check what those dialogs showed. They cover the first-start
 * add-user dialog, a job run without a progress bar, and a progress-bar job quit by the user.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which the shared store needs.
    /// </summary>
    [Collection("Store")]
    public class DialogTests
    {
        // The messages of the dialogs that open during action (each answered OK).
        private static List<string> MessagesShownBy(System.Action action)
        {
            List<string> messages = new List<string>();
            // The list dialog shows its message in label_message1; every other dialog shows it in
            // label_message.
            TestStore.AnswerDialogs(form => messages.Add(TestStore.Find<Control>(form, form is DlgMsgList ? "label_message1" : "label_message").Text), action);
            return messages;
        }

        [Fact]
        public void FirstStartAddUserRefusesAnEmptyNameAndDifferingPasswordsThenAdds()
        {
            // Starts with no saved user, as the no-current-user assert below expects.
            TestStore.Clear();
            GlobalVars gVars = new GlobalVars();
            DlgAddUser dlg = new DlgAddUser(gVars);
            // Called with true, the dialog offers no way out: Cancel is hidden and there is no
            // control box.
            dlg.InitialzeGld(true);
            dlg.Show();
            Button ok = TestStore.Find<Button>(dlg, "button_ok");
            Assert.False(TestStore.Find<Control>(dlg, "button_cancel").Visible);
            Assert.False(dlg.ControlBox);

            TestStore.Find<Control>(dlg, "textBox_password").Text = "pw";
            TestStore.Find<Control>(dlg, "textBox_password2").Text = "pw";
            // A name made only of blanks counts as empty.
            TestStore.Find<Control>(dlg, "textBox_userName").Text = "  ";
            Assert.Equal(new[] { gVars.culture.GetCultureText("user_name_empty") }, MessagesShownBy(() => ok.PerformClick()));

            TestStore.Find<Control>(dlg, "textBox_userName").Text = "carol";
            // Differs only in case, so passwords are compared case-sensitively.
            TestStore.Find<Control>(dlg, "textBox_password2").Text = "pW";
            Assert.Equal(new[] { gVars.culture.GetCultureText("passwords_differ") }, MessagesShownBy(() => ok.PerformClick()));
            // A refused OK keeps the dialog open and stores no user.
            Assert.True(dlg.Visible);
            Assert.False(gVars.userManager.hasCurrentUser());

            TestStore.Find<Control>(dlg, "textBox_password2").Text = "pw";
            Assert.Empty(MessagesShownBy(() => ok.PerformClick()));
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            dlg.Dispose();
            // A fresh GlobalVars reads the stored user back, which shows the add was saved, as
            // user number 1.
            Assert.Equal("carol ( No: 1 )", new GlobalVars().userManager.GetCurrentUserName());
        }

        private static ParaToProgressJob Para(GlobalVars gVars, object basicObj)
        {
            Dictionary<int, string> messages = new Dictionary<int, string>();
            messages.Add(ProgressStyle.QUIT_BY_USER, "quit text");
            messages.Add(ProgressStyle.ERROR_ABNORMAL, "error text");
            return new ParaToProgressJob(basicObj, messages, "not finished");
        }

        [Fact]
        public void NoProgressRunGivesTheSuccessItemsAndListsTheFailedOnes()
        {
            GlobalVars gVars = TestStore.WithUser("dave", "pw");
            ProgressJob job = delegate (BatchReturnInfo brInfo)
            {
                // The job empties the failure list itself before filling it.
                gVars.dlgMsgList.CleanListItems();
                foreach (string item in (string[])brInfo.paraToProgressJob.basicObj)
                {
                    if (item.StartsWith("bad"))
                    {
                        gVars.dlgMsgList.AddItemToList(item, "file");
                        // One failure is enough to end the run as ERROR_ABNORMAL, whose message
                        // from Para is then shown.
                        brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
                    }
                    else
                    {
                        brInfo.successItems.Add(item + ".plsdm");
                    }
                }
            };

            string[] result = null;
            List<string> shown = MessagesShownBy(() => result = gVars.dlgBar.ShowNoProgress(job, Para(gVars, new[] { "a", "bad1", "b" })));

            // The result holds only the success items, in order; the failure is reported through
            // the single "error text" dialog.
            Assert.Equal(new[] { "a.plsdm", "b.plsdm" }, result);
            Assert.Equal(new[] { "error text" }, shown);
            // The failure list is empty again after the run.
            Assert.Equal(0, gVars.dlgMsgList.GetListItemLength());

            // A run with no failure shows no dialog at all.
            Assert.Empty(MessagesShownBy(() => result = gVars.dlgBar.ShowNoProgress(job, Para(gVars, new[] { "c" }))));
            Assert.Equal(new[] { "c.plsdm" }, result);
        }

        [Fact]
        public void CancelOnTheBarQuitsTheJobAndShowsTheQuitText()
        {
            GlobalVars gVars = TestStore.WithUser("erin", "pw");
            List<string> done = new List<string>();
            ProgressJob job = delegate (BatchReturnInfo brInfo)
            {
                // 400 steps of 10 ms last about four seconds, which leaves time for the quit
                // click.
                for (int i = 0; i < 400; i++)
                {
                    // The job must poll GetBeQuit itself; quitting takes effect only at this
                    // check.
                    if (gVars.dlgBar.GetBeQuit())
                    {
                        brInfo.returnType = ProgressStyle.QUIT_BY_USER;
                        return;
                    }
                    Thread.Sleep(10);
                    done.Add("f" + i);
                    brInfo.successItems.Add("f" + i);
                    gVars.dlgBar.SetProgressValue(i);
                }
            };

            string[] result = null;
            List<string> shown = new List<string>();
            TestStore.AnswerDialogs(form =>
            {
                if (form is DlgProgressBar)
                {
                    // Presses quit on the bar; any other dialog is a message to record.
                    TestStore.Find<Button>(form, "button_quit").PerformClick();
                }
                else
                {
                    shown.Add(TestStore.Find<Control>(form, "label_message").Text);
                }
            }, () => result = gVars.dlgBar.ShowProgress("t", "wait", (int)ProgressBarStyle.Continuous, 400, 0, job, Para(gVars, null)));

            // Fewer than 400 steps shows the job stopped early, and the result equals the items
            // finished before the quit.
            Assert.True(done.Count < 400);
            Assert.Equal(done, result);
            Assert.Equal(new[] { "quit text" }, shown);
        }
    }
}
