namespace Analysis
{
    /// <summary>
    /// A document does not match the schema of its version.
    /// </summary>
    public class SchemaValidationException : System.Exception
    {
        public SchemaValidationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The version of a document could not be read from its text.
    /// </summary>
    public class PatternMismatchException : System.Exception
    {
        public PatternMismatchException(string message)
            : base(message)
        {
        }
    }
}
