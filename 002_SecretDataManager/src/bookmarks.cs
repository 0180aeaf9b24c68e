/*
 * A UserControl that keeps the main form and is created with a callType number. It can initialize
 * its grid by user and report, as a bool, whether no file is opened.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    public class bookmarks : UserControl
    {
        private SecretDataManagerForm caller;

        public bookmarks(SecretDataManagerForm _caller, int callType)
        {
            this.caller = _caller;
        }

        public void InitializeGridByUser() { throw new NotImplementedException(); }
        public bool CheckNoFileOpened() { throw new NotImplementedException(); }
    }
}
