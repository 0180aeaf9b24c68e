/*
 * Shows the current user's history entries, newest first, and edits three per-user settings held
 * by gVars.userManager. The constructor reads history_enable ("1" means on), history_time_frame in
 * days and history_action, a comma list of action codes, into the controls. It then turns each
 * action element of the history XML into a row. OKClick writes the settings back, calls
 * historyManager.DropOldActions and then saves the users; Cancel only closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// History (Tools > History): lists the current user's recorded actions and edits
    /// history_enable, history_time_frame and history_action; OK saves them.
    /// </summary>
    public class DlgHistory : CompanyDefault
    {
        private GlobalVars gVars;

        // The action types the user can choose to record, in the order of their check boxes.
        private static readonly string[] actionTypes = new string[] { "1", "2", "4" };

        private UserControl userControl_info;
        private ListView listView_history;
        private ColumnHeader columnHeader_time;
        private ColumnHeader columnHeader_action;
        private ColumnHeader columnHeader_detail;
        private CheckBox checkBox_enable;
        private Label label_timeFrame;
        private NumericUpDown numericUpDown_timeFrame;
        private Label label_actions;
        /// <summary>
        /// Holds one check box per entry of actionTypes at the same index; InitializeComponent
        /// sizes the array from actionTypes.Length.
        /// </summary>
        private CheckBox[] checkBox_actions;

        public DlgHistory(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("ok"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("history"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            UserManager userManager = this.gVars.userManager;
            // The column and control texts are set here, after InitializeComponent has created the
            // controls.
            this.columnHeader_time.Text = this.gVars.culture.GetCultureText("history_time");
            this.columnHeader_action.Text = this.gVars.culture.GetCultureText("actions");
            this.columnHeader_detail.Text = this.gVars.culture.GetCultureText("history_detail");
            this.checkBox_enable.Text = this.gVars.culture.GetCultureText("history_enable");
            this.label_timeFrame.Text = this.gVars.culture.GetCultureText("history_time_frame");
            this.label_actions.Text = this.gVars.culture.GetCultureText("history_record_actions");

            // Only the exact stored string "1" ticks the box; any other value, such as "true",
            // shows it unchecked.
            this.checkBox_enable.Checked = userManager.GetCurrentValue("history_enable").Equals("1");
            int days;
            // A stored value that is not a whole number falls back to 7 days.
            if (!Int32.TryParse(userManager.GetCurrentValue("history_time_frame"), out days))
            {
                days = 7;
            }
            // Clamps to the spin box range of 1 to 366, because setting Value outside it would
            // throw: 0 shows as 1 and 500 as 366.
            this.numericUpDown_timeFrame.Value = Math.Max(this.numericUpDown_timeFrame.Minimum, Math.Min(this.numericUpDown_timeFrame.Maximum, days));
            // The trailing comma that OKClick writes leaves an empty last piece, which matches no
            // action code.
            string[] recorded = userManager.GetCurrentValue("history_action").Split(',');
            for (int i = 0; i < actionTypes.Length; i++)
            {
                this.checkBox_actions[i].Text = this.gVars.culture.GetCultureText("history_action_" + actionTypes[i]);
                // A code is ticked only when it is a whole piece of the list, so "1,4," ticks the
                // first and third boxes.
                this.checkBox_actions[i].Checked = Array.IndexOf(recorded, actionTypes[i]) >= 0;
            }

            XmlNode history = this.gVars.historyManager.GetCurrentHistory();
            // A null history leaves the list empty.
            if (history != null)
            {
                foreach (XmlNode node in history.SelectNodes("action"))
                {
                    XmlElement action = node as XmlElement;
                    // Each row shows the time, the culture text for "history_action_" plus the
                    // type, and the detail; GetAttribute gives "" for a missing attribute.
                    ListViewItem item = new ListViewItem(action.GetAttribute("time"));
                    item.SubItems.Add(this.gVars.culture.GetCultureText("history_action_" + action.GetAttribute("type")));
                    item.SubItems.Add(action.GetAttribute("detail"));
                    // Inserting at 0 reverses document order, so the last action element shows at
                    // the top.
                    this.listView_history.Items.Insert(0, item);
                }
            }

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.listView_history = new System.Windows.Forms.ListView();
            this.columnHeader_time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_action = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_detail = new System.Windows.Forms.ColumnHeader();
            this.checkBox_enable = new System.Windows.Forms.CheckBox();
            this.label_timeFrame = new System.Windows.Forms.Label();
            this.numericUpDown_timeFrame = new System.Windows.Forms.NumericUpDown();
            this.label_actions = new System.Windows.Forms.Label();
            this.checkBox_actions = new System.Windows.Forms.CheckBox[actionTypes.Length];
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_timeFrame)).BeginInit();
            this.userControl_info.SuspendLayout();
            // 
            // listView_history
            // 
            this.listView_history.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_time,
            this.columnHeader_action,
            this.columnHeader_detail});
            this.listView_history.FullRowSelect = true;
            this.listView_history.Location = new System.Drawing.Point(12, 12);
            this.listView_history.Name = "listView_history";
            this.listView_history.Size = new System.Drawing.Size(520, 220);
            this.listView_history.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_time
            // 
            this.columnHeader_time.Width = 140;
            // 
            // columnHeader_action
            // 
            this.columnHeader_action.Width = 100;
            // 
            // columnHeader_detail
            // 
            this.columnHeader_detail.Width = 270;
            // 
            // checkBox_enable
            // 
            this.checkBox_enable.AutoSize = true;
            this.checkBox_enable.Location = new System.Drawing.Point(12, 244);
            this.checkBox_enable.Name = "checkBox_enable";
            // 
            // label_timeFrame
            // 
            this.label_timeFrame.AutoSize = true;
            this.label_timeFrame.Location = new System.Drawing.Point(12, 274);
            this.label_timeFrame.Name = "label_timeFrame";
            // 
            // numericUpDown_timeFrame
            // 
            this.numericUpDown_timeFrame.Location = new System.Drawing.Point(200, 272);
            this.numericUpDown_timeFrame.Maximum = new decimal(new int[] { 366, 0, 0, 0 });
            this.numericUpDown_timeFrame.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_timeFrame.Name = "numericUpDown_timeFrame";
            this.numericUpDown_timeFrame.Size = new System.Drawing.Size(60, 20);
            // 
            // label_actions
            // 
            this.label_actions.AutoSize = true;
            this.label_actions.Location = new System.Drawing.Point(12, 304);
            this.label_actions.Name = "label_actions";
            // 
            // checkBox_actions
            // 
            for (int i = 0; i < actionTypes.Length; i++)
            {
                this.checkBox_actions[i] = new System.Windows.Forms.CheckBox();
                this.checkBox_actions[i].AutoSize = true;
                this.checkBox_actions[i].Location = new System.Drawing.Point(200 + 110 * i, 302);
                this.checkBox_actions[i].Name = "checkBox_action_" + actionTypes[i];
                this.userControl_info.Controls.Add(this.checkBox_actions[i]);
            }
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.listView_history);
            this.userControl_info.Controls.Add(this.checkBox_enable);
            this.userControl_info.Controls.Add(this.label_timeFrame);
            this.userControl_info.Controls.Add(this.numericUpDown_timeFrame);
            this.userControl_info.Controls.Add(this.label_actions);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(544, 335);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_timeFrame)).EndInit();
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        // Saves the three settings and drops the entries the new time frame leaves out.
        private void OKClick(object sender, EventArgs e)
        {
            UserManager userManager = this.gVars.userManager;
            // Each ticked code is followed by a comma in actionTypes order, so ticking the first
            // and third boxes gives "1,4,"; ticking none stores "".
            string recorded = "";
            for (int i = 0; i < actionTypes.Length; i++)
            {
                if (this.checkBox_actions[i].Checked)
                {
                    recorded = recorded + actionTypes[i] + ",";
                }
            }
            userManager.SetCurrentValue("history_enable", this.checkBox_enable.Checked ? "1" : "0");
            userManager.SetCurrentValue("history_time_frame", Convert.ToString((int)this.numericUpDown_timeFrame.Value));
            userManager.SetCurrentValue("history_action", recorded);
            // The new values are set first, old actions are then dropped, and only then are the
            // users saved.
            this.gVars.historyManager.DropOldActions();
            userManager.SaveUsers();
            this.DialogResult = DialogResult.OK;
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
