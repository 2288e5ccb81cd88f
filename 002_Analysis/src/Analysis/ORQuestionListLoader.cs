using System;
using System.Linq;

using SelnoNia.Application_Core.XML.Binding;
using R2 = SelnoNia.Application_Core.XML.Binding.R2;
namespace Analysis
{
    /// <summary>
    /// Converts a version 2 question list into the current question list.
    /// </summary>
    public class ORQuestionListLoader : VersionConverter<R2.ORQuestionList, ORQuestionList>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ORQuestionListLoader"/> class.
        /// </summary>
        public ORQuestionListLoader()
            : base(SessionSchemaCache.QuestionListV1, SessionSchemaCache.QuestionListCurrent)
        { }

        // The static default logger:
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ORQuestionListLoader));
        /// <summary>
        /// Produces the target class.
        /// </summary>
        /// <param name="source">The source to transform.</param>
        /// <param name="xmlPath">The document that is being converted.</param>
        /// <param name="context">The time zone context.</param>
        /// <param name="usageLog">The usage log.</param>
        /// <returns>Returns the transformed target.</returns>
        protected override ORQuestionList Deserialize(R2.ORQuestionList source, string xmlPath, TimeZoneContext context, UsageLog usageLog)
        {
            logger.Debug("Connect_ORQuestionListTransform_v1 started");
            // The version 1 list lives in another XML namespace, so the result is copied from the
            // typed source rather than read from the text as the current binding.
            ORQuestionList result = new ORQuestionList();
            if (source.Questions != null)
                result.Questions = source.Questions.Select(ConvertQuestion).ToArray();
            logger.Debug(ResourceStrings2.GetString(24300));

            // Stamps the output schema version onto the result regardless of the version value
            // found in the file.
            result.QuestionListVersion = (decimal)OutputSource.Version;

            return result;
        }

        private static QuestionDefType ConvertQuestion(R2.QuestionDefType source)
        {
            QuestionDefType question = new QuestionDefType();
            question.Text = source.Text;
            question.Anonymous = source.Anonymous;
            question.Categorizing = source.Categorizing;
            question.QuestionType = source.QuestionType;
            question.MultipleResponses = source.MultipleResponses;
            question.DuplicatesAllowed = source.DuplicatesAllowed;
            question.CorrectAnswerInd = source.CorrectAnswerInd;
            question.Countdown = source.Countdown;
            if (source.Answers != null)
                question.Answers = source.Answers.Select(answer => new AnswerDefType { Text = answer.Text, Points = answer.Points }).ToArray();
            return question;
        }
    }
}
