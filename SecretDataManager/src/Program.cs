using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Threading;
namespace SecretDataManager
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary> 
        [STAThread]
        static void Main()
        {
            if (!EventLog.SourceExists("SecretDataManagerLogSource"))
            {
                //An event log source should not be created and immediately used.
                //There is a latency time to enable the source, it should be created
                //prior to executing this application
                EventLog.CreateEventSource("SecretDataManagerLogSource", "SecretDataManager");
            }
                            
            //Create an EventLog instance and assign its source.
            EventLog myLog = new EventLog();
            myLog.Source = "SecretDataManagerLogSource";

            //Write an informational entry to the event log.
            myLog.WriteEntry("SecretDataManager start");


            SecretDataManagerForm _mainForm = null;
            try
            {
                Boolean createdNew;
                // Named mutex keeps the app to one instance; a second launch finds it already
                // present and exits without showing a form.
                Mutex m = new System.Threading.Mutex(false, "Mutex_secret_data_manager", out createdNew);
                if (createdNew)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    _mainForm = new SecretDataManagerForm();                    
                    Application.Run(_mainForm);
                }
                // Keeps the mutex alive until the form closes, otherwise it could be collected and
                // a second instance allowed.
                GC.KeepAlive(m);
            }
            catch (Exception ee)
            {
                myLog.WriteEntry(ee.Message);
                try
                {
                    // After an unhandled error the main form is asked to close; a failure there is
                    // logged too so Main never throws.
                    if (_mainForm != null)
                    {
                        _mainForm.SecretDataMaganer_Close(true);    
                    }
                }
                catch (Exception e)
                {
                    myLog.WriteEntry(e.Message);
                }

            }            
        }        
    }
}
