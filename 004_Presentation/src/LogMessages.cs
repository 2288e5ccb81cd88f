namespace Presentation
{
    /// <summary>
    /// Hidden strings of this part; they read from the program's one string table.
    /// </summary>
    internal static class LogMessages
    {
        internal static string Get(int index)
        {
            return App.Reporting.StringResources.ReadString(index);
        }

        internal static string GetString(int index)
        {
            return Get(index);
        }
    }
}
