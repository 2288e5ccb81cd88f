using System;
using System.Collections.Generic;
using System.Linq;
using Analysis;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.AnalysisJobs
{
    /// <summary>
    /// The rules and error paths the analysis jobs rest on, and the mended ranking slip.
    /// </summary>
    public class AnalysisRuleTests
    {
        [Fact]
        public void ThirdCriterionMaximumNeedsItsOwnFlag()
        {
            var values = new NormalizedCriteriaValuesType { FirstCriterionMaxValue = 10, SecondCriterionMaxValue = 5, SecondCriterionMaxValueSpecified = true };

            Assert.Throws<ArgumentException>(() => RankingHelper.GetCriterionMaxValue(3, values));
            values = new NormalizedCriteriaValuesType { ThirdCriterionMaxValue = 4, ThirdCriterionMaxValueSpecified = true };
            Assert.Equal(4, RankingHelper.GetCriterionMaxValue(3, values));
        }

        [Fact]
        public void PairedComparisonSplitsNoPreferenceVotesBetweenBothItems()
        {
            SessionBase session = AnalysisMenu.OpenSession(AnalysisJobTests.PathOf("session_a.xml"), AnalysisJobTests.Context);
            var first = new RankedItemType { Guid = "C0000000-0000-4000-8000-000000000001", Name = "Red team" };
            var second = new RankedItemType { Guid = "C0000000-0000-4000-8000-000000000002", Name = "Blue team" };
            var ranking = new RankingDataType
            {
                FirstCriterion = "Preference",
                AutoCreatedQuestionsConfig = new AutoCreatedRankingQuestionsConfigType { PairedComparison = new PairedComparisonType { IncludeNoPreference = true } },
                RankedItems = new[] { first, second },
                // "Which team?": Red (first item) 2 votes, Blue (second item) 1, Green (no preference) 3.
                RankingQuestions = new[] { new RankingQuestionType { QuestionGuid = "a1000000-0000-4000-8000-000000000001", FirstRankedItem = first.Guid, SecondRankedItem = second.Guid, Criterion = 1 } }
            };
            first.FirstCriterionValue = 7;

            RankingHelper.ProcessRanking(ranking, session);

            Assert.Equal(3.5 / 6, first.FirstCriterionValue, 9);
            Assert.Equal(2.5 / 6, second.FirstCriterionValue, 9);
            Assert.Single(RankingQuestionBuilder.BuildRankingQuestions(ranking.RankedItems, 1, false));
        }

        [Fact]
        public void FreeTextResultsRefuseOtherQuestionsAndAnOthersRowWithoutRoom()
        {
            SessionBase session = AnalysisMenu.OpenSession(AnalysisJobTests.PathOf("session_a.xml"), AnalysisJobTests.Context);
            List<QuestionResult> results = session.Cache.Aggregator.Questions;

            var error = Assert.Throws<ArgumentException>(() => ResultsBuilder.BuildResults(results[0], session.Cache));
            Assert.Equal(Strings.CannotComputeResultsForNonSQ + "1.", error.Message);
            ResultsType all = ResultsBuilder.BuildResults(results[1], session.Cache);
            Assert.Throws<ArgumentException>(() => ResultsBuilder.SelectTopResults(all, 1, false, true));
            // Without an Others row the answers beyond the limit are dropped.
            Assert.Equal(new[] { "GREAT", "COFFEE" }, ResultsBuilder.SelectTopResults(all, 2, false, false).Results.Select(r => r.Text));
        }

        [Fact]
        public void VoteWeightsRefuseDefaultsForAnonymousQuestionsTooManyAnswersAndUnknownRespondents()
        {
            ORSession session = AnalysisJobTests.Load("session_a.xml");
            ResponseType[] responses = session.Questions[0].Responses.Response;

            Assert.Throws<ArgumentException>(() => ResponseScoring.CalculateVoteWeights(3, responses, true, false, DefaultAnswerOption.Answer_Option_3, session));
            Assert.Throws<ArgumentException>(() => ResponseScoring.CalculateVoteWeights(11, responses, false, false, DefaultAnswerOption.None, session));
            responses[0].RespondentID = 9;
            Assert.Throws<KeyNotFoundException>(() => ResponseScoring.CalculateVoteWeights(3, responses, false, false, DefaultAnswerOption.None, session));
        }

        [Fact]
        public void SessionEditsKeepTheAnalysisInStep()
        {
            SessionBase session = AnalysisMenu.OpenSession(AnalysisJobTests.PathOf("session_a.xml"), AnalysisJobTests.Context);
            int updates = 0;
            session.Updated += delegate { updates++; };

            // Jones leaves the list: his responses go with him.
            session.Document.RespondentList.Respondents = session.Document.RespondentList.Respondents.Where(r => r.ID != 2).ToArray();
            session.NormalizeResponses();
            Assert.Equal(new[] { 1 }, session.Document.Questions[0].Responses.Response.Select(r => r.RespondentID));
            Assert.Equal(1, session.Document.Questions[0].Responses.Quantity);

            session.ClearQuestions();
            Assert.Empty(session.Cache.Aggregator.Questions);
            Assert.Equal(1, updates);
        }

        [Fact]
        public void UnansweredQuestionReadFromAFileCountsNoVotes()
        {
            SessionBase session = AnalysisMenu.OpenSession(AnalysisJobTests.PathOf("session_b.xml"), AnalysisJobTests.Context);

            QuestionResult unanswered = session.Cache.Aggregator.Questions[2];
            Assert.Null(unanswered.Question.Responses.Response);
            Assert.Equal(new[] { 0, 0 }, unanswered.SlideScoreData.Counts);
            Assert.Equal(0, unanswered.ResponseCount);
        }

        [Fact]
        public void DeviceListsParseToDeviceIdsAndRefuseRepeats()
        {
            Assert.Equal(new[] { "#00000A", "#00000B" }, RespondentListMerger.ParseDeviceTypes("#00a;#00B").Select(d => d.Value));
            var repeat = Assert.Throws<ArgumentException>(() => RespondentListMerger.ParseDeviceTypes("#00A;#00000A"));
            Assert.IsType<ArgumentException>(repeat.InnerException);
            Assert.Throws<ArgumentException>(() => RespondentListMerger.ParseDeviceTypes("#00A;"));
        }

        [Fact]
        public void FreeTextQuestionsTakeOneShortTextPart()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new QuestionConfig(QuestionTypeEnum.FreeText, false, 3, 1, false, DefaultAnswerOption.None, true, 200));
            QuestionConfig config = new QuestionConfig(QuestionTypeEnum.FreeText, false, -1, 1, false, DefaultAnswerOption.None, true, 50);
            ResponseType text = ResponseHelper.CreateResponse("#000010", 100);
            ResponseHelper.AddPart(ResponseHelper.CreateStringPart(new string('x', 50), 100), text);
            ResponseType tooLong = ResponseHelper.CreateResponse("#000012", 100);
            ResponseHelper.AddPart(ResponseHelper.CreateStringPart(new string('x', 51), 100), tooLong);
            ResponseType choice = ResponseHelper.CreateResponse("#000011", 100);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(1, 100), choice);

            Assert.True(ResponseHelper.ValidateResponse(text, config));
            Assert.False(ResponseHelper.ValidateResponse(tooLong, config));
            Assert.False(ResponseHelper.ValidateResponse(choice, config));
        }

        [Fact]
        public void OAuthClientsNeedAnIdAndAUniqueName()
        {
            var list = new OAuthClientListType();
            OAuthClients.ResetOAuthClientList(list);

            Assert.Throws<ArgumentException>(() => OAuthClientWindow.AddClient(list, "portal", string.Empty, "9f86", "read"));
            OAuthClientWindow.AddClient(list, "portal", "c-1", "9f86", "read");
            OAuthClientWindow.AddClient(list, "portal", "c-2", "77aa", "read");
            Assert.Throws<InvalidOperationException>(() => ClientLookup.FindClientByName("portal", list));
        }

        [Fact]
        public void CountsTablesAndRangesKeepTheirRules()
        {
            CountDistribution labelled = CountDistribution.Parse(new CountDistribution("a:b;c,d", new[] { 1, 3 }).SerializeWithLabel());
            Assert.Equal("a:b;c,d", labelled.Label);
            Assert.Equal(new[] { 1, 3 }, labelled.Counts);
            Assert.Throws<ArgumentException>(() => CountDistribution.Parse("a:b:1"));

            ResponseTable table = new ResponseTable(new List<CountDistribution> { labelled, new CountDistribution(new[] { 3, 1 }) });
            Assert.Equal(new[] { 4, 4 }, table.ColumnTotals);
            Assert.Equal(new[] { 0.25, 0.75 }, labelled.Weights);
            Assert.Throws<ArgumentException>(() => table.AddRow(new CountDistribution(new[] { 1 }), true));

            Interval sum = new Interval(-1, 2).Add(new Interval(3, 5));
            Assert.Equal(new[] { 2.0, 7.0 }, new[] { sum.Min, sum.Max });
            Assert.Throws<ArgumentException>(() => new Interval(2, 1));

            int seen = 0;
            ActionGuard.Wrap<int>(value => { seen = value; throw new InvalidOperationException(); })(5);
            Assert.Equal(5, seen);

            UsageLog usage = new UsageLog();
            usage.Record(new OrSessionV1ToV2Converter());
            Assert.Equal(new[] { 1, 2 }, new[] { usage.Entries.Single().Weight, usage.Entries.Single().Position });
        }
    }
}
