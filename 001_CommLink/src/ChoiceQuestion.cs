namespace CommLink
{
    /// <summary>
    /// Settings for a choice answer: the answer option format, whether an option may be chosen more
    /// than once, the number of options and the most responses allowed. PollFrame packs the last
    /// two into four bits each, so both stay within 0 to 15.
    /// </summary>
    public class ChoiceQuestion : ResponseBase
    {
        public ChoiceQuestion(PowerState answerOptionFormat, bool duplicatesAllowed, byte noOfAnswerOptions, byte maxNoOfResponses)
        {
            if (noOfAnswerOptions > 15 || maxNoOfResponses > 15)
            {
                throw new System.ArgumentException("noOfAnswerOptions " + noOfAnswerOptions + " and maxNoOfResponses " + maxNoOfResponses + " must be between 0-15");
            }

            this.AnswerOptionFormat = answerOptionFormat;
            this.DuplicatesAllowed = duplicatesAllowed;
            this.NoOfAnswerOptions = noOfAnswerOptions;
            this.MaxNoOfResponses = maxNoOfResponses;
        }

        public PowerState AnswerOptionFormat { get; private set; }

        public bool DuplicatesAllowed { get; private set; }

        public byte NoOfAnswerOptions { get; private set; }

        public byte MaxNoOfResponses { get; private set; }
    }
}
