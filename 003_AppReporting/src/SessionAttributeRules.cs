using SelnoNia.Desktop_Core.Module.ResponseLive;

namespace App.Reporting
{
    /// <summary>
    /// Which session attributes the response options ask of the Response Live service.
    /// </summary>
    public static class SessionAttributeRules
    {
        /// <summary>
        /// SMS answers are needed unless only the app may answer.
        /// </summary>
        public static bool IsSmsRequired(ResponseOptions options)
        {
            return options != ResponseOptions.AppOnly;
        }

        /// <summary>
        /// Answers sent by SMS alone carry no participant account, so such a session is anonymous.
        /// </summary>
        public static bool IsAnonymous(ResponseOptions options)
        {
            return options == ResponseOptions.SmsOnly;
        }
    }
}
