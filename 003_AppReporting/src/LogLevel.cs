/*
 * Three internal log levels ordered by severity, with Debug lowest at 0.
 */
namespace App.Reporting
{
    internal enum LogLevel : int
    {
        Debug = 0,
        Info = 1,
        Error = 2,
    }
}
