/*
 * A Form that keeps the shared GlobalVars passed in, and a ShowToUpdate that returns a dictionary
 * from strings to strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgViewUser : Form
    {
        private GlobalVars gVars;

        public DlgViewUser(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public Dictionary<string, string> ShowToUpdate() { throw new NotImplementedException(); }
    }
}
