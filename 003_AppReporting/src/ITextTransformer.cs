namespace App.Reporting
{
    /// <summary>
    /// The start-up folders and logging: Clear makes the folders again, Write configures logging
    /// from XML text, Encode and Decode give a file's place in the data and user folders, Text the
    /// configuration path.
    /// </summary>
    public interface ITextTransformer
    {
        string Text { get; }
        void Clear();
        void Write(string xml);
        string Encode(string fileName);
        string Decode(string fileName);
    }
}
