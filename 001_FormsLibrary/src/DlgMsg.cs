using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The program's message box (gVars.dlgMsg): window title, a bold sub-title, the message and
    /// an icon ("info", "stop", "warning"), closed with OK.
    /// </summary>
    public class DlgMsg : Form
    {
        private GlobalVars gVars;

        private PictureBox pictureBox_icon;
        private Label label_subTitle;
        private Label label_message;
        private Button button_ok;

        public DlgMsg(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureBox_icon = new System.Windows.Forms.PictureBox();
            this.label_subTitle = new System.Windows.Forms.Label();
            this.label_message = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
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
            // button_ok
            // 
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(90, 26);
            this.button_ok.UseVisualStyleBackColor = true;
            // 
            // DlgMsg
            // 
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_ok;
            this.Controls.Add(this.pictureBox_icon);
            this.Controls.Add(this.label_subTitle);
            this.Controls.Add(this.label_message);
            this.Controls.Add(this.button_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgMsg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        public void ShowMsg(string title, string subTitle, string message, string icon)
        {
            this.Text = title;
            this.label_subTitle.Text = subTitle;
            this.label_message.Text = message;
            this.button_ok.Text = this.gVars.culture.GetCultureText("ok");
            this.pictureBox_icon.Image = DlgMsg.GetIconImage(icon);

            Size textSize = new Size(380, 0);
            this.label_subTitle.Size = DlgMsg.GetTextSize(this.label_subTitle, textSize.Width);
            this.label_message.Top = this.label_subTitle.Bottom + 8;
            this.label_message.Size = DlgMsg.GetTextSize(this.label_message, textSize.Width);
            int bottom = Math.Max(this.pictureBox_icon.Bottom, this.label_message.Bottom);
            this.ClientSize = new Size(56 + textSize.Width + 12, bottom + 16 + this.button_ok.Height + 12);
            this.button_ok.Location = new Point(this.ClientSize.Width - this.button_ok.Width - 12, bottom + 16);

            // This dialog is shown again and again; Mono keeps the last DialogResult otherwise.
            this.DialogResult = DialogResult.None;
            this.ShowDialog();
        }

        /// <summary>
        /// The size of a label that shows its whole text wrapped at width.
        /// </summary>
        internal static Size GetTextSize(Label label, int width)
        {
            Size text = TextRenderer.MeasureText(label.Text, label.Font, new Size(width, 0), TextFormatFlags.WordBreak);
            return new Size(width, text.Height + 4);
        }

        /// <summary>
        /// The image of an icon name of the dialogs: "info", "stop", "warning", "ask", "goon".
        /// </summary>
        internal static Image GetIconImage(string icon)
        {
            switch (icon)
            {
                case "info":
                    return SystemIcons.Information.ToBitmap();
                case "stop":
                    return SystemIcons.Error.ToBitmap();
                case "warning":
                    return SystemIcons.Warning.ToBitmap();
                case "ask":
                case "goon":
                    return SystemIcons.Question.ToBitmap();
                default:
                    return null;
            }
        }
    }
}
