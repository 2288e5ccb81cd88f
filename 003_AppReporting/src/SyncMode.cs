/*
 * Four synchronization modes, with Off at 0 and so the default.
 */
namespace App.Reporting
{
    public enum SyncMode : int
    {
        Off = 0,
        Single = 1,
        Batch = 2,
        Live = 3,
    }
}
