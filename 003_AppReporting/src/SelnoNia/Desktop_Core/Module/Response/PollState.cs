namespace SelnoNia.Desktop_Core.Module.Response
{
    /// <summary>
    /// The states of a poll: created, then polling once started, then stopped once ended.
    /// </summary>
    public enum PollState
    {
        Created,
        Polling,
        Stopped,
    }
}
