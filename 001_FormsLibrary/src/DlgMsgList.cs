/*
 * Message dialog with a list, kept on the shared GlobalVars. Its methods clear the list, add
 * single items with or without a kind, and count the items. ShowMsgList shows the dialog with two
 * message texts and an icon, and returns a string array.
 */
using System;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// A message with a list of files or folders (gVars.dlgMsgList).
    /// </summary>
    public class DlgMsgList : Form
    {
        private GlobalVars gVars;

        public DlgMsgList(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void CleanListItems() { throw new NotImplementedException(); }
        public void AddItemToList(string item) { throw new NotImplementedException(); }
        public void AddItemToList(string item, string kind) { throw new NotImplementedException(); }
        public string[] ShowMsgList(string title, string subTitle, string message1, string message2, string icon) { throw new NotImplementedException(); }
        public int GetListItemLength() { throw new NotImplementedException(); }
    }
}
