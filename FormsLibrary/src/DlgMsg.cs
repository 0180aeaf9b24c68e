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
            this.button_ok.Text = this.gVars.culture.GetCultureText("ok");
            DlgMsg.SetHeading(this, this.pictureBox_icon, this.label_subTitle, this.label_message, title, subTitle, message, icon, 380);
            int bottom = Math.Max(this.pictureBox_icon.Bottom, this.label_message.Bottom);
            DlgMsg.ShowWithButtons(this, 380, bottom, this.button_ok, null);
        }

        /// <summary>
        /// The top of DlgMsg, DlgAsk and DlgMsgList: the window title, the icon, and the sub-title
        /// with the message below it, both wrapped at width.
        /// </summary>
        internal static void SetHeading(Form dialog, PictureBox pictureBox_icon, Label label_subTitle, Label label_message, string title, string subTitle, string message, string icon, int width)
        {
            dialog.Text = title;
            label_subTitle.Text = subTitle;
            label_message.Text = message;
            pictureBox_icon.Image = DlgMsg.GetIconImage(icon);
            label_subTitle.Size = DlgMsg.GetTextSize(label_subTitle, width);
            label_message.Top = label_subTitle.Bottom + 8;
            label_message.Size = DlgMsg.GetTextSize(label_message, width);
        }

        /// <summary>
        /// Fits the dialog to text of that width whose content ends at bottom, puts OK below it at
        /// the right (left of Cancel when button_cancel is not null) and shows it modal.
        /// </summary>
        internal static DialogResult ShowWithButtons(Form dialog, int width, int bottom, Button button_ok, Button button_cancel)
        {
            dialog.ClientSize = new Size(56 + width + 12, bottom + 16 + button_ok.Height + 12);
            int right = dialog.ClientSize.Width - 12;
            if (button_cancel != null)
            {
                button_cancel.Location = new Point(right - button_cancel.Width, bottom + 16);
                right = button_cancel.Left - 8;
            }
            button_ok.Location = new Point(right - button_ok.Width, bottom + 16);

            // These dialogs are shown again and again; Mono keeps the last DialogResult otherwise.
            dialog.DialogResult = DialogResult.None;
            return dialog.ShowDialog();
        }

        /// <summary>
        /// The size of a label that shows its whole text wrapped at width.
        /// </summary>
        internal static Size GetTextSize(Label label, int width)
        {
            Size textSize = TextRenderer.MeasureText(label.Text, label.Font, new Size(width, 0), TextFormatFlags.WordBreak);
            return new Size(width, textSize.Height + 4);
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
