using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace FormsLibrary
{
    public delegate void ProgressJob(BatchReturnInfo brInfo);

    /// <summary>
    /// What a job gets from the progress dialog and hands back to it.
    /// </summary>
    public class BatchReturnInfo
    {
        public ParaToProgressJob paraToProgressJob;
        public int returnType;
        public List<string> successItems = new List<string>();
    }

    /// <summary>
    /// A job's input, and the message to show for each of its return types.
    /// </summary>
    public class ParaToProgressJob
    {
        public object basicObj;
        public Dictionary<int, string> mapFromResultToStr;
        public string doNotFinishText;

        public ParaToProgressJob(object _basicObj, Dictionary<int, string> _mapFromResultToStr, string _doNotFinishText)
        {
            this.basicObj = _basicObj;
            this.mapFromResultToStr = _mapFromResultToStr;
            this.doNotFinishText = _doNotFinishText;
        }
    }

    public static class ProgressStyle
    {
        public const int NO_PROGRESS = -1;
        public const int QUIT_BY_USER = 1;
        public const int ERROR_NORMAL = 2;
        public const int ERROR_ABNORMAL = 3;
    }

    /// <summary>
    /// Runs a job, with or without a progress bar (gVars.dlgBar).
    /// </summary>
    public class DlgProgressBar : Form
    {
        private GlobalVars gVars;

        public DlgProgressBar(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public int GetTaskStyleByFile(string[] fileFullPaths, float weight) { throw new NotImplementedException(); }
        public int GetTaskStyleByFile(List<FileInfo> files, float weight) { throw new NotImplementedException(); }
        public string[] ShowNoProgress(ProgressJob job, ParaToProgressJob para) { throw new NotImplementedException(); }
        public string[] ShowProgress(string title, string label, int taskStyle, int maximum, int minimum, ProgressJob job, ParaToProgressJob para) { throw new NotImplementedException(); }
        public bool GetBeQuit() { throw new NotImplementedException(); }
        public void SetProgressValue(int value) { throw new NotImplementedException(); }
    }
}
