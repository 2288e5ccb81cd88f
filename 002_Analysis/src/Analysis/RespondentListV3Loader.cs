using System;
using System.Linq;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;
using R2 = SelnoNia.Application_Core.XML.Binding.R2;


namespace Analysis
{
    /// <summary>
    /// Transforms a version 2 respondent list into the current respondent list.
    /// </summary>
    public class RespondentListV3Loader : VersionConverter<R2.RespondentListType, RespondentListType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentListV3Loader"/> class.
        /// </summary>
        public RespondentListV3Loader()
            : base(SessionSchemaCache.RespondentListV2, SessionSchemaCache.RespondentListCurrent)
        { }

        // The static default logger:
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(RespondentListV3Loader));

        /// <summary>
        /// Produces the target class.
        /// </summary>
        /// <param name="source">The source to transform.</param>
        /// <param name="xmlPath">The document that is being converted.</param>
        /// <param name="context">The time zone context.</param>
        /// <param name="usageLog">The usage log.</param>
        /// <returns>Returns the transformed target.</returns>
        protected override RespondentListType Deserialize(R2.RespondentListType source, string xmlPath, TimeZoneContext context, UsageLog usageLog)
        {
            logger.Debug("Starting eval_v2 to v1 transform.");
            // The XSL step gives a new document; the result below is read from that document,
            // not from the text in xmlPath, and checked against the current schema.
            string transformedXml = XslTransformer.Transform(xmlPath, ResourceStrings.xsl_orrespondentlist_v2_to_v3);
            logger.Debug("XML Transformed");
            logger.Debug(ResourceStrings2.GetString(24259));
            //DeSerialize the transformed document.
            RespondentListType result = (RespondentListType)ArrayHelper.Deserialize(transformedXml, typeof(RespondentListType), OutputSource.SchemaSet, true);
            logger.Debug(ResourceStrings2.GetString(24300));

            // Sanitizing runs before the duplicate fix so the order and merge steps see cleaned
            // headers and properties.
            RespondentListSanitizer.SanitizeCustomHeaders(result);
            RespondentListSanitizer.SanitizeCustomProperties(result);

            // Duplicate headers are removed before merging so the merger sees each header value
            // once.
            FixCustomHeadersOrder(result);
            MergeCustomHeaders(result);
            return result;
        }

        /// <summary>
        /// Removes custom headers that duplicate an earlier header and restores their data.
        /// </summary>
        /// <param name="result">The respondent list to fix.</param>
        private void FixCustomHeadersOrder(RespondentListType result)
        {
            RespondentHeadersType headers = result.RespondentHeaders;
            CustomHeaderType[] customHeaders = headers.CustomHeader;
            // A list without custom headers needs no fixing; headers itself is assumed non-null.
            if (customHeaders == null || customHeaders.Length == 0)
                return;

            //Convert custom headers to a list (easier to work with)
            logger.Debug("Start fixing custom headers order");
            List<CustomHeaderType> headerList = customHeaders.ToList();
            // The comparison uses HeaderIndex on both sides, so the resulting order follows the
            // current header order.
            headerList.Sort(delegate(CustomHeaderType d1, CustomHeaderType d2) { return d1.HeaderIndex.CompareTo(d2.HeaderIndex); });

            // Walks backwards so later duplicates are handled first; removals go to
            // headers.CustomHeader, not to this list, so indices here stay valid.
            for (int i = headerList.Count - 1; i >= 0; i--)
            {
                CustomHeaderType customHeader = headerList[i];

                // Looks in the original array, which still includes headers already removed, for
                // an earlier header with the same value ignoring case.
                CustomHeaderType expectedOrderCustomHeaders = customHeaders.FirstOrDefault(c => c.HeaderIndex < customHeader.Index && c.Value.Equals(customHeader.Value, StringComparison.InvariantCultureIgnoreCase));
                if (expectedOrderCustomHeaders == null)
                    continue;

                logger.Debug(string.Format("Change Custom Header [{0}] Current Order[{1}] Expected Order: [{2}] - Actual Order: [{3}] - Index: [{4}]", customHeader.Value, customHeader.HeaderIndex, expectedOrderCustomHeaders.Value,
                    expectedOrderCustomHeaders.HeaderIndex, customHeader.Index));

                //Now update the headerindices
                headers.CustomHeader = ArrayHelper.RemoveItem(customHeader, headers.CustomHeader);
                // After each removal the remaining headers are renumbered, so HeaderIndex values
                // compared in later iterations reflect the shortened array.
                UpdateCustomHeadersIndex(headers.CustomHeader);

                logger.Debug("Find Data for:" + customHeader.Value);
                // The header's value is used as the property id whose duplicate copies are dropped
                // from every respondent.
                RemoveCopyDataFromPrimaryData(customHeader.Value, result);
            }

            logger.Debug("Finished fixing custom headers order");
        }

        /// <summary>
        /// Renumbers the header indices of the custom headers, starting at 2.
        /// </summary>
        /// <param name="customHeaders">The custom headers to renumber.</param>
        private void UpdateCustomHeadersIndex(CustomHeaderType[] customHeaders)
        {
            //clean up the indices
            for (int i = 0; i < customHeaders.Length; i++)
            {
                // Numbering starts at 2; with three remaining headers they become 2, 3 and 4.
                customHeaders[i].HeaderIndex = i + 2;
            }

        }

        /// <summary>
        /// Removes custom properties with the given id from each respondent when an earlier property with that id exists.
        /// </summary>
        /// <param name="headerValue">The id of the custom property.</param>
        /// <param name="result">The respondent list.</param>
        private static void RemoveCopyDataFromPrimaryData(string headerValue, RespondentListType result)
        {
            RespondentType[] respondents = result.Respondents;
            // A list without respondents leaves nothing to remove.
            if (respondents == null || respondents.Length == 0)
                return;

            foreach (RespondentType respondent in respondents)
            {
                CustomPropertyType[] customPropType = respondent.CustomProperty;

                if (customPropType != null && customPropType.Length > 0)
                {
                    // Walks backwards through a snapshot of the array; removals replace
                    // respondent.CustomProperty, so the snapshot still holds every item.
                    for (int i = customPropType.Length - 1; i >= 0; i--)
                    {
                        CustomPropertyType item = customPropType[i];
                        //Merely find custom data in a respondents customData with a specific ID .
                        if (item.ID.Equals(headerValue, StringComparison.InvariantCultureIgnoreCase))
                        {

                            // Finds the first property with this id; only later matches differ
                            // from it, so the first one is always kept.
                            CustomPropertyType customData = customPropType.FirstOrDefault(headerValueProp => headerValueProp.ID.Equals(headerValue, StringComparison.InvariantCultureIgnoreCase));

                            if (customData != null && customData != item)
                            {

                                logger.Debug(string.Format("Respondent {0} CustomProperty {1} id {2} has been removed. As CustomData {3} id {4} was also available.", respondent.ID, item.Text, item.ID, customData.Text, customData.ID));

                                respondent.CustomProperty = ArrayHelper.RemoveItem(item, respondent.CustomProperty);
                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Merges the custom headers of the respondent list.
        /// </summary>
        /// <param name="result">The respondent list.</param>
        private static void MergeCustomHeaders(RespondentListType result)
        {
            RespondentListMerger.ProcessCustomHeaders(result);
        }

    }
}
