using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// Hides files and folders by moving them into the user's storage folder for hidden names,
    /// under their obj_id, and brings them back. Each object has a "hide_name_obj" record of the
    /// current user (path_name = the folder it lives in, file_name = its name); a restored object
    /// keeps its record with an empty hidden_time, so it can be hidden again from the manager.
    /// </summary>
    public class HideNameHelper
    {
        private GlobalVars gVars;

        // Hiding: the folder (tree or file system path) and the names in it; null names = the
        // folder itself.
        private string root;
        private List<string> fileNames;

        // Restoring one recorded object.
        private string pathName;
        private string origFileName;
        private string storage;
        private string objId;

        public HideNameHelper(GlobalVars _gVars, string pathName, string origFileName, string storage, string objId)
        {
            this.gVars = _gVars;
            this.pathName = pathName;
            this.origFileName = origFileName;
            this.storage = storage;
            this.objId = objId;
        }

        public HideNameHelper(GlobalVars _gVars, string root, List<string> fileNames)
        {
            this.gVars = _gVars;
            this.root = root;
            this.fileNames = fileNames;
        }

        /// <summary>
        /// Hides the objects; those that cannot be hidden are listed in one warning.
        /// </summary>
        public void HideNameObj()
        {
            List<string> paths = new List<string>();
            if (fileNames == null)
            {
                paths.Add(gVars.iou.TransToPureFilePath(root));
            }
            else
            {
                string rootDir = gVars.iou.GetRootDir(root).FullName;
                foreach (string name in fileNames)
                {
                    paths.Add(rootDir + name);
                }
            }

            string storageDir = gVars.userManager.GetDefaultStorageForHideName();
            gVars.dlgMsgList.CleanListItems();
            bool changed = false;
            foreach (string path in paths)
            {
                bool isFolder = Directory.Exists(path);
                if (this.HideOne(path, isFolder, storageDir))
                {
                    changed = true;
                }
                else
                {
                    gVars.dlgMsgList.AddItemToList(path, isFolder ? "folder" : "file");
                }
            }
            if (changed)
            {
                gVars.userManager.SaveUsers();
            }
            gVars.dlgMsgList.ShowMsgList(gVars.culture.GetCultureText("secret_data_manager"), gVars.culture.GetCultureText("hide_name_error_title"), gVars.culture.GetCultureText("hide_name_error"), null, "warning");
        }

        /// <summary>
        /// Moves the object back from the storage to its folder (made again when gone) and marks
        /// its record as not hidden. Shows a warning and returns false when that cannot be done.
        /// </summary>
        public bool HideNameObjBack()
        {
            string storageDir = gVars.iou.GetRootDir(storage).FullName;
            string src = storageDir + objId;
            string targetDir = gVars.iou.GetRootDir(pathName).FullName;
            string target = targetDir + origFileName;
            bool isFolder = Directory.Exists(src);
            try
            {
                if (String.IsNullOrEmpty(objId) || (!isFolder && !File.Exists(src)))
                {
                    throw new IOException(gVars.culture.GetCultureText("hide_name_lost_error"));
                }
                if (File.Exists(target) || Directory.Exists(target))
                {
                    throw new IOException(gVars.culture.GetCultureText("hide_name_restore_existing"));
                }
                Directory.CreateDirectory(targetDir);
                MoveObject(src, target, isFolder);
            }
            catch (Exception ex)
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"), gVars.culture.GetCultureText("hide_name_restore_error_title"), target + "\n" + ex.Message, "warning");
                return false;
            }
            gVars.userManager.UpdateTimeForHideName(objId, "", storage);
            gVars.userManager.SaveUsers();
            return true;
        }

        private bool HideOne(string path, bool isFolder, string storageDir)
        {
            if ((!isFolder && !File.Exists(path)) || gVars.fileSafeManager.IsInFileSafe(path))
            {
                return false;
            }
            if (isFolder && CommonTools.IsDriveRoot(path))
            {
                return false;
            }
            string id = Guid.NewGuid().ToString("N");
            string type;
            string[] size;
            DateTime created;
            DateTime modified;
            if (isFolder)
            {
                DirectoryInfo di = new DirectoryInfo(path);
                type = "folder";
                size = CommonTools.CalculateSize(di);
                created = di.CreationTime;
                modified = di.LastWriteTime;
            }
            else
            {
                FileInfo fi = new FileInfo(path);
                type = "file";
                size = new string[] { fi.Length.ToString(), "0", "1" };
                created = fi.CreationTime;
                modified = fi.LastWriteTime;
            }
            string storageRoot = gVars.iou.GetRootDir(storageDir).FullName;
            try
            {
                Directory.CreateDirectory(storageRoot);
                MoveObject(path, storageRoot + id, isFolder);
            }
            catch
            {
                return false;
            }
            gVars.userManager.AddOneHideNameObjU(
                gVars.iou.TransToPureFilePath(Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar))),
                Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar)),
                type,
                size[0],
                created.ToString("yyyy-MM-dd HH:mm:ss"),
                modified.ToString("yyyy-MM-dd HH:mm:ss"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                size[1],
                size[2],
                id,
                gVars.iou.TransToPureFilePath(storageDir));
            return true;
        }

        /// <summary>
        /// Moves a file or folder; a folder that cannot be moved in one step (another drive) is
        /// copied and then deleted.
        /// </summary>
        private static void MoveObject(string src, string target, bool isFolder)
        {
            if (!isFolder)
            {
                File.Move(src, target);
                return;
            }
            try
            {
                Directory.Move(src, target);
            }
            catch (IOException)
            {
                if (Directory.Exists(target) || target.StartsWith(src.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
                {
                    throw;
                }
                IOUtility.CopyFolder(src, target, false);
                Directory.Delete(src, true);
            }
        }
    }
}
