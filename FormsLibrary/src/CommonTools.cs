using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace FormsLibrary
{
    public static class CommonTools
    {
        /// <summary>
        /// True when item is one of the divider-separated entries of list (e-mails: case and
        /// surrounding blanks ignored). An empty item matches nothing, not the empty entry that
        /// "a@x;" ends in.
        /// </summary>
        public static bool ContainsByDivider(string list, string item, char divider)
        {
            if (String.IsNullOrEmpty(list) || String.IsNullOrEmpty(item) || item.Trim().Length == 0)
            {
                return false;
            }
            foreach (string entry in list.Split(divider))
            {
                if (entry.Trim().Equals(item.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Days from a yyyyMMdd date (create_date, subscription_date) to today. A date that does
        /// not read counts as long past, so the trial and subscription checks see it as expired.
        /// </summary>
        public static int BackDays(string yyyyMMdd)
        {
            DateTime date;
            if (!DateTime.TryParseExact(yyyyMMdd, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
            {
                return int.MaxValue;
            }
            return (DateTime.Today - date).Days;
        }
        /// <summary>
        /// The bytes a GetFileLengthKMG text stands for ("12 KB" gives 12288); 0 when the text
        /// is not one.
        /// </summary>
        public static long GetFileLength(string sizeText)
        {
            string[] parts = (sizeText ?? "").Trim().Split(' ');
            double number;
            if (parts.Length != 2 || !Double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                return 0;
            switch (parts[1])
            {
                case "B": return (long)number;
                case "KB": return (long)(number * 1024);
                case "MB": return (long)(number * 1024 * 1024);
                case "GB": return (long)(number * 1024 * 1024 * 1024);
                default: return 0;
            }
        }
        /// <summary>
        /// Size text for the lists: "512 B", "12 KB" (rounded up), "3.4 MB", "1.2 GB".
        /// </summary>
        public static string GetFileLengthKMG(long length)
        {
            System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
            if (length < 1024)
                return length.ToString(invariant) + " B";
            if (length < 1024L * 1024)
                return Math.Ceiling(length / 1024.0).ToString(invariant) + " KB";
            if (length < 1024L * 1024 * 1024)
                return (length / (1024.0 * 1024)).ToString("0.#", invariant) + " MB";
            return (length / (1024.0 * 1024 * 1024)).ToString("0.#", invariant) + " GB";
        }
        /// <summary>
        /// {total bytes, folder count, file count} of everything under dir, as strings; all -1
        /// when dir cannot be read. Subfolders that cannot be read are left out.
        /// </summary>
        public static string[] CalculateSize(DirectoryInfo dir)
        {
            long size = 0;
            long folders = 0;
            long files = 0;
            try
            {
                System.Collections.Generic.Stack<DirectoryInfo> toVisit = new System.Collections.Generic.Stack<DirectoryInfo>();
                toVisit.Push(dir);
                bool first = true;
                while (toVisit.Count > 0)
                {
                    DirectoryInfo current = toVisit.Pop();
                    try
                    {
                        foreach (FileInfo file in current.GetFiles())
                        {
                            size += file.Length;
                            files++;
                        }
                        foreach (DirectoryInfo subDir in current.GetDirectories())
                        {
                            folders++;
                            if ((subDir.Attributes & FileAttributes.ReparsePoint) == 0)
                                toVisit.Push(subDir);
                        }
                    }
                    catch
                    {
                        if (first)
                            throw;
                    }
                    first = false;
                }
            }
            catch
            {
                return new string[] { "-1", "-1", "-1" };
            }
            return new string[] { size.ToString(), folders.ToString(), files.ToString() };
        }
        /// <summary>
        /// The program's icon: the one of the running executable.
        /// </summary>
        public static Icon GetProjectIcon()
        {
            return Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }
        /// <summary>
        /// True when path lies on a fixed (hard) drive.
        /// </summary>
        public static bool IsHardDrive(string path)
        {
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).DriveType == DriveType.Fixed;
        }
        /// <summary>
        /// True when path is the root of a drive ("C:\").
        /// </summary>
        public static bool IsDriveRoot(string path)
        {
            return new DirectoryInfo(path).Parent == null;
        }
        /// <summary>
        /// A "1"/"0" attribute of ele; defaultValue when it is missing or neither.
        /// </summary>
        public static bool EnsureBoolReader(XmlElement ele, string attribute, bool defaultValue)
        {
            string value = ele.GetAttribute(attribute);
            if (value.Equals("1"))
            {
                return true;
            }
            if (value.Equals("0"))
            {
                return false;
            }
            return defaultValue;
        }
        /// <summary>
        /// An integer attribute of ele; defaultValue when it is missing or not a number.
        /// </summary>
        public static int EnsureIntReader(XmlElement ele, string attribute, int defaultValue)
        {
            int value;
            if (Int32.TryParse(ele.GetAttribute(attribute), out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
