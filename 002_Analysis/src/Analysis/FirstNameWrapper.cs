/*
 * Subclasses RespondentKey so that a respondent's FirstName serves as its key string.
 */
namespace Analysis
{
    public class FirstNameWrapper : RespondentKey
    {
        public FirstNameWrapper(SelnoNia.Application_Core.XML.Binding.RespondentType respondent, SelnoNia.Application_Core.XML.Binding.FirstNameHeaderType header) : base(respondent, header)
        {
        }
        /// <summary>
        /// Respondents who share a first name get identical keys.
        /// </summary>
        public override string Key { get { return respondent.FirstName; } }
    }
}
