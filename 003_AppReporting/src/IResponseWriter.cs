/*
 * Writes to a backup target and exposes a notifiable Target.
 */
namespace App.Reporting
{
    public interface IResponseWriter
    {
        void Write(BackupTarget target);
        INotifiable Target { get; }
    }
}
