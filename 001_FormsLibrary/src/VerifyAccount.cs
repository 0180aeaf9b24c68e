/*
 * Keeps the shared GlobalVars and answers, as a bool, whether the account is active.
 */
using System;

namespace FormsLibrary
{
    public class VerifyAccount
    {
        private GlobalVars gVars;

        public VerifyAccount(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public bool IsActiveAccount() { throw new NotImplementedException(); }
    }
}
