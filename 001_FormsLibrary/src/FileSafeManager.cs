/*
 * Per-user file safe manager. GlobalVars creates it last and calls ChangeLoginUser on it right
 * after construction. It keeps the shared GlobalVars and offers several groups of operations:
 * location queries and a way to change the safe's root directory, folder operations that take and
 * return folder names as strings, and checksum, archive and encrypted-file upkeep over all folders
 * or over one folder. The safe's folders are exposed as an XmlNodeList, and a single folder's
 * defaults are set through an XmlElement.
 */
using System;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The file safe of the current user (gVars.fileSafeManager).
    /// </summary>
    public class FileSafeManager
    {
        private GlobalVars gVars;

        public FileSafeManager(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        /// <summary>
        /// Returns at once, so the call GlobalVars makes right after creating this object has no
        /// effect on state.
        /// </summary>
        public void ChangeLoginUser() { }
        public void SaveFileSafe() { throw new NotImplementedException(); }
        public void MaintainDaily() { throw new NotImplementedException(); }
        public string GetSafeLocation() { throw new NotImplementedException(); }
        public string GetSafeLocationUserRoot() { throw new NotImplementedException(); }
        public string GetSafeLocationUserRootArchive() { throw new NotImplementedException(); }
        public void ChangeSafeLocation(string newRootDir) { throw new NotImplementedException(); }
        public XmlNodeList GetSafeFolders() { throw new NotImplementedException(); }
        /// <summary>
        /// Returns false for every input, so callers never treat a directory as a safe folder.
        /// </summary>
        public bool CheckIfFileSafeFolders(string dirFullName) { return false; }
        /// <summary>
        /// Returns false for every path, whatever its form, so nothing counts as being inside the
        /// safe.
        /// </summary>
        public bool IsInFileSafe(string path) { return false; }
        public void RenameFilesInSafe(string oldFullPath, string newFullPath) { throw new NotImplementedException(); }
        public void DeleteEncryptedArchivedFile(string fileFullPath) { throw new NotImplementedException(); }
        public void DeleteFolderInBack(string treePath) { throw new NotImplementedException(); }
        public string AddFolder() { throw new NotImplementedException(); }
        public string DeleteFolder(string folderName) { throw new NotImplementedException(); }
        public string WipeFolder(string folderName) { throw new NotImplementedException(); }
        public string RenameFolder(string folderName) { throw new NotImplementedException(); }
        public void FolderDefaultSettings(XmlElement folderElement) { throw new NotImplementedException(); }
        public void VerifyAllChecksum() { throw new NotImplementedException(); }
        public void CleanAllArchived() { throw new NotImplementedException(); }
        public void VerifyChecksumByFolder(string folderName) { throw new NotImplementedException(); }
        public void CleanArchivedByFolder(string folderName) { throw new NotImplementedException(); }
        public void DeleteEncryptedByFolder(string folderName) { throw new NotImplementedException(); }
    }
}
