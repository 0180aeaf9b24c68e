/*
 * A Form that keeps the shared GlobalVars passed in, and a ShowToResult that hands its outcome
 * back as a string array.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsLibrary
{
    public class DlgApplySubscription : Form
    {
        private GlobalVars gVars;

        public DlgApplySubscription(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public string[] ShowToResult() { throw new NotImplementedException(); }
    }
}
