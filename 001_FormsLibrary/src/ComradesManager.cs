using System;

namespace FormsLibrary
{
    /// <summary>
    /// The comrades of the current user, people a file can be encrypted to (gVars.comradesManager).
    /// </summary>
    public class ComradesManager
    {
        private GlobalVars gVars;
        /// <summary>
        /// The subscription e-mails, joined by ';', that the next encode shares the file with.
        /// </summary>
        public string myComrades;

        public ComradesManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.myComrades = "";
        }
    }
}
