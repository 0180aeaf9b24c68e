using System;
using System.Collections.Generic;
using System.Globalization;

namespace FormsLibrary
{
    /// <summary>
    /// The program's texts (gVars.culture), read from the table of the current language.
    /// </summary>
    public class CultureManager
    {
        public CultureInfo productCultureInfo;

        public CultureManager()
        {
            this.productCultureInfo = new CultureInfo("en");
        }

        public string GetCultureText(string key)
        {
            return key;
        }

        public void SetCurCulture(string twoLetterLanguage)
        {
        }
    }
}
