namespace CommLink
{
    /// <summary>
    /// Hidden strings of this part; they read from the program's one string table.
    /// </summary>
    internal static class Strings
    {
        internal static string Get(int index)
        {
            return App.Reporting.StringResources.ReadString(index);
        }
    }
}
