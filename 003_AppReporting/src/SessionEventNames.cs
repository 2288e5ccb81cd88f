/*
 * Fixed string names for session, poll, response-link, remote pad, response-app and
 * window-activation events. Each constant's value is the name actually used, so editing a value
 * changes the event name, not just the constant.
 */
namespace App.Reporting
{
    public class SessionEventNames
    {
        public const string SessionXmlLoaded = "SessionXMLLoaded";
        public const string SessionActivated = "SessionActivated";
        public const string SessionUpdated = "SessionUpdated";
        public const string SessionCleared = "SessionCleared";
        public const string PollWillStart = "PollWillStart";
        public const string PollStarted = "PollStarted";
        public const string PollStopped = "PollStopped";
        public const string ResponseLinkConfigured = "ResponseLinkConfigured";
        public const string RemotePadPairingRequested = "RemotePadPairingRequested";
        public const string ResponseAppConnectionChanged = "ResponseAppConnectionChanged";
        public const string ResponseAppSessionCreated = "ResponseAppSessionCreated";
        /// <summary>
        /// The values of these two constants carry a prefix that the constant names leave out, so a
        /// search by value finds them only under that prefix.
        /// </summary>
        public const string PresentationWindowActivated = "OR360PresentationWindowActivated";
        public const string ResultsWindowActivated = "OR360ResultsWindowActivated";
    }
}
