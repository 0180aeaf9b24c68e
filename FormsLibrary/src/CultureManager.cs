/*
 * Loads one embedded key=value text table into a dictionary and looks texts up by key, falling
 * back to English when the requested language has no table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace FormsLibrary
{
    /// <summary>
    /// The program's texts (gVars.culture), read from the table of the current language
    /// (the embedded Culture/xx.txt; English when there is none for the language).
    /// </summary>
    public class CultureManager
    {
        public CultureInfo productCultureInfo;
        private Dictionary<string, string> texts;

        public CultureManager()
        {
            this.SetCurCulture("en");
        }

        public string GetCultureText(string key)
        {
            string text;
            // A missing key comes back as the key itself, so an untranslated text shows its key
            // instead of failing.
            return this.texts.TryGetValue(key, out text) ? text : key;
        }

        public void SetCurCulture(string twoLetterLanguage)
        {
            Stream stream = null;
            if (!String.IsNullOrEmpty(twoLetterLanguage))
            {
                stream = typeof(CultureManager).Assembly.GetManifestResourceStream("FormsLibrary.Culture." + twoLetterLanguage + ".txt");
            }
            if (stream == null)
            {
                // Reset so that productCultureInfo names the table that was actually loaded.
                twoLetterLanguage = "en";
                stream = typeof(CultureManager).Assembly.GetManifestResourceStream("FormsLibrary.Culture.en.txt");
            }
            this.productCultureInfo = new CultureInfo(twoLetterLanguage);
            this.texts = new Dictionary<string, string>();
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    // Lines starting with # and lines with no key before an = are skipped.
                    // Splitting at the first = lets a value hold further = signs, and a repeated
                    // key keeps its last value.
                    if (line.StartsWith("#") || eq <= 0)
                    {
                        continue;
                    }
                    this.texts[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
        }
    }
}
