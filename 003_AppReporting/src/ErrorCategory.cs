/*
 * Classifies errors; None is 0 and so is the default value.
 */
namespace App.Reporting
{
    public enum ErrorCategory : int
    {
        None = 0,
        Network = 1,
        Validation = 2,
        Storage = 3,
        Unknown = 4,
    }
}
