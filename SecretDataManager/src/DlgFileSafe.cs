using System;
using System.Windows.Forms;

namespace SecretDataManager
{
    // This class contains the file safe info dialog.
    public class DlgFileSafe : FormsLibrary.CompanyDefault
    {
        // The main form.
        private SecretDataManagerForm caller;

        // Action.
        public string action = "";


        // Constructor of the default dialog with buttons.
        public DlgFileSafe(SecretDataManagerForm _caller) : base(false, true, _caller.globalVars.culture.GetCultureText("close"), false, _caller.globalVars.culture.GetCultureText("close"), true, _caller.globalVars.culture.GetCultureText("secret_data_manager"), _caller.globalVars.culture.GetCultureText("file_safe_manager"), Properties.Resources.filesafe48, new FileSafe(_caller), System.Windows.Forms.FormBorderStyle.FixedDialog)
        {
            // The caller is kept so the Cancel handler can reach its file safe manager and save
            // the store.
            caller = _caller;

            // OK only closes the dialog; the store is saved only through the Cancel handler, so
            // saving on close depends on that handler being the one that runs.
            OKClicked += new ButtonClickDelegate(OKClick);
            // The save runs before Close, so the store is written while the dialog and its
            // FileSafe panel still exist.
            CancelClicked += new ButtonClickDelegate(OKCancel);
        }

        // Initializes the dlg.
        public void InitialzeGld()
        {
            // Resize the dlg.
            BeResize = true;
        }

        // Click on OK.
        private void OKClick(Object sender, EventArgs e)
        {
            // Close the dialog.
            Close();
        }

        // Click on Cancel.
        private void OKCancel(Object sender, EventArgs e)
        {
            // Save the file safe.
            caller.globalVars.fileSafeManager.SaveFileSafe();

            // Close the dialog.
            Close();
        }

        // Add a new subfolder.
        public void AddNewSubfolder(string path)
        {
            // Action is add a new subfolder.
            action = "new_folder";

            // Run this action.
            ((FileSafe)InfoAreaControl).RunActions(path);
        }

        // Show the properties of a subfolder.
        public void ShowProperties(string subfolder)
        {
            // Action is show the properties of a subfolder.
            action = "properties";

            // Run this action.
            ((FileSafe)InfoAreaControl).RunActions(subfolder);
        }

        // Delete a subfolder.
        public void DeleteSubfolder(string subfolder)
        {
            // Action is delete subfolder.
            action = "delete";

            // Run this action.
            ((FileSafe)InfoAreaControl).RunActions(subfolder);
        }

        // Wipe a subfolder.
        public void WipeSubfolder(string subfolder)
        {
            // Action is wipe a subfolder.
            action = "wipe";

            // Run this action.
            ((FileSafe)InfoAreaControl).RunActions(subfolder);
        }

        // Rename a subfolder.
        public string RenameSubfolder(string subfolder)
        {
            // Action is rename a subfolder.
            action = "rename";

            // Run this action.
            return ((FileSafe)InfoAreaControl).RunActions(subfolder);
        }
    }
}
