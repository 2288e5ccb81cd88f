namespace SelnoNia.Application_Core.Constants
{
    /// <summary>
    /// Messages of the exceptions the report tables throw.
    /// </summary>
    public static class ExceptionMessages
    {
        public const string ArgumentNullException = "Value cannot be null.";

        /// <summary>
        /// Followed by the slide type that is neither free text nor choice.
        /// </summary>
        public const string InvalidSlideType = "Invalid slide type: ";
    }
}
