/*
 * Two visibility states; Hidden is 0, so default(DisplayState) is Hidden.
 */
namespace App.Reporting
{
    public enum DisplayState : int
    {
        Hidden = 0,
        Shown = 1,
    }
}
