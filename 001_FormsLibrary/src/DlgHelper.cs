/*
 * A Form that keeps the shared GlobalVars passed in, and an InitialzeGld that takes no arguments
 * and returns without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgHelper : Form
    {
        private GlobalVars gVars;

        public DlgHelper(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void InitialzeGld() { }
    }
}
