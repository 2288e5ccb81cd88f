namespace App.Reporting
{
    public interface IChannelRoute
    {
        void Reconnect();
        IEditableItem Channel { get; }
        IProgressTracker Source { get; }
        IProgressTracker Target { get; }
        IQuestionItem Mode { get; }
        INotifiable IsIncoming { get; }
        INotifiable IsOutgoing { get; }
    }
}
