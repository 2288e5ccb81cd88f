/*
 * Holds answer details with a maximum character count of type ResultCode. The value is set once in
 * the constructor, is not validated, and is read-only afterwards.
 */
namespace CommLink
{
    /// <summary>
    /// Contains info relating to the number of characters.
    /// </summary>
    public class TextAnswer : ResponseBase
    {
        private ResultCode maxNoOfCharacters;

        public TextAnswer(ResultCode maxNoOfCharacters)
        {
            this.MaxNoOfCharacters = maxNoOfCharacters;
        }

        public ResultCode MaxNoOfCharacters
        {
            get
            {
                return this.maxNoOfCharacters;
            }
            private set
            {
                this.maxNoOfCharacters = value;
            }
        }
    }
}
