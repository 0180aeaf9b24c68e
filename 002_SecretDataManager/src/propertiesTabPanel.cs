/*
 * A UserControl built from the main form, a path and an int appType; ApplicationFlag lists values
 * of that kind.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    public class propertiesTabPanel : UserControl
    {
        private SecretDataManagerForm caller;

        public propertiesTabPanel(SecretDataManagerForm _caller, string pathFile, int appType)
        {
            this.caller = _caller;
        }
    }
}
