namespace App.Reporting
{
    /// <summary>
    /// Starts and stops a timer.
    /// </summary>
    public interface ITimerHandle
    {
        void Start();
        void Stop();
    }
}
