using System;
using System.Globalization;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The action history of the current user (gVars.historyManager). Entries are kept in the
    /// user's element as &lt;history&gt;&lt;action type time detail /&gt;&lt;/history&gt; and saved with the
    /// user store. Action types: "1" log in, "2" log out or close, "4" file opened.
    /// </summary>
    public class HistoryManager
    {
        public const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        private GlobalVars gVars;

        public HistoryManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        /// <summary>
        /// Keeps the last log-in / log-out time, and records the action while history_enable is
        /// "1" and history_action names its type; entries older than history_time_frame days
        /// are dropped.
        /// </summary>
        public void AddNewAction(string actionType, string detail)
        {
            UserManager userManager = this.gVars.userManager;
            if (!userManager.hasCurrentUser())
            {
                return;
            }

            string now = DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
            if (actionType.Equals("1"))
            {
                userManager.SetCurrentValue("history_last_login", now);
            }
            else if (actionType.Equals("2"))
            {
                userManager.SetCurrentValue("history_last_logout", now);
            }

            if (userManager.GetCurrentValue("history_enable").Equals("1")
                && Array.IndexOf(userManager.GetCurrentValue("history_action").Split(','), actionType) >= 0)
            {
                XmlElement action = userManager.xmlUserDoc.CreateElement("action");
                action.SetAttribute("type", actionType);
                action.SetAttribute("time", now);
                action.SetAttribute("detail", detail);
                this.GetCurrentHistory().AppendChild(action);
            }

            this.DropOldActions();
        }

        /// <summary>The current user's history element (created when missing), null without a user.</summary>
        public XmlNode GetCurrentHistory()
        {
            UserManager userManager = this.gVars.userManager;
            if (!userManager.hasCurrentUser())
            {
                return null;
            }
            XmlNode history = userManager.currentUser.SelectSingleNode("history");
            if (history == null)
            {
                history = userManager.xmlUserDoc.CreateElement("history");
                userManager.currentUser.AppendChild(history);
            }
            return history;
        }

        /// <summary>Drops the entries older than history_time_frame days.</summary>
        public void DropOldActions()
        {
            int days;
            XmlNode history = this.GetCurrentHistory();
            if (history == null || !Int32.TryParse(this.gVars.userManager.GetCurrentValue("history_time_frame"), out days))
            {
                return;
            }

            DateTime oldest = DateTime.Now.AddDays(-days);
            foreach (XmlNode node in history.SelectNodes("action"))
            {
                DateTime time;
                if (DateTime.TryParseExact((node as XmlElement).GetAttribute("time"), TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                    && time < oldest)
                {
                    history.RemoveChild(node);
                }
            }
        }
    }
}
