/*
 * The constructor takes a menu item and the main form. The static Show needs only the shared
 * GlobalVars, with no instance.
 */
using System;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
    public class UsersMeun
    {
        public UsersMeun(ToolStripMenuItem changeItem, SecretDataManagerForm caller)
        {
        }

        public static void Show(GlobalVars gVars)
        {
            throw new NotImplementedException();
        }
    }
}
