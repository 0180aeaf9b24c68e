/*
 * A UserControl bound to the main form at construction. One call saves to a host file given a
 * flag; another loads a host list from an XML node.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    public class HideInFilePanel : UserControl
    {
        private SecretDataManagerForm caller;

        public HideInFilePanel(SecretDataManagerForm _caller)
        {
            this.caller = _caller;
        }

        public void SaveToHostFile(bool b) { throw new NotImplementedException(); }
        public void LoadHostList(XmlNode hostNode, string b, bool c) { throw new NotImplementedException(); }
    }
}
