namespace Analysis
{
    /// <summary>
    /// Session document holding a respondent list.
    /// </summary>
    public class RespondentListDocument : SessionBase
    {
        /// <summary>
        /// The context is passed straight to SessionBase.
        /// </summary>
        public RespondentListDocument(TimeZoneContext context) : base(context)
        {
        }
    }
}
