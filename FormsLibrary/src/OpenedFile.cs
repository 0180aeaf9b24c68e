using System;
using System.Diagnostics;
using System.Text;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// One bookmarked or opened encrypted file of FileManager.openedFiles. The status codes are
    /// those FileManager.GetSatausName names.
    /// </summary>
    public class OpenedFile
    {
        public int manageStatus;
        public bool autoOpen;
        public bool update;
        public bool permanent;
        public string decryptedFile;
        public string workFileName;
        public string userId;
        public Process process;
        public IntPtr winHandle;
        public string winTitle;
        public DateTime latestAccess;

        /// <summary>
        /// A saved bookmark. It waits to open (-1) when it opens automatically, and has no
        /// operation (1) otherwise.
        /// </summary>
        public OpenedFile(string _workFileName, string _userId, XmlDocument _sdmHeader, bool _update, bool _autoOpen, bool _permanent, DateTime _latestAccess)
        {
            this.workFileName = _workFileName;
            this.userId = _userId;
            this.update = _update;
            this.autoOpen = _autoOpen;
            this.permanent = _permanent;
            this.latestAccess = _latestAccess;
            this.decryptedFile = "";
            this.winHandle = IntPtr.Zero;
            this.winTitle = "";
            this.process = null;
            this.manageStatus = (_autoOpen ? -1 : 1);
        }

        /// <summary>
        /// A file the user opens now.
        /// </summary>
        public OpenedFile(string _workFileName, string _sslPw, string _userId, XmlDocument _sdmHeader, bool _update, bool _autoOpen, bool _permanent)
            : this(_workFileName, _userId, _sdmHeader, _update, _autoOpen, _permanent, DateTime.Now)
        {
        }

        /// <summary>
        /// After the launch: the file is opening (0), with the process and the window found for
        /// it, whose title is kept.
        /// </summary>
        public void SetWindowProcess(IntPtr _winHandle, Process p)
        {
            this.process = p;
            this.updateWinHandle(_winHandle);
            this.latestAccess = DateTime.Now;
            this.manageStatus = 0;
        }

        /// <summary>
        /// Binds the window and reads its title again; IntPtr.Zero drops both.
        /// </summary>
        public void updateWinHandle(IntPtr _winHandle)
        {
            this.winHandle = _winHandle;
            this.winTitle = "";
            if (_winHandle != IntPtr.Zero)
            {
                StringBuilder sb = new StringBuilder(1024);
                UtilitiesAPI.GetWindowText(_winHandle.ToInt32(), sb, 1024);
                this.winTitle = sb.ToString();
            }
        }
    }
}
