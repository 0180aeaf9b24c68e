/*
 * Fills a panel of caption and value labels for one file, either from a FileInfo or, when only a
 * name is given, with the localized not-available text. Each overload stores the calling form
 * first, because every caption and the today marker are looked up through its globalVars.culture.
 * Byte counts become a B, KB, MB or GB string, with each unit used from ten of that unit upward.
 * The three timestamps use a fixed yyyy-MM-dd HH:mm:ss layout, followed by a marker when they fall
 * on the current day.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace SecretDataManager
{
    public partial class propertiesFile : UserControl
    {
        /// <summary>
        /// Set by either Init overload. TodaySuffix reads it, so it must be assigned before any
        /// timestamp label is filled.
        /// </summary>
        private SecretDataManagerForm caller;
        public propertiesFile()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills the captions first, then the values from the FileInfo. The location line shows the
        /// full path of the containing directory, not the path of the file itself.
        /// </summary>
        public void InitPropertiesFile(SecretDataManagerForm _caller, FileInfo fInfo)
        {
            caller = _caller;
            label_fileName.Text = caller.globalVars.culture.GetCultureText("file_name_1");
            label_location.Text = caller.globalVars.culture.GetCultureText("location");
            label_size.Text = caller.globalVars.culture.GetCultureText("size");
            label_createdTime.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_modifiedTime.Text = caller.globalVars.culture.GetCultureText("modified_time");
            label_accessTime.Text = caller.globalVars.culture.GetCultureText("access_time");
            label_name_value.Text = fInfo.Name;
            label_location_value.Text = fInfo.Directory.FullName;
            // Integer division truncates. For example, 15000 bytes is below 10 MB but not below 10
            // KB, so it gives 15000/1024 = 14 and the text "14 KB (15000 B)".
            Int64 gross_size=fInfo.Length;
            string gross_size_value="";
            if (gross_size < 10 * 1024)//小于10KB
            {
                gross_size_value = gross_size.ToString() +" B";
            }
            else if ((gross_size >= 10 * 1024)&&(gross_size < 10 * 1024 * 1024))//大于等于10KB小于10MB
            {
                gross_size_value = (gross_size / 1024).ToString() +" KB ("+gross_size.ToString()+" B)";
            }
            else if((gross_size >= 10 * 1024 * 1024)&&(gross_size < 10 * 1024 * 1024*(Int64)1024))//大于等于10MB小于10GB
            {
                // gross_size is overwritten with the MB count, so the exact byte figure is read
                // again from fInfo.Length. For example, 15,000,000 B gives 15000000/1048576 = 14,
                // shown as "14 MB (15000000 B)".
                gross_size = gross_size / (1024 * 1024);
                gross_size_value = gross_size.ToString() +" MB ("+fInfo.Length.ToString() + " B)";
            }
            else//大于等于10GB
            {
                // The (Int64) cast makes 10*1024*1024*1024 = 10,737,418,240 evaluate in 64 bits;
                // as a plain int product it would overflow.
                if (gross_size>=10*1024*1024*(Int64)1024)
                {
                    gross_size = gross_size / (1024 * (Int64)1024 * 1024);
                    gross_size_value = gross_size.ToString() + " GB ("+fInfo.Length.ToString() + " B)";
                }
            }
            label_size_value.Text = gross_size_value;
            // These are the FileInfo local-time properties. The suffix compares only their date
            // part with today's local date.
            label_createTime_value.Text = fInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss")+ this.TodaySuffix(fInfo.CreationTime);
            label_modifyTime_value.Text = fInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss")+ this.TodaySuffix(fInfo.LastWriteTime);
            label_accessTime_value.Text = fInfo.LastAccessTime.ToString("yyyy-MM-dd HH:mm:ss")+ this.TodaySuffix(fInfo.LastAccessTime);
        }
        /// <summary>
        /// Used when only a name is known. Every value label except the name gets the localized
        /// not-available text, and TodaySuffix is never called.
        /// </summary>
        public void InitPropertiesFile(SecretDataManagerForm _caller, string name)
        {
            caller = _caller;
            label_fileName.Text = caller.globalVars.culture.GetCultureText("file_name_1");
            label_location.Text = caller.globalVars.culture.GetCultureText("location");
            label_size.Text = caller.globalVars.culture.GetCultureText("size");
            label_createdTime.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_modifiedTime.Text = caller.globalVars.culture.GetCultureText("modified_time");
            label_accessTime.Text = caller.globalVars.culture.GetCultureText("access_time");
            label_name_value.Text = name;
            label_location_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_size_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_createTime_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_modifyTime_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_accessTime_value.Text = caller.globalVars.culture.GetCultureText("not_available");
        }
        /// <summary>
        /// Returns " (" + localized today text + ")" when dTime falls on today's local date.
        /// Otherwise it returns an empty string, so the label holds only the timestamp.
        /// </summary>
        private string TodaySuffix(DateTime dTime)
        {
            if (dTime.Date.Equals(DateTime.Now.Date))
            {
                return " (" + caller.globalVars.culture.GetCultureText("today") + ")";
            }
            else
            {
                return "";
            }
        }
    }//end of class
}//end of namespace
