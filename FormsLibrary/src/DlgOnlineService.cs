/*
 * Shows a fixed-size dialog whose only content is one label holding the account state that
 * DlgAbout.GetAccountState builds from gVars. Both dialog buttons carry the culture text of
 * "close", and both are wired to OKClick, so either one just closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Online service, for a user with a subscription: the subscription's e-mail, date and days
    /// left.
    /// </summary>
    public class DlgOnlineService : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_subscription;

        public DlgOnlineService(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("online_service"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            // The label exists only after InitializeComponent, so this must follow it; the text is
            // read once here and is not refreshed while the dialog stays open.
            this.label_subscription.Text = DlgAbout.GetAccountState(this.gVars);

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKClick);
        }

        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_subscription = new System.Windows.Forms.Label();
            this.userControl_info.SuspendLayout();
            // 
            // label_subscription
            // 
            this.label_subscription.AutoSize = true;
            this.label_subscription.Location = new System.Drawing.Point(12, 12);
            this.label_subscription.Name = "label_subscription";
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_subscription);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(380, 110);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        private void OKClick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
