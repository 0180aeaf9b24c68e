/*
 * Keeps the current user's file safe in step between the folder and file records under the user's
 * XML node and the directories on disk. Almost every public method first resolves the safe element
 * through GetSafeElement, which creates the element and its root folder on demand; with no current
 * user it returns null and the method does nothing. Directory paths are rebuilt from that element
 * on each call, so a changed location or user takes effect at once. XML changes reach storage only
 * through SaveFileSafe, which hands off to userManager.SaveUsers, and the shared dialogs in gVars
 * ask for confirmation and report failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The file safe of the current user (gVars.fileSafeManager).
    /// The safe's data is kept in the user's XML in the store, as the bookmarks and host files are:
    /// a "file_safe" element under the user (attributes "location" and "last_maintain") with one
    /// "folder" element per safe folder (attribute "name" and the settings FileSafeGeneral reads and
    /// writes) and, under each folder, one "file" element per encrypted file (attributes "name" and
    /// "checksum"). The first folder element stands for the safe's root; its name is the culture
    /// text of "file_safe".
    /// On disk the user's safe is location\user_id: the encrypted files under "encrypted" (one
    /// directory per folder) and their archived copies under "archive" in the same layout. An
    /// archived copy is named after its file plus "." and the time it was archived
    /// (yyyyMMddHHmmssfff).
    /// </summary>
    public class FileSafeManager
    {
        private GlobalVars gVars;

        private const string EncryptedDirName = "encrypted";
        private const string ArchiveDirName = "archive";
        /// <summary>
        /// Seventeen characters, all digits once formatted. GetArchivedFileBaseName depends on that
        /// length, and since the stamp is fixed-width, an ordinal sort of one file's copies is also
        /// a sort by time.
        /// </summary>
        private const string StampFormat = "yyyyMMddHHmmssfff";

        public FileSafeManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        /// <summary>
        /// Called when the current user changes, and with no user at all from GlobalVars. Makes
        /// the user's safe element, root folder element and directories ready.
        /// </summary>
        public void ChangeLoginUser()
        {
            // GetSafeElement also creates the file_safe and root folder elements when they are
            // missing; with no current user it returns null and nothing is created.
            if (this.GetSafeElement() == null)
            {
                return;
            }
            this.GetSafeLocationUserRoot();
        }

        public void SaveFileSafe()
        {
            if (this.GetSafeElement() != null)
            {
                this.gVars.userManager.SaveUsers();
            }
        }

        /// <summary>Once a day: trims every file's archived copies to its folder's depth.</summary>
        public void MaintainDaily()
        {
            XmlElement safe = this.GetSafeElement();
            if (safe == null)
            {
                return;
            }
            // Only the date part is compared, so a second call on the same day returns at once.
            // last_maintain is set after the loop, so a run that throws leaves the day unmarked
            // and the next call tries again.
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (today.Equals(safe.GetAttribute("last_maintain")))
            {
                return;
            }
            foreach (XmlElement folder in this.GetFolderElements())
            {
                string archiveDir = this.GetArchiveDirByFolder(folder);
                if (!Directory.Exists(archiveDir))
                {
                    continue;
                }
                // The archived file names: the name without its time stamp.
                List<string> names = new List<string>();
                // Files whose names lack a '.' plus 17-digit tail are not archived copies and are
                // skipped.
                foreach (FileInfo fi in new DirectoryInfo(archiveDir).GetFiles())
                {
                    string name = GetArchivedFileBaseName(fi.Name);
                    if (name != null && !names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
                foreach (string name in names)
                {
                    // The band is the encrypted file's size, or the newest copy's when the file is gone.
                    string fileFullPath = Path.Combine(this.GetDirByFolder(folder), name);
                    List<string> copies = GetArchivedCopies(archiveDir, name);
                    // copies cannot be empty, because name came from a file in this very directory
                    // that matches the name plus ".*" pattern; copies[0] is the newest.
                    long length = File.Exists(fileFullPath) ? new FileInfo(fileFullPath).Length : new FileInfo(copies[0]).Length;
                    // With default settings, a 2 MB file falls in the 5m band at depth 5, so all
                    // but its five newest copies are deleted.
                    TrimArchived(archiveDir, name, this.GetArchiveDepth(folder, length));
                }
            }
            safe.SetAttribute("last_maintain", today);
            this.SaveFileSafe();
        }

        public string GetSafeLocation()
        {
            return LocationOf(this.GetSafeElement());
        }

        /// <summary>The location a user's "file_safe" element names; the default one when it names none.</summary>
        private static string LocationOf(XmlElement safe)
        {
            // A missing element and an empty location attribute both fall back to the FileSafe
            // folder under Safeway.LocalDataDir. GetSafeLocation uses this for the current user,
            // and CheckIfFileSafeFolders uses it for every user.
            if (safe == null || String.IsNullOrEmpty(safe.GetAttribute("location")))
            {
                return Path.Combine(Safeway.LocalDataDir, "FileSafe");
            }
            return safe.GetAttribute("location");
        }

        /// <summary>The user's encrypted files (no trailing separator); made when missing.</summary>
        public string GetSafeLocationUserRoot()
        {
            string userRoot = Path.Combine(this.GetSafeLocationUser(), EncryptedDirName);
            // With no current user, GetUserId is "" and the path is location\encrypted, so nothing
            // is created. I/O and permission errors from creation are swallowed; callers get the
            // path either way and must check Directory.Exists themselves.
            if (this.GetUserId().Length > 0 && !Directory.Exists(userRoot))
            {
                try
                {
                    Directory.CreateDirectory(userRoot);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return userRoot;
        }

        public string GetSafeLocationUserRootArchive()
        {
            // Not created here; ArchiveFile creates the per-folder archive directory before its
            // first copy.
            return Path.Combine(this.GetSafeLocationUser(), ArchiveDirName);
        }

        /// <summary>
        /// Moves the user's safe (encrypted files and archives) into the chosen folder, which
        /// becomes the new location.
        /// </summary>
        public void ChangeSafeLocation(string newRootDir)
        {
            XmlElement safe = this.GetSafeElement();
            if (safe == null || String.IsNullOrEmpty(newRootDir))
            {
                return;
            }
            // Trailing separators are stripped so paths combine and compare uniformly. A drive
            // given as "D:\" becomes "D:" and gets its separator back below, so it stays a drive
            // root; an input made only of separators becomes a single separator.
            string newLocation = newRootDir.TrimEnd('\\', '/');
            if (newLocation.Length == 0 || newLocation.EndsWith(":"))
            {
                newLocation = newLocation + Path.DirectorySeparatorChar;
            }
            string oldUserDir = this.GetSafeLocationUser();
            string newUserDir = Path.Combine(newLocation, this.GetUserId());
            // The comparison is case-insensitive after normalising. When the location is the same
            // there is nothing to move, and the attribute stays as it is.
            if (SamePath(oldUserDir, newUserDir))
            {
                return;
            }
            try
            {
                // With no old directory nothing is moved, and only the location attribute changes
                // below.
                if (Directory.Exists(oldUserDir))
                {
                    if (Directory.Exists(newUserDir))
                    {
                        // When the target directory already exists, the old tree is copied into it
                        // and then deleted, rather than moved.
                        IOUtility.CopyFolder(oldUserDir, newUserDir, true);
                        Directory.Delete(oldUserDir, true);
                    }
                    else
                    {
                        try
                        {
                            Directory.Move(oldUserDir, newUserDir);
                        }
                        catch (IOException)
                        {
                            // Another volume: copy, then delete.
                            IOUtility.CopyFolder(oldUserDir, newUserDir, true);
                            Directory.Delete(oldUserDir, true);
                        }
                    }
                }
            }
            catch
            {
                // Any exception from the move, copy or delete lands here. The location attribute
                // is left unchanged, the target is shown in the message, and nothing is saved.
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("safe_file_error_title"), this.gVars.culture.GetCultureText("file_safe_move_error") + "\r\n\r\n" + newLocation, "warning");
                return;
            }
            // The attribute changes only after the files have moved. ChangeLoginUser then creates
            // the encrypted directory at the new place when the old safe had none.
            safe.SetAttribute("location", newLocation);
            this.ChangeLoginUser();
            this.SaveFileSafe();
        }

        /// <summary>The folder elements, the root first; null with no current user.</summary>
        public XmlNodeList GetSafeFolders()
        {
            XmlElement safe = this.GetSafeElement();
            if (safe == null)
            {
                return null;
            }
            // Folders made on disk by other means get an element with the defaults.
            string userRoot = this.GetSafeLocationUserRoot();
            if (Directory.Exists(userRoot))
            {
                // Each subdirectory of the encrypted root without a folder element of exactly that
                // name (case-sensitive) gets one with default settings. These new elements reach
                // storage only with a later SaveFileSafe.
                foreach (DirectoryInfo di in new DirectoryInfo(userRoot).GetDirectories())
                {
                    if (this.GetFolderElement(di.Name) == null)
                    {
                        this.AddFolderElement(di.Name);
                    }
                }
            }
            // Document order; GetSafeElement prepends the root element when it creates it.
            return safe.SelectNodes("folder");
        }

        /// <summary>True for a user's safe directory (location\user_id) and all under it.</summary>
        public bool CheckIfFileSafeFolders(string dirFullName)
        {
            // Unlike the other methods, this checks every user in the document rather than only
            // the current one, so a directory in any user's safe counts.
            if (this.gVars.userManager == null || this.gVars.userManager.xmlUserDoc == null)
            {
                return false;
            }
            foreach (XmlNode user in this.gVars.userManager.xmlUserDoc.DocumentElement.SelectNodes("user"))
            {
                string location = LocationOf(user.SelectSingleNode("file_safe") as XmlElement);
                // Each user's directory is that user's location, or the default one, joined with
                // their user_id attribute.
                if (IsSameOrUnder(dirFullName, Path.Combine(location, ((XmlElement)user).GetAttribute("user_id"))))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for a tree path under the safe's node (its text is the culture text of
        /// "file_safe") and for a file system path under the user's safe root.
        /// </summary>
        public bool IsInFileSafe(string path)
        {
            // An empty path, or no current user, answers false before any path test.
            if (String.IsNullOrEmpty(path) || this.GetSafeElement() == null)
            {
                return false;
            }
            // First tried as a tree path under the safe node's text, then as a file system path.
            if (IOUtility.IsUnderTreeRoot(path, this.gVars.culture.GetCultureText("file_safe")))
            {
                return true;
            }
            return IsSameOrUnder(path, this.GetSafeLocationUserRoot());
        }

        /// <summary>After a file in the safe was renamed: its record and archived copies follow.</summary>
        public void RenameFilesInSafe(string oldFullPath, string newFullPath)
        {
            // Only files directly in a safe folder's directory are tracked; any other path is
            // ignored.
            XmlElement folder = this.GetFolderElementOfFile(oldFullPath);
            if (folder == null)
            {
                return;
            }
            string oldName = Path.GetFileName(oldFullPath);
            string newName = Path.GetFileName(newFullPath);
            XmlElement record = GetFileRecord(folder, oldName);
            if (record != null)
            {
                // A record already named newName (matched ignoring case) is dropped before the old
                // record takes that name.
                RemoveFileRecord(folder, newName);
                record.SetAttribute("name", newName);
            }
            string archiveDir = this.GetArchiveDirByFolder(folder);
            if (Directory.Exists(archiveDir))
            {
                foreach (string copy in GetArchivedCopies(archiveDir, oldName))
                {
                    // Each copy keeps its tail of "." plus the stamp, taken from after oldName's
                    // length: a.txt.<stamp> renamed to b.txt becomes b.txt.<stamp>. A copy already
                    // at the target name is replaced.
                    string target = Path.Combine(archiveDir, newName + Path.GetFileName(copy).Substring(oldName.Length));
                    if (File.Exists(target))
                    {
                        File.Delete(target);
                    }
                    File.Move(copy, target);
                }
            }
            this.SaveFileSafe();
        }

        /// <summary>After a file in the safe was deleted or wiped: drops its record and archived copies.</summary>
        public void DeleteEncryptedArchivedFile(string fileFullPath)
        {
            XmlElement folder = this.GetFolderElementOfFile(fileFullPath);
            if (folder == null)
            {
                return;
            }
            string name = Path.GetFileName(fileFullPath);
            RemoveFileRecord(folder, name);
            string archiveDir = this.GetArchiveDirByFolder(folder);
            if (Directory.Exists(archiveDir))
            {
                // A depth of 0 makes TrimArchived delete every copy of the name.
                TrimArchived(archiveDir, name, 0);
            }
            this.SaveFileSafe();
        }

        /// <summary>A safe folder was moved out of the safe: drops its element and its archive.</summary>
        public void DeleteFolderInBack(string treePath)
        {
            string safeText = this.gVars.culture.GetCultureText("file_safe");
            if (treePath == null || !treePath.StartsWith(safeText))
            {
                return;
            }
            // The tree path must start with the safe node's text, and separators are removed from
            // the rest: "File safe\Docs" yields "Docs", and "File safe\Docs\sub" yields "Docssub".
            string name = treePath.Substring(safeText.Length).Replace("\\", "").Replace("/", "");
            XmlElement folder = this.GetFolderElement(name);
            // An empty name means the root itself, which is never dropped here.
            if (String.IsNullOrEmpty(name) || folder == null)
            {
                return;
            }
            string archiveDir = this.GetArchiveDirByFolder(folder);
            if (Directory.Exists(archiveDir))
            {
                // Only the archive is removed; the folder's encrypted directory is left alone.
                Directory.Delete(archiveDir, true);
            }
            folder.ParentNode.RemoveChild(folder);
            this.SaveFileSafe();
        }

        /// <summary>Asks for a name and adds the folder; returns its name or "".</summary>
        public string AddFolder()
        {
            if (this.GetSafeElement() == null)
            {
                return "";
            }
            string folderBaseName = "NewFolder";
            string[] result = this.gVars.dlgAsk.ShowAsk(this.gVars.culture.GetCultureText("secret_data_manager"),
                                                      this.gVars.culture.GetCultureText("new_folder_name"),
                                                      this.gVars.culture.GetCultureText("please_input_new_folder_name"),
                                                      "goon", -1, 0, folderBaseName);
            // Only a first element of "ok" goes on; the second element is taken as the typed name.
            if (result == null || result[0] == null || !result[0].Equals("ok"))
            {
                return "";
            }
            // A blank entry keeps the default base name NewFolder.
            if (result[1] != null && result[1].Trim().Length > 0)
            {
                folderBaseName = result[1].Trim();
            }
            if (!IsValidFolderName(folderBaseName))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("new_folder_name"), this.gVars.culture.GetCultureText("rename_invalid_error"), "warning");
                return "";
            }
            // A clashing name gets a counter: NewFolder(1), NewFolder(2), ...
            string folderNewName = folderBaseName;
            int extansionNumber = 0;
            // FolderNameTaken checks element names (ignoring case) and existing directories. With
            // NewFolder and NewFolder(1) taken, the loop ends at NewFolder(2).
            while (this.FolderNameTaken(folderNewName))
            {
                extansionNumber++;
                folderNewName = folderBaseName + "(" + Convert.ToString(extansionNumber) + ")";
            }
            try
            {
                // The directory is made before the element, so a failure leaves no element behind.
                Directory.CreateDirectory(Path.Combine(this.GetSafeLocationUserRoot(), folderNewName));
            }
            catch
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("new_folder_name"), this.gVars.culture.GetCultureText("folder_is_not_available"), "warning");
                return "";
            }
            this.AddFolderElement(folderNewName);
            this.SaveFileSafe();
            return folderNewName;
        }

        /// <summary>Deletes a safe folder, its files and archives after asking; returns the root's name or "".</summary>
        public string DeleteFolder(string folderName)
        {
            return this.RemoveFolder(folderName, false);
        }

        /// <summary>Wipes a safe folder, its files and archives after asking; returns the root's name or "".</summary>
        public string WipeFolder(string folderName)
        {
            return this.RemoveFolder(folderName, true);
        }

        /// <summary>Asks for a new name; returns it, or "" when nothing was renamed.</summary>
        public string RenameFolder(string folderName)
        {
            // GetChangeableFolder has already shown a message when the folder is the root.
            XmlElement folder = this.GetChangeableFolder(folderName);
            if (folder == null)
            {
                return "";
            }
            string[] result = this.gVars.dlgAsk.ShowAsk(this.gVars.culture.GetCultureText("secret_data_manager"),
                                                      this.gVars.culture.GetCultureText("rename"),
                                                      this.gVars.culture.GetCultureText("please_input_new_folder_name"),
                                                      "goon", -1, 0, folderName);
            // A null text counts as cancel. An unchanged name (after trimming) returns "" below
            // without any message.
            if (result == null || result[0] == null || !result[0].Equals("ok") || result[1] == null)
            {
                return "";
            }
            string newName = result[1].Trim();
            if (newName.Equals(folderName))
            {
                return "";
            }
            if (!IsValidFolderName(newName))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("rename_error_title_dir"), this.gVars.culture.GetCultureText("rename_invalid_error"), "warning");
                return "";
            }
            // A change of case only is no clash with itself.
            if (this.FolderNameTaken(newName) && !newName.Equals(folderName, StringComparison.OrdinalIgnoreCase))
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("rename_error_title_dir"), this.gVars.culture.GetCultureText("rename_duplicated_error"), "warning");
                return "";
            }
            // Both paths are computed before the name attribute changes, because GetDirByFolder
            // and GetArchiveDirByFolder build them from the current name.
            string oldDir = this.GetDirByFolder(folder);
            string oldArchiveDir = this.GetArchiveDirByFolder(folder);
            try
            {
                if (Directory.Exists(oldDir))
                {
                    Directory.Move(oldDir, Path.Combine(this.GetSafeLocationUserRoot(), newName));
                }
                else
                {
                    // A folder that has no directory yet gets one under the new name.
                    Directory.CreateDirectory(Path.Combine(this.GetSafeLocationUserRoot(), newName));
                }
                // An archive directory is moved only when it exists; otherwise ArchiveFile creates
                // it under the new name later.
                if (Directory.Exists(oldArchiveDir))
                {
                    Directory.Move(oldArchiveDir, Path.Combine(this.GetSafeLocationUserRootArchive(), newName));
                }
            }
            catch
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("rename_error_title_dir"), this.gVars.culture.GetCultureText("rename_error"), "warning");
                return "";
            }
            // The element is renamed only after the directory operations succeed; when they throw,
            // the record keeps the old name.
            folder.SetAttribute("name", newName);
            this.SaveFileSafe();
            return newName;
        }

        /// <summary>The settings a new folder gets, as FileSafeGeneral shows them.</summary>
        public void FolderDefaultSettings(XmlElement folderElement)
        {
            // default_check drives SaveChecksum and VerifyChecksum, and default_archive drives
            // ArchiveFile. Each depth attribute is the number of copies of a file kept in one size
            // band, as read by GetArchiveDepth, so larger files keep fewer copies.
            folderElement.SetAttribute("default_check", "1");
            folderElement.SetAttribute("default_archive", "1");
            folderElement.SetAttribute("deault_archive_depth_500k", "9");
            folderElement.SetAttribute("deault_archive_depth_1m", "7");
            folderElement.SetAttribute("deault_archive_depth_5m", "5");
            folderElement.SetAttribute("deault_archive_depth_20m", "4");
            folderElement.SetAttribute("deault_archive_depth_100m", "2");
            folderElement.SetAttribute("deault_archive_depth_500m", "1");
            folderElement.SetAttribute("deault_archive_depth_500mp", "0");
        }

        public void VerifyAllChecksum()
        {
            this.VerifyChecksum(this.GetFolderElements());
        }

        public void CleanAllArchived()
        {
            foreach (XmlElement folder in this.GetFolderElements())
            {
                this.CleanArchived(folder);
            }
        }

        public void VerifyChecksumByFolder(string folderName)
        {
            List<XmlElement> folders = new List<XmlElement>();
            // An unknown name leaves the list empty; the verify then still runs and reports
            // success.
            XmlElement folder = this.GetFolderElement(folderName);
            if (folder != null)
            {
                folders.Add(folder);
            }
            this.VerifyChecksum(folders);
        }

        public void CleanArchivedByFolder(string folderName)
        {
            XmlElement folder = this.GetFolderElement(folderName);
            if (folder != null)
            {
                this.CleanArchived(folder);
            }
        }

        /// <summary>Deletes the encrypted files of one folder after asking; their archived copies stay.</summary>
        public void DeleteEncryptedByFolder(string folderName)
        {
            XmlElement folder = this.GetFolderElement(folderName);
            if (folder == null || !Directory.Exists(this.GetDirByFolder(folder)))
            {
                return;
            }
            // Only files directly in the folder's directory are listed and deleted; subdirectories
            // are not entered.
            FileInfo[] files = new DirectoryInfo(this.GetDirByFolder(folder)).GetFiles();
            if (files.Length == 0)
            {
                return;
            }
            // The shared message list is cleared before each use: once for the confirmation list
            // and again for the list of failures.
            this.gVars.dlgMsgList.CleanListItems();
            foreach (FileInfo fi in files)
            {
                this.gVars.dlgMsgList.AddItemToList(this.GetTreePath(folder, fi.Name), "file");
            }
            string[] result = this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("promote_before_delete_title_file"), this.gVars.culture.GetCultureText("promote_before_delete"), null, "ask");
            if (result == null || result[0] == null || !result[0].Equals("ok"))
            {
                return;
            }
            this.gVars.dlgMsgList.CleanListItems();
            bool allDeleted = true;
            foreach (FileInfo fi in files)
            {
                try
                {
                    fi.Delete();
                    // A record goes only when its delete succeeded; files that failed keep their
                    // records and are listed instead.
                    RemoveFileRecord(folder, fi.Name);
                }
                catch
                {
                    this.gVars.dlgMsgList.AddItemToList(this.GetTreePath(folder, fi.Name), "file");
                    allDeleted = false;
                }
            }
            // Saved even after a partial failure, so the records of the files that were deleted
            // are dropped.
            this.SaveFileSafe();
            if (!allDeleted)
            {
                this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("delete_error_title_file"), this.gVars.culture.GetCultureText("delete_error"), null, "warning");
            }
        }

        /// <summary>
        /// Before a file in the safe is replaced: keeps a copy of it in the archive when its folder
        /// archives, then trims the file's copies to the depth its size allows.
        /// </summary>
        public void ArchiveFile(string fileFullPath)
        {
            XmlElement folder = this.GetFolderElementOfFile(fileFullPath);
            // Nothing is archived for a file outside a safe folder, for a missing file, or for a
            // folder whose default_archive reads false.
            if (folder == null || !File.Exists(fileFullPath) || !CommonTools.EnsureBoolReader(folder, "default_archive", true))
            {
                return;
            }
            string name = Path.GetFileName(fileFullPath);
            string archiveDir = this.GetArchiveDirByFolder(folder);
            // Under default settings a 300 KB file gives depth 9, while a 600 MB file gives 0: no
            // copy is made, and the trim below deletes any existing ones.
            int depth = this.GetArchiveDepth(folder, new FileInfo(fileFullPath).Length);
            if (depth > 0)
            {
                Directory.CreateDirectory(archiveDir);
                string target = Path.Combine(archiveDir, name + "." + DateTime.Now.ToString(StampFormat));
                // Two copies in the same millisecond would share a name, so the loop waits and
                // restamps until the name is free.
                while (File.Exists(target))
                {
                    System.Threading.Thread.Sleep(1);
                    target = Path.Combine(archiveDir, name + "." + DateTime.Now.ToString(StampFormat));
                }
                File.Copy(fileFullPath, target);
            }
            // The trim counts the copy just made, and at depth 0 it also clears the copies already
            // there.
            if (Directory.Exists(archiveDir))
            {
                TrimArchived(archiveDir, name, depth);
            }
        }

        /// <summary>
        /// After the program wrote a file in the safe: keeps its checksum when its folder checks
        /// them (else drops the record).
        /// </summary>
        public void SaveChecksum(string fileFullPath)
        {
            XmlElement folder = this.GetFolderElementOfFile(fileFullPath);
            if (folder == null)
            {
                return;
            }
            string name = Path.GetFileName(fileFullPath);
            // A folder that does not check, or a file that is gone, loses its record, so
            // VerifyChecksum holds no stale entry for it.
            if (!CommonTools.EnsureBoolReader(folder, "default_check", true) || !File.Exists(fileFullPath))
            {
                RemoveFileRecord(folder, name);
            }
            else
            {
                XmlElement record = GetFileRecord(folder, name);
                if (record == null)
                {
                    // Records are created on demand. GetFileRecord matches names ignoring case, so
                    // a.txt and A.TXT share one record.
                    record = folder.OwnerDocument.CreateElement("file");
                    record.SetAttribute("name", name);
                    folder.AppendChild(record);
                }
                record.SetAttribute("checksum", GetChecksum(fileFullPath));
            }
            this.SaveFileSafe();
        }

        /// <summary>The archived copies of a file in the safe, newest first.</summary>
        public List<string> GetArchivedFiles(string fileFullPath)
        {
            XmlElement folder = this.GetFolderElementOfFile(fileFullPath);
            if (folder == null || !Directory.Exists(this.GetArchiveDirByFolder(folder)))
            {
                return new List<string>();
            }
            return GetArchivedCopies(this.GetArchiveDirByFolder(folder), Path.GetFileName(fileFullPath));
        }

        /// <summary>The directory of a safe folder given by its display name; null when there is none.</summary>
        public string GetFolderDirectory(string folderName)
        {
            XmlElement folder = this.GetFolderElement(folderName);
            return folder == null ? null : this.GetDirByFolder(folder);
        }

        /// <summary>The depth a folder's settings allow for a file of that length.</summary>
        public int GetArchiveDepth(XmlElement folder, long length)
        {
            // The bands are half-open: a file of exactly 500 KiB (512000 bytes) falls in the 1m
            // band, not the 500k one. Each depth comes from the folder attribute, with the listed
            // number passed to CommonTools.EnsureIntReader as the fallback.
            const long k = 1024L;
            const long m = 1024L * 1024L;
            if (length < 500 * k) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_500k", 9);
            if (length < m) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_1m", 7);
            if (length < 5 * m) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_5m", 5);
            if (length < 20 * m) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_20m", 4);
            if (length < 100 * m) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_100m", 2);
            if (length < 500 * m) return CommonTools.EnsureIntReader(folder, "deault_archive_depth_500m", 1);
            return CommonTools.EnsureIntReader(folder, "deault_archive_depth_500mp", 0);
        }

        private void VerifyChecksum(List<XmlElement> folders)
        {
            // The list is cleared first, so only this run's mismatches are shown.
            this.gVars.dlgMsgList.CleanListItems();
            foreach (XmlElement folder in folders)
            {
                if (!CommonTools.EnsureBoolReader(folder, "default_check", true))
                {
                    continue;
                }
                string dir = this.GetDirByFolder(folder);
                foreach (XmlElement record in folder.SelectNodes("file"))
                {
                    string name = record.GetAttribute("name");
                    string fileFullPath = Path.Combine(dir, name);
                    // A record is flagged when its file is missing or its current hash differs
                    // from the stored one. Files in the directory without a record are not
                    // checked.
                    if (!File.Exists(fileFullPath) || !GetChecksum(fileFullPath).Equals(record.GetAttribute("checksum")))
                    {
                        this.gVars.dlgMsgList.AddItemToList(this.GetTreePath(folder, name), "file");
                    }
                }
            }
            // One message either way: the mismatch list, or the all-clear.
            if (this.gVars.dlgMsgList.GetListItemLength() > 0)
            {
                this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("verify_checksum"), this.gVars.culture.GetCultureText("verify_checksum_error"), null, "warning");
            }
            else
            {
                this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("verify_checksum"), this.gVars.culture.GetCultureText("verify_checksum_ok"), "info");
            }
        }

        private void CleanArchived(XmlElement folder)
        {
            string archiveDir = this.GetArchiveDirByFolder(folder);
            if (!Directory.Exists(archiveDir))
            {
                return;
            }
            // Every archived copy in the folder is deleted whatever the depth settings say; other
            // files in the archive directory stay.
            foreach (FileInfo fi in new DirectoryInfo(archiveDir).GetFiles())
            {
                if (GetArchivedFileBaseName(fi.Name) != null)
                {
                    fi.Delete();
                }
            }
        }

        private string RemoveFolder(string folderName, bool wipe)
        {
            XmlElement folder = this.GetChangeableFolder(folderName);
            if (folder == null)
            {
                return "";
            }
            this.gVars.dlgMsgList.CleanListItems();
            // An empty file name makes GetTreePath give the folder's own path.
            this.gVars.dlgMsgList.AddItemToList(this.GetTreePath(folder, ""), "folder");
            string[] result = this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"),
                                                             this.gVars.culture.GetCultureText(wipe ? "promote_before_wipe_title_dir" : "promote_before_delete_title_dir"),
                                                             this.gVars.culture.GetCultureText(wipe ? "promote_before_wipe" : "promote_before_delete"), null, "ask");
            if (result == null || result[0] == null || !result[0].Equals("ok"))
            {
                return "";
            }
            string rootName = this.gVars.culture.GetCultureText("file_safe");
            // Both the encrypted and the archive directory are removed. Errors are swallowed, and
            // success is judged only by whether each directory still exists afterwards.
            string[] dirs = new string[] { this.GetDirByFolder(folder), this.GetArchiveDirByFolder(folder) };
            bool done = true;
            foreach (string dir in dirs)
            {
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                try
                {
                    if (wipe)
                    {
                        // The wipe helper is built on the root directory that gVars.iou returns
                        // for the local application data folder.
                        new WipeOutHelper(this.gVars.iou.GetRootDir(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName).WipeFolder(dir);
                    }
                    else
                    {
                        Directory.Delete(dir, true);
                    }
                }
                catch
                {
                }
                if (Directory.Exists(dir))
                {
                    done = false;
                }
            }
            // The element is dropped once the encrypted directory is gone, even when the archive
            // could not be removed; while that directory stays, the element is kept.
            if (!Directory.Exists(dirs[0]))
            {
                folder.ParentNode.RemoveChild(folder);
                this.SaveFileSafe();
            }
            if (!done)
            {
                this.gVars.dlgMsgList.CleanListItems();
                this.gVars.dlgMsgList.AddItemToList(this.GetTreePath(folder, ""), "folder");
                this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"),
                                                 this.gVars.culture.GetCultureText(wipe ? "wipe_error_title_dir" : "delete_error_title_dir"),
                                                 this.gVars.culture.GetCultureText(wipe ? "wipe_error" : "delete_error"), null, "warning");
            }
            // The root's display name is returned after a confirmed removal whether or not it
            // fully succeeded; "" means nothing was attempted.
            return rootName;
        }

        /// <summary>
        /// The folder that RenameFolder and RemoveFolder change: null when there is none, or when
        /// it is the safe's root, which they refuse with a message.
        /// </summary>
        private XmlElement GetChangeableFolder(string folderName)
        {
            XmlElement folder = this.GetFolderElement(folderName);
            // Unknown names (null) and non-root folders pass straight through; only the root is
            // refused.
            if (folder == null || !this.IsRootFolder(folder))
            {
                return folder;
            }
            this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), this.gVars.culture.GetCultureText("safe_file_error_title"), this.gVars.culture.GetCultureText("cannot_change_file_safe_root"), "info");
            return null;
        }

        /// <summary>The current user's "file_safe" element (made when missing); null with no current user.</summary>
        private XmlElement GetSafeElement()
        {
            if (this.gVars.userManager == null || this.gVars.userManager.currentUser == null)
            {
                return null;
            }
            XmlNode user = this.gVars.userManager.currentUser;
            XmlElement safe = user.SelectSingleNode("file_safe") as XmlElement;
            if (safe == null)
            {
                safe = user.OwnerDocument.CreateElement("file_safe");
                user.AppendChild(safe);
            }
            // The root is found by its root attribute, not by its name, because its name is
            // rewritten on every call to the current language's text below. GetFolderElement
            // therefore finds it under the new text after a language change.
            XmlElement root = safe.SelectSingleNode("folder[@root='1']") as XmlElement;
            if (root == null)
            {
                root = safe.OwnerDocument.CreateElement("folder");
                root.SetAttribute("root", "1");
                this.FolderDefaultSettings(root);
                // Prepended, so a newly made root is the first folder element.
                safe.PrependChild(root);
            }
            // The root is shown by the culture text of the current language.
            root.SetAttribute("name", this.gVars.culture.GetCultureText("file_safe"));
            return safe;
        }

        private List<XmlElement> GetFolderElements()
        {
            List<XmlElement> folders = new List<XmlElement>();
            XmlElement safe = this.GetSafeElement();
            if (safe != null)
            {
                foreach (XmlElement folder in safe.SelectNodes("folder"))
                {
                    folders.Add(folder);
                }
            }
            return folders;
        }

        private XmlElement GetFolderElement(string folderName)
        {
            foreach (XmlElement folder in this.GetFolderElements())
            {
                // An exact, case-sensitive match, unlike FolderNameTaken.
                if (folder.GetAttribute("name").Equals(folderName))
                {
                    return folder;
                }
            }
            return null;
        }

        private XmlElement AddFolderElement(string folderName)
        {
            // Precondition: there is a current user, since safe is dereferenced. GetSafeFolders
            // and AddFolder both check for this before calling.
            XmlElement safe = this.GetSafeElement();
            XmlElement folder = safe.OwnerDocument.CreateElement("folder");
            folder.SetAttribute("name", folderName);
            this.FolderDefaultSettings(folder);
            safe.AppendChild(folder);
            return folder;
        }

        /// <summary>The folder element of a file path directly in a safe folder, or null.</summary>
        private XmlElement GetFolderElementOfFile(string fileFullPath)
        {
            if (this.GetSafeElement() == null || String.IsNullOrEmpty(fileFullPath))
            {
                return null;
            }
            // The file's directory is compared with each folder's directory, so a file in a
            // subdirectory of a safe folder matches none.
            string dir = Path.GetDirectoryName(Normalize(fileFullPath));
            foreach (XmlElement folder in this.GetFolderElements())
            {
                if (SamePath(dir, this.GetDirByFolder(folder)))
                {
                    return folder;
                }
            }
            return null;
        }

        private static XmlElement GetFileRecord(XmlElement folder, string fileName)
        {
            foreach (XmlElement record in folder.SelectNodes("file"))
            {
                if (record.GetAttribute("name").Equals(fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return record;
                }
            }
            return null;
        }

        private static void RemoveFileRecord(XmlElement folder, string fileName)
        {
            XmlElement record = GetFileRecord(folder, fileName);
            if (record != null)
            {
                folder.RemoveChild(record);
            }
        }

        private bool IsRootFolder(XmlElement folder)
        {
            return folder.GetAttribute("root").Equals("1");
        }

        private bool FolderNameTaken(string folderName)
        {
            foreach (XmlElement folder in this.GetFolderElements())
            {
                if (folder.GetAttribute("name").Equals(folderName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            // A name also counts as taken when a directory of that name exists under the encrypted
            // root, even with no element for it.
            return Directory.Exists(Path.Combine(this.GetSafeLocationUserRoot(), folderName));
        }

        private string GetDirByFolder(XmlElement folder)
        {
            // The root folder's files lie directly in the encrypted directory; any other folder's
            // lie in a subdirectory named after its element.
            return this.IsRootFolder(folder) ? this.GetSafeLocationUserRoot() : Path.Combine(this.GetSafeLocationUserRoot(), folder.GetAttribute("name"));
        }

        private string GetArchiveDirByFolder(XmlElement folder)
        {
            return this.IsRootFolder(folder) ? this.GetSafeLocationUserRootArchive() : Path.Combine(this.GetSafeLocationUserRootArchive(), folder.GetAttribute("name"));
        }

        /// <summary>The path the user sees in the tree, e.g. "File safe\folder\file".</summary>
        private string GetTreePath(XmlElement folder, string fileName)
        {
            string path = this.gVars.culture.GetCultureText("file_safe");
            if (!this.IsRootFolder(folder))
            {
                // The backslash is used on every platform, matching the tree paths that
                // IsInFileSafe and DeleteFolderInBack take apart.
                path = path + "\\" + folder.GetAttribute("name");
            }
            if (!String.IsNullOrEmpty(fileName))
            {
                path = path + "\\" + fileName;
            }
            return path;
        }

        private string GetUserId()
        {
            if (this.gVars.userManager == null || this.gVars.userManager.currentUser == null)
            {
                return "";
            }
            return ((XmlElement)this.gVars.userManager.currentUser).GetAttribute("user_id");
        }

        private string GetSafeLocationUser()
        {
            // With no current user, this is the location itself.
            return Path.Combine(this.GetSafeLocation(), this.GetUserId());
        }

        private static bool IsValidFolderName(string name)
        {
            // The reserved Windows characters are checked on top of Path.GetInvalidFileNameChars,
            // which lists fewer on some platforms. "." and ".." are refused because they would
            // name the encrypted root or its parent.
            return name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) == -1
                && name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) == -1
                && !name.Equals(".") && !name.Equals("..");
        }

        /// <summary>The name an archived copy was made of, or null when the name is no archived copy.</summary>
        private static string GetArchivedFileBaseName(string copyName)
        {
            int stampLength = StampFormat.Length;
            // The shortest archived name is one character, the dot and the 17-digit stamp, 19
            // characters in all. "a.txt.<17 digits>" gives "a.txt", while "a.txt" or "a.txt.bak"
            // gives null.
            if (copyName.Length < stampLength + 2 || copyName[copyName.Length - stampLength - 1] != '.')
            {
                return null;
            }
            for (int i = copyName.Length - stampLength; i < copyName.Length; i++)
            {
                if (!Char.IsDigit(copyName[i]))
                {
                    return null;
                }
            }
            return copyName.Substring(0, copyName.Length - stampLength - 1);
        }

        /// <summary>The archived copies of a file name in an archive directory, newest first.</summary>
        private static List<string> GetArchivedCopies(string archiveDir, string name)
        {
            List<string> copies = new List<string>();
            // The wildcard also matches longer names such as a.txt.bak.<stamp>; the exact
            // base-name test keeps only the copies of this name.
            foreach (FileInfo fi in new DirectoryInfo(archiveDir).GetFiles(name + ".*"))
            {
                if (name.Equals(GetArchivedFileBaseName(fi.Name)))
                {
                    copies.Add(fi.FullName);
                }
            }
            // Copies of one name differ only in their fixed-width stamp, so ordinal order is time
            // order, and reversing it puts the newest first.
            copies.Sort(StringComparer.Ordinal);
            copies.Reverse();
            return copies;
        }

        /// <summary>Deletes the oldest copies of a file beyond depth.</summary>
        private static void TrimArchived(string archiveDir, string name, int depth)
        {
            List<string> copies = GetArchivedCopies(archiveDir, name);
            // Indexes below depth, the newest copies, are kept: a depth of 3 with 5 copies deletes
            // the two oldest. A negative depth is treated as 0, which deletes every copy.
            for (int i = Math.Max(depth, 0); i < copies.Count; i++)
            {
                File.Delete(copies[i]);
            }
        }

        /// <summary>SHA-256 of a file's bytes, as hex.</summary>
        public static string GetChecksum(string fileFullPath)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream fs = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(fs))
                {
                    // Two lowercase hex digits per byte, so 64 characters for the 32-byte hash;
                    // stored and compared as such.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>Both separators as the system's, no trailing separator (but a root's).</summary>
        private static string Normalize(string path)
        {
            string p = path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            // Trailing separators are removed except for a lone root separator or a drive root
            // such as "C:\". On Windows, "C:/Safe//" becomes "C:\Safe".
            while (p.Length > 1 && p[p.Length - 1] == Path.DirectorySeparatorChar && !p.EndsWith(":" + Path.DirectorySeparatorChar))
            {
                p = p.Substring(0, p.Length - 1);
            }
            return p;
        }

        private static bool SamePath(string a, string b)
        {
            // The comparison ignores case, on every platform.
            return Normalize(a).Equals(Normalize(b), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsSameOrUnder(string path, string dir)
        {
            string p = Normalize(path);
            string d = Normalize(dir);
            // The appended separator keeps siblings with a common prefix apart: "C:\Safe\70" is
            // not under "C:\Safe\7", while "C:\Safe\7\encrypted" is.
            return p.Equals(d, StringComparison.OrdinalIgnoreCase)
                || p.StartsWith(d.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
