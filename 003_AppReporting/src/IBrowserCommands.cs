/*
 * Declares two navigation commands, Back and Forward, with no arguments.
 */
namespace App.Reporting
{
    public interface IBrowserCommands
    {
        void Back();
        void Forward();
    }
}
