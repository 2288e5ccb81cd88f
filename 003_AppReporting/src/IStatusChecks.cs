namespace App.Reporting
{
    public interface IStatusChecks
    {
        bool HasChannels();
        bool HasResponses();
        bool IsOpen();
        bool IsClosed();
        bool CanSend();
        bool CanReceive();
        bool IsAuthorized();
        bool IsSyncing();
        bool IsPaused();
        bool IsFinished();
        bool HasErrors();
        bool IsRetryable();
        bool CanCancel();
        bool IsDirty();
    }
}
