/*
 * Offers two constructors. One takes a single object's path, original name, storage and object id;
 * the other takes a root with a list of file names. Both keep the shared GlobalVars. HideNameObj
 * and HideNameObjBack are a pair of methods that take no arguments.
 */
using System;
using System.Collections.Generic;

namespace FormsLibrary
{
    public class HideNameHelper
    {
        private GlobalVars gVars;

        public HideNameHelper(GlobalVars _gVars, string pathName, string origFileName, string storage, string objId)
        {
            this.gVars = _gVars;
        }

        public HideNameHelper(GlobalVars _gVars, string root, List<string> fileNames)
        {
            this.gVars = _gVars;
        }

        public void HideNameObj() { throw new NotImplementedException(); }
        public void HideNameObjBack() { throw new NotImplementedException(); }
    }
}
