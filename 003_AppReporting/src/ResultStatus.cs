namespace App.Reporting
{
    /// <summary>
    /// The licence server's answer to a registration: a licence to write to the receiver, already
    /// registered, or refused.
    /// </summary>
    public enum ResultStatus
    {
        Pending,
        Success,
        Failed
    }
}
