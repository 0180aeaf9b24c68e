/*
 * A Form that keeps the shared GlobalVars handed to its constructor, and an InitialzeGld that
 * returns without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgAbout : Form
    {
        private GlobalVars gVars;

        public DlgAbout(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void InitialzeGld() { }
    }
}
