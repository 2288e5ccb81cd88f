using System.Collections.Generic;
using Analysis;
using FlexCel.Report;

namespace App.Reporting
{
    /// <summary>
    /// The first step of filling a report: the respondent groups the later steps break the
    /// answers down by.
    /// </summary>
    internal static class ReportLoader
    {
        /// <summary>
        /// Adds to groups the statistics of each respondent group of the session, with its
        /// members. The pictures of a report are the template's, which the report engine draws
        /// itself; nothing is added to the report here.
        /// </summary>
        public static void AddPhotoShapes(FlexCelReport report, Analysis.Presentation layout, List<QuestionAnalysis> groups)
        {
            groups.AddRange(layout.Responses.GroupQuestions);
        }
    }
}
