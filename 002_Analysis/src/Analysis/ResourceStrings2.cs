namespace Analysis
{
    /// <summary>
    /// Hidden strings of 002 that are read through ResourceStrings2; they read from the program's
    /// one string table.
    /// </summary>
    public static class ResourceStrings2
    {
        public static string GetString(int index)
        {
            return App.Reporting.StringResources.ReadString(index);
        }
    }
}
