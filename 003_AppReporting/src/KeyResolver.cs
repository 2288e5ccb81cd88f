namespace App.Reporting
{
    /// <summary>
    /// The key of a stored cell text for ResponseReader: the text itself; a cell without text (null)
    /// has no key.
    /// </summary>
    internal class KeyResolver
    {
        internal string Resolve(string text)
        {
            return text;
        }
    }
}
