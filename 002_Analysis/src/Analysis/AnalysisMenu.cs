using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The Analysis menu's jobs on session files, ranking data and respondent lists that no other
    /// window of the program offers: analyse and score a session, rank items, score a session by
    /// XPath, convert its questions to a question list, sanitize a respondent list, keep an OAuth
    /// client list and show the option lists. Each job is a static method that the menu item runs
    /// on the files the user picks; its result shows in a plain text window.
    /// </summary>
    public class AnalysisMenu
    {
        private const string XmlFilter = "XML documents (*.xml)|*.xml|All files (*.*)|*.*";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AnalysisMenu));

        private readonly IWin32Window owner;
        private readonly TimeZoneContext context = new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Local);

        public AnalysisMenu(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Adds one Analysis menu item per job through the main window's AddMenuItem.
        /// </summary>
        public void AddItems(Func<string, string, EventHandler, ToolStripMenuItem> addMenuItem)
        {
            addMenuItem("Analysis", "Analyse session...", delegate
            {
                string path = AskPath(new OpenFileDialog(), "Session to analyse");
                if (path != null)
                    Run("Analysis of " + path, () => AnalyseSession(OpenSession(path, context)));
            });
            addMenuItem("Analysis", "Ranking analysis...", delegate
            {
                string sessionPath = AskPath(new OpenFileDialog(), "Session with the ranking questions");
                string rankingPath = sessionPath == null ? null : AskPath(new OpenFileDialog(), "Ranking data");
                if (rankingPath != null)
                    Run("Ranking of " + rankingPath, () => RankItems(OpenSession(sessionPath, context), Open<RankingDataType>(rankingPath)));
            });
            addMenuItem("Analysis", "XPath scoring of a session...", delegate
            {
                string path = AskPath(new OpenFileDialog(), "Session to score");
                if (path != null)
                    Run("XPath score of " + path, () => "Score: " + ScoreByXPath(OpenSession(path, context).Document));
            });
            addMenuItem("Analysis", "Convert session questions to a question list...", delegate
            {
                string path = AskPath(new OpenFileDialog(), "Session to convert");
                string target = path == null ? null : AskPath(new SaveFileDialog(), "Question list to write");
                if (target != null)
                    Run("Question list " + target, () => Save(ConvertQuestions(OpenSession(path, context).Document), target));
            });
            addMenuItem("Analysis", "Sanitize respondent list...", delegate
            {
                string path = AskPath(new OpenFileDialog(), "Respondent list to sanitize");
                string target = path == null ? null : AskPath(new SaveFileDialog(), "Sanitized respondent list to write");
                if (target != null)
                    Run("Respondent list " + target, () => SaveRespondentList(SanitizeRespondentList(Open<RespondentListType>(path)), target));
            });
            addMenuItem("Analysis", "OAuth client list...", delegate { new OAuthClientWindow().Show(owner); });
            addMenuItem("Analysis", "Option lists", delegate { Run("Option lists", DescribeOptionLists); });
        }

        /// <summary>
        /// Opens a current-version session file as the program holds a session: in a SessionBase,
        /// checked by its validator, with its analysis (the Cache) built from it.
        /// </summary>
        public static SessionBase OpenSession(string path, TimeZoneContext context)
        {
            SessionBase session = new RespondentListDocument(context);
            session.LoadFromFile(path);
            session.Refresh();
            return session;
        }

        public static T Open<T>(string path) where T : new()
        {
            ContextWrapper<T> document = new ContextWrapper<T>();
            document.LoadFromFile(path);
            return document.Document;
        }

        /// <summary>
        /// The per-question results, vote counts, scores and tallies of a session, and each
        /// participant's score.
        /// </summary>
        public static string AnalyseSession(SessionBase session)
        {
            Presentation presentation = session.Cache;
            ResponseAggregator aggregator = presentation.Aggregator;
            StringBuilder text = new StringBuilder();
            text.AppendLine("Questions: " + aggregator.Questions.Count + " (question set " + ResponseScoring.GetQuestionSetKind(presentation.Session) + ")");
            text.AppendLine("Score range of the named questions " + Range(aggregator.IdentifiedTotals) + ", of the anonymous ones " + Range(aggregator.AnonymousTotals));

            // One result per slide, the last question asked on it, as the reports take them.
            List<QuestionResult> slides = ResponseScoring.GetPresentationSlides(presentation);
            slides.Sort((first, second) => first.Question.ID.CompareTo(second.Question.ID));
            foreach (QuestionResult result in slides)
                DescribeQuestion(result, presentation, text);

            text.AppendLine();
            text.AppendLine("Scores per participant (points of the chosen answers, default answers included):");
            var answersByRespondent = aggregator.Questions.SelectMany(result => result.Responses)
                .Where(answer => !answer.Scoring.IsAnonymous)
                .GroupBy(answer => answer.Scoring)
                .OrderBy(group => group.Key.RespondentData.ID);
            foreach (var answers in answersByRespondent)
            {
                RespondentType respondent = answers.Key.RespondentData;
                string name = string.Join(" ", new[] { respondent.FirstName, respondent.LastName }.Where(part => !string.IsNullOrEmpty(part)));
                text.AppendLine("  " + respondent.ID + " " + name + ": " + answers.Key.TotalScore
                    + " (" + answers.Count(answer => answer.HasNoResponse) + " default answers)");
            }
            return text.ToString();
        }

        private static void DescribeQuestion(QuestionResult result, Presentation presentation, StringBuilder text)
        {
            QuestionType question = result.Question;
            ORSession session = presentation.Session;
            text.AppendLine();
            text.AppendLine("Question " + question.ID + ": " + question.Text + " (" + question.SlideType + (question.Anonymous ? ", anonymous" : ", named")
                + (question.Categorizing ? ", categorizing" : "") + (question.PrioRanking ? ", priority ranking" : "") + ")");
            text.AppendLine("  " + result.ResponseCount + " answers, average score " + result.AverageScore + ", score range " + Range(result.Score));

            if (ResponseScoring.IsSupportedQuestion(question))
            {
                string[] answerTexts = question.Answers.Select(answer => answer.Text).ToArray();
                text.AppendLine("  Votes per answer" + (question.PrioRanking ? " (rank weighted)" : "") + ": " + Pairs(answerTexts, result.SlideScoreData.Counts));
                if (question.Responses.Response == null)
                {
                    text.AppendLine("  No responses");
                }
                else if (question.Anonymous)
                {
                    text.AppendLine("  Score of all responses: " + ResponseScoring.ScoreByRespondentIds(ResponseScoring.GetResponseIdSet(question), question));
                }
                else
                {
                    text.AppendLine("  Score of all responses: " + ResponseScoring.ScoreByRespondents(session.RespondentList.Respondents, question));
                    foreach (RespondentGroupType group in session.RespondentList.Groups ?? new RespondentGroupType[0])
                        text.AppendLine("  Score of group " + group.Value + ": " + ResponseScoring.ScoreByRespondents(ResponseScoring.GetRespondentsInGroup(group, session.RespondentList), question));
                }
                if (question.Categorizing)
                    DescribeCategories(result, presentation.Aggregator.Questions, text);
            }
            else if (ResponseScoring.IsFreeTextQuestion(question) && result.ResponseCount > 0)
            {
                // Ten rows at most, by voting weight: with more than ten texts, the nine most
                // frequent and the rest summed up in an Others row; with ten or fewer, every text.
                ResultsType top = ResultsBuilder.SelectTopResults(ResultsBuilder.BuildResults(result, presentation), 10, true, true);
                string[] texts;
                CountDistribution counts = ResultsCounter.CountResults(top, true, out texts);
                text.AppendLine("  Answers (the nine most frequent texts and Others, or every text when there are ten or fewer): " + Pairs(texts, counts.Counts));
                text.AppendLine("  " + top.NoOfResponders + " responders of " + top.NoOfParticipants + " participants");
            }
        }

        /// <summary>
        /// For a categorizing question, the answers to each other question of the same kind
        /// (named or anonymous) tallied per answer category: one row per category.
        /// </summary>
        private static void DescribeCategories(QuestionResult result, List<QuestionResult> all, StringBuilder text)
        {
            int questionId = result.Question.ID;
            List<QuestionAnalysis> categories = result.Responses.SelectMany(answer => answer.Scoring.Groups)
                .Where(category => category.Question != null && category.Question.ID == questionId)
                .Distinct().OrderBy(category => category.OptionCount).ToList();
            if (categories.Count == 0)
                return;

            foreach (QuestionResult other in all)
            {
                if (other.Question.ID == questionId || other.IsAnonymous != result.IsAnonymous || !ResponseScoring.IsSupportedQuestion(other.Question))
                    continue;

                ResponseTable table = new ResponseTable(categories.ConvertAll(category => category.TallyChoices(other, true)));
                string[] answerTexts = other.Question.Answers.Select(answer => answer.Text).ToArray();
                text.AppendLine("  \"" + other.Question.Text + "\" per category:");
                for (int i = 0; i < categories.Count; i++)
                    text.AppendLine("    " + categories[i].AnswerFormat.Text + " (" + categories[i].RespondentCount + "): " + Pairs(answerTexts, table.Rows[i].Counts));
                text.AppendLine("    All: " + Pairs(answerTexts, table.ColumnTotals) + "; shares " + string.Join(", ", table.ColumnPercentages.Select(share => share.ToString("P0"))));
            }
        }

        /// <summary>
        /// Sets each ranked item's criterion values from the session's answers to the ranking
        /// questions, and lists the items per criterion, highest first.
        /// </summary>
        public static string RankItems(SessionBase session, RankingDataType rankingData)
        {
            int criteria = RankingHelper.CountCriteria(rankingData);
            bool paired = rankingData.AutoCreatedQuestionsConfig != null && rankingData.AutoCreatedQuestionsConfig.PairedComparison != null;
            RankingQuestionType[] needed = paired
                ? RankingQuestionBuilder.BuildRankingQuestions(rankingData.RankedItems, criteria, false)
                : RankingQuestionBuilder.CreateRankingQuestions(rankingData.RankedItems, criteria, false);

            RankingHelper.ProcessRanking(rankingData, session);

            StringBuilder text = new StringBuilder();
            text.AppendLine(rankingData.RankedItems.Length + " items, " + criteria + " criteria, " + (paired ? "paired comparison" : "one question per item")
                + ": " + needed.Length + " questions needed, " + rankingData.RankingQuestions.Length + " given");
            for (int criterion = 1; criterion <= criteria; criterion++)
            {
                int current = criterion;
                text.AppendLine(RankingHelper.GetCriterion(criterion, rankingData) + ":");
                foreach (RankedItemType item in rankingData.RankedItems.OrderByDescending(item => RankingHelper.GetCriterionValue(item, current)))
                    text.AppendLine("  " + item.Name + ": " + RankingHelper.GetCriterionValue(item, current).ToString("0.###"));
            }
            return text.ToString();
        }

        /// <summary>
        /// The score of a session by the XPath rules of ScoreCalculator.
        /// </summary>
        public static double ScoreByXPath(ORSession session)
        {
            XmlNodeWrapper root = ScoreCalculator.LoadFromSession(session);
            return ScoreCalculator.SumScores(ScoreCalculator.SelectNodes(root));
        }

        /// <summary>
        /// A question list holding one definition per question of the session.
        /// </summary>
        public static ORQuestionList ConvertQuestions(ORSession session)
        {
            ORQuestionList questionList = new ORQuestionList();
            QuestionListConverter.ResetQuestionList(questionList);
            foreach (QuestionType question in session.Questions)
                questionList.Questions = ArrayHelper.Append(QuestionListConverter.ConvertQuestion(question), questionList.Questions);
            return questionList;
        }

        /// <summary>
        /// Trims the custom headers and properties of a respondent list, drops the empty
        /// properties and turns the custom headers named like a system header into that header.
        /// </summary>
        public static RespondentListType SanitizeRespondentList(RespondentListType respondentList)
        {
            RespondentListSanitizer.SanitizeCustomHeaders(respondentList);
            RespondentListSanitizer.SanitizeCustomProperties(respondentList);
            RespondentListMerger.ProcessCustomHeaders(respondentList);
            return respondentList;
        }

        /// <summary>
        /// The option lists the windows offer: chart value labels (with a share in each format),
        /// response denominators, default answers and answer bullet styles (with the labels of
        /// three answers).
        /// </summary>
        public static string DescribeOptionLists()
        {
            StringBuilder text = new StringBuilder();
            AppendList(text, "Chart value labels (two of three as a percentage)", ChartLabelFormat.All.Select(option => option.Text + (option.HasDecimals ? ": " + option.FormatValue(2.0 / 3) : string.Empty)));
            AppendList(text, "Response denominators", ResponseDenominatorOption.All.Select(option => option.Text));
            AppendList(text, "Default answers", AnswerOptionItem.All.Select(option => option.Text));
            AppendList(text, "Answer bullet styles", BulletStyleInfo.All.Select(option => option.Value + ": " + string.Join(" ", new[] { 1, 2, 3 }.Select(option.FormatLabel))));
            return text.ToString();
        }

        private static void AppendList(StringBuilder text, string title, IEnumerable<string> entries)
        {
            text.AppendLine(title + ":");
            foreach (string entry in entries)
                text.AppendLine("  " + entry);
        }

        private static string Save(ORQuestionList questionList, string path)
        {
            ContextWrapper<ORQuestionList> document = new ContextWrapper<ORQuestionList>();
            document.Document = questionList;
            document.SaveToFile(path);
            return questionList.Questions.Length + " questions written to " + path;
        }

        private static string SaveRespondentList(RespondentListType respondentList, string path)
        {
            // The validator checks the sanitized list before it is written.
            ContextWrapper<RespondentListType> document = new ContextWrapper<RespondentListType>(new RespondentListValidator());
            document.Document = respondentList;
            document.SaveToFile(path);
            return respondentList.Respondents.Length + " respondents written to " + path + "\r\nHeaders: "
                + string.Join(", ", HeaderManager.GetSortedHeaders(respondentList.RespondentHeaders).Select(header => header.HeaderIndex + " " + header.DisplayName));
        }

        private static string Range(Interval range)
        {
            return range.Min + " to " + range.Max;
        }

        private static string Pairs(IList<string> names, IList<int> counts)
        {
            return string.Join(", ", counts.Select((count, i) => names[i] + " " + count));
        }

        private string AskPath(FileDialog dialog, string title)
        {
            using (dialog)
            {
                dialog.Title = title;
                dialog.Filter = XmlFilter;
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private void Run(string title, Func<string> job)
        {
            try
            {
                string result = job();
                log.Info(title);
                ShowText(title, result);
            }
            catch (Exception ex)
            {
                log.Error(title, ex);
                MessageBox.Show(owner, XmlDocumentMenu.Describe(ex), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ShowText(string title, string text)
        {
            Form window = new Form { Text = title, Width = 760, Height = 560 };
            TextBox box = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9),
                Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n")
            };
            window.Controls.Add(box);
            window.Shown += delegate { box.Select(0, 0); };
            window.Show(owner);
        }
    }
}
