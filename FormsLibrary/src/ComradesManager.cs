using System;
using System.Collections.Generic;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The comrades of the current user, people a file can be encrypted to (gVars.comradesManager).
    /// They are kept in the current user's XML as
    /// &lt;comrades&gt;&lt;comrade name="" subscription_email="" /&gt;&lt;/comrades&gt;.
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

        /// <summary>The current user's comrades as {name, subscription e-mail}; empty without a current user.</summary>
        public List<string[]> GetComrades()
        {
            List<string[]> comrades = new List<string[]>();
            XmlNode node = this.GetComradesNode(false);
            if (node != null)
            {
                foreach (XmlElement comrade in node.SelectNodes("comrade"))
                {
                    comrades.Add(new string[] { comrade.GetAttribute("name"), comrade.GetAttribute("subscription_email") });
                }
            }
            return comrades;
        }

        /// <summary>
        /// Adds a comrade to the current user and saves the users; "" on success, otherwise
        /// "title|message" (no current user, no e-mail, or the e-mail is there already).
        /// </summary>
        public string AddComrade(string name, string email)
        {
            email = (email ?? "").Trim();
            XmlNode node = this.GetComradesNode(true);
            if (node == null || email.Length == 0 || email.IndexOf(';') >= 0)
            {
                return this.gVars.culture.GetCultureText("comrades") + "|" + this.gVars.culture.GetCultureText("comrade_email_error");
            }
            foreach (string[] comrade in this.GetComrades())
            {
                if (comrade[1].Equals(email, StringComparison.OrdinalIgnoreCase))
                {
                    return this.gVars.culture.GetCultureText("comrades") + "|" + this.gVars.culture.GetCultureText("comrade_existing");
                }
            }
            XmlElement element = this.gVars.userManager.xmlUserDoc.CreateElement("comrade");
            element.SetAttribute("name", (name ?? "").Trim());
            element.SetAttribute("subscription_email", email);
            node.AppendChild(element);
            this.gVars.userManager.SaveUsers();
            return "";
        }

        /// <summary>Removes the current user's comrade with this e-mail and saves the users.</summary>
        public void RemoveComrade(string email)
        {
            XmlNode node = this.GetComradesNode(false);
            if (node == null)
            {
                return;
            }
            List<XmlElement> removed = new List<XmlElement>();
            foreach (XmlElement comrade in node.SelectNodes("comrade"))
            {
                if (comrade.GetAttribute("subscription_email").Equals(email, StringComparison.OrdinalIgnoreCase))
                {
                    removed.Add(comrade);
                }
            }
            foreach (XmlElement comrade in removed)
            {
                node.RemoveChild(comrade);
            }
            this.gVars.userManager.SaveUsers();
        }

        private XmlNode GetComradesNode(bool create)
        {
            if (!this.gVars.userManager.hasCurrentUser())
            {
                return null;
            }
            XmlNode currentUser = this.gVars.userManager.currentUser;
            XmlNode node = currentUser.SelectSingleNode("comrades");
            if (node == null && create)
            {
                node = this.gVars.userManager.xmlUserDoc.CreateElement("comrades");
                currentUser.AppendChild(node);
            }
            return node;
        }
    }
}
