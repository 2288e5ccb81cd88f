/*
 * Holds the details of a scale answer: an answer format and a maximum response value limited to 1
 * through 10, both fixed after construction.
 */
namespace CommLink
{
    public class ScaleAnswer : ResponseBase
    {
        /// <summary>
        /// Construct our class with the required param
        /// </summary>
        public ScaleAnswer(PowerState answerOptionFormat, int maxResponseValue)
        {
            // The range is inclusive, so 1 and 10 are accepted while 0 or 11 throw. The message
            // has no space between name and value, for example "maxResponseValue11 must be between
            // 1-10".
            if (maxResponseValue < 1 || maxResponseValue > 10)
            {
                throw new System.ArgumentException("maxResponseValue" + maxResponseValue + " must be between 1-10");
            }

            this.MaxResponseValue = maxResponseValue;
            // The format is stored as given, with no validation.
            this.AnswerOptionFormat = answerOptionFormat;
        }

        private int maxResponseValue;

        public int MaxResponseValue
        {
            get
            {
                return this.maxResponseValue;
            }
            private set
            {
                this.maxResponseValue = value;
            }
        }

        private PowerState answerOptionFormat;

        public PowerState AnswerOptionFormat
        {
            get
            {
                return this.answerOptionFormat;
            }
            private set
            {
                this.answerOptionFormat = value;
            }
        }
    }
}
