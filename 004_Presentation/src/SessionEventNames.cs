/*
 * Holds the event names of session dirty-state changes and of the client connection.
 */
namespace Presentation
{
    /// <summary>
    /// Names of session events.
    /// </summary>
    public class SessionEventNames
    {
        public const string DirtyChangedEventName = @"SessionDirtyChanged";

        /// <summary>
        /// The client connection's events, published on the event bus.
        /// </summary>
        public const string Disconnected = @"ConnectionDisconnected";
        public const string ConnectionChanged = @"ConnectionChanged";
        public const string StatusChanged = @"ConnectionStatusChanged";
        public const string QuestionReceived = @"ConnectionQuestionReceived";
    }
}
