namespace App.Reporting
{
    /// <summary>
    /// The native-sized pointer parameter carries the callback context.
    /// </summary>
    internal delegate void TimerWaitCallback(System.IntPtr lpParameter, int TimerOrWaitFired);
}
