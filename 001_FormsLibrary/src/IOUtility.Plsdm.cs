/*
 * Part of IOUtility for the program's own file format. It reads a file's XML header into an
 * XmlDocument, and encodes or decodes one file through a temporary path. It can also decode into a
 * folder, re-encode an OpenedFile, and copy a file into the file safe, returning a string array.
 */
using System;
using System.IO;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The .plsdm file: its XML header and its encrypted content.
    /// </summary>
    public partial class IOUtility
    {
        public XmlDocument ReadSDMHeaderGeneric(string fileName)
        {
            throw new NotImplementedException();
        }

        public string[] EncodeDecodeOne(string srcPath, string tmpPath, string jobStr, bool beInSafe)
        {
            throw new NotImplementedException();
        }

        public string DecodeFile(string encryptedFullName, string destFolder, bool flag)
        {
            throw new NotImplementedException();
        }

        public void EncodeOpenedFile(OpenedFile of)
        {
            throw new NotImplementedException();
        }

        public string[] CopyFileForPasteToFileSafe(string srcRoot, string fileName, string targetDir)
        {
            throw new NotImplementedException();
        }
    }
}
