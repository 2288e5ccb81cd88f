namespace App.Reporting
{
    /// <summary>
    /// Small text and byte helpers the 003 files share.
    /// </summary>
    public static class ByteFormatter
    {
        /// <summary>
        /// A null text reads as empty; any other text is returned as it is.
        /// </summary>
        public static string Normalize(string text)
        {
            return text ?? string.Empty;
        }
    }
}
