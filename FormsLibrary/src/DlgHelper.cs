using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Support center, shown modeless (one at a time, kept in gVars.dlgHelper): what About shows,
    /// the product name, its version and the current account's state.
    /// </summary>
    public class DlgHelper : DlgAbout
    {
        public DlgHelper(GlobalVars _gVars)
            : base(_gVars, _gVars.culture.GetCultureText("support_center"))
        {
        }
    }
}
