/*
 * A Form that keeps the shared GlobalVars passed in, with an InitialzeGld entry point that takes a
 * forceAdd flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgAddUser : Form
    {
        private GlobalVars gVars;

        public DlgAddUser(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void InitialzeGld(bool forceAdd) { throw new NotImplementedException(); }
    }
}
