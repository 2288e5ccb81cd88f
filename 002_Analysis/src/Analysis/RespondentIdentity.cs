/*
 * Makes the respondent record's user ID serve as its key in reports.
 */
namespace Analysis
{
	public class RespondentIdentity : RespondentKey
	{
		public RespondentIdentity(SelnoNia.Application_Core.XML.Binding.RespondentType respondent, SelnoNia.Application_Core.XML.Binding.UserIDHeaderType userIdHeader)
			: base(respondent, userIdHeader)
		{
		}
			
		public override string Key
		{
			get
			{
				// The user ID header passed to the base is not consulted here.
				return (this.respondent.UserID);
			}
		}
	}
}
