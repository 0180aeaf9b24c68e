/*
 * Builds the shared context object: the constructor creates the IO utility, culture manager,
 * dialogs and managers in a fixed order, passing itself to each, then switches the file-safe
 * manager to the login user.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The program's shared objects. The form creates one and hands it to every manager and
    /// dialog. The order matters: UserManager reads iou and culture in its constructor.
    /// </summary>
    public class GlobalVars
    {
        public IOUtility iou;
        public CultureManager culture;
        public DlgMsg dlgMsg;
        public DlgAsk dlgAsk;
        public DlgMsgList dlgMsgList;
        public DlgProgressBar dlgBar;
        public DlgHelper dlgHelper;
        public UserManager userManager;
        public FileManager fileManager;
        public FileSafeManager fileSafeManager;
        public HistoryManager historyManager;
        public ComradesManager comradesManager;
        public string exeFileClean;
        /// <summary>
        /// Neither callback is assigned in this constructor, so both remain null unless set
        /// elsewhere.
        /// </summary>
        public Action<Form, int, string> showOpenedFiles;
        public Action<Form, string, int> showProperties;

        public GlobalVars()
        {
            // Assigned before any component is constructed, so this path is already set while they
            // are built.
            this.exeFileClean = Path.Combine(Safeway.LocalDataDir, "smdsdelete.exe");
            this.iou = new IOUtility(this);
            this.culture = new CultureManager();
            this.dlgMsg = new DlgMsg(this);
            this.dlgAsk = new DlgAsk(this);
            this.dlgMsgList = new DlgMsgList(this);
            this.dlgBar = new DlgProgressBar(this);
            this.userManager = new UserManager(this);
            this.fileManager = new FileManager(this);
            this.historyManager = new HistoryManager(this);
            this.comradesManager = new ComradesManager(this);
            this.fileSafeManager = new FileSafeManager(this);
            // Runs only after every manager has been constructed.
            this.fileSafeManager.ChangeLoginUser();
        }
    }
}
