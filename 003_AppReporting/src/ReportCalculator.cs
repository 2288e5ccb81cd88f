using System;
using System.Collections.Generic;
using System.Linq;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The figures and texts the report tables compute from a session's analysis: the slides a
    /// report covers, the item analysis indexes, the respondent groups' share of each answer, and
    /// the texts of the chosen answers.
    /// </summary>
    internal static class ReportCalculator
    {
        /// <summary>
        /// The slides of the presentation (the last question asked on each, see
        /// ResponseScoring.GetPresentationSlides) in question order; the anonymous ones only when
        /// anonymous answers are exported.
        /// </summary>
        public static List<QuestionResult> LoadSlides(Analysis.Presentation presentation, bool includeAnonymous)
        {
            List<QuestionResult> slides = ResponseScoring.GetPresentationSlides(presentation);
            slides.Sort((first, second) => first.Question.ID.CompareTo(second.Question.ID));
            return slides.Where(slide => includeAnonymous || !slide.IsAnonymous).ToList();
        }

        /// <summary>
        /// The discrimination index (the upper tier's share of correct answers less the lower
        /// tier's) and the difficulty index (both tiers' share of correct answers), in that order.
        /// An empty tier has a share of 0.
        /// </summary>
        public static List<double> BuildIndexes(double lowerCorrect, double lowerTotal, double upperTotal, double upperCorrect)
        {
            double discrimination = Share(upperCorrect, upperTotal) - Share(lowerCorrect, lowerTotal);
            double difficulty = Share(upperCorrect + lowerCorrect, upperTotal + lowerTotal);
            return new List<double> { discrimination, difficulty };
        }

        private static double Share(double part, double total)
        {
            return total == 0 ? 0.0 : part / total;
        }

        /// <summary>
        /// Adds to each answer of a choice question every respondent group's count of members who
        /// chose it (default answers included) and their part of the group. An anonymous
        /// question's answers belong to no group.
        /// </summary>
        public static void CountUnknownAnswers(List<QuestionAnalysis> groups, QuestionResult question, List<AnswerSummary> answers)
        {
            if (question.IsAnonymous)
                return;
            foreach (QuestionAnalysis group in groups)
            {
                CountDistribution tally = group.TallyChoicesWithPercentages(question, true);
                AddGroupCounts(group, tally, answers);
            }
        }

        /// <summary>
        /// Adds to each ranked answer of a free-text question every respondent group's count of
        /// members who gave that text (case ignored) and their part of the group; the trailing
        /// row, when there is one, gets the members whose text is none of the ranked ones.
        /// </summary>
        public static void CountUnknownOpenAnswers(List<QuestionAnalysis> groups, QuestionResult question, List<AnswerSummary> answers, AnswerSummary otherAnswer)
        {
            if (question.IsAnonymous)
                return;
            List<string> texts = answers.Select(answer => answer.Text).ToList();
            List<AnswerSummary> rows = new List<AnswerSummary>(answers);
            if (otherAnswer != null)
                rows.Add(otherAnswer);
            foreach (QuestionAnalysis group in groups)
            {
                CountDistribution tally = group.TallyTextAnswersWithPercentages(question, texts, false);
                AddGroupCounts(group, tally, rows);
            }
        }

        private static void AddGroupCounts(QuestionAnalysis group, CountDistribution tally, List<AnswerSummary> rows)
        {
            int[] counts = tally.Counts;
            double[] weights = tally.Weights;
            for (int i = 0; i < rows.Count && i < counts.Length; i++)
                rows[i].GroupAnswers.Add(new AnswerDetail(group.RespondentGroup.Value, counts[i], weights[i]));
        }

        /// <summary>
        /// The texts of a free-text response, joined.
        /// </summary>
        public static string FormatValues(List<string> texts, QuestionType question)
        {
            return string.Join(", ", texts);
        }

        /// <summary>
        /// The bullets of the chosen answers (1-based indexes), joined: letters A, B, ... for a
        /// letter bullet style, else the answer numbers.
        /// </summary>
        public static string FormatValues(List<int> indexes, QuestionType question)
        {
            bool letters = BulletStyleInfo.ParseStyle(question.PPAnswerBulletStyle).IsAlpha();
            return string.Join(",", indexes.Select(index => letters ? Char.ConvertFromUtf32(64 + index) : index.ToString()));
        }

        /// <summary>
        /// The texts of the chosen answers (1-based indexes), joined.
        /// </summary>
        public static string FormatTexts(List<int> indexes, QuestionType question)
        {
            return string.Join(", ", indexes.Select(index => question.Answers[index - 1].Text));
        }

        /// <summary>
        /// Closes a block of rows (the respondents or the anonymous devices) with a row that holds
        /// no participant: no ID, one blank device and one column whose header is null, tagged as
        /// the block's rows are.
        /// </summary>
        public static void AddNullColumnHeader(List<PageBlock> rows, bool anonymousBlock)
        {
            PageBlock closingRow = new PageBlock(null, new List<string> { string.Empty }, true, false);
            closingRow.Properties.Add(new ColumnOption(null, anonymousBlock));
            rows.Add(closingRow);
        }
    }
}
