/*
 * Shows a bookmarks control inside a CompanyDefault dialog and decides what its buttons do. The
 * callType passed to the constructor picks the mode. With 0, the window's close button is removed
 * and OK may also close the calling main form. Any other value makes OK simply close the dialog.
 * InitialzeGld fills the grid and then shows the dialog modally, so it must be the call that opens
 * it.
 */
using System;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
    class DlgBookmarks : CompanyDefault
    {
        SecretDataManagerForm caller;
        int callType;

        public DlgBookmarks(SecretDataManagerForm _caller, int _callType, String message)
            : base(
             false, true, _caller.globalVars.culture.GetCultureText("close"),
             true, _caller.globalVars.culture.GetCultureText("close"),
             false,
             _caller.globalVars.culture.GetCultureText("secret_data_manager"),
             message,
             SecretDataManager.Properties.Resources.star48,
             new bookmarks(_caller, _callType), 
             FormBorderStyle.FixedDialog)
        {
            caller = _caller;
            callType = _callType;
            // In mode 0 the title bar close button is removed, leaving the dialog's own buttons to
            // close it.
            if (callType == 0)
            {
                UtilitiesAPI.RemoveCloseButton(this);                
            }
            base.OKClicked += OKClick;
            base.CancelClicked += OKCancel;
        }

        public void  InitialzeGld()
        {
            base.BeResize = false;
            ((bookmarks)InfoAreaControl).InitializeGridByUser();
	        this.ShowDialog();
        }

        private void OKClick(object sender, EventArgs e)
        {
            if (callType == 0)
            {
                // The dialog and the caller both close only when the bookmarks control reports
                // that no file is opened; otherwise the user is asked first.
                if (((bookmarks)InfoAreaControl).CheckNoFileOpened())
                {

                    this.Close();
                    caller.Close();
                }
                else
                {
                    String[] results = caller.globalVars.dlgAsk.ShowAsk(
                         caller.globalVars.culture.GetCultureText("secret_data_manager"),
                         caller.globalVars.culture.GetCultureText("promote_before_close_title"),
                         caller.globalVars.culture.GetCultureText("promote_before_close"),
                         "ask", 0, 0);

                    // Only an "ok" answer closes the dialog, and in this branch the main form
                    // stays open. A null or any other answer keeps the dialog shown.
                    if (results[0] != null && results[0].Equals("ok"))
                    {
                        this.Close();
                    }
                }
            }
            else
            {
                this.Close();
            }
        }

        private void OKCancel(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
