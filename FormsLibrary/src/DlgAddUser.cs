/*
 * Collects a new user's name, password entered twice, language, safe level and two hide options in
 * a UserControl hosted by the base dialog. It checks the name and the password pair before handing
 * everything to userManager.AddNewUser. FillPreferenceFields fills the language combo and the
 * returned languages list together, so a combo index maps straight to a two-letter code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Adds a user: name, password twice, language, safe level, hide name and hide in file,
    /// then userManager.AddNewUser. An empty name or two differing passwords get a message and
    /// the dialog stays open.
    /// </summary>
    public class DlgAddUser : CompanyDefault
    {
        private GlobalVars gVars;

        private UserControl userControl_info;
        private Label label_userName;
        private TextBox textBox_userName;
        private Label label_password;
        private TextBox textBox_password;
        private Label label_password2;
        private TextBox textBox_password2;
        private Label label_language;
        private ComboBox comboBox_language;
        private Label label_safeLevel;
        private ComboBox comboBox_safeLevel;
        private CheckBox checkBox_hideName;
        private CheckBox checkBox_hideInFile;

        // The two-letter languages the culture tables are embedded for, in the combo's order.
        private List<string> languages;

        public DlgAddUser(GlobalVars _gVars)
            : base(false, true, _gVars.culture.GetCultureText("ok"), true, _gVars.culture.GetCultureText("cancel"), false, _gVars.culture.GetCultureText("secret_data_manager"), _gVars.culture.GetCultureText("add_user"), null, new UserControl(), FormBorderStyle.FixedDialog)
        {
            this.gVars = _gVars;
            this.InitializeComponent();

            this.label_userName.Text = this.gVars.culture.GetCultureText("user_name");
            this.label_password.Text = this.gVars.culture.GetCultureText("password");
            this.label_password2.Text = this.gVars.culture.GetCultureText("password_again");
            this.languages = DlgAddUser.FillPreferenceFields(this.gVars, this.label_language, this.comboBox_language, this.label_safeLevel, this.checkBox_hideName, this.checkBox_hideInFile);
            // IndexOf gives -1 when the current language is not among the embedded names, and
            // Math.Max turns that into the first entry. With languages {de, en} and English
            // current, index 1 is selected.
            this.comboBox_language.SelectedIndex = Math.Max(0, this.languages.IndexOf(this.gVars.culture.productCultureInfo.TwoLetterISOLanguageName));
            // The safe level starts at the first of the three choices.
            this.comboBox_safeLevel.SelectedItem = "1";

            this.OKClicked += new ButtonClickDelegate(this.OKClick);
            // CancelClicked also comes from the window's close button, so both routes end with
            // DialogResult.Cancel.
            this.CancelClicked += new ButtonClickDelegate(this.OKCancel);
        }

        private void InitializeComponent()
        {
            this.userControl_info = (UserControl)this.InfoAreaControl;
            this.label_userName = new System.Windows.Forms.Label();
            this.textBox_userName = new System.Windows.Forms.TextBox();
            this.label_password = new System.Windows.Forms.Label();
            this.textBox_password = new System.Windows.Forms.TextBox();
            this.label_password2 = new System.Windows.Forms.Label();
            this.textBox_password2 = new System.Windows.Forms.TextBox();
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
            this.label_userName.Location = new System.Drawing.Point(12, 15);
            this.label_userName.Name = "label_userName";
            // 
            // textBox_userName
            // 
            this.textBox_userName.Location = new System.Drawing.Point(130, 12);
            this.textBox_userName.Name = "textBox_userName";
            this.textBox_userName.Size = new System.Drawing.Size(200, 20);
            this.textBox_userName.TabIndex = 0;
            // 
            // label_password
            // 
            this.label_password.AutoSize = true;
            this.label_password.Location = new System.Drawing.Point(12, 47);
            this.label_password.Name = "label_password";
            // 
            // textBox_password
            // 
            this.textBox_password.Location = new System.Drawing.Point(130, 44);
            this.textBox_password.Name = "textBox_password";
            this.textBox_password.Size = new System.Drawing.Size(200, 20);
            this.textBox_password.TabIndex = 1;
            this.textBox_password.UseSystemPasswordChar = true;
            // 
            // label_password2
            // 
            this.label_password2.AutoSize = true;
            this.label_password2.Location = new System.Drawing.Point(12, 79);
            this.label_password2.Name = "label_password2";
            // 
            // textBox_password2
            // 
            this.textBox_password2.Location = new System.Drawing.Point(130, 76);
            this.textBox_password2.Name = "textBox_password2";
            this.textBox_password2.Size = new System.Drawing.Size(200, 20);
            this.textBox_password2.TabIndex = 2;
            this.textBox_password2.UseSystemPasswordChar = true;
            // 
            // label_language
            // 
            this.label_language.AutoSize = true;
            this.label_language.Location = new System.Drawing.Point(12, 111);
            this.label_language.Name = "label_language";
            // 
            // comboBox_language
            // 
            this.comboBox_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_language.Location = new System.Drawing.Point(130, 108);
            this.comboBox_language.Name = "comboBox_language";
            this.comboBox_language.Size = new System.Drawing.Size(200, 21);
            this.comboBox_language.TabIndex = 3;
            // 
            // label_safeLevel
            // 
            this.label_safeLevel.AutoSize = true;
            this.label_safeLevel.Location = new System.Drawing.Point(12, 143);
            this.label_safeLevel.Name = "label_safeLevel";
            // 
            // comboBox_safeLevel
            // 
            this.comboBox_safeLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_safeLevel.Items.AddRange(new object[] { "1", "2", "3" });
            this.comboBox_safeLevel.Location = new System.Drawing.Point(130, 140);
            this.comboBox_safeLevel.Name = "comboBox_safeLevel";
            this.comboBox_safeLevel.Size = new System.Drawing.Size(200, 21);
            this.comboBox_safeLevel.TabIndex = 4;
            // 
            // checkBox_hideName
            // 
            this.checkBox_hideName.AutoSize = true;
            this.checkBox_hideName.Checked = true;
            this.checkBox_hideName.Location = new System.Drawing.Point(15, 175);
            this.checkBox_hideName.Name = "checkBox_hideName";
            this.checkBox_hideName.TabIndex = 5;
            // 
            // checkBox_hideInFile
            // 
            this.checkBox_hideInFile.AutoSize = true;
            this.checkBox_hideInFile.Checked = true;
            this.checkBox_hideInFile.Location = new System.Drawing.Point(15, 203);
            this.checkBox_hideInFile.Name = "checkBox_hideInFile";
            this.checkBox_hideInFile.TabIndex = 6;
            // 
            // userControl_info
            // 
            this.userControl_info.Controls.Add(this.label_userName);
            this.userControl_info.Controls.Add(this.textBox_userName);
            this.userControl_info.Controls.Add(this.label_password);
            this.userControl_info.Controls.Add(this.textBox_password);
            this.userControl_info.Controls.Add(this.label_password2);
            this.userControl_info.Controls.Add(this.textBox_password2);
            this.userControl_info.Controls.Add(this.label_language);
            this.userControl_info.Controls.Add(this.comboBox_language);
            this.userControl_info.Controls.Add(this.label_safeLevel);
            this.userControl_info.Controls.Add(this.comboBox_safeLevel);
            this.userControl_info.Controls.Add(this.checkBox_hideName);
            this.userControl_info.Controls.Add(this.checkBox_hideInFile);
            this.userControl_info.Name = "userControl_info";
            this.userControl_info.Size = new System.Drawing.Size(360, 235);
            this.userControl_info.ResumeLayout(false);
            this.userControl_info.PerformLayout();
        }

        /// <summary>
        /// forceAdd: the first start, when no user exists yet; the dialog then offers no Cancel
        /// and no close button.
        /// </summary>
        public void InitialzeGld(bool forceAdd)
        {
            this.BeResize = true;
            if (forceAdd)
            {
                this.ApplicationMessage = this.gVars.culture.GetCultureText("add_first_user");
                this.CancelVisible = false;
                // Hiding Cancel and the title bar's close button together leaves OK as the visible
                // way out.
                this.ControlBox = false;
            }
            // Puts the caret in the name box when the dialog opens.
            this.ActiveControl = this.textBox_userName;
        }

        /// <summary>
        /// The texts of the preference fields DlgAddUser and DlgViewUser share, and the language
        /// combo filled with the languages the culture tables are embedded for; returns those
        /// two-letter languages in the combo's order.
        /// </summary>
        internal static List<string> FillPreferenceFields(GlobalVars gVars, Label label_language, ComboBox comboBox_language, Label label_safeLevel, CheckBox checkBox_hideName, CheckBox checkBox_hideInFile)
        {
            label_language.Text = gVars.culture.GetCultureText("language");
            label_safeLevel.Text = gVars.culture.GetCultureText("safe_level");
            checkBox_hideName.Text = gVars.culture.GetCultureText("hide_name");
            checkBox_hideInFile.Text = gVars.culture.GetCultureText("hide_in_file");

            List<string> languages = new List<string>();
            foreach (string name in typeof(CultureManager).Assembly.GetManifestResourceNames())
            {
                // Only resources named FormsLibrary.Culture.<code>.txt count, and the middle part
                // is cut out, so FormsLibrary.Culture.de.txt gives de.
                if (name.StartsWith("FormsLibrary.Culture.") && name.EndsWith(".txt"))
                {
                    string language = name.Substring("FormsLibrary.Culture.".Length, name.Length - "FormsLibrary.Culture.".Length - ".txt".Length);
                    // The code and its combo item are added in the same step, which keeps the list
                    // index and the combo index matched.
                    languages.Add(language);
                    comboBox_language.Items.Add(new CultureInfo(language).NativeName);
                }
            }
            return languages;
        }

        private void OKClick(object sender, EventArgs e)
        {
            string name = this.textBox_userName.Text.Trim();
            if (name.Length == 0)
            {
                // Returning without a DialogResult keeps the dialog open, and the base class still
                // treats a later close button as Cancel.
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("add_user"), this.gVars.culture.GetCultureText("user_name_empty"), "warning");
                this.textBox_userName.Focus();
                return;
            }
            // An exact, case-sensitive comparison. Two empty boxes are equal, so an empty password
            // passes this check.
            if (!this.textBox_password.Text.Equals(this.textBox_password2.Text))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("add_user"), this.gVars.culture.GetCultureText("passwords_differ"), "warning");
                this.textBox_password2.Focus();
                return;
            }
            // The combo's selected index picks the code from languages. The safe level goes on as
            // the item text 1, 2 or 3, and the check boxes as booleans.
            this.gVars.userManager.AddNewUser(name, this.textBox_password.Text, this.languages[this.comboBox_language.SelectedIndex], (string)this.comboBox_safeLevel.SelectedItem, this.checkBox_hideName.Checked, this.checkBox_hideInFile.Checked);
            // Setting DialogResult closes a modally shown dialog, and the base class then counts
            // the dialog as answered, so no CancelClicked follows.
            this.DialogResult = DialogResult.OK;
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
