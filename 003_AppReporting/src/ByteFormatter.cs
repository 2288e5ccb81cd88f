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

        /// <summary>
        /// The licence state as it travels to and from the receiver: UTF-8 text.
        /// </summary>
        public static byte[] GetBytes(string text)
        {
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        public static string GetString(byte[] data)
        {
            return System.Text.Encoding.UTF8.GetString(data);
        }
    }
}
