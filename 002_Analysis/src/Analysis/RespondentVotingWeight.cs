/*
 * Hands the respondent and voting-weight header to the RespondentKey base, then derives the key
 * from that respondent's voting weight.
 */
namespace Analysis {
    public class RespondentVotingWeight : RespondentKey {
        public RespondentVotingWeight(SelnoNia.Application_Core.XML.Binding.RespondentType respondent, SelnoNia.Application_Core.XML.Binding.VotingWeightHeaderType votingWeightHeader)
            : base(respondent, votingWeightHeader) {
        }

        public override string Key {
            get {
                // Computed anew on every read, not cached.
                return respondent.VotingWeight.ToString();
            }
        }
    }
}
