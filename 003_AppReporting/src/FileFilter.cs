/// <summary>
/// A file-dialog filter: a description and the file extensions it accepts. It lives in the global
/// namespace because 003 and 004 use it without a using.
/// </summary>
public class FileFilter
{
    private readonly string description;
    private readonly string[] extensions;

    public FileFilter(string description, string[] extensions)
    {
        this.description = description;
        this.extensions = extensions;
    }

    public FileFilter(string description, string extension)
        : this(description, new string[] { extension })
    {
    }

    public string Description
    {
        get { return description; }
    }

    public string[] Extensions
    {
        get { return extensions; }
    }
}
