/*
 * Pairs a submit result with optional poll details. The constructor requires details to be present
 * exactly when the result is not OptionGroup.None. Both setters are private, so the pairing cannot
 * change after construction.
 */
using System;

namespace CommLink
{
    /// <summary>
    /// Base PollResponse Class
    /// </summary>
    public class PollSubmission {
        public PollSubmission(OptionGroup submitResult, ResponseBase pollInfo)
        {
            // A result other than None with null pollInfo throws, and None with a non-null
            // pollInfo throws too.
            if (submitResult != OptionGroup.None && pollInfo == null)
            {
                throw new ArgumentException("PollInfo must be supplied when SubmitResult is " + submitResult);
            }
            if (submitResult == OptionGroup.None && pollInfo != null)
            {
                throw new ArgumentException("PollInfo must not be supplied when SubmitResult is " + submitResult);
            }
            this.SubmitResult = submitResult;
            this.PollInfo = pollInfo;
        }

        private OptionGroup submitResult;

        public OptionGroup SubmitResult
        {
            get
            {
                return submitResult;
            }
            private set
            {
                this.submitResult = value;
            }
        }

        private ResponseBase pollInfo;

        public ResponseBase PollInfo
        {
            get
            {
                return pollInfo;
            }
            private set
            {
                this.pollInfo = value;
            }
        }
    }
}
