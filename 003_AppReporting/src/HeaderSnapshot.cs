namespace App.Reporting
{
    /// <summary>
    /// The state of the respondent grid's header at one moment, which a column selection keeps.
    /// </summary>
    public class HeaderSnapshot
    {
    }
}
