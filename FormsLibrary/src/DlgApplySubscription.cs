/*
 * Asks for a subscription e-mail, an order code and an optional new password inside the info area
 * of the CompanyDefault frame, then turns the answers into a result for the caller. The
 * constructor fills the labels with culture texts and pre-fills the e-mail. ShowToResult runs the
 * modal dialog, compares the two passwords and then asks SubscriptionServer.IsPaid, in that order.
 * The OK and Cancel handlers only set DialogResult, which ends the ShowDialog call that
 * ShowToResult waits on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Braririx.Common;

namespace FormsLibrary
{
    /// <summary>
    /// Apply a subscription: the subscription e-mail and order code, asked of the subscription
    /// server, and a new password if the user wants one.
    /// </summary>
    public class DlgApplySubscription : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_email;
        private TextBox textBox_email;
        private Label label_orderCode;
        private TextBox textBox_orderCode;
        private Label label_newPassword;
        private TextBox textBox_newPassword;
        private Label label_retypePassword;
        private TextBox textBox_retypePassword;

        public DlgApplySubscription(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("ok"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("apply_subscription"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_email.Text = this.gVars.culture.GetCultureText("subscription_email");
            this.label_orderCode.Text = this.gVars.culture.GetCultureText("order_code");
            this.label_newPassword.Text = this.gVars.culture.GetCultureText("new_password_optional");
            this.label_retypePassword.Text = this.gVars.culture.GetCultureText("retype_password");
            // Starts from the e-mail stored for the current user; the box stays editable, and
            // ShowToResult trims whatever it holds.
            this.textBox_email.Text = this.gVars.userManager.GetCurrentValue("subscription_email");

            this.BeResize = true;
            // Setting DialogResult on a form shown with ShowDialog closes it, so these two
            // handlers are what return control to ShowToResult.
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        /// <summary>
        /// Places the four label and text box pairs on rows 32 pixels apart (boxes at y 12, 44, 76,
        /// 108, each label 3 pixels lower) inside the base class's info area, sized 400 by 140.
        /// </summary>
        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_email = new System.Windows.Forms.Label();
            this.textBox_email = new System.Windows.Forms.TextBox();
            this.label_orderCode = new System.Windows.Forms.Label();
            this.textBox_orderCode = new System.Windows.Forms.TextBox();
            this.label_newPassword = new System.Windows.Forms.Label();
            this.textBox_newPassword = new System.Windows.Forms.TextBox();
            this.label_retypePassword = new System.Windows.Forms.Label();
            this.textBox_retypePassword = new System.Windows.Forms.TextBox();
            this.userControl_info.SuspendLayout();
            // 
            // label_email
            // 
            this.label_email.AutoSize = true;
            this.label_email.Location = new System.Drawing.Point(12, 15);
            this.label_email.Name = "label_email";
            // 
            // textBox_email
            // 
            this.textBox_email.Location = new System.Drawing.Point(170, 12);
            this.textBox_email.Name = "textBox_email";
            this.textBox_email.Size = new System.Drawing.Size(210, 20);
            // 
            // label_orderCode
            // 
            this.label_orderCode.AutoSize = true;
            this.label_orderCode.Location = new System.Drawing.Point(12, 47);
            this.label_orderCode.Name = "label_orderCode";
            // 
            // textBox_orderCode
            // 
            this.textBox_orderCode.Location = new System.Drawing.Point(170, 44);
            this.textBox_orderCode.Name = "textBox_orderCode";
            this.textBox_orderCode.Size = new System.Drawing.Size(210, 20);
            // 
            // label_newPassword
            // 
            this.label_newPassword.AutoSize = true;
            this.label_newPassword.Location = new System.Drawing.Point(12, 79);
            this.label_newPassword.Name = "label_newPassword";
            // 
            // textBox_newPassword
            // 
            this.textBox_newPassword.Location = new System.Drawing.Point(170, 76);
            this.textBox_newPassword.Name = "textBox_newPassword";
            this.textBox_newPassword.PasswordChar = '*';
            this.textBox_newPassword.Size = new System.Drawing.Size(210, 20);
            // 
            // label_retypePassword
            // 
            this.label_retypePassword.AutoSize = true;
            this.label_retypePassword.Location = new System.Drawing.Point(12, 111);
            this.label_retypePassword.Name = "label_retypePassword";
            // 
            // textBox_retypePassword
            // 
            this.textBox_retypePassword.Location = new System.Drawing.Point(170, 108);
            this.textBox_retypePassword.Name = "textBox_retypePassword";
            this.textBox_retypePassword.PasswordChar = '*';
            this.textBox_retypePassword.Size = new System.Drawing.Size(210, 20);
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_email);
            this.userControl_info.Controls.Add(this.textBox_email);
            this.userControl_info.Controls.Add(this.label_orderCode);
            this.userControl_info.Controls.Add(this.textBox_orderCode);
            this.userControl_info.Controls.Add(this.label_newPassword);
            this.userControl_info.Controls.Add(this.textBox_newPassword);
            this.userControl_info.Controls.Add(this.label_retypePassword);
            this.userControl_info.Controls.Add(this.textBox_retypePassword);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(400, 140);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        /// <summary>
        /// Shows the dialog and asks the subscription server whether the order is paid. Paid:
        /// { e-mail, today as yyyyMMdd, new password or "" }. Cancel, unpaid, or two new
        /// passwords that differ: null (the last two with a message).
        /// </summary>
        public string[] ShowToResult()
        {
            if (this.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            // Checked before the server is asked, so mismatched passwords never reach IsPaid; two
            // empty boxes are equal and pass, giving "" as the new password.
            if (!this.textBox_newPassword.Text.Equals(this.textBox_retypePassword.Text))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"),
                    this.gVars.culture.GetCultureText("apply_subscription"),
                    this.gVars.culture.GetCultureText("password_mismatch"),
                    "stop");
                return null;
            }

            string email = this.textBox_email.Text.Trim();
            // The e-mail is trimmed once, and that same string is both checked and returned; the
            // order code is trimmed only for the check.
            if (!SubscriptionServer.IsPaid(email, this.textBox_orderCode.Text.Trim()))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"),
                    this.gVars.culture.GetCultureText("apply_subscription"),
                    this.gVars.culture.GetCultureText("subscription_unpaid"),
                    "stop");
                return null;
            }

            // The invariant culture keeps the date at eight digits, year then month then day,
            // whatever the user's locale.
            return new string[] { email, DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture), this.textBox_newPassword.Text };
        }

        private void OKClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
