/*
 * Main part of the shared IOUtility. GlobalVars builds it before every other shared object and
 * passes itself in. It reads and saves the user manager data in a registry store, a manager file
 * and isolated storage. It also reads an SDM header, checks whether a file is ready or waits for
 * it over a given number of times, and cleans garbage files.
 */
using System;
using System.IO;
using System.Xml;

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

        public string ReadUserManagerRegistry()
        {
            throw new NotImplementedException();
        }

        public void SaveUserManagerRegistry(string xml)
        {
            throw new NotImplementedException();
        }

        public XmlDocument ReadSDMHeader(string fileName)
        {
            throw new NotImplementedException();
        }

        public void SaveManagerFile(string fileName, string xml)
        {
            throw new NotImplementedException();
        }

        public string ReadUserManagerIsolateStorage(string fileName)
        {
            throw new NotImplementedException();
        }

        public void SaveManagerIsolateStorage(string fileName, string xml)
        {
            throw new NotImplementedException();
        }

        public bool isFileReady(string fileName)
        {
            throw new NotImplementedException();
        }

        public bool WaitFileReady(string fileName, int times)
        {
            throw new NotImplementedException();
        }

        public void CleanGarbageFiles()
        {
            throw new NotImplementedException();
        }
    }
}
