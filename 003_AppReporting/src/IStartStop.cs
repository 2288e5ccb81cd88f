/*
 * Declares parameterless Begin and End calls that bracket some activity.
 */
namespace App.Reporting
{
    public interface IStartStop
    {
        void Begin();
        void End();
    }
}
