/*
 * A Form that keeps the shared GlobalVars passed in, and a ShowToNewPassword that returns its
 * result as a single string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgChangePassword : Form
    {
        private GlobalVars gVars;

        public DlgChangePassword(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public string ShowToNewPassword() { throw new NotImplementedException(); }
    }
}
