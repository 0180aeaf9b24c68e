/*
 * Holds a working directory given at construction, not the shared GlobalVars, and offers file and
 * folder wipe calls that each return a bool.
 */
using System;

namespace FormsLibrary
{
    public class WipeOutHelper
    {
        private string workDir;

        public WipeOutHelper(string _workDir)
        {
            this.workDir = _workDir;
        }

        public bool WipeFile(string fileFullPath) { throw new NotImplementedException(); }
        public bool WipeFolder(string folderFullPath) { throw new NotImplementedException(); }
    }
}
