/*
 * Shows a fixed-border properties dialog for one path, built on the CompanyDefault dialog base
 * with a propertiesTabPanel as its content. The constructor picks a folder or file heading for the
 * message text, and both dialog buttons just close the form.
 */
using System;
using System.Windows.Forms;
using FormsLibrary;
using SecretDataManager.Properties;

namespace SecretDataManager
{
    internal class DlgProperties : CompanyDefault
    {
        private SecretDataManagerForm caller;
        public string pathFile;
        public int appType;

        public DlgProperties(SecretDataManagerForm _caller, string _pathFile, int _appType)
            : base(false, true, _caller.globalVars.culture.GetCultureText("close"), true, _caller.globalVars.culture.GetCultureText("cancel"), false, _caller.globalVars.culture.GetCultureText("secret_data_manager"), "fake message", Resources.property, new propertiesTabPanel(_caller,_pathFile,_appType), System.Windows.Forms.FormBorderStyle.FixedDialog)
        {
            this.caller = _caller;
            // The stored path is converted to absolute form, while the tab panel and the folder
            // test below still use the path as given.
            pathFile = _caller.globalVars.iou.TransToAbsFilePath(_pathFile);
            appType = _appType;
            // A trailing backslash marks a folder: "docs\" gets the folder heading, "docs\a.txt"
            // the file heading.
            if (_pathFile.EndsWith("\\"))
            {
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("folder_properties");
            }
            else
            {
                ApplicationMessage = _caller.globalVars.culture.GetCultureText("file_properties");
            }
            // Both handlers only call Close, so OK and Cancel end the dialog the same way.
            OKClicked += OKClick;
            CancelClicked += OKCancel;
        }

        /// <summary>
        /// The constructor does not set BeResize, so this must be called separately to turn it on.
        /// </summary>
        public void InitialzeGld()
        {
            BeResize = true;
        }

        private void OKClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
