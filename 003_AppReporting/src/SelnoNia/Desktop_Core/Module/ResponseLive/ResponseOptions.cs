namespace SelnoNia.Desktop_Core.Module.ResponseLive
{
    /// <summary>
    /// Which phones may answer in a Response Live session: the app only, SMS only, or both.
    /// </summary>
    public enum ResponseOptions
    {
        AppOnly,
        SmsOnly,
        All,
    }
}
