namespace App.Reporting
{
    /// <summary>
    /// The editing side of the group list: its rows (Responses), its context menu (Owner), rows
    /// created at a position (CreateAnswer), a row's name edited (AddAnswer) or its typed text
    /// dropped (RemoveAnswer). Between Begin and Commit the list is being refilled and its events
    /// are ignored (IsCommitted).
    /// </summary>
    public interface IResponseSession2
    {
        IChannelManager Responses { get; }
        IEventSource Owner { get; }
        void Begin();
        void Commit();
        bool IsCommitted { get; }
        IPreferenceItem CreateAnswer(string name, int index);
        void AddAnswer(IPreferenceItem item);
        void RemoveAnswer(IPreferenceItem item);
    }
}
