/*
 * Public state for one opened file: work and decrypted file names, user id, a status number and
 * flags, the process and window handle with its title, and the latest access time. Both
 * constructors take the XML header and the update, autoOpen and permanent flags. One also takes a
 * latest access time; the other takes an extra password string instead.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace FormsLibrary
{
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

        public OpenedFile(string _workFileName, string _userId, XmlDocument _sdmHeader, bool _update, bool _autoOpen, bool _permanent, DateTime _latestAccess)
        {
            throw new NotImplementedException();
        }

        public OpenedFile(string _workFileName, string _sslPw, string _userId, XmlDocument _sdmHeader, bool _update, bool _autoOpen, bool _permanent)
        {
            throw new NotImplementedException();
        }

        public void SetWindowProcess(IntPtr _winHandle, Process p)
        {
            throw new NotImplementedException();
        }

        public void updateWinHandle(IntPtr _winHandle)
        {
            throw new NotImplementedException();
        }
    }
}
