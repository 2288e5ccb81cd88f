/*
 * Resets, scrolls to an x, y position, or scrolls to the end.
 */
namespace App.Reporting
{
    public interface IScrollable
    {
        void Reset();
        void ScrollTo(int x, int y);
        void ScrollToEnd();
    }
}
