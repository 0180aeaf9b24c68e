/*
 * Shows a read-only panel of three labels, built from the text table, the program version and the
 * current account's state, with a single button that closes the dialog. GetAccountState is static,
 * so other code can build the same text without showing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// About: the product name, its version and the current account's state (trial days left,
    /// or the subscription's e-mail and date). Log-in shows it too when the account has expired.
    /// </summary>
    public class DlgAbout : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_product;
        private Label label_version;
        private Label label_account;

        public DlgAbout(GlobalVars _gVars)
            : this(_gVars, _gVars.culture.GetCultureText("about"))
        {
        }

        /// <summary>The same dialog under another header message (Support center).</summary>
        protected DlgAbout(GlobalVars _gVars, string message)
            : base(false, true, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("secret_data_manager"), message, null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_product.Text = this.gVars.culture.GetCultureText("secret_data_manager");
            this.label_version.Text = this.gVars.culture.GetCultureText("version") + " " + Application.ProductVersion;
            this.label_account.Text = GetAccountState(this.gVars);

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            // Both events close the dialog. The only visible button is OK, captioned close, and
            // CancelClicked comes from the window's close button. The Close() in OKClick runs
            // while the base class marks the raise, so CancelClicked is not raised a second time.
            this.CancelClicked += new ButtonClickDelegate(this.OKClick);
        }

        /// <summary>
        /// Fills the UserControl passed to the base constructor; its 380×150 size is what OnLoad,
        /// with BeResize on, sizes the dialog to.
        /// </summary>
        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_product = new System.Windows.Forms.Label();
            this.label_version = new System.Windows.Forms.Label();
            this.label_account = new System.Windows.Forms.Label();
            this.userControl_info.SuspendLayout();
            // 
            // label_product
            // 
            this.label_product.AutoSize = true;
            this.label_product.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.label_product.Location = new System.Drawing.Point(12, 12);
            this.label_product.Name = "label_product";
            // 
            // label_version
            // 
            this.label_version.AutoSize = true;
            this.label_version.Location = new System.Drawing.Point(12, 42);
            this.label_version.Name = "label_version";
            // 
            // label_account
            // 
            this.label_account.AutoSize = true;
            this.label_account.Location = new System.Drawing.Point(12, 70);
            this.label_account.Name = "label_account";
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_product);
            this.userControl_info.Controls.Add(this.label_version);
            this.userControl_info.Controls.Add(this.label_account);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(380, 150);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        public void InitialzeGld()
        {
            // Only sets BeResize to true, the value the constructor already sets.
            BeResize = true;
        }

        /// <summary>
        /// The current account's state, one item a line: the user, then the trial's days left,
        /// or the subscription's e-mail, date and days left; expired accounts are told to
        /// subscribe or renew.
        /// </summary>
        public static string GetAccountState(GlobalVars gVars)
        {
            UserManager userManager = gVars.userManager;
            string state = gVars.culture.GetCultureText("current_user_is") + " " + userManager.GetCurrentUserName();
            // Without a current user the text is just the first line.
            if (!userManager.hasCurrentUser())
            {
                return state;
            }

            string email = userManager.GetCurrentValue("subscription_email");
            int daysLeft = new VerifyAccount(gVars).DaysLeft();
            if (String.IsNullOrEmpty(email))
            {
                state = state + "\r\n" + gVars.culture.GetCultureText("trial_account");
            }
            else
            {
                DateTime date;
                string dateText = userManager.GetCurrentValue("subscription_date");
                // A yyyyMMdd date is shown as yyyy-MM-dd; text that does not read is shown as it
                // is stored.
                if (DateTime.TryParseExact(dateText, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    dateText = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                state = state + "\r\n" + gVars.culture.GetCultureText("subscription_email") + ": " + email
                    + "\r\n" + gVars.culture.GetCultureText("subscription_date") + ": " + dateText;
            }

            // Zero still counts as remaining and is shown as 0 days left; only a negative count is
            // reported as expired.
            if (daysLeft >= 0)
            {
                state = state + "\r\n" + gVars.culture.GetCultureText("days_left") + ": " + Convert.ToString(daysLeft);
            }
            else
            {
                // Trial accounts, which have no subscription e-mail, are asked to subscribe;
                // subscribed ones are asked to renew.
                state = state + "\r\n" + gVars.culture.GetCultureText("account_expired") + " "
                    + gVars.culture.GetCultureText(String.IsNullOrEmpty(email) ? "please_subscribe" : "please_renew") + ".";
            }
            return state;
        }

        private void OKClick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
