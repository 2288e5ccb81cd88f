/*
 * Declares parameterless Start and Stop commands for a controllable process.
 */
namespace App.Reporting
{
    public interface IProcessControl
    {
        void Start();
        void Stop();
    }
}
