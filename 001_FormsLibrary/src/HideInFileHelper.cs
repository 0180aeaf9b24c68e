/*
 * Pairs a static IsHostFile check, usable without an instance, with an instance method that takes
 * a source path and a host path and returns a string. The instance keeps the shared GlobalVars.
 */
using System;

namespace FormsLibrary
{
    public class HideInFileHelper
    {
        private GlobalVars gVars;

        public HideInFileHelper(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public static bool IsHostFile(string fileFullName) { throw new NotImplementedException(); }
        public string HideOneFileToHost(string srcFullPath, string hostPurePath) { throw new NotImplementedException(); }
    }
}
