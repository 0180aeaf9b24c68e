// Stand-in for the maker's subscription server, which can't be had here. It is a plain
// stand-in: it answers that a subscription is not paid. Only a test's own call to
// SetPaidForTest can make it answer paid; nothing in the program, no setting, file or
// environment variable sets it.
namespace Braririx.Common
{
    public static class SubscriptionServer
    {
        private static bool paidForTest;

        /// <summary>Whether the order with this code, for this e-mail, is paid.</summary>
        public static bool IsPaid(string email, string orderCode)
        {
            return paidForTest;
        }

        /// <summary>For tests only: makes the stand-in answer paid (true) or unpaid (false).</summary>
        public static void SetPaidForTest(bool paid)
        {
            paidForTest = paid;
        }
    }
}
