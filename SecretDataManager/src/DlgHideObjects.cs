using System;
using System.Windows.Forms;

namespace SecretDataManager
{
    // This dialog shows a dialog with OK and Cancel buttons.
    internal class DlgHideObjects : FormsLibrary.CompanyDefault
    {
        // The main form.
        private SecretDataManagerForm caller;

        // Objects should be hidden?
        private bool beHideName;

        // Item should be hidden in the file?
        private bool beHideInFile;


        // Constructor of the default dialog with buttons.
        public DlgHideObjects(SecretDataManagerForm _caller, bool _beHideName, bool _beHideInFile) : base(false, true, _caller.globalVars.culture.GetCultureText("close"), true, _caller.globalVars.culture.GetCultureText("cancel"), false, _caller.globalVars.culture.GetCultureText("secret_data_manager"), _caller.globalVars.culture.GetCultureText("hide_objects_manager"), Properties.Resources.hide, new HideObjects(_caller, _beHideName, _beHideInFile), System.Windows.Forms.FormBorderStyle.FixedDialog)
        {
            // The caller and both flags are also handed to the HideObjects panel built in the base
            // call; these copies keep them on the dialog itself.
            caller = _caller;
            beHideName = _beHideName;
            beHideInFile = _beHideInFile;

            // OK and Cancel both only close this dialog, so nothing here acts on the panel's state
            // when it is dismissed either way.
            OKClicked += new ButtonClickDelegate(OKClick);
            // Cancel is wired to the same plain close as OK; unlike the file safe dialog, no save
            // runs here.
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
            // Close the dialog.
            Close();
        }       
    }
}
