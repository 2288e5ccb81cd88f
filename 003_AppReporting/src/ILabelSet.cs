/*
 * Supplies seven read-only text labels for a view, from title to placeholder, with no setters.
 */
namespace App.Reporting
{
    public interface ILabelSet
    {
        string Title { get; }
        string Subtitle { get; }
        string Description { get; }
        string Caption { get; }
        string Hint { get; }
        string Footnote { get; }
        string Placeholder { get; }
    }
}
