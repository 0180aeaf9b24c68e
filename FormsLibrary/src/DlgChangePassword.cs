/*
 * Lets the current user change their password. The modal dialog collects the old password and the
 * new one typed twice, and ShowToNewPassword checks them afterwards. The old password is encoded
 * with Safeway and compared with the user's stored "password" value. Only after that are the two
 * new ones compared, so a wrong old password is reported first. The OK and Cancel handlers set
 * DialogResult, which closes the modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Change password: the old password, checked as log-in checks it, and the new one twice.
    /// </summary>
    public class DlgChangePassword : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_oldPassword;
        private TextBox textBox_oldPassword;
        private Label label_newPassword;
        private TextBox textBox_newPassword;
        private Label label_retypePassword;
        private TextBox textBox_retypePassword;

        public DlgChangePassword(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("ok"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("change_password"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_oldPassword.Text = this.gVars.culture.GetCultureText("old_password");
            this.label_newPassword.Text = this.gVars.culture.GetCultureText("new_password");
            this.label_retypePassword.Text = this.gVars.culture.GetCultureText("retype_password");

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        /// <summary>
        /// All three boxes mask input with '*'. The rows sit at y 12, 44 and 76 in an info area of
        /// 360 by 110.
        /// </summary>
        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_oldPassword = new System.Windows.Forms.Label();
            this.textBox_oldPassword = new System.Windows.Forms.TextBox();
            this.label_newPassword = new System.Windows.Forms.Label();
            this.textBox_newPassword = new System.Windows.Forms.TextBox();
            this.label_retypePassword = new System.Windows.Forms.Label();
            this.textBox_retypePassword = new System.Windows.Forms.TextBox();
            this.userControl_info.SuspendLayout();
            // 
            // label_oldPassword
            // 
            this.label_oldPassword.AutoSize = true;
            this.label_oldPassword.Location = new System.Drawing.Point(12, 15);
            this.label_oldPassword.Name = "label_oldPassword";
            // 
            // textBox_oldPassword
            // 
            this.textBox_oldPassword.Location = new System.Drawing.Point(150, 12);
            this.textBox_oldPassword.Name = "textBox_oldPassword";
            this.textBox_oldPassword.PasswordChar = '*';
            this.textBox_oldPassword.Size = new System.Drawing.Size(190, 20);
            // 
            // label_newPassword
            // 
            this.label_newPassword.AutoSize = true;
            this.label_newPassword.Location = new System.Drawing.Point(12, 47);
            this.label_newPassword.Name = "label_newPassword";
            // 
            // textBox_newPassword
            // 
            this.textBox_newPassword.Location = new System.Drawing.Point(150, 44);
            this.textBox_newPassword.Name = "textBox_newPassword";
            this.textBox_newPassword.PasswordChar = '*';
            this.textBox_newPassword.Size = new System.Drawing.Size(190, 20);
            // 
            // label_retypePassword
            // 
            this.label_retypePassword.AutoSize = true;
            this.label_retypePassword.Location = new System.Drawing.Point(12, 79);
            this.label_retypePassword.Name = "label_retypePassword";
            // 
            // textBox_retypePassword
            // 
            this.textBox_retypePassword.Location = new System.Drawing.Point(150, 76);
            this.textBox_retypePassword.Name = "textBox_retypePassword";
            this.textBox_retypePassword.PasswordChar = '*';
            this.textBox_retypePassword.Size = new System.Drawing.Size(190, 20);
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_oldPassword);
            this.userControl_info.Controls.Add(this.textBox_oldPassword);
            this.userControl_info.Controls.Add(this.label_newPassword);
            this.userControl_info.Controls.Add(this.textBox_newPassword);
            this.userControl_info.Controls.Add(this.label_retypePassword);
            this.userControl_info.Controls.Add(this.textBox_retypePassword);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(360, 110);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        /// <summary>
        /// Shows the dialog and gives the new password; "" on Cancel, on a wrong old password or
        /// when the two new ones differ (those two with a message).
        /// </summary>
        public string ShowToNewPassword()
        {
            // Cancel or closing the window gives "" with no message.
            if (this.ShowDialog() != DialogResult.OK)
            {
                return "";
            }

            // The old password passes as it does at log-in: its encoded form matches the stored one.
            string stored = this.gVars.userManager.GetCurrentValue("password");
            string oldPassword = this.textBox_oldPassword.Text;
            // The comparison is exact and case-sensitive on encoded strings, so the stored value
            // must be in the same encoded form.
            if (!(new Safeway("x1")).EncodeToBase64String(oldPassword).Equals(stored))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"),
                    this.gVars.culture.GetCultureText("change_password"),
                    this.gVars.culture.GetCultureText("error_password"),
                    "stop");
                return "";
            }

            // Untrimmed text is compared, so a trailing space in only one box counts as a
            // mismatch.
            if (!this.textBox_newPassword.Text.Equals(this.textBox_retypePassword.Text))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"),
                    this.gVars.culture.GetCultureText("change_password"),
                    this.gVars.culture.GetCultureText("password_mismatch"),
                    "stop");
                return "";
            }

            // Returned exactly as typed, not encoded.
            return this.textBox_newPassword.Text;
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
