/*
 * A UserControl that keeps a reference to the main form passed to its constructor and declares
 * nothing else.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    public class HideNamePanel : UserControl
    {
        private SecretDataManagerForm caller;

        public HideNamePanel(SecretDataManagerForm _caller)
        {
            this.caller = _caller;
        }
    }
}
