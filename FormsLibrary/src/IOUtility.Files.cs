using System;
using System.Collections.Generic;
using System.IO;

namespace FormsLibrary
{
    /// <summary>
    /// Tree paths and file system paths, copy and move.
    /// </summary>
    public partial class IOUtility
    {
        /// <summary>
        /// A tree path ("Desktop\Docs", "C:\Data", "/\home" under Mono) or a file system path, as
        /// a folder. FullName always ends with a separator, so callers can append a name.
        /// </summary>
        public DirectoryInfo GetRootDir(string treePath)
        {
            string path = this.TransToAbsFilePath(treePath);
            if (!string.IsNullOrEmpty(path) && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                path += Path.DirectorySeparatorChar;
            }
            return new DirectoryInfo(path);
        }

        public FileInfo GetFileInfo(string treePath)
        {
            return new FileInfo(this.TransToAbsFilePath(treePath));
        }

        /// <summary>
        /// Tree path to file system path. A path that starts with the text of a root node (the
        /// special folders and the File safe) gets that folder in place of the text; '\' becomes
        /// the system separator and doubled separators collapse. A trailing separator is kept.
        /// </summary>
        public string TransToAbsFilePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            string[] rootKeys = new string[] { "desktop", "my_documents", "my_pictures", "my_music", "file_safe" };
            foreach (string rootKey in rootKeys)
            {
                string rootText = gVars.culture.GetCultureText(rootKey);
                if (IsUnderTreeRoot(path, rootText))
                {
                    string rootDir;
                    if (rootKey.Equals("desktop"))
                        rootDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    else if (rootKey.Equals("my_documents"))
                        rootDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    else if (rootKey.Equals("my_pictures"))
                        rootDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    else if (rootKey.Equals("my_music"))
                        rootDir = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    else
                        rootDir = gVars.fileSafeManager.GetSafeLocationUserRoot();
                    path = rootDir + Path.DirectorySeparatorChar + path.Substring(rootText.Length);
                    break;
                }
            }
            if (Path.DirectorySeparatorChar != '\\')
            {
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            }
            // A drive node's text is "C:" (or "/" under Mono) and its children are joined with
            // '\', which gives "/\home"; the first character is kept apart so a UNC start stays.
            string sep = Path.DirectorySeparatorChar.ToString();
            string tail = path.Substring(1);
            while (tail.Contains(sep + sep))
            {
                tail = tail.Replace(sep + sep, sep);
            }
            if (path[0] == Path.DirectorySeparatorChar && tail.StartsWith(sep) && Path.DirectorySeparatorChar != '\\')
            {
                tail = tail.Substring(1);
            }
            return path[0] + tail;
        }

        /// <summary>True for the tree path of a root node (by its text) and for the paths under it.</summary>
        public static bool IsUnderTreeRoot(string path, string rootText)
        {
            return path.Equals(rootText) || path.StartsWith(rootText + "\\") || path.StartsWith(rootText + "/");
        }

        /// <summary>
        /// The plain file system path, without a trailing separator: the form stored as a key
        /// (host files), the same for a tree path and for the path it maps to.
        /// </summary>
        public string TransToPureFilePath(string path)
        {
            string absPath = this.TransToAbsFilePath(path);
            if (!string.IsNullOrEmpty(absPath) && absPath.Length > 1 && absPath.EndsWith(Path.DirectorySeparatorChar.ToString())
                && !absPath.EndsWith(Path.VolumeSeparatorChar + Path.DirectorySeparatorChar.ToString()))
            {
                absPath = absPath.Substring(0, absPath.Length - 1);
            }
            return absPath;
        }

        /// <summary>
        /// Copy or move to folder of one file; jobStr is "copy" or "move". The target folder comes
        /// first: ContextMenuList.CopyMoveToFolderJob passes its parameter 0, which
        /// GetParaToProgressJobForCopyMove fills with the picked folder, and parameter 2, the job.
        /// An existing file of that name in the target is kept and the new one named
        /// "name(n).ext". Returns {"ok", new name} or {"error", message}.
        /// </summary>
        public string[] CopyMoveOne(string jobStr, string srcPath, string targetDirPath)
        {
            try
            {
                FileInfo srcFile = this.GetFileInfo(srcPath);
                if (!srcFile.Exists)
                {
                    return new string[] { "error", srcFile.FullName };
                }
                DirectoryInfo targetDir = this.GetRootDir(targetDirPath);
                if (jobStr.Equals("move") && (targetDir.FullName + srcFile.Name).Equals(srcFile.FullName))
                {
                    return new string[] { "ok", srcFile.Name };
                }
                string destPath = this.GetNewFilePathForCopy(srcFile.Name, targetDir.FullName);
                if (jobStr.Equals("move"))
                {
                    File.Move(srcFile.FullName, destPath);
                }
                else
                {
                    File.Copy(srcFile.FullName, destPath, false);
                }
                return new string[] { "ok", Path.GetFileName(destPath) };
            }
            catch (Exception ex)
            {
                return new string[] { "error", ex.Message };
            }
        }

        /// <summary>
        /// Paste of one copied file (srcRoot + fileName) into targetDir; pasting into the same
        /// folder gives "name(1).ext". Returns {"ok", new name} or {"error", message}.
        /// </summary>
        public string[] CopyFileForPaste(string srcRoot, string fileName, string targetDir)
        {
            try
            {
                FileInfo srcFile = new FileInfo(this.GetRootDir(srcRoot).FullName + fileName);
                if (!srcFile.Exists)
                {
                    return new string[] { "error", srcFile.FullName };
                }
                string destPath = this.GetNewFilePathForCopy(srcFile.Name, this.GetRootDir(targetDir).FullName);
                File.Copy(srcFile.FullName, destPath, false);
                return new string[] { "ok", Path.GetFileName(destPath) };
            }
            catch (Exception ex)
            {
                return new string[] { "error", ex.Message };
            }
        }

        /// <summary>
        /// The folder a copy of srcDirFullName gets under targetParentFullName, ending with a
        /// separator: the same name, or "name(n)" when it is taken. "" when the source is gone,
        /// or the target is the source itself or lies inside it.
        /// </summary>
        public string GetNewPathCopyDirForPaste(string srcDirFullName, string targetParentFullName)
        {
            DirectoryInfo srcDir = this.GetRootDir(srcDirFullName);
            DirectoryInfo targetDir = this.GetRootDir(targetParentFullName);
            // Names differ only in case on Windows; elsewhere case counts.
            StringComparison comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            if (!srcDir.Exists || targetDir.FullName.StartsWith(srcDir.FullName, comparison))
            {
                return "";
            }
            string name = srcDir.Name;
            string destPath = targetDir.FullName + name;
            int number = 0;
            while (Directory.Exists(destPath) || File.Exists(destPath))
            {
                number++;
                destPath = targetDir.FullName + name + "(" + Convert.ToString(number) + ")";
            }
            return destPath + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Creates dest and every subfolder of src under it, and returns the files of src (all
        /// levels) to copy. null when src holds more than limit files or cannot be read; nothing
        /// is created then.
        /// </summary>
        public List<FileInfo> GetFolderCopyFileAndCreateFolder(DirectoryInfo src, DirectoryInfo dest, string a, string b, int limit)
        {
            try
            {
                List<FileInfo> files = new List<FileInfo>();
                List<string> folders = new List<string>();
                Stack<DirectoryInfo> toVisit = new Stack<DirectoryInfo>();
                toVisit.Push(src);
                while (toVisit.Count > 0)
                {
                    DirectoryInfo dir = toVisit.Pop();
                    files.AddRange(dir.GetFiles());
                    if (files.Count > limit)
                    {
                        return null;
                    }
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                    {
                        folders.Add(subDir.FullName.Substring(src.FullName.Length).TrimStart(Path.DirectorySeparatorChar));
                        toVisit.Push(subDir);
                    }
                }
                dest.Create();
                foreach (string folder in folders)
                {
                    Directory.CreateDirectory(Path.Combine(dest.FullName, folder));
                }
                return files;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>targetDirFullName + fileName, or "name(n).ext" there when that is taken.</summary>
        public string GetNewFilePathForCopy(string fileName, string targetDirFullName)
        {
            string destPath = targetDirFullName + fileName;
            int number = 0;
            while (File.Exists(destPath) || Directory.Exists(destPath))
            {
                number++;
                destPath = targetDirFullName + Path.GetFileNameWithoutExtension(fileName) + "(" + Convert.ToString(number) + ")" + Path.GetExtension(fileName);
            }
            return destPath;
        }

        /// <summary>Copies the folder src with all it holds to target (made when missing).</summary>
        public static void CopyFolder(string src, string target, bool overwrite)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(src))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), overwrite);
            }
            foreach (string dir in Directory.GetDirectories(src))
            {
                CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)), overwrite);
            }
        }
    }
}
