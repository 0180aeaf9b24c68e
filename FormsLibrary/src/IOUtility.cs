using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace FormsLibrary
{
    /// <summary>
    /// File, header and store helper of the program (gVars.iou). This part keeps the user store.
    /// </summary>
    public partial class IOUtility
    {
        private GlobalVars gVars;

        public IOUtility(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public const string RegistryPath = "Software\\SecretDataManager";
        public const string RegistryValue = "users";

        public string ReadUserManagerRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
            {
                return key == null ? null : key.GetValue(RegistryValue) as string;
            }
        }

        public void SaveUserManagerRegistry(string xml)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
            {
                key.SetValue(RegistryValue, xml);
            }
        }

        /// <summary>
        /// The header of a .sdm / .plsdm file: the length of the XML as 4 bytes (little-endian),
        /// then the XML in UTF-8. A .plsdm file holds its content after it.
        /// </summary>
        public static void WriteSDMHeader(Stream stream, string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Reads the header at the stream's start; null when it is not one.</summary>
        public static XmlDocument ReadSDMHeader(Stream stream)
        {
            try
            {
                byte[] len = new byte[4];
                if (stream.Read(len, 0, 4) != 4)
                {
                    return null;
                }
                int length = BitConverter.ToInt32(len, 0);
                if (length <= 0 || length > stream.Length - 4)
                {
                    return null;
                }
                byte[] bytes = new byte[length];
                if (stream.Read(bytes, 0, length) != length)
                {
                    return null;
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Encoding.UTF8.GetString(bytes));
                return doc;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public XmlDocument ReadSDMHeader(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return ReadSDMHeader(fs);
            }
        }

        public void SaveManagerFile(string fileName, string xml)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                WriteSDMHeader(fs, xml);
            }
        }

        public string ReadUserManagerIsolateStorage(string fileName)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (!store.FileExists(fileName))
                {
                    return null;
                }
                using (StreamReader reader = new StreamReader(store.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public void SaveManagerIsolateStorage(string fileName, string xml)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (StreamWriter writer = new StreamWriter(store.OpenFile(fileName, FileMode.Create, FileAccess.Write)))
            {
                writer.Write(xml);
            }
        }

        /// <summary>
        /// True when no one holds the file: it opens for reading and writing with no sharing, or
        /// it is gone.
        /// </summary>
        public bool isFileReady(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return true;
            }
            try
            {
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tries isFileReady up to the given times, 100 ms apart.
        /// </summary>
        public bool WaitFileReady(string fileName, int times)
        {
            for (int i = 0; i < times; i++)
            {
                if (this.isFileReady(fileName))
                {
                    return true;
                }
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>Removes what opened files left under the temporary folder.</summary>
        public void CleanGarbageFiles()
        {
            if (!Directory.Exists(Safeway.TempDataDir))
            {
                return;
            }
            foreach (string dir in Directory.GetDirectories(Safeway.TempDataDir))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
