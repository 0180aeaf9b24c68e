/*
 * Lists the current user's comrades and lets the user add or remove them. Each change goes through
 * gVars.comradesManager and is followed by a full reload of the list. ListComrades is static and
 * takes the GlobalVars and the list view as arguments. RefreshComrades wraps it and disables
 * Delete, because a reload drops the selection. Add shows any manager error as a warning, Delete
 * removes every selected row by its e-mail, and OK and Cancel both just close the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Tools > Comrades: adds and removes the current user's comrades (name and subscription
    /// e-mail) through gVars.comradesManager, which keeps them in the user's XML.
    /// </summary>
    public class DlgComrades : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private ListView listView_comrades;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_email;
        private Label label_name;
        private TextBox textBox_name;
        private Label label_email;
        private TextBox textBox_email;
        private Button button_add;
        private Button button_delete;

        public DlgComrades(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("close"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("comrades_manager"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_name.Text = this.gVars.culture.GetCultureText("comrade_name");
            this.label_email.Text = this.gVars.culture.GetCultureText("subscription_email");
            this.button_add.Text = this.gVars.culture.GetCultureText("add");
            this.button_delete.Text = this.gVars.culture.GetCultureText("delete");
            this.RefreshComrades();
            // Enter in the text boxes adds the comrade instead of closing the dialog.
            this.AcceptButton = this.button_add;

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        /// <summary>
        /// The list uses detail view with full-row selection, and HideSelection is off, so selected
        /// rows stay marked when focus moves to the text boxes. Delete starts disabled until a row
        /// is selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.listView_comrades = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_email = new System.Windows.Forms.ColumnHeader();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.label_email = new System.Windows.Forms.Label();
            this.textBox_email = new System.Windows.Forms.TextBox();
            this.button_add = new System.Windows.Forms.Button();
            this.button_delete = new System.Windows.Forms.Button();
            this.userControl_info.SuspendLayout();
            // 
            // listView_comrades
            // 
            this.listView_comrades.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader_name, this.columnHeader_email });
            this.listView_comrades.FullRowSelect = true;
            this.listView_comrades.HideSelection = false;
            this.listView_comrades.Location = new System.Drawing.Point(12, 12);
            this.listView_comrades.Name = "listView_comrades";
            this.listView_comrades.Size = new System.Drawing.Size(336, 150);
            this.listView_comrades.View = System.Windows.Forms.View.Details;
            this.listView_comrades.SelectedIndexChanged += new System.EventHandler(this.listView_comrades_SelectedIndexChanged);
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Width = 130;
            // 
            // columnHeader_email
            // 
            this.columnHeader_email.Width = 200;
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(12, 175);
            this.label_name.Name = "label_name";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(130, 172);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(218, 20);
            // 
            // label_email
            // 
            this.label_email.AutoSize = true;
            this.label_email.Location = new System.Drawing.Point(12, 203);
            this.label_email.Name = "label_email";
            // 
            // textBox_email
            // 
            this.textBox_email.Location = new System.Drawing.Point(130, 200);
            this.textBox_email.Name = "textBox_email";
            this.textBox_email.Size = new System.Drawing.Size(218, 20);
            // 
            // button_add
            // 
            this.button_add.Location = new System.Drawing.Point(162, 230);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(90, 26);
            this.button_add.UseVisualStyleBackColor = true;
            this.button_add.Click += new System.EventHandler(this.button_add_Click);
            // 
            // button_delete
            // 
            this.button_delete.Enabled = false;
            this.button_delete.Location = new System.Drawing.Point(258, 230);
            this.button_delete.Name = "button_delete";
            this.button_delete.Size = new System.Drawing.Size(90, 26);
            this.button_delete.UseVisualStyleBackColor = true;
            this.button_delete.Click += new System.EventHandler(this.button_delete_Click);
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.listView_comrades);
            this.userControl_info.Controls.Add(this.label_name);
            this.userControl_info.Controls.Add(this.textBox_name);
            this.userControl_info.Controls.Add(this.label_email);
            this.userControl_info.Controls.Add(this.textBox_email);
            this.userControl_info.Controls.Add(this.button_add);
            this.userControl_info.Controls.Add(this.button_delete);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(360, 266);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        private void RefreshComrades()
        {
            DlgComrades.ListComrades(this.gVars, this.listView_comrades);
            this.button_delete.Enabled = false;
        }

        /// <summary>
        /// The current user's comrades, a row each (name, subscription e-mail), under their column
        /// titles: as Comrades and Encrypt to list them.
        /// </summary>
        internal static void ListComrades(GlobalVars gVars, ListView listView_comrades)
        {
            // Column titles are set here, not in InitializeComponent, so any list view passed in
            // gets them; it must already have at least two columns.
            listView_comrades.Columns[0].Text = gVars.culture.GetCultureText("comrade_name");
            listView_comrades.Columns[1].Text = gVars.culture.GetCultureText("subscription_email");
            listView_comrades.Items.Clear();
            foreach (string[] comrade in gVars.comradesManager.GetComrades())
            {
                // Each string array becomes one row, with its first item as the name and later
                // items as sub-items; Delete reads sub-item 1 as the e-mail.
                listView_comrades.Items.Add(new ListViewItem(comrade));
            }
        }

        private void button_add_Click(object sender, EventArgs e)
        {
            // A non-empty return is an error written as title|message, split on '|' into the
            // warning's subtitle and text. On error the boxes keep their text.
            string error = this.gVars.comradesManager.AddComrade(this.textBox_name.Text, this.textBox_email.Text);
            if (!String.IsNullOrEmpty(error))
            {
                string[] titleAndMessage = error.Split('|');
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), titleAndMessage[0], titleAndMessage[1], "warning");
                return;
            }
            // The boxes are cleared and the list reloaded only after a successful add.
            this.textBox_name.Text = "";
            this.textBox_email.Text = "";
            this.RefreshComrades();
        }

        private void button_delete_Click(object sender, EventArgs e)
        {
            // The e-mails of all selected rows are gathered before any removal, so the loop over
            // SelectedItems ends before the manager changes anything.
            List<string> emails = new List<string>();
            foreach (ListViewItem item in this.listView_comrades.SelectedItems)
            {
                emails.Add(item.SubItems[1].Text);
            }
            foreach (string email in emails)
            {
                // Removal is keyed by e-mail alone, so the displayed name plays no part.
                this.gVars.comradesManager.RemoveComrade(email);
            }
            this.RefreshComrades();
        }

        private void listView_comrades_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Delete stays enabled while at least one row is selected, and several rows can be
            // deleted at once.
            this.button_delete.Enabled = this.listView_comrades.SelectedItems.Count > 0;
        }

        private void OKClick(object sender, EventArgs e)
        {
            // Both buttons carry the "close" text and only close the form; each add and delete has
            // already gone to comradesManager.
            this.Close();
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
