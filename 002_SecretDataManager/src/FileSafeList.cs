/*
 * A UserControl built with no arguments and tied to the main form later through LoadInitials. The
 * constructor leaves the caller field null until that call.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    public class FileSafeList : UserControl
    {
        private SecretDataManagerForm caller;

        public FileSafeList()
        {
        }

        public void LoadInitials(SecretDataManagerForm _caller) { this.caller = _caller; }
        public void RefreshBySubfolderFileName(string subfolder, string fileName) { throw new NotImplementedException(); }
    }
}
