/*
 * Trims whitespace in a respondent list document in place, before later steps that compare or
 * replace this text. SanitizeCustomHeaders trims each custom header's text.
 * SanitizeCustomProperties trims each respondent's custom property IDs and texts, and drops
 * properties whose text is blank. Both methods write back into the same document objects, so
 * callers see the changes without a return value. A blank header or property ID throws partway
 * through, leaving the entries already visited modified.
 */
using log4net;
using SelnoNia.Application_Core.XML.Binding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// Trims the text of respondent list input.
    /// </summary>
    public static class RespondentListSanitizer
    {

        /// <summary>
        /// Logger for this class
        /// </summary>
        private static readonly ILog m_log = LogManager.GetLogger(typeof(RespondentListSanitizer));

        /// <summary>
        /// Throws when a trimmed header is empty. Only writes a header back when trimming shortened
        /// it.
        /// </summary>
        public static void SanitizeCustomHeaders(SelnoNia.Application_Core.XML.Binding.RespondentListType document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            SelnoNia.Application_Core.XML.Binding.RespondentHeadersType headers = document.RespondentHeaders;
            CustomHeaderType[] customHeaders = headers.CustomHeader;
            if (customHeaders == null || customHeaders.Length == 0)
            {
                // nothing to do here.
                return;
            }

            m_log.Debug("Trimming custom headers text before doing anything else (to prevent replace silently failing).  BEGIN.");
            // Runs forward, so on failure the headers before index i are already trimmed.
            for (int i = 0; i < customHeaders.Length; i++)
            {

                CustomHeaderType cheader = customHeaders[i];
                string textOriginal = cheader.Value;

                string textTemp = textOriginal.Trim();
                if (textTemp == string.Empty)
                {
                    throw new Exception("After trimming the text, the respondentList/respondentHeaders/customHeader is empty at index " + i);
                }
                else if (textTemp.Length != textOriginal.Length)
                {
                    // some whitespace was removed so dump it to the log just in case.
                    m_log.Warn("Modifying (sanitise input). Using respondentList/respondentHeaders/customHeader[] text \"" + textOriginal + "\"[" + i + "], trimmed to " + textTemp);

                    // Writes into the array element the document holds, so the document itself is
                    // changed.
                    cheader.Value = textTemp;
                }
            }
        }

        /// <summary>
        /// Gives each respondent a property array with trimmed IDs and texts. Properties whose text
        /// trims to empty are removed.
        /// </summary>
        public static void SanitizeCustomProperties(SelnoNia.Application_Core.XML.Binding.RespondentListType document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            RespondentType[] respondents = document.Respondents;
            if (respondents == null || respondents.Length == 0)
            {
                return;
            }

            m_log.Debug("Trimming respondents text before doing anything else (to prevent replace silently failing).  BEGIN.");

            foreach (RespondentType respondent in respondents)
            {
                CustomPropertyType[] respondentCustomProperties = respondent.CustomProperty;
                if (respondentCustomProperties != null && respondentCustomProperties.Length > 0)
                {
                    // Copies the array into a list so entries can be removed; the respondent's
                    // array is only swapped at the end.
                    List<CustomPropertyType> foos = new List<CustomPropertyType>(respondentCustomProperties);

                    // Walks backwards so RemoveAt never shifts an entry not yet visited. For
                    // example, with 3 properties where index 2 is blank, removing it leaves
                    // indices 1 and 0 in place.
                    for (int i = foos.Count - 1; i >= 0; i--)
                    {
                        CustomPropertyType foo = foos[i];
                        string fooIDOriginal = foo.ID;


                        string fooIDTemp = fooIDOriginal.Trim();
                        if (fooIDTemp == string.Empty)
                        {
                            // The index refers to the position in the respondent's original array,
                            // which the backward walk has not yet changed at or below i.
                            throw new Exception("After trimming the id, the respondentList/respondents/respondent/customProperty is empty at index " + i);
                        }
                        else if (fooIDTemp != fooIDOriginal)
                        {
                            m_log.Warn("Modifying (sanitise input). Using respondentList/respondents/respondent/customProperty/ID \"" + fooIDOriginal + "\"[" + i + "], trimmed to " + fooIDTemp);

                            // The ID is trimmed before the text is checked, so a property removed
                            // below may already have had its ID changed.
                            foo.ID = fooIDTemp;
                        }

                        string fooTextOriginal = foo.Text;
                        string fooTextTemp = fooTextOriginal.Trim();
                        if (fooTextTemp == string.Empty)
                        {
                            m_log.Debug("Removing (because text is empty) \"" + foo.ID + "\" from Respondent " + respondent.ID);
                            foos.RemoveAt(i);
                            continue;
                        }

                        if (fooTextTemp.Length != fooTextOriginal.Length)
                        {
                            // some whitespace was removed so dump it to the log just in case.
                            m_log.Debug("Modifying (sanitise input). Trimmed respondentList/respondents/respondent/customProperty/text to \"" + fooTextTemp + "\" of \"" + foo.ID + "\" from Respondent " + respondent.ID);

                            foo.Text = fooTextTemp;
                        }

                    }

                    // Runs only when the respondent had properties. If all of them were blank,
                    // this assigns an empty array, not null.
                    respondent.CustomProperty = foos.ToArray();
                }
            }
        }

    }
}
