/*
 * Question dialog that keeps the shared GlobalVars and offers three ShowAsk overloads. Each
 * overload takes the parameters of the one before and adds more: first an input width and a
 * password flag, then a default input text. Callers can pass only the arguments they need.
 */
using System;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// The program's question and input box (gVars.dlgAsk). [0] is "ok" when accepted, [1] the
    /// typed text.
    /// </summary>
    public class DlgAsk : Form
    {
        private GlobalVars gVars;

        public DlgAsk(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public string[] ShowAsk(string title, string subTitle, string message, string icon)
        {
            throw new NotImplementedException();
        }

        public string[] ShowAsk(string title, string subTitle, string message, string icon, int inputWidth, int passwordFlag)
        {
            throw new NotImplementedException();
        }

        public string[] ShowAsk(string title, string subTitle, string message, string icon, int inputWidth, int passwordFlag, string defaultInput)
        {
            throw new NotImplementedException();
        }
    }
}
