using System;

namespace FormsLibrary
{
    /// <summary>
    /// The action history of the current user (gVars.historyManager).
    /// </summary>
    public class HistoryManager
    {
        private GlobalVars gVars;

        public HistoryManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public void AddNewAction(string actionType, string detail)
        {
        }
    }
}
