/*
 * Timer states; Stopped is 0, so a default value reads as stopped.
 */
namespace App.Reporting
{
    public enum TimerState : int
    {
        Stopped = 0,
        Running = 1,
        Paused = 2,
    }
}
