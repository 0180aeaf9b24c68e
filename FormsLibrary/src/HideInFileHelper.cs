using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// Hides files inside a host file (.exe, .jpg, .jpeg). The host keeps its own bytes in front,
    /// so it still works as what it was; the hidden files follow them, then an index (XML) of
    /// the hidden files, then a trailer: the host's own length, the index length (8 bytes each,
    /// little endian) and the mark HostMark. A host whose last hidden file is taken out gets its
    /// own bytes back exactly.
    /// </summary>
    public class HideInFileHelper
    {
        private GlobalVars gVars;

        private static readonly byte[] HostMark = Encoding.ASCII.GetBytes("SDMHIDE1");
        private const int TrailerLength = 24;

        public HideInFileHelper(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        /// <summary>
        /// True when the file already carries hidden files (it cannot itself be hidden).
        /// </summary>
        public static bool IsHostFile(string fileFullName)
        {
            try
            {
                if (!File.Exists(fileFullName))
                {
                    return false;
                }
                using (FileStream fs = new FileStream(fileFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long hostLength;
                    return ReadIndex(fs, out hostLength) != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the file srcFullPath inside the host hostPurePath and removes the source; the host
        /// is recorded for the current user. Returns "" on success, otherwise the error text,
        /// which has been shown (the list's caller shows nothing itself).
        /// </summary>
        public string HideOneFileToHost(string srcFullPath, string hostPurePath)
        {
            string msg = this.HideOneFile(srcFullPath, hostPurePath);
            if (!String.IsNullOrEmpty(msg))
            {
                gVars.dlgMsg.ShowMsg(gVars.culture.GetCultureText("secret_data_manager"), gVars.culture.GetCultureText("hide_file_title"), msg, "warning");
            }
            return msg;
        }

        private string HideOneFile(string srcFullPath, string hostPurePath)
        {
            string title = gVars.culture.GetCultureText("hide_file_title");
            FileInfo src = gVars.iou.GetFileInfo(srcFullPath);
            FileInfo host = gVars.iou.GetFileInfo(hostPurePath);
            string error = "";
            if (!src.Exists || !host.Exists || src.FullName.Equals(host.FullName))
            {
                error = "select_hidden_file_error";
            }
            else if (gVars.fileSafeManager.IsInFileSafe(src.FullName) || gVars.fileSafeManager.IsInFileSafe(host.FullName))
            {
                error = "hide_in_file_safe_error";
            }
            else if (IsHostFile(src.FullName))
            {
                error = "hide_in_file_host_error";
            }
            if (!String.IsNullOrEmpty(error))
            {
                return gVars.culture.GetCultureText(error);
            }

            try
            {
                using (FileStream fs = new FileStream(host.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    long hostLength;
                    XmlDocument index = ReadIndex(fs, out hostLength);
                    if (index == null)
                    {
                        index = new XmlDocument();
                        index.AppendChild(index.CreateElement("hidden_files"));
                        hostLength = fs.Length;
                    }
                    long dataEnd = hostLength;
                    foreach (XmlElement ele in index.DocumentElement.ChildNodes)
                    {
                        dataEnd = Math.Max(dataEnd, hostLength + Int64.Parse(ele.GetAttribute("offset")) + Int64.Parse(ele.GetAttribute("length")));
                    }

                    fs.Position = dataEnd;
                    using (FileStream fsSrc = new FileStream(src.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fsSrc.CopyTo(fs);
                    }

                    XmlElement file = index.CreateElement("hidden_file");
                    file.SetAttribute("id", Guid.NewGuid().ToString("N"));
                    file.SetAttribute("file_name", src.Name);
                    file.SetAttribute("path_name", gVars.iou.TransToPureFilePath(src.DirectoryName));
                    file.SetAttribute("offset", (dataEnd - hostLength).ToString());
                    file.SetAttribute("length", src.Length.ToString());
                    file.SetAttribute("modified_time", src.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    file.SetAttribute("hidden_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    index.DocumentElement.AppendChild(file);

                    WriteIndex(fs, index, hostLength);
                }
                File.Delete(src.FullName);
            }
            catch (Exception ex)
            {
                return title + ": " + ex.Message;
            }

            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            gVars.userManager.AddAndUpdateOneHostFileNoUI(gVars.iou.TransToPureFilePath(host.FullName), now, now);
            gVars.userManager.SaveUsers();
            return "";
        }

        /// <summary>
        /// The files hidden in the host: elements "hidden_file" with id, file_name, path_name
        /// (the folder it came from), length, modified_time and hidden_time. Empty when the host
        /// holds none or cannot be read.
        /// </summary>
        public List<XmlElement> GetHiddenFiles(string hostPurePath)
        {
            List<XmlElement> ret = new List<XmlElement>();
            try
            {
                using (FileStream fs = new FileStream(gVars.iou.GetFileInfo(hostPurePath).FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long hostLength;
                    XmlDocument index = ReadIndex(fs, out hostLength);
                    if (index != null)
                    {
                        foreach (XmlElement ele in index.DocumentElement.ChildNodes)
                        {
                            ret.Add(ele);
                        }
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Takes the hidden file id out of the host into the folder targetDir (a name taken there
        /// gets "(n)") and removes it from the host. Returns "" on success, an error text otherwise.
        /// </summary>
        public string TakeOneFileFromHost(string hostPurePath, string id, string targetDir)
        {
            string title = gVars.culture.GetCultureText("hide_file_title");
            DirectoryInfo dir = gVars.iou.GetRootDir(targetDir);
            if (!dir.Exists)
            {
                return gVars.culture.GetCultureText("folder_do_not_exist");
            }
            if (gVars.fileSafeManager.IsInFileSafe(dir.FullName))
            {
                return gVars.culture.GetCultureText("hide_in_file_safe_error");
            }
            string target = "";
            try
            {
                using (FileStream fs = new FileStream(gVars.iou.GetFileInfo(hostPurePath).FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    long hostLength;
                    XmlDocument index = ReadIndex(fs, out hostLength);
                    XmlElement file = (index == null) ? null : (XmlElement)index.DocumentElement.SelectSingleNode("hidden_file[@id=\"" + id + "\"]");
                    if (file == null)
                    {
                        return gVars.culture.GetCultureText("select_hidden_file_error");
                    }
                    target = gVars.iou.GetNewFilePathForCopy(file.GetAttribute("file_name"), dir.FullName);
                    using (FileStream fsTarget = new FileStream(target, FileMode.CreateNew, FileAccess.Write))
                    {
                        CopyBytes(fs, hostLength + Int64.Parse(file.GetAttribute("offset")), fsTarget, Int64.Parse(file.GetAttribute("length")));
                    }
                    DateTime modified;
                    if (DateTime.TryParse(file.GetAttribute("modified_time"), out modified))
                    {
                        File.SetLastWriteTime(target, modified);
                    }

                    // The files behind this one move forward over it.
                    index.DocumentElement.RemoveChild(file);
                    long position = hostLength;
                    foreach (XmlElement ele in index.DocumentElement.ChildNodes)
                    {
                        long offset = Int64.Parse(ele.GetAttribute("offset"));
                        long length = Int64.Parse(ele.GetAttribute("length"));
                        if (hostLength + offset != position)
                        {
                            MoveBytes(fs, hostLength + offset, position, length);
                        }
                        ele.SetAttribute("offset", (position - hostLength).ToString());
                        position += length;
                    }
                    fs.Position = position;
                    if (index.DocumentElement.ChildNodes.Count == 0)
                    {
                        fs.SetLength(hostLength);
                    }
                    else
                    {
                        WriteIndex(fs, index, hostLength);
                    }
                }
            }
            catch (Exception ex)
            {
                return title + ": " + ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Reads the trailer at the end of the stream; null when there is none.
        /// </summary>
        private static XmlDocument ReadIndex(FileStream fs, out long hostLength)
        {
            hostLength = 0;
            if (fs.Length < TrailerLength)
            {
                return null;
            }
            byte[] trailer = new byte[TrailerLength];
            fs.Position = fs.Length - TrailerLength;
            if (ReadFull(fs, trailer) != TrailerLength)
            {
                return null;
            }
            for (int i = 0; i < HostMark.Length; i++)
            {
                if (trailer[16 + i] != HostMark[i])
                {
                    return null;
                }
            }
            hostLength = BitConverter.ToInt64(trailer, 0);
            long indexLength = BitConverter.ToInt64(trailer, 8);
            long indexStart = fs.Length - TrailerLength - indexLength;
            if (hostLength < 0 || indexLength <= 0 || indexStart < hostLength)
            {
                return null;
            }
            byte[] indexBytes = new byte[indexLength];
            fs.Position = indexStart;
            if (ReadFull(fs, indexBytes) != indexBytes.Length)
            {
                return null;
            }
            try
            {
                XmlDocument index = new XmlDocument();
                index.LoadXml(Encoding.UTF8.GetString(indexBytes));
                return index;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the index and the trailer at the stream's position and ends the file there.
        /// </summary>
        private static void WriteIndex(FileStream fs, XmlDocument index, long hostLength)
        {
            byte[] indexBytes = Encoding.UTF8.GetBytes(index.OuterXml);
            fs.Write(indexBytes, 0, indexBytes.Length);
            fs.Write(BitConverter.GetBytes(hostLength), 0, 8);
            fs.Write(BitConverter.GetBytes((long)indexBytes.Length), 0, 8);
            fs.Write(HostMark, 0, HostMark.Length);
            fs.SetLength(fs.Position);
        }

        private static int ReadFull(Stream stream, byte[] buffer)
        {
            int total = 0;
            int read;
            while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        private static void CopyBytes(FileStream from, long start, Stream to, long length)
        {
            byte[] buffer = new byte[81920];
            from.Position = start;
            while (length > 0)
            {
                int read = from.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                to.Write(buffer, 0, read);
                length -= read;
            }
        }

        /// <summary>
        /// Moves length bytes from start forward to target (target &lt; start) in the same file.
        /// </summary>
        private static void MoveBytes(FileStream fs, long start, long target, long length)
        {
            byte[] buffer = new byte[81920];
            while (length > 0)
            {
                fs.Position = start;
                int read = fs.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                fs.Position = target;
                fs.Write(buffer, 0, read);
                start += read;
                target += read;
                length -= read;
            }
        }
    }
}
