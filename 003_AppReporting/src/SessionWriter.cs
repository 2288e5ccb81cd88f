using System.Collections.Generic;
using Analysis;
using FlexCel.Report;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The charts of a report: one per choice question of the session.
    /// </summary>
    internal static class SessionWriter
    {
        /// <summary>
        /// Adds to charts the votes per answer of each choice question (weighted by voting
        /// weight and rank, default answers included), labelled with the question's text, and
        /// gives them to the report as the table "Charts".
        /// </summary>
        public static void AddCharts(FlexCelReport report, ORSession session, List<CountDistribution> charts)
        {
            foreach (QuestionType question in session.Questions ?? new QuestionType[0])
            {
                if (!ResponseScoring.IsSupportedQuestion(question))
                    continue;
                CountDistribution votes = ResponseScoring.DoScoreRunningVariableStuff(question, true, session);
                votes.Label = question.Text;
                charts.Add(votes);
            }
            report.AddTable("Charts", charts);
        }
    }
}
