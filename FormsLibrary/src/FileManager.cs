/*
 * Tracks files opened from encoded storage, keyed by file name, and moves each through a numeric
 * status: -1 waits to open, 0 is open, 3 and 4 ask for a close or an abort, 7 and 8 wait for the
 * window to go, 1 and 2 are idle or closed, and 9 failed to decode. A repeated DarkSchedule call
 * takes the shared locker and does two things. It decodes waiting files into a fresh temporary
 * folder, starts their program and finds its window. On every sixth call it also checks open files
 * whose windows have gone, encoding editable copies back and deleting their folder. Windows are
 * found by listing taskbar windows into the static wHandlesCur table as "title#####module"
 * entries. EnsureCloseOpenedFiles runs on exit or user change, and RefreshBookmarksNode with
 * RefreshOpenedFilesByUser save and load permanent entries as bookmark elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
namespace FormsLibrary
{
    /// <summary>
    /// The scheduler and EnsureCloseOpenedFiles take locker before walking openedFiles, so a timer
    /// tick and an exit path do not work on the table at once.
    /// </summary>
    public class FileManager
    {
        private GlobalVars gVars;
        /// <summary>
        /// Keyed by the file name given to AddOpenedFile or AddOpenedFileByProperty; Dictionary.Add
        /// throws on a duplicate name, which is why AddOpenedFileByProperty checks ContainsKey
        /// first.
        /// </summary>
        public Dictionary<string, OpenedFile> openedFiles;
        public List<string> copyDirs;
        public List<string> copyFiles;
        public DateTime copyTime;
        public bool searchShow;
        /// <summary>
        /// Lower-cased folder paths that CheckIfHidenFolder tests by substring.
        /// </summary>
        private List<String> hiddenPath;
        /// <summary>
        /// Static scratch table that each window enumeration clears and refills, shared by every
        /// FileManager instance; GetWinHandler relies on the snapshot taken just before a launch
        /// not being overwritten before it runs.
        /// </summary>
        private static Dictionary<IntPtr, String> wHandlesCur;
        private Locker locker;
        /// <summary>
        /// Static tick counter for DarkSchedule, cycling through 0 to 5.
        /// </summary>
        private static int timerCount;
        public FileManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.openedFiles = new Dictionary<String, OpenedFile>();
            this.searchShow = true;
            hiddenPath = new List<String>();
            // GetDirectoryName yields the parent of each path: for the app-data paths the folder
            // above the version folder, and for StartupPath, which is already a folder, the folder
            // above it.
            hiddenPath.Add(Path.GetDirectoryName(Application.CommonAppDataPath).ToLower());
            hiddenPath.Add(Path.GetDirectoryName(Application.ExecutablePath).ToLower());
            hiddenPath.Add(Path.GetDirectoryName(Application.LocalUserAppDataPath).ToLower());
            hiddenPath.Add(Path.GetDirectoryName(Application.StartupPath).ToLower());
            hiddenPath.Add(Path.GetDirectoryName(Application.UserAppDataPath).ToLower());
            // GetFolderPath can return an empty string for a folder that does not exist;
            // CheckIfHidenFolder skips empty entries.
            hiddenPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower());
            hiddenPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles).ToLower());
            hiddenPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToLower());
            hiddenPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu).ToLower());
            hiddenPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower());
            hiddenPath.Add(@"c:\windows");
            this.copyDirs = new List<String>();
            this.copyFiles = new List<String>();
            this.copyTime = System.DateTime.Now;

            // Re-creating the static table here drops any entries left by an earlier instance.
            wHandlesCur = new Dictionary<IntPtr, String>();
            this.locker = new Locker();
        }
        
        /// <summary>
        /// Meant to be called repeatedly from a timer; when Lock(0) returns false the tick does
        /// nothing.
        /// </summary>
        public void DarkSchedule()
        {
            if (this.LockOpenedFiles(0)) 
            {
                try 
                {
                    this.OpenWaitingFiles(false, "main");
                    // Trace: timerCount is compared before it is incremented, so calls see 0, 1,
                    // 2, 3, 4, 5. On the sixth call the comparison holds, the value becomes 6 and
                    // is reset to 0. CheckOpenedFilesEx therefore runs once per six ticks, and
                    // with false it cleans at most one file.
                    if (timerCount++ == 5) 
                    {
                        timerCount = 0;
                        this.CheckOpenedFilesEx(false);
                    }
                }
                finally 
                {
                    // Released in finally so an exception while opening or checking does not leave
                    // the table locked for later ticks and for EnsureCloseOpenedFiles.
                    this.UnLockOpenedFiles();
                }
            }
        }
        public bool LockOpenedFiles(int millisecond) 
        {
            return this.locker.Lock(millisecond);
        }
        public bool UnLockOpenedFiles() 
        {
            this.locker.UnLock();
            return true;
        }
        /// <summary>
        /// An error exit (-1) aborts open files without asking, and a normal exit (0) prompts
        /// first. The result is ignored, so garbage files are cleaned even when some copies stay
        /// open.
        /// </summary>
        public void CloseOpenedFiles(bool beErrorExit)
        {
            this.EnsureCloseOpenedFiles(beErrorExit ? -1 : 0); //是否有打开的文件，系统退出时的操作
            this.gVars.iou.CleanGarbageFiles(); //删除临时文件
        }
        /// <summary>
        /// Handles each status -1 entry: it decodes the entry, starts its program with the Open or
        /// OpenAsReadOnly verb chosen by of.update, finds the new window and brings it forward.
        /// Failures are gathered in dlgMsgList and shown once at the end. With emergence true only
        /// the first waiting entry is handled. Type "bookmark" swaps in the bookmark failure texts
        /// and keeps the list's earlier items, while other types clear the list first.
        /// </summary>
        public void OpenWaitingFiles(bool emergence, String type) 
        {	
			String caption = gVars.culture.GetCultureText("open_bookmark_title");
			String message1 = gVars.culture.GetCultureText("open_error_info");
			String message2 = gVars.culture.GetCultureText("open_error_info_more");
			if (type.Equals("bookmark")) {
				caption = gVars.culture.GetCultureText("open_bookmark_title");
				message1 = gVars.culture.GetCultureText("open_bookmark_failure");
				message2 = gVars.culture.GetCultureText("open_bookmark_failure_more");
			}
			else {
				gVars.dlgMsgList.CleanListItems();
			}
			
            // Only fields of the OpenedFile objects change inside the loop, never the dictionary
            // itself, so enumerating Keys stays valid.
            foreach (String wFile in this.openedFiles.Keys)
            {
                OpenedFile of = this.openedFiles[wFile];
                if (of.manageStatus == -1)
                {  
                    // A decode failure keeps status 9 as set by DecryptObjectFile and turns
                    // autoOpen off.
                    if (!this.DecryptObjectFile(of)) 
                    {
						gVars.dlgMsgList.AddItemToList(wFile);
                        of.autoOpen = false;
                        if (emergence) 
                        {
                            break;
                        }
                        continue;
                    }

					bool launched = true;
                    try
                    {
                        // Snapshot of the taskbar windows before the launch; GetWinHandler
                        // compares against it to spot the window the new program creates.
                        wHandlesCur.Clear();
                        UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);

                        // RunProcess falls back to the default action when the file type lacks the
                        // chosen verb. It returns null on the Unix path, which leaves only the
                        // window search.
                        Process p = this.RunProcess(of.decryptedFile, (of.update ? "Open" : "OpenAsReadOnly"), ProcessWindowStyle.Normal);

                        IntPtr winHandle = IntPtr.Zero;
                        if (p != null)
                        {
                            try
                            {
                                // MainWindowHandle can be zero while the program has not shown a
                                // window yet, and reading it throws once the process has exited.
                                // Both cases fall back to the window-diff search.
                                winHandle = p.MainWindowHandle;
                            }
                            catch 
                            {
                                winHandle = IntPtr.Zero;
                            }
                        }
                        if (winHandle == IntPtr.Zero) 
                        {
                            winHandle = this.GetWinHandler(of);
                        }
                        if (winHandle != IntPtr.Zero)
                        {
							UtilitiesAPI.SwitchToThisWindow(winHandle, true);							
                        }
                        // Stored even when the handle is still zero; while the file is in status
                        // 0, IsInWindows can later adopt a handle whose window entry contains the
                        // file name.
                        of.SetWindowProcess(winHandle, p);
                    }
                    catch
                    {
						// launched is false when launching failed. The temporary copy is then
						// deleted at once, and the file ends in status 1, or in status 2 if the
						// folder could not be removed.
						launched = false;
                    }
					if (!launched) 
                    {
                        try
                        {
                            // Deleting the folder recursively removes the decoded copy together
                            // with anything else placed beside it.
                            String cf = Path.GetDirectoryName(of.decryptedFile);
                            if (Directory.Exists(cf))
                            {
                                Directory.Delete(cf, true);
                            }
                            of.manageStatus = 1;
							gVars.dlgMsgList.AddItemToList(wFile);
                        }
                        catch
                        {
							of.manageStatus = 2; 
							gVars.dlgMsgList.AddItemToList(wFile);
                        }
                        of.updateWinHandle(IntPtr.Zero);
                    }
                    if (emergence) 
                    {
                        break;
                    }
                }
            }
			// Called once after the loop so every failure of this pass lands in one dialog.
			gVars.dlgMsgList.ShowMsgList(gVars.culture.GetCultureText("secret_data_manager"), 
											caption, message1, message2, "warning");  
        }
        /// <summary>
        /// Decodes of.workFileName into a new folder, named by a braced GUID, under
        /// Safeway.TempDataDir. On success it stores the decoded path in of.decryptedFile and
        /// records history action "4". An exception or an empty result ends with status 9, autoOpen
        /// off and false.
        /// </summary>
        private bool DecryptObjectFile(OpenedFile of) 
		{
            String decryptedFile = "";
            String destFolderPath = "";
            try
            {
                // A fresh folder for each opening keeps this copy's files apart and lets cleanup
                // delete the whole folder.
                destFolderPath = Safeway.TempDataDir + "\\" + System.Guid.NewGuid().ToString("b"); ;
                if (!Directory.Exists(destFolderPath))
                {
                    Directory.CreateDirectory(destFolderPath);
                }
                decryptedFile = gVars.iou.DecodeFile(gVars.iou.GetFileInfo(of.workFileName).FullName, destFolderPath, false);
            }
            catch
            {
                of.manageStatus = 9;
                of.autoOpen = false;
                decryptedFile = "";
            }

            // Both failure paths arrive here with an empty path, whether DecodeFile returned
            // nothing or the catch reset it, so they end alike.
            if (String.IsNullOrEmpty(decryptedFile))
            {
                of.autoOpen = false;
                of.manageStatus = 9;
                return false;
            }
            of.decryptedFile = decryptedFile;
            gVars.historyManager.AddNewAction("4", gVars.iou.GetFileInfo(of.workFileName).FullName);
            return true;
        }
        
        /// <summary>
        /// Runs CheckOneOpenedFileEx on each entry. With emergence false it stops after the first
        /// file actually cleaned, so a timer tick does at most one encode. With true it goes
        /// through every entry, as the forced-abort paths in EnsureCloseOpenedFiles need.
        /// </summary>
        public void CheckOpenedFilesEx(bool emergence)
        {
            foreach (String wFile in this.openedFiles.Keys)
            {
                if (this.CheckOneOpenedFileEx(wFile)) 
                {
                    if (!emergence) 
                    { 
                        break; 
                    }
                }	
            }
        }
        /// <summary>
        /// Advances one entry and returns true only when CleanOpenedFileEx succeeded. Statuses 0, 7
        /// and 8 only wait: they are cleaned once the window is gone and isFileReady accepts the
        /// copy. Status 3 asks the program to close its window, and status 4 kills the process or
        /// closes the window. When that does not end in a cleaned file, 3 becomes 7 and 4 becomes
        /// 8, so later checks just wait. Other statuses return false unchanged.
        /// </summary>
        private bool CheckOneOpenedFileEx(String wFile)
        {
            OpenedFile of = this.openedFiles[wFile];
            if (of.manageStatus == 0) 
            {
                // In status 0 with no handle known, IsInWindows tries to adopt one and reports
                // true, so such a file is not cleaned on this call.
                bool windowOpen = this.IsInWindows(of);
                if (!windowOpen) 
                {
                    if (gVars.iou.isFileReady(of.decryptedFile)) 
                    {
                        return this.CleanOpenedFileEx(of);
                    }
                }
            }
            else if (of.manageStatus == 7 || of.manageStatus == 8)
            {
                bool windowOpen = this.IsInWindows(of);
                if (!windowOpen)
                {
                    if (gVars.iou.isFileReady(of.decryptedFile))
                    {
                        return this.CleanOpenedFileEx(of);
                    }
                }
            }
            else if (of.manageStatus == 3) 
            {
                bool windowOpen = this.IsInWindows(of);
                try 
                {
                    if (!windowOpen) 
                    {
                        if (gVars.iou.isFileReady(of.decryptedFile)) 
                        {
                            return this.CleanOpenedFileEx(of);
                        }
                    }
                    else 
                    {
                        if (of.process != null)
                        {
                            if (of.winHandle == IntPtr.Zero) 
                            {
                                // When the launch gave no handle, one is looked up by the copy's
                                // file name in the window entries.
                                of.winHandle = this.GetWindowByName(of.decryptedFile);
                            }
                            if (of.winHandle != IntPtr.Zero)
                            {
                                UtilitiesAPI.SwitchToThisWindow(of.winHandle, true);
                            }
                            // CloseMainWindow returns false when the process has no main window,
                            // and the stored handle is then closed directly. Closing happens
                            // asynchronously, so WaitFileReady is called with 50 before cleaning
                            // is tried.
                            if (!of.process.CloseMainWindow() && of.winHandle != IntPtr.Zero) 
                            {
                                UtilitiesAPI.CloseWindowByHandle(of.winHandle);
                            }
                            if (gVars.iou.WaitFileReady(of.decryptedFile, 50)) 
                            {
                                return this.CleanOpenedFileEx(of);
                            }
                        }
                        else 
                        {
                            if (of.winHandle == IntPtr.Zero) 
                            {
                                of.winHandle = this.GetWindowByName(of.decryptedFile);
                            }
                            if (of.winHandle != IntPtr.Zero)
                            {
                                UtilitiesAPI.SwitchToThisWindow(of.winHandle, true);
                                UtilitiesAPI.CloseWindowByHandle(of.winHandle);
                                if (gVars.iou.WaitFileReady(of.decryptedFile, 50)) 
                                {
                                    return this.CleanOpenedFileEx(of);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // Reached when the close did not lead to a cleaned file, or an exception was
                // swallowed. Status 7 makes later checks only wait for the window to disappear,
                // and the copy is still encoded then.
                of.manageStatus = 7; 
            }
            else if (of.manageStatus == 4) 
            {
                bool windowOpen = this.IsInWindows(of);
                try
                {
                    if (!windowOpen) 
                    {
                        if (gVars.iou.isFileReady(of.decryptedFile)) 
                        {
                            return this.CleanOpenedFileEx(of);
                        }
                    }
                    else 
                    {
                        // HasExited is checked first because Kill on an exited process throws.
                        // Since CleanOpenedFileEx does not encode status 4, changes in the copy
                        // are dropped.
                        if (of.process != null && !of.process.HasExited) 
                        {
                            of.process.Kill();
                            if (gVars.iou.WaitFileReady(of.decryptedFile, 50)) 
                            {
                                return this.CleanOpenedFileEx(of);
                            }
                        }
                        else 
                        {
                            if (of.winHandle == IntPtr.Zero) 
                            {
                                of.winHandle = this.GetWindowByName(of.decryptedFile);
                            }
                            if (of.winHandle != IntPtr.Zero)
                            {
                                UtilitiesAPI.CloseWindowByHandle(of.winHandle);
                                if (gVars.iou.WaitFileReady(of.decryptedFile, 50)) 
                                {
                                    return this.CleanOpenedFileEx(of);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // Status 8 lets a later check delete the copy without encoding once the window is
                // gone.
                of.manageStatus = 8; 
            }
            return false;
        }	
        /// <summary>
        /// Encrypts the copy back only for editable files in status 0, 3 or 7. Aborted files (4 and
        /// 8) lose their changes. When that is done the status ends at 2 and the window handle is
        /// dropped. If encoding or deleting the folder throws, the copy and the status stay, so the
        /// file still counts as open and is tried again on a later check; false is returned.
        /// </summary>
        private bool CleanOpenedFileEx(OpenedFile of)
        {
            try
            {
                if (of.update) 
                {
                    if (of.manageStatus == 0 || of.manageStatus == 3 
						|| of.manageStatus == 7)  
                    {
                        gVars.iou.EncodeOpenedFile(of);
                    }
                }
                String cf = Path.GetDirectoryName(of.decryptedFile);
                if (Directory.Exists(cf))
                {
                    Directory.Delete(cf, true);
                }
            }
            catch 
            {
                return false;
            }
            of.manageStatus = 2; 
            of.updateWinHandle(IntPtr.Zero);
            return true;
        }	
        
        /// <summary>
        /// Rebuilds the current user's bookmark node from openedFiles. All children are removed,
        /// then one bookmark element is appended for each permanent entry, so non-permanent entries
        /// are not saved. Nothing happens when the user has no bookmark node. last_access is
        /// written as DateTime ticks and the flags as "1" or "0", the format
        /// RefreshOpenedFilesByUser reads back.
        /// </summary>
        public void RefreshBookmarksNode()
        {
            XmlNode openedFilesNode = this.gVars.userManager.GetCurrentBookmarks();
            if (openedFilesNode == null) { return; }
            openedFilesNode.RemoveAll();
            foreach (String wFile in this.openedFiles.Keys)
            {
                OpenedFile of = this.openedFiles[wFile];
                if (of.permanent) 
                {
                    String latest = Convert.ToString(of.latestAccess.Ticks);
                    XmlNode node = this.gVars.userManager.xmlUserDoc.CreateElement("bookmark");
                    ((XmlElement)node).SetAttribute("file_name", of.workFileName);
                    ((XmlElement)node).SetAttribute("last_access", latest);
                    ((XmlElement)node).SetAttribute("update", of.update ? "1" : "0");
                    ((XmlElement)node).SetAttribute("auto_open", of.autoOpen ? "1" : "0");
                    ((XmlElement)node).SetAttribute("permanent", of.permanent ? "1" : "0");
                    openedFilesNode.AppendChild(node);
                }
            }
        }
        /// <summary>
        /// Statuses not listed, such as 5 or 6, give an empty caption; 7 and 8 share the
        /// wait-to-close text.
        /// </summary>
        public String GetSatausName(int manageStatus)
        {
            String caption = "";
            switch (manageStatus)
            {
                case -1:
                    caption = gVars.culture.GetCultureText("wait_to_open");
                    break;
                case 0:
                    caption = gVars.culture.GetCultureText("opening");
                    break;
                case 1:
                    caption = gVars.culture.GetCultureText("no_operation");
                    break;
                case 2:
                    caption = gVars.culture.GetCultureText("closed");
                    break;
                case 3:
                    caption = gVars.culture.GetCultureText("request_close");
                    break;
                case 4:
                    caption = gVars.culture.GetCultureText("request_abort");
                    break;
                case 7:
				case 8:
                    caption = gVars.culture.GetCultureText("wait_to_close");
                    break;
                case 9:
                    caption = gVars.culture.GetCultureText("not_available");
                    break;
            }
            return caption;
        }
        /// <summary>
        /// Mirrors GetSatausName; unlisted statuses stay Black, the same as 1 and 2.
        /// </summary>
        public Color GetSatausColor(int manageStatus)
        {
            Color color = Color.Black;
            switch (manageStatus)
            {
                case -1:
                    color = Color.BlueViolet;
                    break;
                case 0:
                    color = Color.Purple;
                    break;
                case 1:
                    color = Color.Black;
                    break;
                case 2:
                    color = Color.Black;
                    break;
                case 3:
                    color = Color.Orange;
                    break;
                case 4:
                    color = Color.OrangeRed;
                    break;
                case 7:
				case 8:
                    color = Color.Red;
                    break;
                case 9:
                    color = Color.DarkGray;
                    break;
            }
            return color;
        }
        /// <summary>
        /// Counts the user's entries that hold a live decoded copy: statuses 0, 3, 4, 7 and 8.
        /// Waiting (-1), idle (1), closed (2) and failed (9) entries are left out. A null or empty
        /// userId means the current user. For example, two files in status 0 and one in status 2
        /// give 2.
        /// </summary>
        public int OpenedFileNumberByUserId(String userId) 
        {
            if (String.IsNullOrEmpty(userId)) { userId = this.gVars.userManager.GetCurrentValue("user_id"); }
            int fns = 0;

            foreach (String wFile in this.openedFiles.Keys)
            {
                OpenedFile of = this.openedFiles[wFile];
                if (userId.Equals(of.userId))
                {
                    if (of.manageStatus == 0 || of.manageStatus == 3 
						|| of.manageStatus == 4 || of.manageStatus == 7
						|| of.manageStatus == 8) 
                    {
                        fns++;
                    }
                }
            }
            return fns;
        }
        /// <summary>
        /// callType picks the prompt, going by the culture keys read below: 0 is a normal exit, 1
        /// log out, 2 change user and 3 delete user; CloseOpenedFiles passes -1 for a forced abort
        /// on error exit. Types 1 to 3 wait 2000 for the lock instead of 5000 and pass showTip 1 to
        /// the opened-files view. The result is true only when the lock was taken and no live copy
        /// of the current user remains afterwards.
        /// </summary>
        public bool EnsureCloseOpenedFiles(int callType) 
        {
            int holdTime = 5000;
            bool allClosed = true;
            int showTip = 0;
            if (callType == 1 || callType == 2 || callType == 3) 
            {
                holdTime = 2000;
                showTip = 1;
            }
            if (this.LockOpenedFiles(holdTime))
            {
                try 
                {
                    // Nothing is prompted or aborted when the current user has no live copy.
                    if (this.OpenedFileNumberByUserId("") != 0)
                    {
                        String info = "";
                        if (callType == 0)
                        {
                            info = this.gVars.culture.GetCultureText("promote_before_close_title");
                        }
                        else if (callType == 1)
                        {
                            info = this.gVars.culture.GetCultureText("prompt_log_out");
                        }
                        else if (callType == 2)
                        {
                            info = this.gVars.culture.GetCultureText("prompt_change_user");
                        }
                        else if (callType == 3)
                        {
                            info = this.gVars.culture.GetCultureText("promote_delete_user");
                        }
                        if (callType == -1) 
                        {
                            // Marks every open (0) or closing (3) entry, whatever its user, as an
                            // abort (4), then checks all entries at once; entries already in 7 or
                            // 8 keep their status.
                            foreach (String wFile in this.openedFiles.Keys)
                            {
                                OpenedFile of = this.openedFiles[wFile];
                                if (of.manageStatus == 0 || of.manageStatus == 3)
                                {
                                    of.manageStatus = 4;
                                }
                            }
                            this.CheckOpenedFilesEx(true);
                        }
                        else
                        {
                            // The count below is taken after this view returns, so whatever was
                            // closed through it is reflected in the result.
                            gVars.showOpenedFiles(null, showTip, info);
                        }
                    }
                    allClosed = (this.OpenedFileNumberByUserId("") == 0);
                    // Only a normal exit falls back to forcing aborts; log out, user change and
                    // delete user return false instead and leave the files open.
                    if (!allClosed && callType == 0)
                    {
                        foreach (String wFile in this.openedFiles.Keys)
                        {
                            OpenedFile of = this.openedFiles[wFile];
                            if (of.manageStatus == 0 || of.manageStatus == 3)
                            {
                                of.manageStatus = 4;
                            }
                        }
                        this.CheckOpenedFilesEx(true);
                    }
                }
                finally 
                {
                    // Runs for every call that took the lock, so permanent entries are stored even
                    // if closing threw.
                    this.RefreshBookmarksNode();
                    this.gVars.fileManager.UnLockOpenedFiles();
                }
            }
            else
            {
                allClosed = false;
            }
            return allClosed;
        }
        /// <summary>
        /// Builds a status line counting live copies (0, 3, 4, 7, 8) of the current user and of
        /// other users. For example, 2 own and 1 other give the open_file_number text, " 2; ", the
        /// open_file_number_1 text and " 1". No live copies give an empty string, and the
        /// other-user part appears only when its count is above 0.
        /// </summary>
        public String OpenedFileMsg()
        {
            String userId = this.gVars.userManager.GetCurrentValue("user_id");
            int fns = 0;
            int fnsOther = 0;
            foreach (String wFile in this.openedFiles.Keys)
            {
                OpenedFile of = this.openedFiles[wFile];
                if (of.manageStatus == 0 || of.manageStatus == 3
					|| of.manageStatus == 4 || of.manageStatus == 7
					|| of.manageStatus == 8) 
                {
                    if (userId.Equals(of.userId)) 
                    {
                        fns++;
                    } 
                    else 
                    {
                        fnsOther++;
                    }
                }
            }
            if ((fns + fnsOther) == 0) { return ""; }
            String msg = gVars.culture.GetCultureText("open_file_number") + " " + fns;
            if (fnsOther > 0)
            {
                msg = msg + "; " + gVars.culture.GetCultureText("open_file_number_1") + " " + fnsOther;
            }
            return msg;
        }	
		/// <summary>
		/// Case-insensitive substring test against hiddenPath, so any path inside a listed folder
		/// matches, and so does any path that merely contains one. Both "C:\Windows\Temp" and
		/// "c:\windowsold" match "c:\windows".
		/// </summary>
		public bool CheckIfHidenFolder(String path) 
		{
            path = path.ToLower();
            foreach (String hPath in hiddenPath)
            {
                if (hPath.Length > 0 && path.IndexOf(hPath) > -1)
                {
                    return true;
                }
            }
            return false;
		}
        /// <summary>
        /// Wraps the three-argument form with no verb and turns any failure into null. Callers
        /// therefore cannot tell a failed start from the Unix path, which also returns null.
        /// </summary>
        public Process RunProcess(String _fileName)
        {
            try
            {
                return RunProcess(_fileName, "", ProcessWindowStyle.Normal);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Throws when the file cannot be handed to a program. The verb is used when the file's
        /// type offers it; otherwise the type's default action runs.
        /// </summary>
        public Process RunProcess(String _fileName, String verb, ProcessWindowStyle pws)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(_fileName);
                psi.Verb = Array.IndexOf(psi.Verbs, verb) > -1 ? verb : "";
                psi.WindowStyle = pws;
                return Process.Start(psi);
            }
            catch
            {
                // Mono on Linux does not hand a document to its default program (it needs the
                // execute bit), so xdg-open is asked to. The process returned would be xdg-open's,
                // not the program's, so none is returned and the window alone is followed.
                if (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists(_fileName))
                {
                    try
                    {
                        Process.Start("xdg-open", "\"" + Path.GetFullPath(_fileName) + "\"").Dispose();
                        return null;
                    }
                    catch
                    {
                    }
                }
                // throw; rethrows the original Process.Start exception with its stack, not the one
                // from xdg-open.
                throw;
            }
        }
        /// <summary>
        /// True when owner_id equals the current user_id, or the current subscription email is one
        /// of the ';'-separated owner and share addresses. The list is owner + ";" + shares: owner
        /// A and shares "B;C" give "A;B;C". A missing owner gives just the shares, and no shares
        /// leave "A;" with a trailing divider.
        /// </summary>
        public bool BelongToCurrentUser(String owner_id, String owner_email, String share_emails)
        {
            String cs_email = this.gVars.userManager.GetCurrentValue("subscription_email");
            String cs_id = this.gVars.userManager.GetCurrentValue("user_id");
            if (String.IsNullOrEmpty(owner_email)) 
            {
                owner_email = "";
            }
            else 
            {
                owner_email += ";";
            }
            if (!String.IsNullOrEmpty(share_emails))
            {
                owner_email += share_emails;
            }
            if (owner_id.Equals(cs_id) || (!String.IsNullOrEmpty(owner_email) && CommonTools.ContainsByDivider(owner_email, cs_email, ';'))) 
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces the whole table with the bookmarks under node, as written by
        /// RefreshBookmarksNode; a null node leaves it empty. Each entry gets the current user id
        /// through AddOpenedFile. A file name that appears twice makes Dictionary.Add throw and
        /// ends the load part-way.
        /// </summary>
        public void RefreshOpenedFilesByUser(XmlNode node)
        {
            this.openedFiles.Clear();
            if (node == null) { return; }
            foreach (XmlElement bookmark in node.ChildNodes)
            {
                DateTime latestAccess = new DateTime();
                try
                {
                    // Missing or unparseable ticks leave the default DateTime with ticks 0. So do
                    // ticks outside DateTime's range, because the constructor throws inside the
                    // try.
                    if (bookmark.GetAttribute("last_access").Length > 0)
                    {
                        Int64 ticks = Convert.ToInt64(bookmark.GetAttribute("last_access"));
                        latestAccess = new System.DateTime(ticks);
                    }
                }
                catch
                {
                    latestAccess = new System.DateTime(); // reset to initial value
                }

                this.AddOpenedFile(bookmark.GetAttribute("file_name"), bookmark.GetAttribute("update").Equals("1"),
                        bookmark.GetAttribute("auto_open").Equals("1"), bookmark.GetAttribute("permanent").Equals("1"), latestAccess);
            }
        }
        /// <summary>
        /// A header that cannot be read leaves newDoc null and the entry is still added, with the
        /// current user as its owner.
        /// </summary>
        public OpenedFile AddOpenedFile(String fileName, bool update, bool autoOpen, bool permanent, System.DateTime latestAccess)
        {
            XmlDocument newDoc = null;
            try
            {
                newDoc = this.gVars.iou.ReadSDMHeaderGeneric(gVars.iou.GetFileInfo(fileName).FullName);
            }
            catch
            {
            }

            OpenedFile of = new OpenedFile(fileName, this.gVars.userManager.GetCurrentValue("user_id"),
                                                    newDoc, update, autoOpen, permanent, latestAccess);
            this.openedFiles.Add(fileName, of);
            return of;
		} 	
		/// <summary>
		/// Returns "" on success, or the title and failure text joined by "|". For a known file the
		/// flags are overwritten first. Asking to auto-open then re-queues the file (status -1)
		/// only from idle (1) or closed (2); any other status yields the failure text, with the new
		/// flags kept. A new file gets an empty sslPw and the current user.
		/// </summary>
		public String AddOpenedFileByProperty(String _fileName, XmlDocument _xDoc, bool _update, bool _autoOpen, bool _permanent) 
		{
            if (this.openedFiles.ContainsKey(_fileName))
            {
                int status = this.openedFiles[_fileName].manageStatus;
                this.openedFiles[_fileName].update = _update;
                this.openedFiles[_fileName].autoOpen = _autoOpen;
                this.openedFiles[_fileName].permanent = _permanent;
                if (_autoOpen)
                {
                    if (status == 1 || status == 2)
                    {
                        this.openedFiles[_fileName].manageStatus = -1;
                    }
                    else
                    {
                        return gVars.culture.GetCultureText("open_bookmark_title")
                            + "|" + gVars.culture.GetCultureText("open_bookmark_failure");
                    }
                }
            }
            else
            {
                String sslPw = "";
                OpenedFile of = new OpenedFile(_fileName, sslPw, this.gVars.userManager.GetCurrentValue("user_id"),
                                                                        _xDoc, _update, _autoOpen, _permanent);
                this.openedFiles.Add(_fileName, of);
            }
            return "";
		} 
        /// <summary>
        /// Enumerates afresh and returns the first window found whose "title#####module" entry
        /// contains the copy's file name with extension, case-insensitively. For example,
        /// "report.txt" matches "report.txt - Editor#####...". Zero when none matches.
        /// </summary>
        private IntPtr GetWindowByName(String filePath)
        {
            String findName = Path.GetFileName(filePath).ToLower();
            wHandlesCur.Clear();
            UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);
            foreach (IntPtr ipr in wHandlesCur.Keys)
            {
                if (wHandlesCur[ipr].ToLower().Contains(findName))
                {
                    return ipr;
                }
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Finds the window a launch created by comparing against the snapshot taken just before
        /// RunProcess. Before {A,B} and after {A,B,C,D} leave {C,D} as new; if only C's entry
        /// contains the copy's name without extension, C is returned. Zero when no window is new,
        /// or when the name matches none or several.
        /// </summary>
        private IntPtr GetWinHandler(OpenedFile of)
        {
            // The snapshot is copied out because the next enumeration clears the shared table.
            Dictionary<IntPtr, String> orgHandles = new Dictionary<IntPtr, String>();
            foreach (IntPtr ipr in wHandlesCur.Keys)
            {
                orgHandles.Add(ipr, wHandlesCur[ipr]);
            }
            wHandlesCur.Clear();
            UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);
            foreach (IntPtr ipr in orgHandles.Keys)
            {
                if (wHandlesCur.ContainsKey(ipr))
                {
                    wHandlesCur.Remove(ipr);
                }
            }
            if (wHandlesCur.Count == 1)
            {
                foreach (IntPtr ipr in wHandlesCur.Keys)
                {
                    return ipr;
                }
            }
            else if (wHandlesCur.Count > 1)
            {
                String findName = Path.GetFileNameWithoutExtension(of.decryptedFile).ToLower();
                int findNumber = 0;
                IntPtr findIpt = IntPtr.Zero;
                foreach (IntPtr ipr in wHandlesCur.Keys)
                {
                    if (wHandlesCur[ipr].ToLower().Contains(findName))
                    {
                        findNumber++;
                        findIpt = ipr;
                    }
                }
                if (findNumber == 1)
                {
                    return findIpt;
                }
            }
            return IntPtr.Zero;
        }	
        /// <summary>
        /// Reports whether the entry's window is still present. In status 0 with no handle, each
        /// matching window not held by another entry is passed to updateWinHandle in turn, and true
        /// is returned regardless. Otherwise the stored handle must still be a taskbar window whose
        /// title equals of.winTitle exactly. Entry "T#####module" starts with "T#####" only when
        /// the title is T, so a handle now showing a new title counts as gone.
        /// </summary>
        private bool IsInWindows(OpenedFile of)
        {
            if (of.manageStatus == 0 && of.winHandle == IntPtr.Zero)
            {
                String findName = Path.GetFileName(of.decryptedFile).ToLower();
                wHandlesCur.Clear();
                UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);
                foreach (IntPtr ipr in wHandlesCur.Keys)
                {
                    if (wHandlesCur[ipr].ToLower().Contains(findName) && this.IsNewHandlerOfOpenedFiles(ipr))
                    {
                        of.updateWinHandle(ipr);
                    }
                }
                return true;
            }
            else 
            {
                wHandlesCur.Clear();
                UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);
                if (wHandlesCur.ContainsKey(of.winHandle))
                {
                    if (wHandlesCur[of.winHandle].StartsWith(of.winTitle + "#####"))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }	
       }
        /// <summary>
        /// True when ipr is among the current taskbar windows; as a side effect it refills the
        /// shared table.
        /// </summary>
        private bool IsWinExisting(IntPtr ipr)
        {
            wHandlesCur.Clear();
            UtilitiesAPI.EnumDesktopWindows(IntPtr.Zero, new SDMCallBack(this.EnumWindowCallBack), 0);
            if (wHandlesCur.ContainsKey(ipr))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Called for each desktop window by EnumDesktopWindows. It keeps taskbar windows only,
        /// reading the title and module file name into 1024-character buffers and joining them with
        /// "#####". Returning true keeps the enumeration going.
        /// </summary>
        private bool EnumWindowCallBack(int hwnd, int lParam)
        {
            StringBuilder sb = new StringBuilder(1024);
            StringBuilder sb1 = new StringBuilder(1024);
            if (UtilitiesAPI.IsTaskbarWindow(hwnd))
            {
                UtilitiesAPI.GetWindowModuleFileName(hwnd, sb1, 1024);
                UtilitiesAPI.GetWindowText(hwnd, sb, 1024);
                wHandlesCur.Add((IntPtr)hwnd, sb.ToString() + "#####" + sb1.ToString());
            }
            return true;
        }
        /// <summary>
        /// Stores the title followed by the separator with an empty module part, so the
        /// StartsWith(title + "#####") test in IsInWindows also works on these entries.
        /// </summary>
        private bool EnumChildCallBack(int hwnd, int lParam)
        {
            StringBuilder sb = new StringBuilder(1024);
            UtilitiesAPI.GetWindowText(hwnd, sb, 1024);
            wHandlesCur.Add((IntPtr)hwnd, sb.ToString() + "#####");
            return true;
        }
        /// <summary>
        /// Matches on workFileName rather than the dictionary key. Unlike OpenedFileNumberByUserId,
        /// it also counts waiting (-1) entries and entries of any user.
        /// </summary>
        public bool IsOpened(String fileName)
        {
            foreach (OpenedFile of in this.openedFiles.Values)
            {
                if (of.workFileName.Equals(fileName))
                {
                    if (of.manageStatus == -1 || of.manageStatus == 0 || of.manageStatus == 3
						|| of.manageStatus == 4 || of.manageStatus == 7 || of.manageStatus == 8)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// False when any tracked entry already holds ip, so IsInWindows does not bind one window
        /// to two files.
        /// </summary>
        private bool IsNewHandlerOfOpenedFiles(IntPtr ip)
        {
            foreach (OpenedFile of in this.openedFiles.Values)
            {
                if (ip == of.winHandle) 
                {
                    return false;
                }
            }
            return true;
        }
	}
}
