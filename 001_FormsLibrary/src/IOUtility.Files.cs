/*
 * Part of the shared IOUtility that turns tree paths into DirectoryInfo and FileInfo objects and
 * converts paths between absolute and pure forms. It also copies or moves items: single copy, move
 * and paste calls return string arrays. Copying a folder returns the list of files to copy,
 * bounded by an int limit.
 */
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
        public DirectoryInfo GetRootDir(string treePath)
        {
            throw new NotImplementedException();
        }

        public FileInfo GetFileInfo(string treePath)
        {
            throw new NotImplementedException();
        }

        public string TransToAbsFilePath(string path)
        {
            throw new NotImplementedException();
        }

        public string TransToPureFilePath(string path)
        {
            throw new NotImplementedException();
        }

        public string[] CopyMoveOne(string jobStr, string srcPath, string targetDirPath)
        {
            throw new NotImplementedException();
        }

        public string[] CopyFileForPaste(string srcRoot, string fileName, string targetDir)
        {
            throw new NotImplementedException();
        }

        public string GetNewPathCopyDirForPaste(string srcDirFullName, string targetParentFullName)
        {
            throw new NotImplementedException();
        }

        public List<FileInfo> GetFolderCopyFileAndCreateFolder(DirectoryInfo src, DirectoryInfo dest, string a, string b, int limit)
        {
            throw new NotImplementedException();
        }
    }
}
