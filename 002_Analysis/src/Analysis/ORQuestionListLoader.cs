using System;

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
            // The result is read from the file at xmlPath as the current binding; the typed source
            // is only checked by the base class, not copied.
            ORQuestionList result = (ORQuestionList)ArrayHelper.DeSerializeObject(xmlPath, typeof(ORQuestionList));
            logger.Debug(ResourceStrings2.GetString(24300));

            // Stamps the output schema version onto the result regardless of the version value
            // found in the file.
            result.QuestionListVersion = (decimal)OutputSource.Version;

            return result;
        }
    }
}
