/*
 * Keeps every user's settings in one XML document whose root "users" element holds the selected
 * user_id, the next free user number and one "user" element per account, each with attributes plus
 * child lists for bookmarks, host files and hidden-name objects. The constructor loads that
 * document from the first source that yields one, in this order: a registry string, an older
 * header file, isolated storage, and finally a new empty root. InitializeUsers then turns the
 * root's user_id into currentUser, and SaveUsers writes the same serialized XML back to all three
 * stores. Login, logout, deletion and switching of users work together with gVars.fileManager, the
 * history manager and modal dialogs. The per-user list methods only edit the in-memory document,
 * so their changes last only after a later SaveUsers, and most of them expect a current user to be
 * selected.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Braririx.Common;
using WIN32;
using Microsoft.Win32;

namespace FormsLibrary
{
    public class UserManager
    {
        /// <summary>
        /// Shared application services; every dialog, culture text, storage call, history entry and
        /// file-manager call in this class goes through it.
        /// </summary>
        GlobalVars gVars;
        /// <summary>
        /// Encodes passwords both when they are stored and when a typed password is checked, so
        /// both sides must use this same instance's EncodeToBase64String.
        /// </summary>
        Safeway safeway = new Safeway("x1");
        /// <summary>
        /// The root element carries user_id, naming the selected user, and available_number, the
        /// number the next new user receives.
        /// </summary>
        public XmlDocument xmlUserDoc;
        /// <summary>
        /// The selected "user" element, or null when the root's user_id is empty, unknown or names
        /// a user whose product is not "4"; most getters return empty or null in that case.
        /// </summary>
        public XmlNode currentUser;
        /// <summary>
        /// Set to true only in LoginSafe, after the password matches and the account passes
        /// VerifyAccount; LogoutFlag clears it, and DeleteUser, UpdateUser and ChangePassword
        /// refuse to act while it is false.
        /// </summary>
        public bool beLogined;

        /// <summary>
        /// Fallback for DefaultPath, used when no user is selected or the user's attribute is
        /// empty; it is never saved with the document.
        /// </summary>
        private string backPath; 
        private string backSearchPath;
        public Dictionary<int, string> PreviousFolders;

        //default_path path for open and save
        //absoulte path
        public string DefaultPath
        {
            get{
                // Reads the user's attribute. An empty result, which covers both no user and a
                // missing attribute, falls back to backPath.
                string ret = GetCurrentValue("default_path");
                if(String.IsNullOrEmpty(ret))
                {
                    ret = backPath;
                }
                else if(ret.EndsWith("\\"))
                {
                    // Drops a single trailing backslash, so a stored "C:\" is returned as "C:";
                    // the backPath fallback is returned untrimmed, so with no user the result is
                    // "C:\".
                    ret = ret.Substring(0, ret.Length - 1);
                }
                return ret;
            }
            set{
                // With a user selected the value goes into the XML and persists at the next
                // SaveUsers; without one it only lives in backPath for this session.
                if(currentUser != null)
                {
                    (currentUser as XmlElement).SetAttribute("default_path", value);
                }
                else
                {
                    backPath = value;
                }
            }
        }

        //default_path_search path for open and save
        //absoulte path
        public string DefaultPathSearch
        {
            get{
                // Works exactly like DefaultPath, with default_path_search and backSearchPath in
                // place of default_path and backPath.
                string ret = GetCurrentValue("default_path_search");
                if(String.IsNullOrEmpty(ret))
                {
                    ret = backSearchPath;
                }
                else if(ret.EndsWith("\\"))
                {
                    ret = ret.Substring(0, ret.Length - 1);
                }
                return ret;
            }
            set{
                if(currentUser != null)
                {
                    (currentUser as XmlElement).SetAttribute("default_path_search", value);
                }
                else
                {
                    backSearchPath = value;
                }
            }
        }


        public UserManager(GlobalVars _gVars)
        {
            gVars = _gVars;
            beLogined = false;
            backPath = "C:\\";
            backSearchPath = "C:\\";
            PreviousFolders = new Dictionary<int, string>();

            // First source. A parse error from LoadXml, or any exception from InitializeUsers, is
            // swallowed and the constructor moves on to the next source.
            String userString = gVars.iou.ReadUserManagerRegistry();
            if(!String.IsNullOrEmpty(userString))
            {
                try
                {
                    xmlUserDoc = new XmlDocument();
                    xmlUserDoc.LoadXml(userString);
                    this.InitializeUsers();
                    return;
                }
                catch
                {
                }
            }

            //old user file
            if(System.IO.File.Exists(Safeway.UserManagerFile))
            {
                // Second source. A null document means the file could not be used and the search
                // goes on; exceptions from this read are not caught here.
                xmlUserDoc = gVars.iou.ReadSDMHeader(Safeway.UserManagerFile);
                if(xmlUserDoc != null)
                {
                    this.InitializeUsers();
                    return;
                }
            }


            //isolate storage
            userString = gVars.iou.ReadUserManagerIsolateStorage(Safeway.UserManagerFileIsolated);
            // Third source; failures are handled the same way as for the registry string.
            if(!String.IsNullOrEmpty(userString))
            {
                try
                {
                    xmlUserDoc = new XmlDocument();
                    xmlUserDoc.LoadXml(userString);
                    this.InitializeUsers();
                    return;
                }
                catch
                {
                }
            }


            //default user
            xmlUserDoc = new XmlDocument();
            // Last resort. The root gets an empty user_id, so InitializeUsers leaves currentUser
            // null, and available_number "1", so the first user added is numbered 1.
            xmlUserDoc.LoadXml("<users />");

            XmlElement xeUserDoc = xmlUserDoc.DocumentElement;
            xeUserDoc.SetAttribute("user_id", "");
            xeUserDoc.SetAttribute("default_path", "c:\\\\");

            // Stores the product culture's two-letter code, such as "en", as the language for the
            // whole document.
            xeUserDoc.SetAttribute("default_language", gVars.culture.productCultureInfo.TwoLetterISOLanguageName);

            xeUserDoc.SetAttribute("available_number", "1");

            this.InitializeUsers();

        }


        /// <summary>
        /// The user_id is matched through an XPath attribute test. A user with no product attribute
        /// counts as product "4". Only a product "4" user becomes current: that user's language is
        /// applied to the culture and the file safe manager, when one exists, is told about the
        /// change of user. Every other outcome sets currentUser to null.
        /// </summary>
        private void InitializeUsers()
        {

            XmlElement xeUserDocument = xmlUserDoc.DocumentElement;
            String strUserId = xeUserDocument.GetAttribute("user_id");
            if(String.IsNullOrEmpty(strUserId))
            {
                currentUser = null;
                return;
            }

            XmlNode curUser = xeUserDocument.SelectSingleNode("user[@user_id=\"" + strUserId + "\"]");
            if(curUser != null)
            {
                String proType = (curUser as XmlElement).GetAttribute("product");
                if(String.IsNullOrEmpty(proType))
                {
                    proType = "4";
                }
                if(proType.Equals("4"))
                {
                    currentUser = curUser;
                    String curLanguage = (curUser as XmlElement).GetAttribute("language");
                    gVars.culture.SetCurCulture(curLanguage);
                    if(gVars.fileSafeManager != null)
                    {
                        gVars.fileSafeManager.ChangeLoginUser();
                    }
                    return;
                }
            }
            currentUser = null;

        }


        /// <summary>
        /// Writes the identical XML to the registry, the older file and isolated storage, in that
        /// order, so a later start can load from whichever store it reaches first; an exception
        /// from one store stops the writes that follow it.
        /// </summary>
        public void SaveUsers()
        {
            gVars.iou.SaveUserManagerRegistry(xmlUserDoc.OuterXml);
            gVars.iou.SaveManagerFile(Safeway.UserManagerFile, xmlUserDoc.OuterXml);
            gVars.iou.SaveManagerIsolateStorage(Safeway.UserManagerFileIsolated, xmlUserDoc.OuterXml);
        }



        /// <summary>
        /// Falls back to the localized "not_specified" text unless both attributes are set; for
        /// example name "Guest" with number "3" gives "Guest ( No: 3 )".
        /// </summary>
        public String GetCurrentUserName()
        {
            String username = gVars.culture.GetCultureText("not_specified");
            if(currentUser != null)
            {
                String name = (currentUser as XmlElement).GetAttribute("user_name");
                String number = (currentUser as XmlElement).GetAttribute("user_number");
                if(!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(number))
                {
                    username = name + " ( No: " + number + " )";
                }
            }
            return username;
        }



        public bool hasCurrentUser()
        {
            if(currentUser == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string both when no user is selected and when the attribute is missing,
        /// so callers cannot tell either case apart from an attribute stored as "".
        /// </summary>
        public string GetCurrentValue(string field)
        {
            if(hasCurrentUser())
            {
                if((currentUser as XmlElement).HasAttribute(field))
                {
                    return (currentUser as XmlElement).GetAttribute(field);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Silently does nothing when no user is selected, and it does not save.
        /// </summary>
        public void SetCurrentValue(string field, string value)
        {
            if(hasCurrentUser())
            {
                (currentUser as XmlElement).SetAttribute(field, value);
            }
        }

        /// <summary>
        /// Creates the "bookmarks" child on first use, so even a read-only caller can change the
        /// document; the result is null only when there is no current user.
        /// </summary>
        public XmlNode GetCurrentBookmarks()
        {
            if(hasCurrentUser())
            {
                XmlNode bookmarks = currentUser.SelectSingleNode("bookmarks");
                if(bookmarks != null)
                {
                    return bookmarks;
                }
                else
                {
                    bookmarks = this.xmlUserDoc.CreateElement("bookmarks");
                    currentUser.AppendChild(bookmarks);
                    return bookmarks;
                }
            }
            else
            {
                return null;
            }

        }


        /// <summary>
        /// The path is made absolute before the lookup, so different spellings of the same file
        /// reach one entry. This needs a current user, because bookmarks would otherwise be null.
        /// </summary>
        public String AddOneBookmark(string _fileName, bool update, bool autoOpen, bool permanent)
        {

            String fileName = gVars.iou.TransToAbsFilePath(_fileName);
            XmlNode bookmarks = GetCurrentBookmarks();
            XmlNode bookmark = bookmarks.SelectSingleNode("bookmark[@file_name=\"" + fileName + "\"]");
            if(bookmark == null)
            {
                bookmark = xmlUserDoc.CreateElement("bookmark");
                (bookmark as XmlElement).SetAttribute("file_name", fileName);
                (bookmark as XmlElement).SetAttribute("last_access", "");
                (bookmark as XmlElement).SetAttribute("update", (update? "1": "0"));
                (bookmark as XmlElement).SetAttribute("auto_open", (autoOpen? "1": "0"));
                (bookmark as XmlElement).SetAttribute("permanent", (permanent? "1": "0"));
                bookmarks.AppendChild(bookmark);
                
                // An empty string means the bookmark was added. The flags are stored as "1" or
                // "0", and last_access starts out empty.
                return "";
            }
            else
            {
                // For an existing bookmark it returns the localized title and message joined by
                // "|"; the caller splits them apart.
                return gVars.culture.GetCultureText("add_bookmark_title")
                    + "|" + gVars.culture.GetCultureText("add_bookmark_existing");
            }
        }




        /// <summary>
        /// Builds and appends a new user, numbers it from the root counter, and saves all stores at
        /// once. The password is stored only in its encoded form.
        /// </summary>
        public void AddNewUser(string name, string password, string language, string safeLevel, bool hideName, bool hideInFile)
        {
            XmlNode node = this.xmlUserDoc.CreateElement("user");
            
            // A missing counter counts as "1".
            string availableNumber = this.xmlUserDoc.DocumentElement.GetAttribute("available_number");
            if(String.IsNullOrEmpty(availableNumber))
            {
                availableNumber = "1";
            }
            
            (node as XmlElement).SetAttribute("user_id", Guid.NewGuid().ToString("b"));
            (node as XmlElement).SetAttribute("user_number", availableNumber);
            (node as XmlElement).SetAttribute("user_name", name);
            (node as XmlElement).SetAttribute("password", safeway.EncodeToBase64String(password));
            (node as XmlElement).SetAttribute("language", language);
            (node as XmlElement).SetAttribute("safe_level", safeLevel);
            (node as XmlElement).SetAttribute("hide_name", (hideName? "1" : "0"));
            (node as XmlElement).SetAttribute("hide_in_file", (hideInFile? "1" : "0"));

            (node as XmlElement).SetAttribute("create_date", DateTime.Now.ToString("yyyyMMdd"));
            (node as XmlElement).SetAttribute("default_path", "C:\\");
            (node as XmlElement).SetAttribute("default_path_search", "C:\\");

            (node as XmlElement).SetAttribute("history_enable", "1");
            (node as XmlElement).SetAttribute("history_time_frame", "7");
            (node as XmlElement).SetAttribute("history_action", "1,2,");
            (node as XmlElement).SetAttribute("history_login", "");
            (node as XmlElement).SetAttribute("history_logout", "");

            (node as XmlElement).SetAttribute("product", "4");

            // Advances the counter, for example from "3" to "4". Convert.ToInt16 throws on a
            // stored value above 32767, and that happens before the node is appended.
            availableNumber = Convert.ToString(Convert.ToInt16(availableNumber) + 1);
            this.xmlUserDoc.DocumentElement.SetAttribute("available_number", availableNumber);

            this.xmlUserDoc.DocumentElement.AppendChild(node);

            // The first user added to a document with no selection becomes the current user;
            // adding later users leaves the selection unchanged.
            if(currentUser == null)
            {
                currentUser = node;
                this.xmlUserDoc.DocumentElement.SetAttribute("user_id", (currentUser as XmlElement).GetAttribute("user_id"));
            }
            this.SaveUsers();
            return;
        }

        /// <summary>
        /// Deletion needs a logged-in user and a confirmation. The user's open files are then
        /// closed with mode 3, the logout is recorded, and hidden objects are restored before the
        /// element is removed.
        /// </summary>
        public void DeleteUser()
        {
            if(!this.beLogined)
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("delete_user"),
                    gVars.culture.GetCultureText("promote_delete_user_login"),
                    "info");
            }
            else {
                string[] ret = gVars.dlgAsk.ShowAsk(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("delete_user"),
                    gVars.culture.GetCultureText("promote_delete_user_comfirm"),
                    "ask");

                // ShowAsk returns an array whose first entry is the button pressed; only "ok" goes
                // on.
                if(ret != null && ret[0] != null && ret[0].Equals("ok")) //OK pressed
                {
                    if (! gVars.fileManager.EnsureCloseOpenedFiles(3))
                    {
                        return;
                    }
                    // Records the logout, action "2", before the restore step, so even a deletion
                    // stopped by RestoreHideObjs leaves the user logged out.
                    this.LogoutFlag();
                    // A hidden object that cannot be brought back keeps the user and its records.
                    if (!this.RestoreHideObjs())
                    {
                        return;
                    }
                    this.xmlUserDoc.DocumentElement.RemoveChild(currentUser);
                    this.currentUser = null;
                    this.xmlUserDoc.DocumentElement.SetAttribute("user_id", "");

                    // Every remaining element whose product attribute reads exactly "4" overwrites
                    // the selection, so the last such user wins. Users with no product attribute
                    // are skipped here, even though InitializeUsers treats them as "4".
                    foreach(XmlNode node in xmlUserDoc.DocumentElement.ChildNodes)
                    {
                        if((node as XmlElement).GetAttribute("product").Equals("4"))
                        {
                            this.currentUser = node;
                            this.xmlUserDoc.DocumentElement.SetAttribute("user_id", (currentUser as XmlElement).GetAttribute("user_id"));
                        }
                    }
                    // Applies the chosen user's language and notifies the file safe manager; when
                    // no user qualifies, currentUser stays null and the empty user_id is saved.
                    this.InitializeUsers();
                    this.SaveUsers();

                }

            }


        }

        /// <summary>
        /// When LockOpenedFiles(2000) returns false, no prompt appears at all. The finally block
        /// unlocks even if LoginSafe throws, and it also covers LoginSafe's retry recursion, which
        /// runs while the lock is held.
        /// </summary>
        public void Login()
        {
            if(gVars.fileManager.LockOpenedFiles(2000))
            {
                try
                {
                    LoginSafe();
                }
                finally
                {
                    gVars.fileManager.UnLockOpenedFiles();
                }                       
            }
        }

        /// <summary>
        /// Builds the password prompt, checks the trial or subscription period and the error
        /// counter, then verifies the typed password.
        /// </summary>
        private void LoginSafe()
        {
            String last_login_logout = this.GetCurrentValue("history_last_login");
            if(String.IsNullOrEmpty(last_login_logout))
            {
                last_login_logout = "";
            }
            else
            {
                last_login_logout = gVars.culture.GetCultureText("last_login_time") + ":"
                    + last_login_logout;
            }
            String tmpstr = this.GetCurrentValue("history_last_logout");
            if(String.IsNullOrEmpty(tmpstr))
            {
                tmpstr = "";
            }
            else
            {
                tmpstr = gVars.culture.GetCultureText("last_logout_time") + ":"
                    + tmpstr;
            }
            // With both history values empty, "; " remains and the next step removes it; with only
            // a logout time the leading "; " is removed. With only a login time, a trailing "; "
            // stays.
            last_login_logout = last_login_logout + "; " + tmpstr;
            if(last_login_logout.StartsWith("; "))
            {
                last_login_logout = last_login_logout.Replace("; ", "");
            }

            string strpasswordtxt;
            String pswError = this.GetCurrentValue("password_error");
            int lockFlag = 0;
            // This is a string comparison, not a numeric one, so "10" also passes and gives
            // lockFlag 10, which locks the login.
            if(!String.IsNullOrEmpty(pswError) && pswError.CompareTo("0") >= 0 && pswError.CompareTo("9") <= 0)
            {
                lockFlag = Convert.ToInt16(pswError);
            }

            strpasswordtxt=last_login_logout + "\r\n" +gVars.culture.GetCultureText("please_input_password");
            String subscriptEmail=this.GetCurrentValue("subscription_email");
            int backDay;
            if(String.IsNullOrEmpty(subscriptEmail)) 
            {
                // With no subscription email, the trial period counts from create_date. Past 31
                // days the About dialog is shown and no login takes place.
                backDay=CommonTools.BackDays(this.GetCurrentValue("create_date"));
                if(backDay>31) 
                {
                    DlgAbout dlgAbout=new DlgAbout(gVars);
                    dlgAbout.ShowDialog();
                    return;
                }
                if(backDay>24) 
                {
                    // From day 25 to day 31 the remaining days are appended; for example backDay
                    // 28 shows 3.
                    strpasswordtxt=strpasswordtxt + "\r\n"
                        +"("+gVars.culture.GetCultureText("please_subscribe") + ". "
                        + gVars.culture.GetCultureText("this_account_expired")
                        +Convert.ToString(31-backDay)+" "
                        +gVars.culture.GetCultureText("days")+".)";
                }
            }
            else 
            {
                // With a subscription email, subscription_date is used instead, with a limit of
                // 366 days; for example backDay 360 shows 6 remaining days.
                backDay=CommonTools.BackDays(this.GetCurrentValue("subscription_date"));
                if(backDay>366) 
                {
                    DlgAbout dlgAbout=new DlgAbout(gVars);
                    dlgAbout.ShowDialog();
                    return;
                }
                if(backDay>351) 
                {
                    strpasswordtxt=strpasswordtxt + "\r\n" 
                        + "(" + gVars.culture.GetCultureText("please_renew") + ". "
                        + gVars.culture.GetCultureText("this_account_expired")
                        + Convert.ToString(366 - backDay) + " "
                        + gVars.culture.GetCultureText("days") +".)";
                }                
            }

            if (lockFlag > 0)
            {
                // Shows the remaining attempts as 10 - lockFlag; for example 7 stored errors show
                // 3.
                strpasswordtxt = strpasswordtxt + "\r\n" + "\r\n" + "("
                    + gVars.culture.GetCultureText("please_input_password_error_time") 
                    + " : "
                    + Convert.ToString(10 - lockFlag)
                    + " )";
            }

            // Ten or more recorded errors skip the prompt and show the locked message.
            if(lockFlag < 10)
            {
                string[] ret = gVars.dlgAsk.ShowAsk(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("current_user_is") + " "
                    + this.GetCurrentUserName(),
                    strpasswordtxt,
                    "goon",
                    200,
                    1);

                // Entry 1 of the result holds the typed text.
                if(ret != null && ret[0] != null && ret[0].Equals("ok"))
                {

                    // The typed password is encoded the same way as the stored one, so a plain
                    // string comparison decides the match.
                    string encodeInput = safeway.EncodeToBase64String( ret[1] );
                    if(encodeInput.Equals(this.GetCurrentValue("password")))
                    {

                        // A matching password resets the error count and refreshes files even when
                        // the account is not active; only the login flag and history action "1"
                        // depend on IsActiveAccount.
                        if ((new VerifyAccount(gVars)).IsActiveAccount())
                        {
                            this.beLogined = true;
                            gVars.historyManager.AddNewAction("1", "");
                        }

                        (currentUser as XmlElement).SetAttribute("password_error", "0");
                        // Refreshes the open files against this user's bookmarks, and creates the
                        // bookmarks element if it is missing.
                        gVars.fileManager.RefreshOpenedFilesByUser(this.GetCurrentBookmarks());

                        this.SaveUsers();

                    } else
                    {
                        (currentUser as XmlElement).SetAttribute("password_error",
                            Convert.ToString(lockFlag + 1));
                        // The incremented count is saved before the retry question, so closing the
                        // application at that point still keeps it.
                        this.SaveUsers();

                        String str = gVars.culture.GetCultureText("prompt_input_password_again");

                        ret = gVars.dlgAsk.ShowAsk(gVars.culture.GetCultureText("secret_data_manager"),
                            gVars.culture.GetCultureText("error_password"),
                            str,
                            "ask");

                        if(ret != null && ret[0] != null && ret[0].Equals("ok") )
                        {
                            // The recursive call reads the stored count again, so each retry shows
                            // one fewer remaining attempt, and after the tenth error it ends on
                            // the locked message.
                            LoginSafe();
                        }

                    }

             }
        
            }
            else
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("login_locked"),
                    gVars.culture.GetCultureText("login_in_locked"),
                    "info");
            }
}

        /// <summary>
        /// Always records action "2", whatever the previous state; it neither closes files nor
        /// saves, so callers close files first.
        /// </summary>
        private void LogoutFlag()
        {
            this.beLogined = false;
            gVars.historyManager.AddNewAction("2","");
        }

       


        /// <summary>
        /// Stops without logging out when the open files cannot be closed, mode 1.
        /// </summary>
        public void Logout()
        {
            if (!gVars.fileManager.EnsureCloseOpenedFiles(1))
            {
                return;
            }
            this.LogoutFlag();
        }

        

        /// <summary>
        /// Reads the login flag through gVars.userManager, not through this instance's field. The
        /// new user_id is saved even when InitializeUsers rejects it and leaves currentUser null.
        /// </summary>
        public void ChangeUser(string userId)
        {

            if(gVars.userManager.beLogined)
            {
                if (!gVars.fileManager.EnsureCloseOpenedFiles(2))
                {
                    return;
                }
                this.LogoutFlag();
            }
            this.xmlUserDoc.DocumentElement.SetAttribute("user_id", userId);
            this.InitializeUsers();
            this.SaveUsers();

        }


        /// <summary>
        /// Only a logged-in user may edit preferences; the dialog is closed before its result is
        /// applied.
        /// </summary>
        public void UpdateUser()
        {
            if (!this.beLogined)
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("current_user_preference"),
                    gVars.culture.GetCultureText("promote_view_user_login"),
                    "info");
            }
            else
            {
                DlgViewUser dlgViewUser = new DlgViewUser( gVars );
                Dictionary<string, string> dict = dlgViewUser.ShowToUpdate();
                dlgViewUser.Close();

                // The dictionary must contain all four keys, or the indexer throws
                // KeyNotFoundException. The new language is applied to the culture only when
                // InitializeUsers runs again.
                if(dict != null) //it means only clicking button "OK" or "Update"
                {
                    (currentUser as XmlElement).SetAttribute("language", dict["language"]);
                    (currentUser as XmlElement).SetAttribute("safe_level", dict["safe_level"]);
                    (currentUser as XmlElement).SetAttribute("hide_name", dict["hide_name"]);
                    (currentUser as XmlElement).SetAttribute("hide_in_file", dict["hide_in_file"]);
                    this.SaveUsers();
                }
            }
        }

        /// <summary>
        /// A null or empty result from the dialog means the user cancelled and nothing changes; a
        /// new password also clears the error counter.
        /// </summary>
        public void ChangePassword()
        {
            if (!this.beLogined)
            {
                gVars.dlgMsg.ShowMsg( gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("change_password"),
                    gVars.culture.GetCultureText("promote_change_password_login"),
                    "info");
            }
            else
            {
                DlgChangePassword dlgChangePassword = new DlgChangePassword( gVars  );
                String newPassword = dlgChangePassword.ShowToNewPassword();
                dlgChangePassword.Close();

                if(!String.IsNullOrEmpty(newPassword))
                {
                    (currentUser as XmlElement).SetAttribute("password_error", "0");
                    (currentUser as XmlElement).SetAttribute("password", safeway.EncodeToBase64String(newPassword));
                    this.SaveUsers();
                }
            }
        }

        /// <summary>
        /// Needs only a selected user, not a login, so a locked or expired account can still be
        /// given a subscription.
        /// </summary>
        public void ApplySubscription()
        {
            if(this.currentUser == null)
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("apply_subscription"),
                    gVars.culture.GetCultureText("promote_apply_subscription"),
                    "info");
                return;
            }

            DlgApplySubscription dlgApplySub = new DlgApplySubscription(gVars);
            String[] subsc = dlgApplySub.ShowToResult();
            dlgApplySub.Close();
            // Entry 0 is the email and entry 1 the date. A non-empty email makes LoginSafe switch
            // from the trial check to the subscription check. A non-empty entry 2 replaces the
            // password and clears the lock counter.
            if(subsc != null)
            {
                (this.currentUser as XmlElement).SetAttribute("subscription_email", subsc[0]);
                (this.currentUser as XmlElement).SetAttribute("subscription_date", subsc[1]);
                if(!String.IsNullOrEmpty(subsc[2]))
                {
                    (this.currentUser as XmlElement).SetAttribute(
                        "password",
                        safeway.EncodeToBase64String(subsc[2]));
                    (currentUser as XmlElement).SetAttribute("password_error", "0");
                }
                this.SaveUsers();
            }
        }

        /// <summary>
        /// Opens the service dialog only for a user with a subscription email; with no user or no
        /// email it shows a notice instead.
        /// </summary>
        public void OnlineService()
        {
            String subscriptEmail="";
            if(this.currentUser != null)
            {
                subscriptEmail=(this.currentUser as XmlElement).GetAttribute("subscription_email");
            }

            if(String.IsNullOrEmpty(subscriptEmail))
            {
                gVars.dlgMsg.ShowMsg( gVars.culture.GetCultureText("secret_data_manager"),
                    gVars.culture.GetCultureText("online_service"),
                    gVars.culture.GetCultureText("promote_online_service"),
                    "info");
                return;
            }

            DlgOnlineService dlgOnlineServer = new DlgOnlineService(gVars);
            dlgOnlineServer.ShowDialog();

            return;
            
        }


        //to save the path, no unique save choice here
        public void SetDefaultPath(String path)
        {
            (currentUser as XmlElement).SetAttribute("default_path", path);
        }

        //to save the path, no unique save choice here
        public void SetDefaultPathSearch(String path)
        {
            (currentUser as XmlElement).SetAttribute("default_path_search", path);
        }


        /// <summary>
        /// Works the same way as GetCurrentBookmarks: it creates "hostfiles" on first use and
        /// returns null without a current user.
        /// </summary>
        public XmlNode GetCurrentHostFiles()
        {
            if(hasCurrentUser())
            {
                XmlNode xnKeys = currentUser.SelectSingleNode("hostfiles");
                if(xnKeys != null)
                {
                    return xnKeys;
                }

                xnKeys = this.xmlUserDoc.CreateElement("hostfiles");
                currentUser.AppendChild(xnKeys);
                return xnKeys;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Updates or inserts the entry, keyed by fileName exactly as given with no path
        /// conversion; it always returns "" and does not save.
        /// </summary>
        public String AddAndUpdateOneHostFile(
            String fileName,
            String firstChoose,
            String firstHide,
            String lastAccess)
        {
            XmlNode xnKeys = GetCurrentHostFiles();

            XmlNode xnKey = xnKeys.SelectSingleNode("hostfile[@file_name=\"" + fileName + "\"]");
            if(xnKey != null)
            {
                (xnKey as XmlElement).SetAttribute("file_name", fileName);
                (xnKey as XmlElement).SetAttribute("last_access", lastAccess);
                (xnKey as XmlElement).SetAttribute("first_choose", firstChoose);
                (xnKey as XmlElement).SetAttribute("first_hide", firstHide);
            }
            else
            {
                xnKey = xmlUserDoc.CreateElement("hostfile");
                (xnKey as XmlElement).SetAttribute("file_name", fileName);
                (xnKey as XmlElement).SetAttribute("last_access", lastAccess);
                (xnKey as XmlElement).SetAttribute("first_choose", firstChoose);
                (xnKey as XmlElement).SetAttribute("first_hide", firstHide);
                xnKeys.AppendChild(xnKey);
            }

            return "";
        }

        /// <summary>
        /// Changes only an existing entry. last_access is always replaced, while first_hide is
        /// written only while it is empty, so the first hide time is kept.
        /// </summary>
        public void UpdateTimeForHost(String fileName, String hTime, String mTime)
        {
            
            XmlNode xnKeys = GetCurrentHostFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hostfile[@file_name=\"" + fileName + "\"]");
            if(xnKey != null)
            {
                (xnKey as XmlElement).SetAttribute("last_access", mTime);

                String firstHide = (xnKey as XmlElement).GetAttribute("first_hide");
                if(String.IsNullOrEmpty(firstHide))
                {
                    (xnKey as XmlElement).SetAttribute("first_hide", hTime);
                }
            }

        }

        /// <summary>
        /// Behaves like UpdateTimeForHost for an existing entry; a missing entry is created with
        /// hTime as both first_choose and first_hide.
        /// </summary>
        public String AddAndUpdateOneHostFileNoUI(
            String fileName,
            String hTime,
            String mTime)
        {
            XmlNode xnKeys = GetCurrentHostFiles();

            XmlNode xnKey = xnKeys.SelectSingleNode("hostfile[@file_name=\"" + fileName + "\"]");
            if(xnKey != null)
            {
                (xnKey as XmlElement).SetAttribute("last_access", mTime);
                String firstHide = (xnKey as XmlElement).GetAttribute("first_hide");
                if(String.IsNullOrEmpty(firstHide))
                {
                    (xnKey as XmlElement).SetAttribute("first_hide", hTime);
                }
            }
            else
            {
                xnKey = xmlUserDoc.CreateElement("hostfile");
                (xnKey as XmlElement).SetAttribute("file_name", fileName);
                (xnKey as XmlElement).SetAttribute("last_access", mTime);
                (xnKey as XmlElement).SetAttribute("first_choose", hTime);
                (xnKey as XmlElement).SetAttribute("first_hide", hTime);
                xnKeys.AppendChild(xnKey);
            }

            return "";
        }

        /// <summary>
        /// A missing entry is ignored; the result is always "".
        /// </summary>
        public String RemoveOneHostFile(String fileName)
        {
            XmlNode xnKeys = GetCurrentHostFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hostfile[@file_name=\"" + fileName + "\"]");
            if(xnKey != null)
            {
                xnKey.ParentNode.RemoveChild(xnKey);
            }

            return "";
        }

        /// <summary>
        /// Converts the name with TransToPureFilePath before the lookup, so the stored file_name
        /// must be in that same form to match.
        /// </summary>
        public bool InHostFiles(String _fileName)
        {
            String fileName = gVars.iou.TransToPureFilePath(_fileName);
            XmlNode xnKeys = GetCurrentHostFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hostfile[@file_name=\"" + fileName + "\"]");
            if(xnKey != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Brings back every hidden-name object whose hidden_time is set, and skips entries with an
        /// empty hidden_time.
        /// </summary>
        private bool RestoreHideObjs()
        {
            bool restored = true;
            try
            {
                XmlNode xnKeys = this.GetCurrentHideNameFiles();
                foreach(XmlNode node in xnKeys.ChildNodes)
                {
                    XmlElement reg = (XmlElement)node;
                    string hideTime = reg.GetAttribute("hidden_time");
                    if(!String.IsNullOrEmpty(hideTime))
                    {
                        string pathName = reg.GetAttribute("path_name");
                        string origFileName = reg.GetAttribute("file_name");
                        string storage = reg.GetAttribute("storage");
                        string objId = reg.GetAttribute("obj_id");

                        HideNameHelper hn = new HideNameHelper(gVars, pathName, origFileName, storage, objId);
                        // HideNameObjBack is called before restored is read, so each object is
                        // still attempted after an earlier one fails; a single failure makes the
                        // result false.
                        restored = hn.HideNameObjBack() && restored;
                    }
                }
            }
            catch 
            {
                // Any exception while restoring counts as a failure, and DeleteUser then keeps the
                // user.
                return false;
            }
            return restored;
        }

        /// <summary>
        /// Creates "hide_name_objs" on first use and returns null without a current user.
        /// </summary>
        public XmlNode GetCurrentHideNameFiles()
        {
            if(hasCurrentUser())
            {
                XmlNode xnKeys = currentUser.SelectSingleNode("hide_name_objs");
                if(xnKeys != null)
                {
                    return xnKeys;
                }

                xnKeys = this.xmlUserDoc.CreateElement("hide_name_objs");
                currentUser.AppendChild(xnKeys);
                return xnKeys;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Rejects a second entry with the same path_name and file_name, whatever its hidden_time,
        /// by returning the fixed string "hide_name_already_existing"; success returns "".
        /// </summary>
        public String AddOneHideNameObj(
            string pathName,
            string fileName,
            string type,
            string size,
            string createdTime,
            string modifiedTime,
            string hiddenTime,
            string folderNumber,
            string fileNumber,
            string objId,
            string storage)
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();

            bool existed = false;

            foreach(XmlNode node in xnKeys.ChildNodes)
            {
                XmlElement reg = (XmlElement)node;
                if(reg.GetAttribute("path_name").Equals(pathName)
                    && reg.GetAttribute("file_name").Equals(fileName))
                {
                    existed = true;
                    break;
                }
            }

            if(existed)
            {
                return "hide_name_already_existing";
            }
            else
            {
                XmlElement xnKey = (xmlUserDoc.CreateElement("hide_name_obj"));
                xnKey.SetAttribute("path_name", pathName);
                xnKey.SetAttribute("file_name", fileName);
                xnKey.SetAttribute("type", type);
                xnKey.SetAttribute("size", size);
                xnKey.SetAttribute("created_time", createdTime);
                xnKey.SetAttribute("modified_time", modifiedTime);
                xnKey.SetAttribute("hidden_time", hiddenTime);
                xnKey.SetAttribute("folder_number", folderNumber);
                xnKey.SetAttribute("file_number", fileNumber);
                xnKey.SetAttribute("obj_id", objId);
                xnKey.SetAttribute("storage", storage);
                xnKeys.AppendChild(xnKey);

                return "";
            }

        }

        /// <summary>
        /// Only an entry with the same path and name and an empty hidden_time is updated in place.
        /// A matching entry that is still hidden does not count, so a further entry is appended
        /// beside it. The result is always "".
        /// </summary>
        public String AddOneHideNameObjU(
            string pathName,
            string fileName,
            string type,
            string size,
            string createdTime,
            string modifiedTime,
            string hiddenTime,
            string folderNumber,
            string fileNumber,
            string objId,
            string storage)
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();

            bool existed = false;
            
            foreach(XmlNode node in xnKeys.ChildNodes)
            {
                XmlElement reg = (XmlElement)node;
                if(reg.GetAttribute("path_name").Equals(pathName)
                    && reg.GetAttribute("file_name").Equals(fileName)
                    && String.IsNullOrEmpty(reg.GetAttribute("hidden_time")))
                {
                    existed = true;
                    // update object size
                    reg.SetAttribute("type", type);
                    reg.SetAttribute("size", size);
                    reg.SetAttribute("created_time", createdTime);
                    reg.SetAttribute("modified_time", modifiedTime);
                    reg.SetAttribute("hidden_time", hiddenTime);
                    reg.SetAttribute("folder_number", folderNumber);
                    reg.SetAttribute("file_number", fileNumber);
                    reg.SetAttribute("obj_id", objId);
                    reg.SetAttribute("storage", storage);

                    break;
                }
            }

            if(!existed)
            {
                XmlElement xnKey = xmlUserDoc.CreateElement("hide_name_obj");
                xnKey.SetAttribute("path_name", pathName);
                xnKey.SetAttribute("file_name", fileName);
                xnKey.SetAttribute("type", type);
                xnKey.SetAttribute("size", size);
                xnKey.SetAttribute("created_time", createdTime);
                xnKey.SetAttribute("modified_time", modifiedTime);
                xnKey.SetAttribute("hidden_time", hiddenTime);
                xnKey.SetAttribute("folder_number", folderNumber);
                xnKey.SetAttribute("file_number", fileNumber);
                xnKey.SetAttribute("obj_id", objId);
                xnKey.SetAttribute("storage", storage);
                xnKeys.AppendChild(xnKey);
            }

            return "";
            
        }

        /// <summary>
        /// Finds the entry by obj_id and updates only the size, count and time fields; type,
        /// hidden_time and storage stay as they are. A missing id is ignored.
        /// </summary>
        public String UpdateSizeForHideNameObj(
            string size,
            string folderNumber,
            string fileNumber,
            string createdTime,
            string modifiedTime,
            string objId)
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hide_name_obj[@obj_id=\"" + objId + "\"]");
            if(xnKey != null)
            {
                (xnKey as XmlElement).SetAttribute("size", size);
                (xnKey as XmlElement).SetAttribute("folder_number", folderNumber);
                (xnKey as XmlElement).SetAttribute("file_number", fileNumber);
                (xnKey as XmlElement).SetAttribute("created_time", createdTime);
                (xnKey as XmlElement).SetAttribute("modified_time", modifiedTime);
            }

            return "";
        }

        /// <summary>
        /// Returns null when no entry carries this obj_id.
        /// </summary>
        public XmlElement GetHideNameObjById(String objId)
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hide_name_obj[@obj_id=\"" + objId + "\"]");
            if(xnKey != null)
            {
                return (xnKey as XmlElement);
            }
            return null;
        }

        /// <summary>
        /// An empty hTime marks the entry as not hidden: RestoreHideObjs then skips it and
        /// AddOneHideNameObjU may update it in place.
        /// </summary>
        public void UpdateTimeForHideName(String objId, String hTime, String storage)
        {
            
            XmlNode xnKeys = GetCurrentHideNameFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hide_name_obj[@obj_id=\"" + objId + "\"]");
            if(xnKey != null)
            {
                (xnKey as XmlElement).SetAttribute("hidden_time", hTime);
                (xnKey as XmlElement).SetAttribute("storage", storage);
            }

        }



        /// <summary>
        /// A missing obj_id is ignored; the result is always "".
        /// </summary>
        public String RemoveOneFromHideName(String objId)
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();
            XmlNode xnKey = xnKeys.SelectSingleNode("hide_name_obj[@obj_id=\"" + objId + "\"]");
            if(xnKey != null)
            {
                xnKey.ParentNode.RemoveChild(xnKey);
            }

            return "";
        }


        /// <summary>
        /// Collects distinct non-empty storage values in document order; for example "A", "B", "A"
        /// gives ["A", "B"].
        /// </summary>
        public List<string> GetStorageListForHideName()
        {
            XmlNode xnKeys = GetCurrentHideNameFiles();
            List<string> ret = new List<string>();
            foreach(XmlNode node in xnKeys.ChildNodes)
            {
                String storage = (node as XmlElement).GetAttribute("storage");
                if(!String.IsNullOrEmpty(storage) && !ret.Contains(storage))
                {
                    ret.Add(storage);
                }
            }
            return ret;
        }
        public string GetDefaultStorageForHideName()
        {
            // Starts from the root directory of the local application data folder, and the user's
            // default_storage attribute overrides it. Unlike GetCurrentHideNameFiles, this lookup
            // never creates the element.
            string defaultStorage = gVars.iou.GetRootDir(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName;
            if(hasCurrentUser())
            {
                XmlNode xnKeys = currentUser.SelectSingleNode("hide_name_objs");
                if(xnKeys != null)
                {
                    if((xnKeys as XmlElement).HasAttribute("default_storage"))
                    {
                        defaultStorage = (xnKeys as XmlElement).GetAttribute("default_storage");
                    }
                }
            }

            return defaultStorage;
        }
        public void SetDefaultStorageForHideName(string storage)
        {
            // Does nothing without a user. Otherwise it creates "hide_name_objs" if needed, and
            // the value persists only after a later SaveUsers.
            if(hasCurrentUser())
            {
                XmlNode xnKeys = this.GetCurrentHideNameFiles();
                if(xnKeys != null)
                {
                    (xnKeys as XmlElement).SetAttribute("default_storage", storage);
                }
            }
        }
    }
}
