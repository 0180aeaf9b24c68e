using System;

namespace FormsLibrary
{
    /// <summary>
    /// Whether the current user's account is active: its trial runs 31 days from create_date
    /// while it has no subscription, its subscription 366 days from subscription_date. The days
    /// are counted as LoginSafe counts them, with CommonTools.BackDays.
    /// </summary>
    public class VerifyAccount
    {
        private GlobalVars gVars;

        public VerifyAccount(GlobalVars _gVars)
        {
            this.gVars = _gVars;
        }

        public bool IsActiveAccount()
        {
            return this.gVars.userManager.hasCurrentUser() && this.DaysLeft() >= 0;
        }

        /// <summary>
        /// Days left of the current account's term (trial or subscription); -1 when it has run
        /// out, or its date is unreadable or after today (a term that has not started).
        /// </summary>
        public int DaysLeft()
        {
            int backDay;
            int allowedDays;
            if (String.IsNullOrEmpty(this.gVars.userManager.GetCurrentValue("subscription_email")))
            {
                backDay = CommonTools.BackDays(this.gVars.userManager.GetCurrentValue("create_date"));
                allowedDays = 31;
            }
            else
            {
                backDay = CommonTools.BackDays(this.gVars.userManager.GetCurrentValue("subscription_date"));
                allowedDays = 366;
            }
            return (backDay >= 0 && backDay <= allowedDays) ? allowedDays - backDay : -1;
        }
    }
}
