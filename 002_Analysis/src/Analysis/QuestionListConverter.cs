namespace Analysis {
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using SelnoNia.Application_Core;
    using SelnoNia.Application_Core.XML.Binding;

    public sealed class QuestionListConverter {

        public QuestionListConverter() { }

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QuestionListConverter));

        /// <summary>
        /// Clears the old ORQuestionList in the given session
        /// </summary>
        /// <param name="orQuestionList"></param>
        /// <exception cref="ArgumentException"></exception>
        public static void ResetQuestionList(ORQuestionList orQuestionList) {
            // Check the arguments
            if (orQuestionList == null) {
                throw new ArgumentException("ORQuestionList can not be null");
            }

            // The list is stamped with the latest cached schema version. The value is cast to
            // decimal to fit the serialized field.
            orQuestionList.QuestionListVersion = (decimal)SessionSchemaCache.QuestionListLatest.Version;
            // An empty array, not null, so the list still holds a valid, empty question set.
            orQuestionList.Questions = new QuestionDefType[0];
        }

        #region QuestionDefType
        /// <summary>
        /// Return a question definition type from a question type
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public static QuestionDefType ConvertQuestion(QuestionType question) {
            // Check the input arguments for null
            if (question == null) {
                throw new ArgumentNullException("Question can not be null");
            }

            QuestionDefType defType = new QuestionDefType();
            defType.Anonymous = question.Anonymous;
            // Answers are copied only for questions that ResponseScoring supports. For any other
            // question, Answers keeps its default value from the constructor.
            if (ResponseScoring.IsSupportedQuestion(question)) {
                defType.Answers = ConvertAnswers(question.Answers);
            }
            defType.Categorizing = question.Categorizing;
            defType.PrioRanking = question.PrioRanking;
            // These two fields are always reset to fixed values and are never taken from the
            // source question.
            defType.CorrectAnswerInd = false;
            defType.Countdown = 0;
            defType.DuplicatesAllowed = question.DuplicatesAllowed;
            defType.MultipleResponses = question.MultipleResponses;
            defType.QuestionType = question.SlideType;
            defType.Text = question.Text;

            return defType;
        }

        /// <summary>
        /// Return a answer definition list from an answer type list
        /// </summary>
        /// <param name="answerList"></param>
        /// <returns></returns>
        public static AnswerDefType[] ConvertAnswers(AnswerType[] answerList) {
            // Check the input arguments for null
            if (answerList == null) {
                throw new ArgumentNullException("Answer list can not be null");
            }

            // The result has the same length and order as the input. An empty input gives an empty
            // array.
            AnswerDefType[] answerDefTypeList = new AnswerDefType[answerList.Length];
            for (int i = 0; i < answerList.Length; i++) {
                answerDefTypeList[i] = ConvertAnswer(answerList[i]);
            }

            return answerDefTypeList;
        }

        /// <summary>
        /// Return a converted answer definition type from the input answer type
        /// </summary>
        /// <param name="answer"></param>
        /// <returns></returns>
        public static AnswerDefType ConvertAnswer(AnswerType answer) {
            // There is no null check here. A null answer, including a null element passed from
            // ConvertAnswers, throws NullReferenceException.
            AnswerDefType answerDefType = new AnswerDefType();
            answerDefType.Text = answer.Text;
            answerDefType.Points = answer.Points;
            return answerDefType;
        }
        #endregion
    }
}
