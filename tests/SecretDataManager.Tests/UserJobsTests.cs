/*
 * Each test builds the program's GlobalVars on a freshly cleared store with WithUser, runs one
 * user job, and answers the modal dialogs the job opens through TestStore.AnswerDialogs. Answered
 * also records each dialog's type name, so a test can check which dialogs appeared and in what
 * order. Results are checked on a UserManager built by Reloaded from a new GlobalVars, which shows
 * that the job saved its values and did not only change them in memory. The class shares the
 * "Store" collection with the other store tests, so these tests never run alongside them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Braririx.Common;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>
    /// The user jobs of the Settings, Tools and Help menus, through UserManager with the
    /// program's GlobalVars, their dialogs answered as a user would.
    /// </summary>
    [Collection("Store")]
    public class UserJobsTests
    {
        // ---- helpers: find a dialog's controls and answer it ----

        private static T Named<T>(Form form, string name) where T : Control
        {
            // Depth-first search by Name, unlike TestStore.Find by name, which throws when nothing
            // matches; this returns null instead.
            return TestStore.Find<T>(form, c => c.Name == name);
        }

        // Clicks the dialog's button with this caption (OK / Cancel / Close).
        private static void Click(Form form, string caption)
        {
            // Buttons are matched by their caption, so a dialog whose OK button is labelled
            // differently falls through to setting DialogResult directly.
            Button button = TestStore.Find<Button>(form, b => b.Text == caption);
            if (button != null)
            {
                button.PerformClick();
            }
            else
            {
                // With no such button, the caption is turned into a DialogResult: "Cancel" gives
                // Cancel, and any other caption (OK, Close) gives OK.
                form.DialogResult = caption == "Cancel" ? DialogResult.Cancel : DialogResult.OK;
            }
        }

        // Types into the dialog's first text box, then OK.
        private static void Type(Form form, string text)
        {
            // The first editable text box found depth first gets the text, so a password prompt
            // with a single input is filled; a message dialog has none and is only confirmed.
            TextBox input = TestStore.Find<TextBox>(form, t => !t.ReadOnly);
            if (input != null)
            {
                input.Text = text;
            }
            Click(form, "OK");
        }

        private static string DaysAgo(int days)
        {
            // Dates are written as yyyyMMdd in the invariant culture, the same form the tests
            // compare stored dates against; DaysAgo(0) is today's date.
            return DateTime.Today.AddDays(-days).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        private static List<string> Answered(Action<Form> answer, Action action)
        {
            List<string> forms = new List<string>();
            // The type name is recorded before answer runs, so the list keeps the order in which
            // the dialogs were answered.
            TestStore.AnswerDialogs(form => { forms.Add(form.GetType().Name); answer(form); }, action);
            return forms;
        }

        private static GlobalVars LoggedIn(string name, string password)
        {
            GlobalVars gVars = TestStore.WithUser(name, password);
            // Login opens a password prompt that Type fills and confirms; the assert stops the
            // test early if the login did not take.
            TestStore.AnswerDialogs(form => Type(form, password), () => gVars.userManager.Login());
            Assert.True(gVars.userManager.beLogined);
            return gVars;
        }

        private static UserManager Reloaded()
        {
            // A new GlobalVars reads the store again, so the values returned here are the ones
            // saved, not the caller's in-memory document.
            return new UserManager(new GlobalVars());
        }

        // ---- jobs ----

        [Fact]
        public void LogInWithTheRightPasswordRecordsItAndSaves()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // A non-zero error count is set first, so the test can show that a correct login
            // resets it to "0".
            gVars.userManager.SetCurrentValue("password_error", "3");

            TestStore.AnswerDialogs(form => Type(form, "pw"), () => gVars.userManager.Login());

            Assert.True(gVars.userManager.beLogined);
            UserManager saved = Reloaded();
            Assert.Equal("0", saved.GetCurrentValue("password_error"));
            Assert.NotEqual("", saved.GetCurrentValue("history_last_login"));
            // The first history entry is the login itself, recorded with type "1".
            Assert.Equal("1", (saved.currentUser.SelectSingleNode("history/action") as XmlElement).GetAttribute("type"));
        }

        [Fact]
        public void WrongPasswordIsCountedAndTheTenthLocksTheAccount()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // Starting at 8 means exactly two wrong entries bring the count to 10, the value the
            // test expects to lock the account.
            gVars.userManager.SetCurrentValue("password_error", "8");
            string stored = gVars.userManager.GetCurrentValue("password");

            // Wrong (the stored value itself), try again (yes), wrong, try again (no).
            int asked = 0;
            // The dialogs alternate between a prompt and a try-again question: 1 types the stored
            // (encoded) password, which must be rejected; 2 answers yes (OK); 3 types "bad"; 4
            // answers no (Cancel). That is four dialogs in all.
            List<string> forms = Answered(form => { asked++; if (asked % 2 == 1) Type(form, asked == 1 ? stored : "bad"); else Click(form, asked == 2 ? "OK" : "Cancel"); },
                () => gVars.userManager.Login());

            Assert.Equal(4, forms.Count);
            Assert.False(gVars.userManager.beLogined);
            Assert.Equal("10", Reloaded().GetCurrentValue("password_error"));

            // Locked: a message instead of the password prompt, even for the right password.
            forms = Answered(form => Type(form, "pw"), () => gVars.userManager.Login());
            // A locked account gets only a message dialog, so Type finds no text box and just
            // confirms it.
            Assert.Equal(new[] { "DlgMsg" }, forms);
            Assert.False(gVars.userManager.beLogined);
        }

        [Fact]
        public void TrialRunsThirtyOneDaysFromCreateDate()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");

            // Created 32 days ago, the trial is over: the about dialog is shown instead of the
            // prompt and the login fails. At 31 days the login still succeeds.
            gVars.userManager.SetCurrentValue("create_date", DaysAgo(32));
            List<string> forms = Answered(form => Type(form, "pw"), () => gVars.userManager.Login());
            Assert.Equal(new[] { "DlgAbout" }, forms);
            Assert.False(gVars.userManager.beLogined);

            gVars.userManager.SetCurrentValue("create_date", DaysAgo(31));
            TestStore.AnswerDialogs(form => Type(form, "pw"), () => gVars.userManager.Login());
            Assert.True(gVars.userManager.beLogined);
        }

        [Fact]
        public void SubscriptionRunsThreeHundredSixtySixDaysFromItsDate()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // A creation date 400 days back ends the trial, so only the subscription date decides:
            // 367 days ago is refused and 366 days ago is accepted.
            gVars.userManager.SetCurrentValue("create_date", DaysAgo(400));
            gVars.userManager.SetCurrentValue("subscription_email", "ann@example.org");

            gVars.userManager.SetCurrentValue("subscription_date", DaysAgo(367));
            List<string> forms = Answered(form => Type(form, "pw"), () => gVars.userManager.Login());
            Assert.Equal(new[] { "DlgAbout" }, forms);
            Assert.False(gVars.userManager.beLogined);

            gVars.userManager.SetCurrentValue("subscription_date", DaysAgo(366));
            TestStore.AnswerDialogs(form => Type(form, "pw"), () => gVars.userManager.Login());
            Assert.True(gVars.userManager.beLogined);
        }

        [Fact]
        public void AnAccountWhoseTermStartsAfterTodayOrHasNoDateIsNotActive()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");

            // A creation date of tomorrow and an empty date both count as inactive.
            gVars.userManager.SetCurrentValue("create_date", DateTime.Today.AddDays(1).ToString("yyyyMMdd"));
            Assert.False(new VerifyAccount(gVars).IsActiveAccount());
            gVars.userManager.SetCurrentValue("create_date", "");
            Assert.False(new VerifyAccount(gVars).IsActiveAccount());
        }

        [Fact]
        public void LogOutRecordsTheTime()
        {
            GlobalVars gVars = LoggedIn("ann", "pw");

            gVars.userManager.Logout();

            Assert.False(gVars.userManager.beLogined);
            Assert.NotEqual("", gVars.userManager.GetCurrentValue("history_last_logout"));
            // Two history entries are expected: the login made by LoggedIn and this logout.
            Assert.Equal(2, gVars.historyManager.GetCurrentHistory().SelectNodes("action").Count);
        }

        [Fact]
        public void ChangeUserMenuListsTheUsersAndAPickChangesTheCurrentOne()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            gVars.userManager.AddNewUser("bob", "pw2", "en", "1", false, false);
            gVars.userManager.AddNewUser("carol", "pw3", "en", "1", false, false);
            // bob's default_path is stored as a tree path, while default_path_search is a plain
            // folder path; both are fresh folders, so the switch to bob can be seen.
            string bobFolder = TestStore.TreePath(TestStore.NewFolder());
            // Index 1 is bob, because WithUser added ann first.
            XmlElement bob = (XmlElement)gVars.userManager.xmlUserDoc.DocumentElement.SelectNodes("user")[1];
            bob.SetAttribute("default_path", bobFolder);
            bob.SetAttribute("default_path_search", TestStore.NewFolder());
            gVars.userManager.SaveUsers();
            SecretDataManagerForm form = new SecretDataManagerForm();
            // Another folder is selected, a search folder is set and a result is added first, so
            // the later asserts show that switching user replaced all three.
            form.fileManger.displayFileList.InitTreeNodeByPath(TestStore.TreePath(TestStore.NewFolder()));
            TreeView tree = TestStore.Find<TreeView>(form.fileManger.displayFileList, "treeView");
            TextBox lookIn = TestStore.Find<TextBox>(form.fileManger.searchFiles, "textBox_lookIn");
            ListView results = TestStore.Find<ListView>(form.fileManger.searchFiles, "listView");
            lookIn.Text = TestStore.NewFolder();
            results.Items.Add("notes.txt");
            ToolStripMenuItem change = new ToolStripMenuItem();

            // UsersMeun fills the menu with one item per user and checks the current user.
            new UsersMeun(change, form);

            Assert.Equal(3, change.DropDownItems.Count);
            Assert.True(((ToolStripMenuItem)change.DropDownItems[0]).Checked);
            Assert.False(((ToolStripMenuItem)change.DropDownItems[1]).Checked);
            change.DropDownItems[1].PerformClick();
            Assert.Equal("bob", form.globalVars.userManager.GetCurrentValue("user_name"));
            Assert.Equal("bob", Reloaded().GetCurrentValue("user_name"));
            Assert.Equal(bobFolder, tree.SelectedNode.FullPath);
            Assert.Equal(bob.GetAttribute("default_path_search"), lookIn.Text);
            // Changing user clears the search results.
            Assert.Equal(0, results.Items.Count);

            // carol's default folder (C:\) is not on this host: no folder stays selected.
            new UsersMeun(change, form);
            // Index 2 is carol, the third user added.
            change.DropDownItems[2].PerformClick();
            Assert.Null(tree.SelectedNode);
            form.Dispose();
        }

        [Fact]
        public void ViewUserSavesThePreferencesOnOkOnly()
        {
            GlobalVars gVars = LoggedIn("ann", "pw");

            // Cancel must discard the changes made in the dialog, so hide_name keeps the "1" it
            // was saved with.
            TestStore.AnswerDialogs(form => { Named<CheckBox>(form, "checkBox_hideName").Checked = false; Named<ComboBox>(form, "comboBox_safeLevel").SelectedItem = "3"; Click(form, "Cancel"); },
                () => gVars.userManager.UpdateUser());
            Assert.Equal("1", Reloaded().GetCurrentValue("hide_name"));

            TestStore.AnswerDialogs(form => { Named<CheckBox>(form, "checkBox_hideName").Checked = false; Named<ComboBox>(form, "comboBox_safeLevel").SelectedItem = "3"; Click(form, "OK"); },
                () => gVars.userManager.UpdateUser());
            UserManager saved = Reloaded();
            Assert.Equal("0", saved.GetCurrentValue("hide_name"));
            // Settings the dialog did not touch keep their saved values after OK.
            Assert.Equal("1", saved.GetCurrentValue("hide_in_file"));
            Assert.Equal("3", saved.GetCurrentValue("safe_level"));
            Assert.Equal("en", saved.GetCurrentValue("language"));
        }

        /// <summary>
        /// Only the password dialog is filled in; any other dialog, such as the error message, is
        /// just confirmed with OK.
        /// </summary>
        private static void AnswerPasswords(Form form, string oldPassword, string newPassword, string retype)
        {
            if (form is DlgChangePassword)
            {
                Named<TextBox>(form, "textBox_oldPassword").Text = oldPassword;
                Named<TextBox>(form, "textBox_newPassword").Text = newPassword;
                Named<TextBox>(form, "textBox_retypePassword").Text = retype;
            }
            Click(form, "OK");
        }

        [Fact]
        public void ChangePasswordNeedsTheOldPasswordAndTheNewOneTwice()
        {
            GlobalVars gVars = LoggedIn("ann", "pw");
            string before = gVars.userManager.GetCurrentValue("password");

            // The first attempt gives the stored encoded value as the old password and the second
            // retypes the new password wrongly; each ends with a message and leaves the password
            // unchanged.
            List<string> forms = Answered(form => AnswerPasswords(form, before, "new", "new"), () => gVars.userManager.ChangePassword());
            Assert.Equal(new[] { "DlgChangePassword", "DlgMsg" }, forms);
            forms = Answered(form => AnswerPasswords(form, "pw", "new", "neu"), () => gVars.userManager.ChangePassword());
            Assert.Equal(new[] { "DlgChangePassword", "DlgMsg" }, forms);
            Assert.Equal(before, Reloaded().GetCurrentValue("password"));

            Answered(form => AnswerPasswords(form, "pw", "new", "new"), () => gVars.userManager.ChangePassword());
            // The saved password is compared with the program's own encoding of "new", so the
            // plain text is never stored.
            Assert.Equal(new Safeway("x1").EncodeToBase64String("new"), Reloaded().GetCurrentValue("password"));
        }

        [Fact]
        public void DeleteUserRemovesTheCurrentOneAndTheOtherBecomesCurrent()
        {
            GlobalVars gVars = LoggedIn("ann", "pw");
            gVars.userManager.AddNewUser("bob", "pw2", "en", "1", false, false);

            // OK answers every dialog the deletion opens, including its confirmation.
            TestStore.AnswerDialogs(form => Click(form, "OK"), () => gVars.userManager.DeleteUser());

            Assert.False(gVars.userManager.beLogined);
            UserManager saved = Reloaded();
            Assert.Equal("bob", saved.GetCurrentValue("user_name"));
            Assert.Equal(1, saved.xmlUserDoc.DocumentElement.SelectNodes("user").Count);
        }

        [Fact]
        public void HistoryRecordsOnlyTheNamedActionsWhileEnabledAndDropsOldOnes()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            XmlNode history = gVars.historyManager.GetCurrentHistory();
            // An entry dated eight days back is added straight into the history, so the next
            // recorded action has an old entry to remove.
            XmlElement old = gVars.userManager.xmlUserDoc.CreateElement("action");
            old.SetAttribute("type", "1");
            old.SetAttribute("time", DateTime.Now.AddDays(-8).ToString(HistoryManager.TIME_FORMAT));
            history.AppendChild(old);

            // Type "4" is not among the recorded actions, so only the type "1" action adds an
            // entry.
            gVars.historyManager.AddNewAction("4", "C:\\a.txt");   // not in "1,2,"
            gVars.historyManager.AddNewAction("1", "");
            Assert.Equal(1, history.SelectNodes("action").Count);   // the 8-day-old one dropped (7 days)
            Assert.Equal("1", (history.FirstChild as XmlElement).GetAttribute("type"));

            gVars.userManager.SetCurrentValue("history_enable", "0");
            // With history disabled no entry is added, but the test expects action "2" still to
            // set history_last_logout.
            gVars.historyManager.AddNewAction("2", "");
            Assert.Equal(1, history.SelectNodes("action").Count);
            Assert.NotEqual("", gVars.userManager.GetCurrentValue("history_last_logout"));
        }

        [Fact]
        public void HistoryDialogListsTheEntriesAndSavesItsSettings()
        {
            GlobalVars gVars = LoggedIn("ann", "pw");
            int listed = -1;

            TestStore.AnswerDialogs(form =>
            {
                // The one entry listed is the login made by LoggedIn.
                listed = Named<ListView>(form, "listView_history").Items.Count;
                Named<CheckBox>(form, "checkBox_action_4").Checked = true;
                Named<NumericUpDown>(form, "numericUpDown_timeFrame").Value = 30;
                Named<CheckBox>(form, "checkBox_enable").Checked = false;
                Click(form, "OK");
            }, () => new DlgHistory(gVars).ShowDialog());

            Assert.Equal(1, listed);
            UserManager saved = Reloaded();
            Assert.Equal("0", saved.GetCurrentValue("history_enable"));
            Assert.Equal("30", saved.GetCurrentValue("history_time_frame"));
            // Checking action 4 appends it to the saved list of recorded types.
            Assert.Equal("1,2,4,", saved.GetCurrentValue("history_action"));
        }

        [Fact]
        public void AboutAndSupportCenterShowTheAccountState()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // Created 10 days ago, the account shows 21 days left, which is 31 minus 10.
            gVars.userManager.SetCurrentValue("create_date", DaysAgo(10));
            string shown = "";

            TestStore.AnswerDialogs(form => { shown = Named<Label>(form, "label_account").Text; Click(form, "Close"); },
                () => { DlgAbout about = new DlgAbout(gVars); about.InitialzeGld(); about.ShowDialog(); });
            Assert.Contains("Days left: 21", shown);

            gVars.dlgHelper = new DlgHelper(gVars);
            gVars.dlgHelper.InitialzeGld();
            // The support center is opened without ShowDialog, so it is not modal and can be read
            // directly instead of through AnswerDialogs.
            gVars.dlgHelper.Show();
            Assert.False(gVars.dlgHelper.Modal);
            Assert.Contains("Days left: 21", Named<Label>(gVars.dlgHelper, "label_account").Text);
            gVars.dlgHelper.Dispose();
        }

        private static void AnswerSubscription(Form form, string email, string password)
        {
            if (form is DlgApplySubscription)
            {
                Named<TextBox>(form, "textBox_email").Text = email;
                Named<TextBox>(form, "textBox_orderCode").Text = "A-1";
                Named<TextBox>(form, "textBox_newPassword").Text = password;
                Named<TextBox>(form, "textBox_retypePassword").Text = password;
            }
            Click(form, "OK");
        }

        [Fact]
        public void ApplySubscriptionUnpaidLeavesTheAccountAndPaidSetsIt()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // The account starts locked, so the test can show that a paid subscription resets the
            // error count.
            gVars.userManager.SetCurrentValue("password_error", "10");

            // While unpaid, the apply dialog is followed by a message and no subscription email is
            // saved.
            List<string> forms = Answered(form => AnswerSubscription(form, "ann@example.org", "new"), () => gVars.userManager.ApplySubscription());
            Assert.Equal(new[] { "DlgApplySubscription", "DlgMsg" }, forms);
            Assert.Equal("", Reloaded().GetCurrentValue("subscription_email"));

            // The paid flag is reset in finally, so later tests see an unpaid server even when
            // this call throws.
            SubscriptionServer.SetPaidForTest(true);
            try
            {
                Answered(form => AnswerSubscription(form, "ann@example.org", "new"), () => gVars.userManager.ApplySubscription());
            }
            finally
            {
                SubscriptionServer.SetPaidForTest(false);
            }
            UserManager saved = Reloaded();
            Assert.Equal("ann@example.org", saved.GetCurrentValue("subscription_email"));
            // A paid subscription is dated today and replaces the password with the one entered.
            Assert.Equal(DaysAgo(0), saved.GetCurrentValue("subscription_date"));
            Assert.Equal(new Safeway("x1").EncodeToBase64String("new"), saved.GetCurrentValue("password"));
            Assert.Equal("0", saved.GetCurrentValue("password_error"));
        }

        [Fact]
        public void OnlineServiceNeedsASubscription()
        {
            GlobalVars gVars = TestStore.WithUser("ann", "pw");
            // With no subscription, only a message dialog is shown.
            Assert.Equal(new[] { "DlgMsg" }, Answered(form => Click(form, "OK"), () => gVars.userManager.OnlineService()));

            gVars.userManager.SetCurrentValue("subscription_email", "ann@example.org");
            // A subscription from 6 days ago leaves 360 days, which is 366 minus 6.
            gVars.userManager.SetCurrentValue("subscription_date", DaysAgo(6));
            string shown = "";
            Answered(form => { shown = Named<Label>(form, "label_subscription").Text; Click(form, "Close"); }, () => gVars.userManager.OnlineService());
            Assert.Contains("ann@example.org", shown);
            Assert.Contains("Days left: 360", shown);
        }
    }
}
