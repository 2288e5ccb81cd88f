namespace App.Reporting
{
    /// <summary>
    /// A labelled item of a view: its text, a description, a name, an address and the path of the
    /// value it shows.
    /// </summary>
    public interface IQuestionItem
    {
        string Text { get; set; }
        string Description { get; set; }
        string Name { get; set; }
        string Address { get; set; }
        string Path { get; set; }
    }
}
