/*
 * A Form that stores the shared GlobalVars passed to its constructor and declares nothing else.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgComrades : Form
    {
        private GlobalVars gVars;

        public DlgComrades(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }
    }
}
