using System;

using R1 = SelnoNia.Application_Core.XML.Binding.R1;
using R2 = SelnoNia.Application_Core.XML.Binding.R2;
namespace Analysis
{
    /// <summary>
    /// Converts a version 1 respondent list into a version 2 respondent list.
    /// </summary>
    public class RespondentListV2Loader : VersionConverter<R1.RespondentListType, R2.RespondentListType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentListV2Loader"/> class.
        /// </summary>
        public RespondentListV2Loader()
            : base(SessionSchemaCache.RespondentListV1, SessionSchemaCache.RespondentListV2)
        { }

        // The static default logger:
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(RespondentListV2Loader));
        /// <summary>
        /// Produces the target class.
        /// </summary>
        /// <param name="source">The source to transform.</param>
        /// <param name="xmlPath">The document that is being converted.</param>
        /// <param name="context">The time zone context.</param>
        /// <param name="usageLog">The usage log.</param>
        /// <returns>Returns the transformed target.</returns>
        protected override R2.RespondentListType Deserialize(R1.RespondentListType source, string xmlPath, TimeZoneContext context, UsageLog usageLog)
        {
            logger.Debug("CustomScriptResponseReportTransform_v1 started");
            // The target is read directly from the document text in xmlPath as the version 2
            // binding; the passed source object is not used for the content.
            R2.RespondentListType result = (R2.RespondentListType)ArrayHelper.Deserialize(xmlPath, typeof(R2.RespondentListType));
            logger.Debug(ResourceStrings2.GetString(24300));

            // The version attribute is overwritten with the output schema version so the result
            // carries the new number whatever the file held.
            result.RespondentListVersion = (decimal)OutputSource.Version;

            return result;
        }
    }
}
