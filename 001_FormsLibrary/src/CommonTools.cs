/*
 * Static helpers with no fields, so each call stands alone. They take size text and lengths, day
 * strings in yyyyMMdd form, directories, drive paths, and XML attributes read with a fallback
 * default. One returns the program's icon.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace FormsLibrary
{
    public static class CommonTools
    {
        public static bool ContainsByDivider(string list, string item, char divider) { throw new NotImplementedException(); }
        public static int BackDays(string yyyyMMdd) { throw new NotImplementedException(); }
        public static long GetFileLength(string sizeText) { throw new NotImplementedException(); }
        public static string GetFileLengthKMG(long length) { throw new NotImplementedException(); }
        public static string[] CalculateSize(DirectoryInfo dir) { throw new NotImplementedException(); }
        public static Icon GetProjectIcon() { throw new NotImplementedException(); }
        public static bool IsHardDrive(string path) { throw new NotImplementedException(); }
        public static bool IsDriveRoot(string path) { throw new NotImplementedException(); }
        public static bool EnsureBoolReader(XmlElement ele, string attribute, bool defaultValue) { throw new NotImplementedException(); }
        public static int EnsureIntReader(XmlElement ele, string attribute, int defaultValue) { throw new NotImplementedException(); }
    }
}
