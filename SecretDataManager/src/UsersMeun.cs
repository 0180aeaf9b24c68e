using System;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// The user list of Settings > Users > Change: one entry per user whose product is "4",
    /// the current one checked; picking one changes the current user and shows that user's
    /// default folder.
    /// </summary>
    public class UsersMeun
    {
        private GlobalVars gVars;
        private SecretDataManagerForm caller;

        // The Change item last filled; while it holds the users, its own drop-down is the pick.
        private static ToolStripMenuItem filledChangeItem;

        /// <summary>Fills changeItem's drop-down with the users.</summary>
        public UsersMeun(ToolStripMenuItem changeItem, SecretDataManagerForm caller)
        {
            this.gVars = caller.globalVars;
            this.caller = caller;
            filledChangeItem = changeItem;
            changeItem.DropDownItems.Clear();
            this.AddUserItems(changeItem.DropDownItems);
        }

        private UsersMeun(SecretDataManagerForm caller)
        {
            this.gVars = caller.globalVars;
            this.caller = caller;
        }

        /// <summary>
        /// Shows the users as a pop-up menu at the mouse, to pick one the same way; not when the
        /// Change item's drop-down already lists them.
        /// </summary>
        public static void Show(SecretDataManagerForm caller)
        {
            if (filledChangeItem != null && !filledChangeItem.IsDisposed && filledChangeItem.HasDropDownItems)
            {
                return;
            }
            ContextMenuStrip contextMenuStrip_users = new ContextMenuStrip();
            (new UsersMeun(caller)).AddUserItems(contextMenuStrip_users.Items);
            contextMenuStrip_users.Closed += delegate { contextMenuStrip_users.BeginInvoke((MethodInvoker)contextMenuStrip_users.Dispose); };
            contextMenuStrip_users.Show(Cursor.Position);
        }

        private void AddUserItems(ToolStripItemCollection items)
        {
            string currentId = this.gVars.userManager.GetCurrentValue("user_id");
            foreach (XmlNode node in this.gVars.userManager.xmlUserDoc.DocumentElement.SelectNodes("user"))
            {
                XmlElement user = node as XmlElement;
                if (!user.GetAttribute("product").Equals("4"))
                {
                    continue;
                }
                ToolStripMenuItem item = new ToolStripMenuItem(user.GetAttribute("user_name") + " ( No: " + user.GetAttribute("user_number") + " )");
                item.Tag = user.GetAttribute("user_id");
                item.Checked = item.Tag.Equals(currentId);
                item.Click += new EventHandler(this.UserItem_Click);
                items.Add(item);
            }
        }

        private void UserItem_Click(object sender, EventArgs e)
        {
            string userId = (string)((ToolStripMenuItem)sender).Tag;
            this.gVars.userManager.ChangeUser(userId);
            if (userId.Equals(this.gVars.userManager.GetCurrentValue("user_id")))
            {
                this.caller.ShowUserDefaultFolder();
            }
        }
    }
}
