namespace App.Reporting
{
    /// <summary>
    /// The receiver's timing monitor, registered as IScrollable beside the session client it watches.
    /// The start calls Reset once, after the client has connected; nothing in the program scrolls it
    /// (the remote pad resolves it and leaves it unused), so it keeps only the position it is given.
    /// </summary>
    public class TimingMonitor : IScrollable
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(TimingMonitor));

        private readonly SessionClient sessionClient;
        private int x;
        private int y;

        public TimingMonitor(SessionClient sessionClient)
        {
            this.sessionClient = sessionClient;
        }

        public void Reset()
        {
            x = 0;
            y = 0;
            Log.Debug("Reset; receiver connected: " + sessionClient.IsConnected);
        }

        public void ScrollTo(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void ScrollToEnd()
        {
            y = int.MaxValue;
        }
    }
}
