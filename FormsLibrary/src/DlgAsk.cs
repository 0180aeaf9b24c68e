/*
 * Shows a modal message with an optional text input, and reports which button closed it together
 * with the typed text. The three ShowAsk overloads all end in the seven-argument one. The shorter
 * ones pass "" as the default input, and the first also passes 0 as width and flag, so no input
 * box appears. DlgMsg's SetHeading and ShowWithButtons do the heading layout and the final
 * showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The program's question and input box (gVars.dlgAsk). [0] is "ok" when accepted ("cancel"
    /// otherwise), [1] the typed text.
    /// </summary>
    public class DlgAsk : Form
    {
        private GlobalVars gVars;

        private PictureBox pictureBox_icon;
        private Label label_subTitle;
        private Label label_message;
        private TextBox textBox_input;
        private Button button_ok;
        private Button button_cancel;

        public DlgAsk(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureBox_icon = new System.Windows.Forms.PictureBox();
            this.label_subTitle = new System.Windows.Forms.Label();
            this.label_message = new System.Windows.Forms.Label();
            this.textBox_input = new System.Windows.Forms.TextBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBox_icon
            // 
            this.pictureBox_icon.Location = new System.Drawing.Point(12, 12);
            this.pictureBox_icon.Name = "pictureBox_icon";
            this.pictureBox_icon.Size = new System.Drawing.Size(32, 32);
            // 
            // label_subTitle
            // 
            this.label_subTitle.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.label_subTitle.Location = new System.Drawing.Point(56, 12);
            this.label_subTitle.Name = "label_subTitle";
            // 
            // label_message
            // 
            this.label_message.Location = new System.Drawing.Point(56, 36);
            this.label_message.Name = "label_message";
            // 
            // textBox_input
            // 
            this.textBox_input.Location = new System.Drawing.Point(56, 60);
            this.textBox_input.Name = "textBox_input";
            // 
            // button_ok
            // 
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(90, 26);
            this.button_ok.UseVisualStyleBackColor = true;
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(90, 26);
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // DlgAsk
            // 
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.Controls.Add(this.pictureBox_icon);
            this.Controls.Add(this.label_subTitle);
            this.Controls.Add(this.label_message);
            this.Controls.Add(this.textBox_input);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgAsk";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A question answered with OK or Cancel.
        /// </summary>
        public string[] ShowAsk(string title, string subTitle, string message, string icon)
        {
            return this.ShowAsk(title, subTitle, message, icon, 0, 0, "");
        }

        /// <summary>
        /// inputWidth 0: no input box; below 0: an input box of the default width; otherwise one
        /// of that width. passwordFlag 1 hides the typed characters.
        /// </summary>
        public string[] ShowAsk(string title, string subTitle, string message, string icon, int inputWidth, int passwordFlag)
        {
            return this.ShowAsk(title, subTitle, message, icon, inputWidth, passwordFlag, "");
        }

        public string[] ShowAsk(string title, string subTitle, string message, string icon, int inputWidth, int passwordFlag, string defaultInput)
        {
            this.button_ok.Text = this.gVars.culture.GetCultureText("ok");
            this.button_cancel.Text = this.gVars.culture.GetCultureText("cancel");
            bool showInput = inputWidth != 0;
            this.textBox_input.Visible = showInput;
            // Example: inputWidth -1 gives 260 and 150 gives 150; with 0 the box is hidden, so the
            // width set here has no visible effect.
            this.textBox_input.Width = inputWidth > 0 ? inputWidth : 260;
            this.textBox_input.UseSystemPasswordChar = passwordFlag == 1;
            this.textBox_input.Text = defaultInput;

            DlgMsg.SetHeading(this, this.pictureBox_icon, this.label_subTitle, this.label_message, title, subTitle, message, icon, 380);
            // bottom is the lowest content edge, either the icon or the message; a visible input
            // moves it 10 pixels lower plus the box height before it goes to ShowWithButtons.
            int bottom = Math.Max(this.pictureBox_icon.Bottom, this.label_message.Bottom);
            if (showInput)
            {
                this.textBox_input.Top = bottom + 10;
                bottom = this.textBox_input.Bottom;
            }
            this.ActiveControl = showInput ? (Control)this.textBox_input : this.button_ok;
            // Focus lands in the input with its text selected, so typing replaces the default
            // input.
            this.textBox_input.SelectAll();
            DialogResult result = DlgMsg.ShowWithButtons(this, 380, bottom, this.button_ok, this.button_cancel);
            // Any result other than OK, including closing the window, reads as "cancel"; the typed
            // text is returned either way.
            return new string[] { result == DialogResult.OK ? "ok" : "cancel", this.textBox_input.Text };
        }
    }
}
