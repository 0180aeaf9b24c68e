using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The frame of the program's dialogs: a header with an image, a title and a message, an
    /// info area that hosts a control, and OK and Cancel buttons that raise OKClicked and
    /// CancelClicked.
    /// </summary>
    public class CompanyDefault : Form
    {
        public delegate void ButtonClickDelegate(object sender, EventArgs e);
        public event ButtonClickDelegate OKClicked;
        public event ButtonClickDelegate CancelClicked;

        private Control infoArea;

        public CompanyDefault(bool a1, bool showOK, string okCaption, bool showCancel, string cancelCaption, bool a6, string title, string message, Image image, Control _infoArea, FormBorderStyle borderStyle)
        {
            this.infoArea = _infoArea;
        }

        public bool BeResize { get; set; }
        public Control InfoAreaControl { get { return this.infoArea; } }
        public string ApplicationMessage { get; set; }
        public string OKCaption { get; set; }
        public Image DlgImage { get; set; }
    }
}
