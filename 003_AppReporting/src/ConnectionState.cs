namespace App.Reporting
{
    public enum ConnectionState { Offline = 0, Connecting = 1, Connected = 2, Failed = 3 }
}
