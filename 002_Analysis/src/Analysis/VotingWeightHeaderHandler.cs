using System;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace Analysis
{
    public class VotingWeightHeaderHandler : IRespondentWriter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VotingWeightHeaderHandler));

        /// <summary>
        /// Create VotingWeightHeaderType
        /// </summary>
        /// <returns>New VotingWeightHeaderType</returns>
        public HeaderBase Create()
        {
            var header = new VotingWeightHeaderType();

            return header;
        }
        /// <summary>
        /// Set header
        /// </summary>
        public void Apply(HeaderBase header, RespondentHeadersType headers)
        {
            // A respondent carries at most one voting weight header; applying a second one throws
            // rather than overwriting the first.
            if (headers.VotingWeightHeader != null)
                throw new ArgumentException("Already has a VotingWeightHeader");

            // The cast throws InvalidCastException if a header of another type is passed in.
            headers.VotingWeightHeader = (VotingWeightHeaderType)header;
        }
        /// <summary>
        /// Extract header
        /// </summary>
        public HeaderBase Parse(RespondentHeadersType headers)
        {
            return headers.VotingWeightHeader;
        }
        /// <summary>
        /// Get the header Type
        /// </summary>
        public Type TargetType
        {
            get
            {
                return typeof(VotingWeightHeaderType);
            }
        }
        /// <summary>
        /// Binding for VotingWeight
        /// </summary>
        /// <param name="datum">Respondent the input belongs to.</param>
        /// <param name="headers">Headers.</param>
        /// <returns>Binding for VotingWeight, or null if no VotingWeight is specified</returns>
        public RespondentKey MapRespondent(RespondentType datum, RespondentHeadersType headers)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (headers == null)
                throw new ArgumentNullException("headers");

            RespondentVotingWeight r = null;

            // Only a weight marked as specified gets a binding, so a respondent whose load fell
            // back to 0 yields null here.
            if (datum.VotingWeightSpecified)
                r = new RespondentVotingWeight(datum, headers.VotingWeightHeader);

            return r;
        }
        /// <summary>
        /// Return the version of VotingWeight
        /// </summary>
        public string GetName()
        {
            return 1.ToString();
        }
        /// <summary>
        /// Checks if the voting weight is valid
        /// </summary>
        /// <param name="v">Voting weight as an integer in string form.</param>
        /// <returns>
        /// If the voting weight is valid, returns null. Otherwise an error message.
        /// </returns>
        public string Format(string v)
        {
            // Null is reported as an invalid weight instead of throwing, so callers get an error
            // message for every bad input.
            if (v == null)
                return ResourceStrings.Error_Invalid_Voting_Weight;

            ArgumentChecks.CheckNotNullOrEmpty(v);

            int v1;
            // TryParse rejects text like "1.5", "abc" or values beyond Int32 range, so overflow
            // never reaches the range check.
            if (Int32.TryParse(v, out v1) && IsWeightInRange(v1))
                return null;

            return ResourceStrings.Error_Invalid_Voting_Weight;
        }
        /// <summary>
        /// Valid weights are whole numbers 1 to 100000 inclusive; 0 and negatives are out of range,
        /// so 0 can mark an unset weight.
        /// </summary>
        public static bool IsWeightInRange(int v)
        {
            return 
                v > 0 &&
                v <= 100000;
            
        }
        /// <summary>
        /// Sets the voting weight in the given respondent.
        /// </summary>
        /// <param name="datum">Respondent to set the voting weight in.</param>
        /// <param name="v">Voting weight as an integer in string form.</param>
        public void SetValue(RespondentType datum, string v)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            // Validation runs before any field changes, so a rejected value leaves the respondent
            // untouched.
            var errorMessage = Format(v);
            if (errorMessage != null)
                throw new ArgumentException(errorMessage);

            // Parse cannot fail here because Format already accepted the same string.
            var i = Int32.Parse(v);
            datum.VotingWeight = i;
            // The specified flag must be set along with the value, or the weight would be ignored
            // when bound.
            datum.VotingWeightSpecified = true;
        }
        /// <summary>
        /// Used in record load to set the VotingWeight from XML. If there
        /// is a problem, sets the VotingWeight to 0 and writes an error log.
        /// 
        /// The DTD ensures that the VotingWeight attribute is present and only
        /// appears once. We could rely on that.
        /// </summary>
        /// <param name="datum">Respondent to set the VotingWeight for</param>
        /// <param name="s">A VotingWeight string</param>
        public void SetLabel(RespondentType datum, string s)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (String.IsNullOrEmpty(s))
                throw new ArgumentException("s is null or empty");

            // Bad input during load is logged instead of thrown, so one bad attribute does not
            // abort the whole record load.
            if (Format(s) == null)
            {
                SetValue(datum, s);
                return;
            }

            // set it to the default
            datum.VotingWeight = 0;
            datum.VotingWeightSpecified = false;
            log.Error("SELNONIA-4: garbage SetVotingWeightInLoad(): [" + s + "]. Used default of 0 for Respondent.ID=[" + datum.ID + "].");
        }
    }
}
