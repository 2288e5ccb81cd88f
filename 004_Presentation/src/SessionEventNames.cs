/*
 * Holds the event name string for session dirty-state changes.
 */
namespace Presentation
{
    /// <summary>
    /// Names of session events.
    /// </summary>
    public class SessionEventNames
    {
        public const string DirtyChangedEventName = @"SessionDirtyChanged";
    }
}
