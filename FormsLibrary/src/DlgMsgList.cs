/*
 * Shows a message around a list of named items with a kind column, sizes the dialog to its text,
 * and reports which button closed it. The list view is the state shared between the public
 * methods: AddItemToList fills it, GetListItemLength counts it, CleanListItems clears it.
 * ShowMsgList lays out the heading, the list and an optional second message through DlgMsg's
 * SetHeading, GetTextSize and ShowWithButtons, then clears the list after the dialog closes, so
 * each showing needs a fresh fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// A message with a list of files or folders (gVars.dlgMsgList). The caller fills the list,
    /// then ShowMsgList shows it; an empty list shows nothing. Showing empties the list.
    /// </summary>
    public class DlgMsgList : Form
    {
        private GlobalVars gVars;

        private PictureBox pictureBox_icon;
        private Label label_subTitle;
        private Label label_message1;
        private ListView listView_items;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_kind;
        private Label label_message2;
        private Button button_ok;
        private Button button_cancel;

        public DlgMsgList(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureBox_icon = new System.Windows.Forms.PictureBox();
            this.label_subTitle = new System.Windows.Forms.Label();
            this.label_message1 = new System.Windows.Forms.Label();
            this.listView_items = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_kind = new System.Windows.Forms.ColumnHeader();
            this.label_message2 = new System.Windows.Forms.Label();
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
            // label_message1
            // 
            this.label_message1.Location = new System.Drawing.Point(56, 36);
            this.label_message1.Name = "label_message1";
            // 
            // listView_items
            // 
            this.listView_items.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader_name, this.columnHeader_kind });
            this.listView_items.FullRowSelect = true;
            this.listView_items.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView_items.Location = new System.Drawing.Point(56, 60);
            this.listView_items.MultiSelect = false;
            this.listView_items.Name = "listView_items";
            this.listView_items.Size = new System.Drawing.Size(440, 130);
            this.listView_items.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Width = 350;
            // 
            // columnHeader_kind
            // 
            this.columnHeader_kind.Width = 70;
            // 
            // label_message2
            // 
            this.label_message2.Location = new System.Drawing.Point(56, 200);
            this.label_message2.Name = "label_message2";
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
            // DlgMsgList
            // 
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.Controls.Add(this.pictureBox_icon);
            this.Controls.Add(this.label_subTitle);
            this.Controls.Add(this.label_message1);
            this.Controls.Add(this.listView_items);
            this.Controls.Add(this.label_message2);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgMsgList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        public void CleanListItems()
        {
            this.listView_items.Items.Clear();
        }

        public void AddItemToList(string item)
        {
            this.AddItemToList(item, "file");
        }

        /// <summary>
        /// kind is "file" or "folder".
        /// </summary>
        public void AddItemToList(string item, string kind)
        {
            // The second cell is the culture text of the kind key, so "file" shows in the user's
            // language.
            this.listView_items.Items.Add(new ListViewItem(new string[] { item, this.gVars.culture.GetCultureText(kind) }));
        }

        /// <summary>
        /// Shows the list with a sub-title, message1 above it and message2 (or null) below it.
        /// icon "ask" offers OK and Cancel, any other only OK. Returns [0] "ok" or "cancel"; with
        /// an empty list nothing is shown and [0] is "".
        /// </summary>
        public string[] ShowMsgList(string title, string subTitle, string message1, string message2, string icon)
        {
            // Returns at once without showing or setting any label, so the first entry "" differs
            // from both button results; the second entry is "" on every path.
            if (this.listView_items.Items.Count == 0)
            {
                return new string[] { "", "" };
            }
            this.label_message2.Text = message2;
            // A null or empty message2 hides its label and leaves the list bottom as the end of
            // the content.
            bool showMessage2 = !String.IsNullOrEmpty(message2);
            this.label_message2.Visible = showMessage2;
            this.button_ok.Text = this.gVars.culture.GetCultureText("ok");
            this.button_cancel.Text = this.gVars.culture.GetCultureText("cancel");
            // Only the exact icon "ask" shows Cancel; "goon" also gets the question icon but only
            // OK.
            bool showCancel = "ask".Equals(icon);
            this.button_cancel.Visible = showCancel;

            // The wrap width follows the list width, 440 from InitializeComponent, so the heading
            // and second message line up with the list.
            int width = this.listView_items.Width;
            DlgMsg.SetHeading(this, this.pictureBox_icon, this.label_subTitle, this.label_message1, title, subTitle, message1, icon, width);
            // The list moves down below message1, whose height SetHeading has just changed to fit
            // the wrapped text.
            this.listView_items.Top = this.label_message1.Bottom + 8;
            int bottom = this.listView_items.Bottom;
            if (showMessage2)
            {
                this.label_message2.Top = bottom + 8;
                this.label_message2.Size = DlgMsg.GetTextSize(this.label_message2, width);
                bottom = this.label_message2.Bottom;
            }
            // A hidden Cancel is passed as null so OK takes the right-most place: at width 440 the
            // client width is 56+440+12 = 508, and OK sits at 508-12-90 = 406.
            DialogResult result = DlgMsg.ShowWithButtons(this, width, bottom, this.button_ok, showCancel ? this.button_cancel : null);
            // Clearing after the dialog closes means the next message starts from an empty list.
            this.CleanListItems();
            // Any result other than OK, including Esc through CancelButton or closing the window,
            // counts as "cancel".
            return new string[] { result == DialogResult.OK ? "ok" : "cancel", "" };
        }

        /// <summary>
        /// This lets the count be checked before ShowMsgList, which returns without showing when it
        /// is 0.
        /// </summary>
        public int GetListItemLength()
        {
            return this.listView_items.Items.Count;
        }
    }
}
