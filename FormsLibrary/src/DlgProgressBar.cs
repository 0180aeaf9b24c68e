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
    /// Runs a job, with or without a progress bar (gVars.dlgBar). When the job ends with a
    /// returnType other than 0, the items it listed in gVars.dlgMsgList are shown under the
    /// para's 'do not finish' title and the message for that returnType; with nothing listed
    /// the message is shown alone. Both Show methods return the job's successItems.
    /// </summary>
    public class DlgProgressBar : Form
    {
        private GlobalVars gVars;

        // Jobs whose weighted size stays below this run without a progress bar.
        private const long NO_PROGRESS_BYTES = 4 * 1024 * 1024;

        private bool beQuit;
        private bool running;
        private ProgressJob job;
        private BatchReturnInfo brInfo;

        private Label label_info;
        private ProgressBar progressBar;
        private Button button_quit;

        public DlgProgressBar(GlobalVars _gVars)
        {
            this.gVars = _gVars;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label_info = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.button_quit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_info
            // 
            this.label_info.Location = new System.Drawing.Point(12, 12);
            this.label_info.Name = "label_info";
            this.label_info.Size = new System.Drawing.Size(396, 20);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 38);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(396, 22);
            // 
            // button_quit
            // 
            this.button_quit.Location = new System.Drawing.Point(318, 72);
            this.button_quit.Name = "button_quit";
            this.button_quit.Size = new System.Drawing.Size(90, 26);
            this.button_quit.UseVisualStyleBackColor = true;
            this.button_quit.Click += new System.EventHandler(this.button_quit_Click);
            // 
            // DlgProgressBar
            // 
            this.ClientSize = new System.Drawing.Size(420, 110);
            this.Controls.Add(this.label_info);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.button_quit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgProgressBar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// NO_PROGRESS when the files' total size times weight is small, otherwise the bar style
        /// (ProgressBarStyle.Continuous).
        /// </summary>
        public int GetTaskStyleByFile(string[] fileFullPaths, float weight)
        {
            List<FileInfo> files = new List<FileInfo>();
            foreach (string fileFullPath in fileFullPaths)
            {
                files.Add(new FileInfo(fileFullPath));
            }
            return this.GetTaskStyleByFile(files, weight);
        }

        public int GetTaskStyleByFile(List<FileInfo> files, float weight)
        {
            long total = 0;
            foreach (FileInfo file in files)
            {
                if (file.Exists)
                {
                    total += file.Length;
                }
            }
            if (total * weight < NO_PROGRESS_BYTES)
            {
                return ProgressStyle.NO_PROGRESS;
            }
            return (int)ProgressBarStyle.Continuous;
        }

        public string[] ShowNoProgress(ProgressJob job, ParaToProgressJob para)
        {
            this.beQuit = false;
            BatchReturnInfo info = new BatchReturnInfo();
            info.paraToProgressJob = para;
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                job(info);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
            return this.ReportResult(info);
        }

        public string[] ShowProgress(string title, string label, int taskStyle, int maximum, int minimum, ProgressJob job, ParaToProgressJob para)
        {
            this.beQuit = false;
            this.Text = title;
            this.label_info.Text = label;
            this.button_quit.Text = this.gVars.culture.GetCultureText("cancel");
            this.button_quit.Enabled = true;
            if (Enum.IsDefined(typeof(ProgressBarStyle), taskStyle))
            {
                this.progressBar.Style = (ProgressBarStyle)taskStyle;
            }
            this.progressBar.Minimum = minimum;
            this.progressBar.Maximum = Math.Max(minimum, maximum);
            this.progressBar.Value = minimum;
            this.job = job;
            this.brInfo = new BatchReturnInfo();
            this.brInfo.paraToProgressJob = para;
            // This dialog is shown again and again; Mono keeps the last DialogResult otherwise.
            this.DialogResult = DialogResult.None;
            this.ShowDialog();
            return this.ReportResult(this.brInfo);
        }

        public bool GetBeQuit()
        {
            return this.beQuit;
        }

        /// <summary>
        /// Moves the bar to value (the index of the item just done) and lets the dialog answer
        /// the Cancel button.
        /// </summary>
        public void SetProgressValue(int value)
        {
            if (!this.running)
            {
                return;
            }
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, value + 1));
            Application.DoEvents();
        }

        // The job runs once the bar is on screen; the dialog closes when it returns.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && this.job != null && !this.running)
            {
                this.BeginInvoke(new MethodInvoker(this.RunJob));
            }
        }

        private void RunJob()
        {
            this.Refresh();
            this.running = true;
            try
            {
                this.job(this.brInfo);
            }
            finally
            {
                this.running = false;
                this.job = null;
                this.DialogResult = DialogResult.OK;
            }
        }

        // Until the job has returned, closing the window asks it to quit.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.running || this.job != null)
            {
                e.Cancel = true;
                this.beQuit = true;
            }
            base.OnFormClosing(e);
        }

        private void button_quit_Click(object sender, EventArgs e)
        {
            this.beQuit = true;
            this.button_quit.Enabled = false;
        }

        private string[] ReportResult(BatchReturnInfo info)
        {
            if (info.returnType != 0)
            {
                string message = "";
                if (info.paraToProgressJob.mapFromResultToStr != null && info.paraToProgressJob.mapFromResultToStr.ContainsKey(info.returnType))
                {
                    message = info.paraToProgressJob.mapFromResultToStr[info.returnType];
                }
                if (this.gVars.dlgMsgList.GetListItemLength() > 0)
                {
                    this.gVars.dlgMsgList.ShowMsgList(this.gVars.culture.GetCultureText("secret_data_manager"), info.paraToProgressJob.doNotFinishText, message, null, "warning");
                }
                else
                {
                    this.gVars.dlgMsg.ShowMsg(this.gVars.culture.GetCultureText("secret_data_manager"), info.paraToProgressJob.doNotFinishText, message, info.returnType == ProgressStyle.QUIT_BY_USER ? "info" : "warning");
                }
            }
            return info.successItems.ToArray();
        }
    }
}
