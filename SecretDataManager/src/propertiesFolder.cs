/*
 * Fills a panel of caption and value labels for one folder, either from a DirectoryInfo or, when
 * only a name is given, with the localized not-available text. Captions and the today marker come
 * from the caller's globalVars.culture, so the caller is stored before any label is set. The disk
 * overload gets the total size and the folder and file counts as strings from
 * FormsLibrary.CommonTools.CalculateSize and keeps them in fields. It treats -1 as a value that
 * could not be determined. Sizes use the same ten-unit B, KB, MB and GB thresholds as the file
 * panel.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace SecretDataManager
{

    public partial class propertiesFolder:UserControl
    {
        private SecretDataManagerForm caller;
        /// <summary>
        /// size, fileNumber and folderNumber are set only by the DirectoryInfo overload. A value of
        /// -1 is shown as not available.
        /// </summary>
        private Int64 size;
        private Int64 fileNumber;
        private Int64 folderNumber;
        public propertiesFolder()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills the panel from a folder on disk. Every label keeps its designer text until this or
        /// the name overload runs, and caller must be set before TodaySuffix is used.
        /// </summary>
        public void InitPropertiesFolder(SecretDataManagerForm _caller, DirectoryInfo dInfo)
        {
            caller = _caller;
            label_folderName.Text = caller.globalVars.culture.GetCultureText("folder_name");
            label_location.Text = caller.globalVars.culture.GetCultureText("location");
            label_size.Text = caller.globalVars.culture.GetCultureText("size");
            label_contains.Text = caller.globalVars.culture.GetCultureText("contains");
            label_createdTime.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_name_value.Text = dInfo.Name;
            // A root directory has no Parent, so its own full path is shown as the location
            // instead.
            if (dInfo.Parent != null)
            {
                label_location_value.Text = dInfo.Parent.FullName;
            }
            else //根目录
            {
                label_location_value.Text = dInfo.FullName;
            }
            // Index 0 holds the total size in bytes, 1 the folder count and 2 the file count, each
            // as text that the Convert calls parse.
            string[] values = FormsLibrary.CommonTools.CalculateSize(dInfo);
            size = Convert.ToInt64(values[0]);
            folderNumber = Convert.ToInt32(values[1]);
            fileNumber = Convert.ToInt32(values[2]);
            // A size of -1 skips formatting and shows not available. For example, 20480 bytes
            // gives 20480/1024 = 20, shown as "20 KB (20480 B)".
            if (size > -1)
            {
                Int64 gross_size = size;
                string gross_size_value = "";
                if (gross_size < 10 * 1024)//小于10KB
                {
                    gross_size_value = gross_size.ToString() + " B";
                }
                else if ((gross_size >= 10 * 1024) && (gross_size < 10 * 1024 * 1024))//大于等于10KB小于10MB
                {
                    gross_size_value = (gross_size / 1024).ToString() + " KB (" + gross_size.ToString() + " B)";
                }
                else if ((gross_size >= 10 * 1024 * 1024) && (gross_size < 10 * 1024 * 1024 * (Int64)1024))//大于等于10MB小于10GB
                {
                    // From here gross_size holds megabytes, so the exact byte figure comes from
                    // the unchanged size field.
                    gross_size = gross_size / (1024 * 1024);
                    gross_size_value = gross_size.ToString() + " MB (" + size.ToString() + " B)";
                }
                else//大于等于10GB
                {
                    // The (Int64) cast makes the 10 GB threshold, 10,737,418,240, evaluate in 64
                    // bits. The divisor 1024*1024*1024 = 1,073,741,824 still fits in an int.
                    if (size >= (Int64)10 * 1024 * 1024 * 1024)
                    {
                        gross_size = gross_size / (1024 * 1024 * 1024);
                        gross_size_value = gross_size.ToString() + " GB (" + size.ToString() + " B)";
                    }
                }
                label_size_value.Text = gross_size_value;
            }
            else
            {
                label_size_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            }
            // Both counts must be known for the line to show; if either is -1, the whole line
            // reads not available. The text is the folder count, the localized folders word, the
            // file count and the localized files word, separated by spaces.
            if ((folderNumber != -1) && (fileNumber != -1))
            {
                label_contains_value.Text = folderNumber.ToString() + " " + caller.globalVars.culture.GetCultureText("folders") +" "
                    +fileNumber.ToString()+" "+ caller.globalVars.culture.GetCultureText("files");
            }
            else
            {
                label_contains_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            }
            // Folders show only the creation time, with the today marker added when it falls on
            // today's local date.
            label_createTime_value.Text = dInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss")+this.TodaySuffix(dInfo.CreationTime);
        }
        /// <summary>
        /// Name-only path: the size and count fields keep whatever values they held, and every
        /// value label except the name reads not available.
        /// </summary>
        public void InitPropertiesFolder(SecretDataManagerForm _caller, string name)
        {
            caller = _caller;
            label_folderName.Text = caller.globalVars.culture.GetCultureText("folder_name");
            label_location.Text = caller.globalVars.culture.GetCultureText("location");
            label_size.Text = caller.globalVars.culture.GetCultureText("size");
            label_contains.Text = caller.globalVars.culture.GetCultureText("contains");
            label_createdTime.Text = caller.globalVars.culture.GetCultureText("created_time");
            label_name_value.Text = name;
            label_location_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_size_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_contains_value.Text = caller.globalVars.culture.GetCultureText("not_available");
            label_createTime_value.Text = caller.globalVars.culture.GetCultureText("not_available");
        }
        /// <summary>
        /// Same check as the file panel: only the date part of dTime is compared with
        /// DateTime.Now.Date, and a match adds the localized today text in parentheses.
        /// </summary>
        private string TodaySuffix(DateTime dTime)
        {
            if (dTime.Date.Equals(DateTime.Now.Date))
            {
                return " ("+caller.globalVars.culture.GetCultureText("today")+")";
            }
            else
            {
                return "";
            }
        }
    }//end of class
}//end of namespace
