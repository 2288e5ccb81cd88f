/*
 * Returns the respondent's last name as the Key defined by the RespondentKey base class.
 */
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class LastNameWrapper : RespondentKey
    {
        public LastNameWrapper(RespondentType respondent, LastNameHeaderType header) : base(respondent, header)
        {
        }

        public override string Key
        {
            get
            {
                // Returned as is, with no trimming, case change or null handling here.
                return respondent.LastName;
            }
        }
    }
}
