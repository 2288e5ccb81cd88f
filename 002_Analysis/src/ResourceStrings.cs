/// <summary>
/// Hidden strings of 002 that are read through global::ResourceStrings; they read from the
/// program's one string table.
/// </summary>
public static class ResourceStrings
{
    public static string GetString(int index)
    {
        return App.Reporting.StringResources.ReadString(index);
    }
}
