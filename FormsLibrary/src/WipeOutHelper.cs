using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace FormsLibrary
{
    /// <summary>
    /// Secure deletion: the content is overwritten with random bytes and the file renamed before
    /// it is deleted, so neither the data nor the name is left behind.
    /// </summary>
    public class WipeOutHelper
    {
        private string workDir;

        public WipeOutHelper(string _workDir)
        {
            this.workDir = _workDir;
        }

        /// <summary>
        /// True when the file was overwritten and is gone.
        /// </summary>
        public bool WipeFile(string fileFullPath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fileFullPath);
                if (!fileInfo.Exists)
                {
                    return false;
                }
                long length = fileInfo.Length;
                using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Write, FileShare.None))
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                {
                    byte[] buffer = new byte[64 * 1024];
                    long written = 0;
                    while (written < length)
                    {
                        random.GetBytes(buffer);
                        int count = (int)Math.Min(buffer.Length, length - written);
                        stream.Write(buffer, 0, count);
                        written += count;
                    }
                    stream.Flush(true);
                }
                string wipedName = Path.Combine(fileInfo.DirectoryName, Guid.NewGuid().ToString("N"));
                File.Move(fileInfo.FullName, wipedName);
                File.Delete(wipedName);
                return !File.Exists(fileInfo.FullName) && !File.Exists(wipedName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Wipes every file of the folder, at all levels, then removes the folder. True when the
        /// folder is gone.
        /// </summary>
        public bool WipeFolder(string folderFullPath)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(folderFullPath);
                if (!dirInfo.Exists)
                {
                    return false;
                }
                bool allWiped = true;
                // Links are not followed: their targets lie outside the folder. Delete removes
                // only the link.
                Stack<DirectoryInfo> toVisit = new Stack<DirectoryInfo>();
                toVisit.Push(dirInfo);
                while (toVisit.Count > 0)
                {
                    DirectoryInfo dir = toVisit.Pop();
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        if ((file.Attributes & FileAttributes.ReparsePoint) == 0 && !this.WipeFile(file.FullName))
                        {
                            allWiped = false;
                        }
                    }
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                    {
                        if ((subDir.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            toVisit.Push(subDir);
                        }
                    }
                }
                if (!allWiped)
                {
                    return false;
                }
                dirInfo.Delete(true);
                return !Directory.Exists(dirInfo.FullName);
            }
            catch
            {
                return false;
            }
        }
    }
}
