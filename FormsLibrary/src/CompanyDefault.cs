/*
 * Builds a docked dialog layout around one caller-supplied control, and turns the OK and Cancel
 * buttons and the window's close button into two events that subclasses answer. The constructor
 * stores the control before building the layout and adds it to the info panel last, so subclasses
 * fill it through InfoAreaControl after the base constructor returns. On load the form is sized to
 * that control, and the control is docked to fill. Two flags, raising and answered, are shared by
 * RaiseButtonEvent, OnFormClosing and OnVisibleChanged, so that neither a handler's own Close()
 * nor a close after a handler has answered raises CancelClicked again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The frame of the program's dialogs: a header with an image, a title and a message, an
    /// info area that hosts a control, and OK and Cancel buttons that raise OKClicked and
    /// CancelClicked. The buttons do not close the dialog: the subclass's handlers do (Close()
    /// or DialogResult). Closing the window (its close button) raises CancelClicked first.
    /// </summary>
    public class CompanyDefault : Form
    {
        public delegate void ButtonClickDelegate(object sender, EventArgs e);
        public event ButtonClickDelegate OKClicked;
        public event ButtonClickDelegate CancelClicked;

        /// <summary>
        /// The control the caller passes in; subclasses cast it back and fill it with their fields,
        /// and OnLoad sizes the form from it.
        /// </summary>
        private Control infoArea;
        private bool beResize = true;

        // True while an OKClicked/CancelClicked handler runs, so that its Close() passes.
        private bool raising;
        // True when a handler has closed the dialog or set its DialogResult.
        private bool answered;

        private Panel panel_header;
        private PictureBox pictureBox_image;
        private Label label_title;
        private Label label_message;
        private Panel panel_line;
        private Panel panel_info;
        private FlowLayoutPanel panel_buttons;
        private Button button_ok;
        private Button button_cancel;

        /// <summary>
        /// unused1 and unused6 are false/true at the call sites with no visible effect; they are
        /// kept for the callers' argument lists.
        /// </summary>
        public CompanyDefault(bool unused1, bool showOK, string okCaption, bool showCancel, string cancelCaption, bool unused6, string title, string message, Image image, Control _infoArea, FormBorderStyle borderStyle)
        {
            this.infoArea = _infoArea;
            this.InitializeComponent();

            this.Text = title;
            this.label_title.Text = title;
            this.label_message.Text = message;
            this.pictureBox_image.Image = image;
            this.button_ok.Text = okCaption;
            this.button_ok.Visible = showOK;
            this.button_cancel.Text = cancelCaption;
            this.button_cancel.Visible = showCancel;
            this.FormBorderStyle = borderStyle;
            this.Icon = CommonTools.GetProjectIcon();
            if (this.infoArea != null)
            {
                this.panel_info.Controls.Add(this.infoArea);
            }
        }

        /// <summary>
        /// The panels are added with panel_info first and panel_buttons last, and docking lays out
        /// the last-added control first. So the button strip takes the bottom, the header the top,
        /// the line sits under the header, and panel_info fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_header = new System.Windows.Forms.Panel();
            this.pictureBox_image = new System.Windows.Forms.PictureBox();
            this.label_title = new System.Windows.Forms.Label();
            this.label_message = new System.Windows.Forms.Label();
            this.panel_line = new System.Windows.Forms.Panel();
            this.panel_info = new System.Windows.Forms.Panel();
            this.panel_buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.panel_header.SuspendLayout();
            this.panel_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_header
            // 
            this.panel_header.BackColor = System.Drawing.Color.White;
            this.panel_header.Controls.Add(this.pictureBox_image);
            this.panel_header.Controls.Add(this.label_title);
            this.panel_header.Controls.Add(this.label_message);
            this.panel_header.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_header.Name = "panel_header";
            this.panel_header.Size = new System.Drawing.Size(480, 64);
            // 
            // pictureBox_image
            // 
            this.pictureBox_image.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox_image.Location = new System.Drawing.Point(420, 8);
            this.pictureBox_image.Name = "pictureBox_image";
            this.pictureBox_image.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // label_title
            // 
            this.label_title.AutoSize = true;
            this.label_title.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.label_title.Location = new System.Drawing.Point(12, 10);
            this.label_title.Name = "label_title";
            // 
            // label_message
            // 
            this.label_message.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label_message.Location = new System.Drawing.Point(24, 32);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(390, 28);
            // 
            // panel_line
            // 
            this.panel_line.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel_line.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_line.Name = "panel_line";
            this.panel_line.Size = new System.Drawing.Size(480, 1);
            // 
            // panel_info
            // 
            this.panel_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_info.Name = "panel_info";
            // 
            // panel_buttons
            // 
            this.panel_buttons.Controls.Add(this.button_cancel);
            this.panel_buttons.Controls.Add(this.button_ok);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Padding = new System.Windows.Forms.Padding(6, 8, 6, 6);
            this.panel_buttons.Size = new System.Drawing.Size(480, 44);
            // 
            // button_cancel
            // 
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(90, 26);
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // button_ok
            // 
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(90, 26);
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // CompanyDefault
            // 
            this.AcceptButton = this.button_ok;
            this.ClientSize = new System.Drawing.Size(720, 360);
            this.Controls.Add(this.panel_info);
            this.Controls.Add(this.panel_line);
            this.Controls.Add(this.panel_header);
            this.Controls.Add(this.panel_buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompanyDefault";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panel_header.ResumeLayout(false);
            this.panel_header.PerformLayout();
            this.panel_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// True (the default): when shown, the dialog takes the size of the hosted control. False:
        /// the dialog keeps its own size and the control fills the info area.
        /// </summary>
        public bool BeResize
        {
            get { return this.beResize; }
            set { this.beResize = value; }
        }

        public Control InfoAreaControl { get { return this.infoArea; } }

        public string ApplicationMessage
        {
            get { return this.label_message.Text; }
            set { this.label_message.Text = value; }
        }

        public string OKCaption
        {
            get { return this.button_ok.Text; }
            set { this.button_ok.Text = value; }
        }

        public Image DlgImage
        {
            get { return this.pictureBox_image.Image; }
            set { this.pictureBox_image.Image = value; }
        }

        /// <summary>
        /// Hides or shows the Cancel button after construction (DlgAddUser's first start).
        /// </summary>
        protected bool CancelVisible
        {
            set { this.button_cancel.Visible = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (this.infoArea != null)
            {
                if (this.beResize)
                {
                    // Width is at least 360, and the height stacks header, line, control and
                    // button strip. For DlgAbout's 380×150 control this gives 380 wide and
                    // 64+1+150+44 = 259 high. The control's size is read here, before docking to
                    // Fill makes it follow the panel.
                    this.ClientSize = new Size(Math.Max(this.infoArea.Width, 360),
                        this.panel_header.Height + this.panel_line.Height + this.infoArea.Height + this.panel_buttons.Height);
                }
                this.infoArea.Dock = DockStyle.Fill;
            }
            base.OnLoad(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                // Each showing starts unanswered, so a dialog that is shown again once more turns
                // its close button into CancelClicked.
                this.answered = false;
            }
            base.OnVisibleChanged(e);
        }

        // The window's close button counts as Cancel: CancelClicked runs before the dialog closes.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // raising skips the Close() that a handler itself makes, which would otherwise fire
            // CancelClicked from inside a handler. answered skips closes that follow a handler
            // that already set DialogResult or closed the form. Other close reasons raise nothing.
            if (!this.raising && !this.answered && e.CloseReason == CloseReason.UserClosing)
            {
                this.RaiseButtonEvent(this.CancelClicked);
            }
            base.OnFormClosing(e);
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            this.RaiseButtonEvent(this.OKClicked);
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            this.RaiseButtonEvent(this.CancelClicked);
        }

        private void RaiseButtonEvent(ButtonClickDelegate handler)
        {
            if (handler == null)
            {
                // With no subscriber nothing happens, and answered keeps its value.
                return;
            }
            // Set around the handler call so that a Close() made inside it reaches OnFormClosing
            // while still flagged; finally clears the flag even if the handler throws.
            this.raising = true;
            try
            {
                handler(this, EventArgs.Empty);
            }
            finally
            {
                this.raising = false;
            }
            // A handler counts as an answer if it set DialogResult or closed the form, which
            // disposes a modeless form and hides a modal one. A handler that only shows a warning
            // leaves answered false, so the close button still raises CancelClicked later.
            this.answered = this.DialogResult != DialogResult.None || this.IsDisposed || !this.Visible;
        }
    }
}
