/*
 * Lets the current user review and change four preferences kept by gVars.userManager: language,
 * safe level and two hide flags. The constructor reads the stored values into the controls, and
 * DlgAddUser.FillPreferenceFields supplies the captions and the language list. ShowToUpdate shows
 * the dialog modally and, only when OKClick has set DialogResult to OK, packs the control states
 * back into attribute-name to string pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The current user's preferences: language, safe level, hide name and hide in file.
    /// ShowToUpdate gives the chosen values on OK and null on Cancel.
    /// </summary>
    public class DlgViewUser : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_userName;
        private Label label_language;
        private ComboBox comboBox_language;
        private Label label_safeLevel;
        private ComboBox comboBox_safeLevel;
        private CheckBox checkBox_hideName;
        private CheckBox checkBox_hideInFile;

        // The two-letter languages the culture tables are embedded for, in the combo's order.
        private List<string> languages;

        public DlgViewUser(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("ok"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("current_user_preference"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_userName.Text = this.gVars.culture.GetCultureText("current_user_is") + " " + this.gVars.userManager.GetCurrentUserName();
            this.languages = DlgAddUser.FillPreferenceFields(this.gVars, this.label_language, this.comboBox_language, this.label_safeLevel, this.checkBox_hideName, this.checkBox_hideInFile);
            // IndexOf gives -1 for a stored language that is not in the list, or for an empty one,
            // and Math.Max turns that into 0. The first language is then selected, so ShowToUpdate
            // always indexes languages with a valid position.
            this.comboBox_language.SelectedIndex = Math.Max(0, this.languages.IndexOf(this.gVars.userManager.GetCurrentValue("language")));

            string safeLevel = this.gVars.userManager.GetCurrentValue("safe_level");
            // A stored level outside the built-in "1" to "3" items is appended, so it can still be
            // selected and comes back unchanged on OK; an empty value falls back to "1" below.
            if (!String.IsNullOrEmpty(safeLevel) && !this.comboBox_safeLevel.Items.Contains(safeLevel))
            {
                this.comboBox_safeLevel.Items.Add(safeLevel);
            }
            this.comboBox_safeLevel.SelectedItem = String.IsNullOrEmpty(safeLevel) ? "1" : safeLevel;

            // Only the exact string "1" checks a box; any other stored value leaves it unchecked,
            // and ShowToUpdate writes back "1" or "0".
            this.checkBox_hideName.Checked = this.gVars.userManager.GetCurrentValue("hide_name").Equals("1");
            this.checkBox_hideInFile.Checked = this.gVars.userManager.GetCurrentValue("hide_in_file").Equals("1");

            this.BeResize = true;
            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_userName = new System.Windows.Forms.Label();
            this.label_language = new System.Windows.Forms.Label();
            this.comboBox_language = new System.Windows.Forms.ComboBox();
            this.label_safeLevel = new System.Windows.Forms.Label();
            this.comboBox_safeLevel = new System.Windows.Forms.ComboBox();
            this.checkBox_hideName = new System.Windows.Forms.CheckBox();
            this.checkBox_hideInFile = new System.Windows.Forms.CheckBox();
            this.userControl_info.SuspendLayout();
            // 
            // label_userName
            // 
            this.label_userName.AutoSize = true;
            this.label_userName.Location = new System.Drawing.Point(12, 12);
            this.label_userName.Name = "label_userName";
            // 
            // label_language
            // 
            this.label_language.AutoSize = true;
            this.label_language.Location = new System.Drawing.Point(12, 45);
            this.label_language.Name = "label_language";
            // 
            // comboBox_language
            // 
            this.comboBox_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_language.Location = new System.Drawing.Point(130, 42);
            this.comboBox_language.Name = "comboBox_language";
            this.comboBox_language.Size = new System.Drawing.Size(200, 21);
            // 
            // label_safeLevel
            // 
            this.label_safeLevel.AutoSize = true;
            this.label_safeLevel.Location = new System.Drawing.Point(12, 77);
            this.label_safeLevel.Name = "label_safeLevel";
            // 
            // comboBox_safeLevel
            // 
            this.comboBox_safeLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_safeLevel.Items.AddRange(new object[] { "1", "2", "3" });
            this.comboBox_safeLevel.Location = new System.Drawing.Point(130, 74);
            this.comboBox_safeLevel.Name = "comboBox_safeLevel";
            this.comboBox_safeLevel.Size = new System.Drawing.Size(200, 21);
            // 
            // checkBox_hideName
            // 
            this.checkBox_hideName.AutoSize = true;
            this.checkBox_hideName.Location = new System.Drawing.Point(15, 110);
            this.checkBox_hideName.Name = "checkBox_hideName";
            // 
            // checkBox_hideInFile
            // 
            this.checkBox_hideInFile.AutoSize = true;
            this.checkBox_hideInFile.Location = new System.Drawing.Point(15, 138);
            this.checkBox_hideInFile.Name = "checkBox_hideInFile";
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_userName);
            this.userControl_info.Controls.Add(this.label_language);
            this.userControl_info.Controls.Add(this.comboBox_language);
            this.userControl_info.Controls.Add(this.label_safeLevel);
            this.userControl_info.Controls.Add(this.comboBox_safeLevel);
            this.userControl_info.Controls.Add(this.checkBox_hideName);
            this.userControl_info.Controls.Add(this.checkBox_hideInFile);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(360, 170);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        /// <summary>
        /// Shows the dialog. On OK: language, safe_level, hide_name and hide_in_file ("1"/"0") as
        /// the user attributes take them; null on Cancel.
        /// </summary>
        public Dictionary<string, string> ShowToUpdate()
        {
            if (this.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The combo position maps straight into languages, because both were filled in the
            // same order; index 1 gives the second code in the list.
            dict["language"] = this.languages[this.comboBox_language.SelectedIndex];
            dict["safe_level"] = (string)this.comboBox_safeLevel.SelectedItem;
            dict["hide_name"] = this.checkBox_hideName.Checked ? "1" : "0";
            dict["hide_in_file"] = this.checkBox_hideInFile.Checked ? "1" : "0";
            return dict;
        }

        private void OKClick(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form ends ShowDialog with that value, which
            // ShowToUpdate tests.
            this.DialogResult = DialogResult.OK;
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
