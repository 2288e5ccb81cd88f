/*
 * Lists the four answer kinds, with int values 0 through 3.
 */
namespace App.Reporting
{
    public enum AnswerMode : int
    {
        Choice = 0,
        Text = 1,
        Rating = 2,
        Ordering = 3,
    }
}
