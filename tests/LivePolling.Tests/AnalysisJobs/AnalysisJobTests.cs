using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Analysis;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.AnalysisJobs
{
    /// <summary>
    /// One test per job of 002's analysis, on the small files beside this one, through the code
    /// the Analysis menu (or the later windows) runs. session_a.xml: three named participants with
    /// voting weights 2, 1 and 3 (Smith, Jones, Brown; Smith and Brown in the group "Front row"),
    /// a categorizing question whose third answer is the default answer, an anonymous free-text
    /// question, a rating and a priority ranking. session_b.xml: two other participants, the same
    /// categorizing question and an anonymous one of its own.
    /// </summary>
    public class AnalysisJobTests
    {
        internal static readonly TimeZoneContext Context = new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Utc);

        internal static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnalysisJobs", name);
        }

        internal static ORSession Load(string name)
        {
            return AnalysisMenu.Open<ORSession>(PathOf(name));
        }

        private static ORSession NewOutput()
        {
            ORSession output = new ORSession();
            SessionMerger.ResetSession(output);
            return output;
        }

        [Fact]
        public void SessionsAreMergedByEquivalentQuestion()
        {
            ORSession output = NewOutput();

            SessionMerger.MergeSession(new List<ORSession> { Load("session_a.xml"), Load("session_b.xml") }, output);

            new SessionValidator().Handle(output);
            // Sorted by time: session b's anonymous question was asked first.
            Assert.Equal(new[] { "Lunch at noon?", "Which team?", "Any comments?", "Rate the venue", "Rank the food", "Coffee or tea?" }, output.Questions.Select(q => q.Text));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, output.Questions.Select(q => q.ID));
            Assert.Empty(output.Questions[5].Responses.Response);
            ResponseType[] team = output.Questions[1].Responses.Response;
            // Session b's answers take the new IDs of its participants and of its responses, at
            // their time since the poll start of the question they join.
            Assert.Equal(new[] { 4, 5, 1, 2 }, team.Select(r => r.RespondentID));
            Assert.Equal(new[] { "#000004", "#000005", "#000002", "#000003" }, team.Select(r => r.ID));
            Assert.Equal(634714200200000000L, team[0].Time);
            RespondentListType list = output.RespondentList;
            Assert.Equal(new[] { "Smith", "Jones", "Brown", "Lee", "Khan" }, list.Respondents.Select(r => r.LastName));
            Assert.Equal(new[] { "Front row", "Guests" }, list.Groups.Select(g => g.Value));
            Assert.Equal(2, list.Respondents[3].GroupReferences.Single().ID);
            Assert.Null(list.Respondents[0].Devices);
        }

        [Fact]
        public void AQuestionNewToTheMergeTakesTheMergedIdsOfItsParticipants()
        {
            ORSession b = Load("session_b.xml");
            ResponseType tea = ResponseHelper.CreateResponse("#000009", 634715070100000000L);
            tea.RespondentID = 2;
            tea.RespondentIDSpecified = true;
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(2, tea.Time), tea);
            b.Questions[2].Responses.Response = new[] { tea };
            ORSession output = NewOutput();

            SessionMerger.MergeSession(new List<ORSession> { Load("session_a.xml"), b }, output);

            // Khan, participant 2 of session b, is participant 5 of the merge.
            Assert.Equal(5, output.Questions[5].Responses.Response.Single().RespondentID);
        }

        [Fact]
        public void SessionsAreAppendedByParticipant()
        {
            ORSession output = NewOutput();

            SessionMerger.AppendSession(new List<ORSession> { Load("session_a.xml"), Load("session_b.xml") }, output);

            new SessionValidator().Handle(output);
            Assert.Equal(7, output.Questions.Length);
            Assert.Equal("Which team?", output.Questions[5].Text);
            // Session b's participants 1 and 2 are taken as the ones already there.
            Assert.Equal(new[] { "Smith", "Jones", "Brown" }, output.RespondentList.Respondents.Select(r => r.LastName));
            Assert.Equal(new[] { 1, 2 }, output.Questions[5].Responses.Response.Select(r => r.RespondentID));
        }

        [Fact]
        public void RespondentListIsMergedUnderNewIdsWithItsHeadersAndGroups()
        {
            RespondentListType target = Load("session_a.xml").RespondentList;
            RespondentListType imported = Load("session_b.xml").RespondentList;
            IDictionary<int, int> newIds;

            RespondentListMerger.MergeRespondentLists(imported, target, RespondentListHelper.GetMaxRespondentId(target) + 1, out newIds);

            Assert.Equal(new Dictionary<int, int> { { 1, 4 }, { 2, 5 } }, newIds);
            Assert.Equal(5, RespondentListHelper.GetRespondentCount(target));
            Assert.Equal("Red", RespondentListHelper.FindRespondentById(4, target).CustomProperty.Single(p => p.ID == "Team").Text);
            Assert.Equal(2, RespondentListHelper.FindRespondentById(4, target).GroupReferences.Single().ID);
            Assert.Equal(new[] { "Device IDs", "Last Name", "Voting Weight", "Team" },
                HeaderManager.GetSortedHeaders(target.RespondentHeaders).Select(h => h.DisplayName));
        }

        [Fact]
        public void RespondentListIsSanitized()
        {
            RespondentListType list = AnalysisMenu.SanitizeRespondentList(AnalysisMenu.Open<RespondentListType>(PathOf("respondentlist_unsanitized.xml")));

            new RespondentListValidator().Handle(list);
            // The custom header named like a system header became that header.
            Assert.Equal(new[] { "Ann", "Bob" }, list.Respondents.Select(r => r.FirstName));
            Assert.Equal("Team", list.RespondentHeaders.CustomHeader.Single().Value);
            Assert.Equal("Red", list.Respondents[0].CustomProperty.Single(p => p.ID == "Team").Text);
            Assert.Empty(list.Respondents[1].CustomProperty);
            Assert.Equal(new[] { 1, 2, 3 }, HeaderManager.GetSortedHeaders(list.RespondentHeaders).Select(h => h.HeaderIndex));
        }

        [Fact]
        public void ANewDeviceGetsANewRespondentWhoTakesTheDefaultAnswers()
        {
            SessionBase session = AnalysisMenu.OpenSession(PathOf("session_a.xml"), Context);
            bool created;

            Assert.Equal("Smith", session.TryGetRespondent("#00000A", out created).LastName);
            Assert.False(created);
            RespondentType added = session.TryGetRespondent("#0000FF", out created);

            Assert.True(created);
            Assert.Equal(4, added.ID);
            Assert.Equal(1, added.VotingWeight);
            Assert.Same(added, session.GetRespondent("#0000FF"));
            Assert.Same(added, session.Document.RespondentList.Respondents.Last());
            QuestionResult team = session.Cache.Aggregator.Questions[0];
            Assert.Equal(new[] { 1, 2, 3, 4 }, team.Responses.Select(a => a.Scoring.RespondentData.ID));
            Assert.True(team.Responses[3].HasNoResponse);
            Assert.Equal(5, session.GetTotal());
        }

        [Fact]
        public void SessionIsAnalysedIntoResultsTalliesAndScores()
        {
            string text = AnalysisMenu.AnalyseSession(AnalysisMenu.OpenSession(PathOf("session_a.xml"), Context));

            Assert.Contains("  Votes per answer: Red 2, Blue 1, Green 3", text);
            // Brown gave no answer to "Which team?" and falls in the category of its default answer.
            Assert.Contains("    Green (1): Poor 0, Fair 0, Good 1", text);
            Assert.Contains("    All: Soup 2, Pasta 0, Cake 1", text);
            Assert.Contains("every text when there are ten or fewer): GREAT 2, COFFEE 1, MORE BREAKS 1, TOO LONG 1", text);
            Assert.Contains("  3 Brown: 5 (1 default answers)", text);
        }

        [Fact]
        public void VotesAreWeightedByVotingWeightRankAndDefaultAnswer()
        {
            ORSession session = Load("session_a.xml");
            QuestionType team = session.Questions[0], venue = session.Questions[2], food = session.Questions[3];

            Assert.Equal(new[] { 2, 1, 3 }, ResponseScoring.DoScoreRunningVariableStuff(team, true, session).Counts);
            Assert.Equal(new[] { 2, 1, 0 }, ResponseScoring.DoScoreRunningVariableStuff(team, false, session).Counts);
            // Smith (weight 2) ranks Cake then Soup, Brown (weight 3) Soup: ranks weigh 10, 9, ...
            Assert.Equal(new[] { 48, 0, 20 }, ResponseScoring.DoScoreRunningVariableStuff(food, false, session).Counts);
            RespondentGroupType frontRow = session.RespondentList.Groups.Single();
            Assert.Equal(4, ResponseScoring.ScoreByRespondents(ResponseScoring.GetRespondentsInGroup(frontRow, session.RespondentList), venue));
            Interval range = ResponseScoring.GetScoreRange(food);
            Assert.Equal(new[] { 3.0, 5.0 }, new[] { range.Min, range.Max });
        }

        [Fact]
        public void FreeTextResultsKeepTheTopAnswersAndSumTheOthers()
        {
            SessionBase session = AnalysisMenu.OpenSession(PathOf("session_a.xml"), Context);
            QuestionResult comments = session.Cache.Aggregator.Questions[1];

            ResultsType all = ResultsBuilder.BuildResults(comments, session.Cache);
            ResultsType top = ResultsBuilder.SelectTopResults(all, 3, true, true);

            Assert.Equal(new[] { 5, 3 }, new[] { all.NoOfResponses, all.NoOfParticipants });
            Assert.Equal(new[] { "GREAT", "COFFEE", global::Analysis.ResourceStrings.Others }, top.Results.Select(r => r.Text));
            string[] texts;
            Assert.Equal(new[] { 2, 1, 2 }, ResultsCounter.CountResults(top, false, out texts).Counts);
            // With exactly as many texts as rows, every text keeps its own row.
            Assert.Equal(new[] { "GREAT", "COFFEE", "MORE BREAKS", "TOO LONG" }, ResultsBuilder.SelectTopResults(all, 4, true, true).Results.Select(r => r.Text));
        }

        [Fact]
        public void RankedItemsTakeTheNormalisedAverageOfTheirQuestions()
        {
            RankingDataType ranking = AnalysisMenu.Open<RankingDataType>(PathOf("ranking_a.xml"));

            string text = AnalysisMenu.RankItems(AnalysisMenu.OpenSession(PathOf("session_a.xml"), Context), ranking);

            // Venue: weighted votes 0, 1, 5 on ranks scaled to 10/3, 20/3, 10.
            Assert.Equal(85.0 / 9, ranking.RankedItems[0].FirstCriterionValue, 9);
            Assert.Equal(110.0 / 21, ranking.RankedItems[1].FirstCriterionValue, 9);
            Assert.Contains("2 questions needed, 2 given", text);
        }

        [Fact]
        public void XPathScoringStopsAtItsBlankXPath()
        {
            ORSession session = Load("session_a.xml");

            Assert.NotNull(ScoreCalculator.LoadFromSession(session));
            Assert.Throws<XPathException>(() => AnalysisMenu.ScoreByXPath(session));
        }

        [Fact]
        public void LiveResponseIsBuiltAndCheckedAgainstItsQuestion()
        {
            QuestionConfig config = new QuestionConfig(QuestionTypeEnum.MultipleChoice, false, 3, 2, false, DefaultAnswerOption.None, true, -1);
            ResponseType response = ResponseHelper.CreateResponse("#000010", 100);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(3, 90), response);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(1, 95), response);

            Assert.True(ResponseHelper.ValidateResponse(response, config));
            Assert.True(ResponseHelper.ContainsIntPart(3, response));
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(2, 99), response);
            Assert.False(ResponseHelper.ValidateResponse(response, config));
        }

        [Fact]
        public void SessionQuestionsBecomeQuestionListEntries()
        {
            ORQuestionList list = AnalysisMenu.ConvertQuestions(Load("session_a.xml"));

            Assert.Equal(new[] { "Which team?", "Any comments?", "Rate the venue", "Rank the food" }, list.Questions.Select(q => q.Text));
            Assert.Equal(new[] { 1.0, 0, 2 }, list.Questions[0].Answers.Select(a => a.Points));
            Assert.Equal("OR_FREE_TEXT_SLIDE", list.Questions[1].QuestionType);
            Assert.True(list.Questions[3].PrioRanking);
        }

        [Fact]
        public void OAuthClientsAreAddedSavedAndFound()
        {
            ContextWrapper<OAuthClientListType> clients = new ContextWrapper<OAuthClientListType>();
            OAuthClients.ResetOAuthClientList(clients.Document);
            OAuthClientWindow.AddClient(clients.Document, "portal", "c-1", "9f86", "read, write");
            OAuthClientWindow.AddClient(clients.Document, "reports", "c-2", "77aa", string.Empty);
            string path = Path.GetTempFileName();
            clients.SaveToFile(path);

            clients.LoadFromFile(path);
            File.Delete(path);

            Assert.Equal(new[] { "read", "write" }, ClientLookup.FindClientByName("portal", clients.Document).sc);
            Assert.Equal("reports", ClientLookup.FindClientById("c-2", clients.Document).pn);
            Assert.Null(ClientLookup.FindClientByName("admin", clients.Document));
        }

        [Fact]
        public void OptionListsOfferEveryChoiceWithItsLabel()
        {
            List<string> lines = AnalysisMenu.DescribeOptionLists().Split('\n').Select(line => line.TrimEnd('\r')).ToList();

            Assert.Contains("  Percentage, one decimal: 66.7", lines);
            Assert.Contains("  Fixed", lines);
            Assert.Contains("  Answer_Option_10", lines);
            Assert.Contains("  ppBulletAlphaLCParenRight: a) b) c)", lines);
            Assert.Same(ChartLabelFormat.FromFormat(ChartValueLabelFormat.Percentage_Two_Decimal), ChartLabelFormat.Parse("Percentage_Two_Decimal"));
        }
    }
}
