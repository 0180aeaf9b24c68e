/*
 * A folder and file picker dialog built on CompanyDefault, which shows a displayFileList tree made
 * from the caller, the appType and a starting directory. The constructor uses appType to pick the
 * message, image and OK caption, and wires the OK and Cancel events to the two private handlers.
 * When OK is pressed, OKClick reads the picked value from the same tree, and for some types only
 * accepts it if it is non-empty. Each handler writes the shared result array and then closes the
 * dialog, so callers should read result only after the dialog has closed.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// All settings come from constructor arguments, so one instance serves a single appType for
    /// its whole life.
    /// </summary>
    internal class DlgFolder :CompanyDefault
    {
        /// <summary>
        /// This is the main form, used only for its globalVars, which give the localized texts and
        /// the message box shown on a rejected pick.
        /// </summary>
        SecretDataManagerForm caller;
        /// <summary>
        /// This is fixed in the constructor and read again on every OK press, so it picks both the
        /// setup and the validation.
        /// </summary>
        int appType;
        /// <summary>
        /// Slot 0 holds the outcome ("ok" or "cancel") and slot 1 holds the picked value. Callers
        /// should check slot 0 before using slot 1.
        /// </summary>
        public string[] result;

        public enum selectMode
        {
            select_folder = 1
        }
        

        /// <summary>
        /// The message passed to the base is replaced below for appType 1 to 11. Any other value
        /// keeps it, along with the default image and captions.
        /// </summary>
        public DlgFolder(SecretDataManagerForm _caller, int _appType, string _initialDir)
            : base(false, true, _caller.globalVars.culture.GetCultureText("ok"), true, _caller.globalVars.culture.GetCultureText("cancel"), true, _caller.globalVars.culture.GetCultureText("secret_data_manager"), "fake message", Properties.Resources.folder, new displayFileList(_caller, _appType, _initialDir), System.Windows.Forms.FormBorderStyle.FixedDialog)
        {
            
            // These are stored for OKClick, because the base call has already used the arguments
            // but does not keep them as these fields.
            caller = _caller;
            appType = _appType;

            // appType selects the message, image and OK caption here, and the validation in
            // OKClick. Both chains must be kept in step.
            if (appType == ApplicationFlag.CHOOSE_FOLDER)
            {
                // The image passed to the base (the folder icon) stays in place for this type.
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_search_folder");
                OKCaption = _caller.globalVars.culture.GetCultureText("search");
            }
            else if (appType == ApplicationFlag.COPY_TO_SELECT || appType == ApplicationFlag.MOVE_TO_SELECT || appType == 11)
            {
                // The three save types share one message and differ only in the OK caption.
                if (appType == ApplicationFlag.COPY_TO_SELECT)
                {
                    OKCaption = _caller.globalVars.culture.GetCultureText("copy_to_folder");
                }
                else if (appType == ApplicationFlag.MOVE_TO_SELECT)
                {
                    OKCaption = _caller.globalVars.culture.GetCultureText("move_to_folder");
                }
                else if(appType == 11)
                {
                    OKCaption = _caller.globalVars.culture.GetCultureText("decrypt_to_folder");
                }
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_save_folder");
            }
            else if (appType == 4)//bookmark
            {
                // Only the image, message and caption are swapped, and the tree still comes from
                // the displayFileList given to the base with this same appType.
                DlgImage = Properties.Resources.blue48;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_bookmarks");
                OKCaption = _caller.globalVars.culture.GetCultureText("add");
            }
            else if (appType == 5)
            {
                DlgImage = Properties.Resources.hostfile;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_host_file_for_hide");
                OKCaption = _caller.globalVars.culture.GetCultureText("done");
            }
            else if (appType == 6 || appType == 9)
            {
                // Types 6 and 9 look the same here, but OKClick shows a different error text for
                // each when the pick is empty.
                DlgImage = Properties.Resources.attachment;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_hidden_file");
            }
            else if (appType == 7)
            {
                // The image set here matches the one given to the base, so for types 7, 8 and 10
                // only the message really changes.
                DlgImage = Properties.Resources.folder;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_storage_folder");
            }
            else if (appType == 8)
            {
                DlgImage = Properties.Resources.folder;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_hide_folder");
            }
            else if (appType == 10)
            {
                DlgImage = Properties.Resources.folder;
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("select_file_safe_folder");
            }

            // OK and Cancel only raise these events, so both handlers set result themselves and
            // close the dialog.
            OKClicked += new ButtonClickDelegate(OKClick);
            CancelClicked += new ButtonClickDelegate(OKCancel);

            // Until OK or Cancel runs, slot 0 stays empty and slot 1 stays null, so a caller can
            // tell that neither button set a result.
            result = new string[2];
            result[0] = "";
        }

        /// <summary>
        /// This only sets the base's BeResize flag, and the constructor does not call it, so a
        /// caller must call it itself if it wants that behaviour.
        /// </summary>
        public void InitialzeGld()
        {
            BeResize = true;
        }

        /// <summary>
        /// Each type reads the tree with its own appType, because GetTreeValue takes the type and
        /// may return a different kind of value for each.
        /// </summary>
        private void OKClick(object sender, EventArgs e)
        {
            // Types 4 to 10 accept only a non-empty value. On null or empty they show an error and
            // leave the dialog open for another pick.
            if (appType == 4)
            {
                // This cast relies on InfoAreaControl being the displayFileList that the
                // constructor passed to the base.
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    // Both slots are filled before Close, so the values are ready as soon as the
                    // caller goes on after the dialog closes.
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    // On a rejected pick result is left as it is (slot 0 still empty), and the
                    // dialog stays open, so the user can pick again or cancel.
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("bookmarks_error_title"), caller.globalVars.culture.GetCultureText("bookmarks_error"), "stop");
                }
                
            }
            else if (appType == 5)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    // This branch and the ones below repeat the same pattern and differ only in
                    // the title and message keys passed to ShowMsg.
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("host_select_error_title"), caller.globalVars.culture.GetCultureText("host_select_error"), "stop");
                }

            }
            else if (appType == 6)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("select_hidden_file_error_title"), caller.globalVars.culture.GetCultureText("select_hidden_file_error"), "stop");
                }
            }
            else if (appType == 7)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    // Types 7, 8 and 9 share the hide_name_error_title title but show different
                    // message texts.
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_name_error_title"), caller.globalVars.culture.GetCultureText("storage_must_be_fixed_drive"), "stop");
                }
            }
            else if (appType == 8)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_name_error_title"), caller.globalVars.culture.GetCultureText("hide_name_folder_error"), "stop");
                }
            }
            else if (appType == 9)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_name_error_title"), caller.globalVars.culture.GetCultureText("hide_name_file_error"), "stop");
                }
            }
            else if (appType == 10)
            {
                string temp = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                if (!string.IsNullOrEmpty(temp))
                {
                    result[0] = "ok";
                    result[1] = temp;
                    base.Close();
                }
                else
                {
                    // For type 10 the message key speaks of a fixed drive, but the only check made
                    // here is for an empty value.
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("safe_file_error_title"), caller.globalVars.culture.GetCultureText("safe_file_must_be_fixed_drive"), "stop");
                }
            }
            else
            {
                // Every type not handled above, including the choose, copy, move and type 11
                // cases, is accepted with no check, so slot 1 gets whatever GetTreeValue returns,
                // even null or empty, along with "ok". Callers of these types must check slot 1
                // themselves.
                result[0] = "ok";
                result[1] = ((displayFileList)InfoAreaControl).GetTreeValue(appType);
                base.Close();
            }
        }

        private void OKCancel(object sender, EventArgs e)
        {
            // Slot 1 is reset to empty so that a cancelled dialog never carries a path.
            result[0] = "cancel";
            // Callers that test only slot 1 for emptiness would treat a cancel the same as an
            // empty accepted pick from the unchecked branch, which is why slot 0 must be checked.
            result[1] = "";
            base.Close();
        }

        /// <summary>
        /// This gives callers the file list for reading or changing the tree. It relies on the same
        /// cast as OKClick.
        /// </summary>
        public displayFileList GetCurrentFormControl()
        {
            // The returned control is the live list inside the dialog, so changes made through it
            // show up in the tree and in what the next OK press reads.
            return (displayFileList)InfoAreaControl;
        }
        
    }
}
