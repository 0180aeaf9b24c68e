/*
 * Lets the user tick comrades in a check-box list view and turns the ticked rows into one
 * ';'-joined string of their second-column texts. The constructor builds the layout inside the
 * base dialog's info area and passes the list view to DlgComrades.ListComrades. It then wires the
 * base OK and Cancel events to set DialogResult. ShowToResult shows the dialog modally and reads
 * CheckedItems only after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Encrypt to: the current user's comrades with a check box each. ShowToResult gives the
    /// subscription e-mails of the ticked ones joined by ';' on OK ("" when none is ticked) and
    /// null on Cancel.
    /// </summary>
    public class DlgEncryptTo : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private ListView listView_comrades;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_email;

        public DlgEncryptTo(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("encrypt_to"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("encrypt_to_comrades"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            DlgComrades.ListComrades(this.gVars, this.listView_comrades);

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.listView_comrades = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_email = new System.Windows.Forms.ColumnHeader();
            this.userControl_info.SuspendLayout();
            // 
            // listView_comrades
            // 
            this.listView_comrades.CheckBoxes = true;
            this.listView_comrades.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader_name, this.columnHeader_email });
            this.listView_comrades.FullRowSelect = true;
            this.listView_comrades.Location = new System.Drawing.Point(12, 12);
            this.listView_comrades.Name = "listView_comrades";
            this.listView_comrades.Size = new System.Drawing.Size(336, 180);
            this.listView_comrades.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Width = 130;
            // 
            // columnHeader_email
            // 
            this.columnHeader_email.Width = 200;
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.listView_comrades);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(360, 204);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        public string ShowToResult()
        {
            // Any result other than OK, including closing the window, returns null before the
            // checks are read.
            if (this.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            List<string> emails = new List<string>();
            foreach (ListViewItem item in this.listView_comrades.CheckedItems)
            {
                // Index 1 is the columnHeader_email column, the second column added in
                // InitializeComponent.
                emails.Add(item.SubItems[1].Text);
            }
            // Ticked rows with e-mails A and B give "A;B", with no trailing separator.
            return String.Join(";", emails.ToArray());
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
