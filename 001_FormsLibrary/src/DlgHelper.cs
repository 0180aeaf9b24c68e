using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Support center, shown modeless (one at a time, kept in gVars.dlgHelper): the product
    /// name, its version and the current account's state.
    /// </summary>
    public class DlgHelper : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_product;
        private Label label_version;
        private Label label_account;

        public DlgHelper(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("support_center"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKClick);
        }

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

        /// <summary>Fills in the texts; called before Show().</summary>
        public void InitialzeGld()
        {
            BeResize = true;
            this.label_product.Text = this.gVars.culture.GetCultureText("secret_data_manager");
            this.label_version.Text = this.gVars.culture.GetCultureText("version") + " " + Application.ProductVersion;
            this.label_account.Text = DlgAbout.GetAccountState(this.gVars);
        }

        private void OKClick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
