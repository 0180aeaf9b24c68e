/*
 * A Form that keeps the shared GlobalVars passed in, and a ShowToResult that returns its outcome
 * as one string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgEncryptTo : Form
    {
        private GlobalVars gVars;

        public DlgEncryptTo(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public string ShowToResult() { throw new NotImplementedException(); }
    }
}
