// Stand-in for the platform SDK (the channel/store sign-in, billing and data-report service that the
// game's SDK.SDKManager talks to on devices). No platform runs here: there is no platform sign-in, every
// payment answers unpaid, reports and page openings are only written to the console.
using System;

namespace PlatformSDK
{
    /// <summary>Outcome of a payment request.</summary>
    public enum PaymentResult
    {
        Unpaid = 0,
        Paid = 1
    }

    public static class Platform
    {
        private static PaymentResult _paymentAnswer = PaymentResult.Unpaid;

        /// <summary>Platform sign-in. No platform account exists here: always false, no token.</summary>
        public static bool SignIn(out string loginInfo)
        {
            loginInfo = null;
            return false;
        }

        /// <summary>Payment request: answers unpaid unless a test has set another answer.</summary>
        public static PaymentResult Pay(string productId, string orderId, string price)
        {
            Console.WriteLine("[PlatformSDK] pay " + productId + " order " + orderId + " price " + price + ": " + _paymentAnswer);
            return _paymentAnswer;
        }

        /// <summary>For a test's own use only: the answer the next payments get.</summary>
        public static void SetPaymentAnswerForTest(PaymentResult answer)
        {
            _paymentAnswer = answer;
        }

        /// <summary>Role data report (create, login, level up): written to the console.</summary>
        public static void SubmitGameData(string eventName, params object[] fields)
        {
            Console.WriteLine("[PlatformSDK] " + eventName + ": " + string.Join("|", fields));
        }

        /// <summary>Opening a web page in the platform browser: written to the console.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[PlatformSDK] open " + url);
        }
    }
}
