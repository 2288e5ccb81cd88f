namespace Analysis
{
    /// <summary>
    /// Plain message texts of the analysis, each read under its name; the text is taken from the
    /// name.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Start of the message for a question whose results are asked for although it is not a
        /// free-text (short answer) question; the question ID follows.
        /// </summary>
        internal static string CannotComputeResultsForNonSQ
        {
            get { return "Cannot compute results for a question that is not a free-text question: "; }
        }
    }
}
