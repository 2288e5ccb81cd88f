/*
 * Builds per-question results for a session and totals them. Each session question becomes a
 * QuestionResult made from its recorded responses plus default answers for respondents who gave
 * none. Its score is then added to either the anonymous or the identified total, and the result is
 * filed under its slide's group. Construction runs Initialize, which clears earlier questions and
 * groups and re-runs the analysis. AddResponses later replaces each result's responses with
 * default answers computed for newly supplied respondents. For categorizing questions, every
 * recorded or default answer also registers its respondent with the matching QuestionAnalysis of
 * the categorization view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class ResponseAggregator
    {
        private ORSession session;
        /// <summary>
        /// Running sum of QuestionResult.Score over non-anonymous questions; AnalyseQuestions
        /// resets it to Interval(0,0).
        /// </summary>
        private Interval identifiedTotals;
        /// <summary>
        /// Same running sum, but over anonymous questions only.
        /// </summary>
        private Interval anonymousTotals;
        private RespondentDirectory respondents;
        private CategorizationSource categorization;
        private List<QuestionResult> questions = new List<QuestionResult>();
        /// <summary>
        /// Maps each slide's parsed GUID to the sequence of its questions; AddToSlideGroup creates
        /// entries on first use.
        /// </summary>
        private IDictionary<Guid, QuestionSequence> slideGroups = new Dictionary<Guid, QuestionSequence>();

        public ResponseAggregator(ORSession session, RespondentDirectory respondents, CategorizationSource categorization)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(40668));
            }
            if (respondents == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(41947));
            }
            if (categorization == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(69670));
            }

            this.respondents = respondents;
            this.categorization = categorization;

            // The respondents and categorization fields must be set before this call, since the
            // analysis it runs reads both.
            Initialize(session);
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ResponseAggregator));

        public void Initialize(ORSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(40668));
            }

            this.session = session;

            // Clearing here keeps results from an earlier session from piling up when Initialize
            // is called again; the totals are reset inside AnalyseQuestions.
            questions.Clear();
            slideGroups.Clear();

            AnalyseQuestions();
        }

        public QuestionResult AddQuestion(QuestionType question)
        {
            if (question == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(31414));
            }

            QuestionView view = null;

            // Only categorizing questions get a view; CollectAnswers throws if such a question
            // reaches it without one.
            if (question.Categorizing)
            {
                view = categorization.CreateQuestionView(question);
            }

            List<QuestionAnswer> answers = CollectAnswers(question, view);

            QuestionResult result = new QuestionResult(question, answers, session);

            questions.Add(result);

            // Each question's score goes into exactly one total, chosen by its Anonymous flag, and
            // the Interval returned by Add is stored back into that field.
            if (question.Anonymous)
            {
                anonymousTotals = anonymousTotals.Add(result.Score);
            }
            else
            {
                identifiedTotals = identifiedTotals.Add(result.Score);
            }

            AddToSlideGroup(result);

            return result;
        }

        public void AddResponses(List<Respondent> respondents)
        {
            if (respondents == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(68004));
            }
            // An empty list is logged and ignored, so existing results keep their current
            // responses.
            if (respondents.Count == 0)
            {
                log.Debug(ResourceStrings.GetString(68057));
                return;
            }

            {
                int count = questions.Count;
                log.Debug(ResourceStrings.GetString(68333) + count + ResourceStrings.GetString(68469) + respondents.Count + ResourceStrings.GetString(64739));
            }

            // Each result's responses are replaced by the default answers computed for just these
            // respondents. Anonymous or unsupported questions, or those with no default option,
            // get an empty list.
            foreach (QuestionResult result in questions)
            {
                QuestionType question = result.Question;
                List<QuestionAnswer> answers = CollectDefaultAnswers(question, respondents);
                result.SetResponses(answers);
            }

            {
                int count = questions.Count;
                log.Debug(ResourceStrings.GetString(68520) + count + ResourceStrings.GetString(68469) + respondents.Count + ResourceStrings.GetString(64739));
            }
        }

        private void AddToSlideGroup(QuestionResult result)
        {
            QuestionType question = result.Question;

            string slideGuid = question.SlideGUID;
            // Guid.Parse throws on a null or malformed SlideGUID; by then the result is already in
            // the question list and the totals.
            Guid slideId = Guid.Parse(slideGuid);

            QuestionSequence group = null;

            if (!slideGroups.TryGetValue(slideId, out group))
            {
                group = new QuestionSequence(slideId);
                slideGroups.Add(slideId, group);
            }

            group.AddQuestion(result);
        }

        public QuestionSequence GetSlideGroup(Guid slideId)
        {
            QuestionSequence group;

            // Leaves group null when no question has been added for this slide.
            slideGroups.TryGetValue(slideId, out group);

            return group;
        }

        public List<QuestionSequence> SlideGroups
        {
            // A new list on each call, so callers can't change the internal dictionary through it;
            // the group objects themselves are shared.
            get { return new List<QuestionSequence>(slideGroups.Values); }
        }

        public List<QuestionResult> Questions
        {
            // Likewise a new list, so adding to or removing from it leaves the aggregator's own
            // list untouched.
            get { return new List<QuestionResult>(questions); }
        }

        public Interval IdentifiedTotals
        {
            get { return identifiedTotals; }
        }

        public Interval AnonymousTotals
        {
            get { return anonymousTotals; }
        }

        void AnalyseQuestions()
        {
            // Totals start at zero on each run, so re-initializing does not carry over earlier
            // sums.
            identifiedTotals = new Interval(0, 0);
            anonymousTotals = anonymousTotals = new Interval(0, 0);

            QuestionType[] sessionQuestions = session.Questions;

            // A null question array is handled as an empty session: a count of 0 is logged and
            // nothing is added.
            int count = sessionQuestions == null ? 0 : sessionQuestions.Length;
            log.Debug(ResourceStrings.GetString(68680) + count);

            // Times the whole add loop; the elapsed milliseconds are logged together with the
            // question count.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            if (sessionQuestions != null)
            {
                foreach (QuestionType question in sessionQuestions)
                {
                    AddQuestion(question);
                }
            }

            stopwatch.Stop();

            log.Debug(ResourceStrings.GetString(68844) + stopwatch.ElapsedMilliseconds + ResourceStrings.GetString(69000) + count);
        }

        private List<QuestionAnswer> CollectAnswers(QuestionType question, QuestionView view)
        {
            QuestionTypeResponses responses = question.Responses;
            if (responses == null)
            {
                throw new ArgumentException(ResourceStrings.GetString(69043) + question.ID);
            }

            if (question.Categorizing && view == null)
            {
                throw new ArgumentException(ResourceStrings.GetString(69255) + question.ID + ResourceStrings.GetString(69425));
            }

            List<QuestionAnswer> answers = new List<QuestionAnswer>();

            ResponseType[] responseItems = responses.Response;
            bool anonymous = question.Anonymous;
            bool supported = ResponseScoring.IsSupportedQuestion(question);
            List<QuestionAnalysis> analyses = null;

            // Deal with categorizing.
            if (question.Categorizing)
            {
                analyses = view.Answers;
            }

            // A null Response array means no recorded responses, but default answers are still
            // collected below.
            int responseCount = responseItems == null ? 0 : responseItems.Length;
            for (int i = 0; i < responseCount; i++)
            {
                ResponseType response = responseItems[i];
                // Anonymous respondents are looked up by this hex-parsed response ID, while the
                // others are found by RespondentID.
                HexColor respondentKey = HexColor.ParseHex(response.ID);

                Respondent respondent;
                if (anonymous)
                {
                    respondent = respondents.GetAnonymousRespondent(respondentKey);
                }
                else
                {
                    respondent = respondents.GetRespondent(response.RespondentID);
                }

                QuestionAnswer answer = respondent.AddAnswer(question, response);
                answers.Add(answer);

                if (question.Categorizing)
                {
                    CategorizeResponse(respondent, response, anonymous, analyses);
                }
            }

            // Defaults are collected after the recorded answers because CollectDefaultAnswers
            // skips any respondent whose GetAnswer for this question is non-null.
            List<Respondent> allRespondents = respondents.AllRespondents;
            List<QuestionAnswer> defaultAnswers = CollectDefaultAnswers(question, allRespondents);
            answers.AddRange(defaultAnswers);

            return answers;
        }

        private List<QuestionAnswer> CollectDefaultAnswers(QuestionType question, List<Respondent> respondents)
        {
            List<QuestionAnalysis> analyses = null;
            if (question.Categorizing)
            {
                QuestionView view = categorization.GetQuestionView(question.ID);
                analyses = view.Answers;
            }

            List<QuestionAnswer> answers = new List<QuestionAnswer>();

            bool anonymous = question.Anonymous;
            bool supported = ResponseScoring.IsSupportedQuestion(question);
            // Defaults apply only to supported, non-anonymous questions whose default option is
            // not None; otherwise an empty list is returned.
            if (supported)
            {
                if (!anonymous)
                {
                    DefaultAnswerOption defaultOption = ResponseScoring.GetDefaultAnswerOption(question);
                    if (defaultOption != DefaultAnswerOption.None)
                    {
                        // The enum value doubles as the 1-based answer number passed to
                        // CategorizeAnswer, the same numbering as a response part's IntVal.
                        int answerIndex = (int)defaultOption;

                        foreach (Respondent respondent in respondents)
                        {
                            // Respondents who already have an answer for this question keep it;
                            // only the rest receive the default.
                            bool answered = respondent.GetAnswer(question.ID) != null;
                            if (!answered)
                            {
                                QuestionAnswer answer = respondent.AddDefaultAnswer(question, defaultOption);
                                answers.Add(answer);

                                if (question.Categorizing)
                                {
                                    CategorizeAnswer(respondent, answerIndex, anonymous, analyses);
                                }
                            }
                        }
                    }
                }
            }

            return answers;
        }

        private void CategorizeResponse(Respondent respondent, ResponseType response, bool anonymous, List<QuestionAnalysis> analyses)
        {
            // Single throws unless the response has exactly one part.
            ResponsePartType part = response.Part.Single();
            if (!part.IntValSpecified)
            {
                throw new Exception(ResourceStrings.GetString(69460) + response.ID + ResourceStrings.GetString(69571));
            }
            // IntVal is a 1-based answer number that CategorizeAnswer maps onto the view's
            // analyses.
            int answerIndex = part.IntVal;

            CategorizeAnswer(respondent, answerIndex, anonymous, analyses);
        }

        private void CategorizeAnswer(Respondent respondent, int answerIndex, bool anonymous, List<QuestionAnalysis> analyses)
        {
            // Converts the 1-based answer number to a list index: answer 3 selects analyses[2]. An
            // answer of 0, or one past the list's count, makes the indexer throw.
            int index = answerIndex - 1;
            QuestionAnalysis analysis = analyses[index];

            if (anonymous)
            {
                analysis.AddRespondentByGuid(respondent);
            }
            else
            {
                analysis.AddRespondent(respondent);
            }
        }
    }
}
