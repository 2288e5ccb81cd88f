using System.Runtime.Serialization;

namespace SelnoNia.ORBackend.DTO.ResponseLive.Session
{
    /// <summary>
    /// The question shown on the phones. QuestionType 1 is a single-answer and 2 a
    /// multiple-answer multiple choice question (both with MultipleChoice), 3 a text question.
    /// </summary>
    [DataContract]
    public class QuestionDTO
    {
        [DataMember]
        public int QuestionType { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public MultipleChoiceDTO MultipleChoice { get; set; }
    }

    [DataContract]
    public class MultipleChoiceDTO
    {
        [DataMember]
        public string[] Answers { get; set; }

        [DataMember]
        public AnswerBulletStyleDTO AnswerBulletStyle { get; set; }

        /// <summary>
        /// How many answers one participant may give.
        /// </summary>
        [DataMember]
        public int MultipleResponses { get; set; }

        [DataMember]
        public bool DuplicatesAllowed { get; set; }
    }

    /// <summary>
    /// How the phones number the answers: the members and values of the program's BulletStyle.
    /// </summary>
    public enum AnswerBulletStyleDTO
    {
        ppBulletAlphaUCParenRight = 11,
        ppBulletAlphaUCPeriod = 1,
        ppBulletAlphaLCParenRight = 9,
        ppBulletAlphaLCPeriod = 0,
        ppBulletArabicParenRight = 2,
        ppBulletArabicPeriod = 3,
    }

    /// <summary>
    /// How the phones show result values. The program reads it by name from its chart value label
    /// format setting, so it has the names that setting holds.
    /// </summary>
    public enum ResultValueFormatDTO
    {
        Response_Count,
        Percentage_Integer,
        Percentage_One_Decimal,
        Percentage_Two_Decimal,
        Percentage_Three_Decimal,
        Percent,
        Text,
        QuestionNumber,
    }
}
