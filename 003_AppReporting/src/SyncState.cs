namespace App.Reporting
{
    public enum SyncState { Idle = 0, Queued = 1, Sending = 2, Sent = 3, Failed = 4, Retrying = 5, Cancelled = 6, Completed = 7 }
}
