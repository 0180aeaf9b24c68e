/*
 * Message dialog that keeps the shared GlobalVars. ShowMsg takes a title, a subtitle, a message
 * and an icon name, and returns nothing, so callers get no answer back.
 */
using System;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The program's message box (gVars.dlgMsg).
    /// </summary>
    public class DlgMsg : Form
    {
        private GlobalVars gVars;

        public DlgMsg(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void ShowMsg(string title, string subTitle, string message, string icon)
        {
            throw new NotImplementedException();
        }
    }
}
