using System;
using System.Collections.Generic;
using System.Threading;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

// The ServiceLocator is one registry for the whole program, so tests that register services must
// not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LivePolling.Tests.Sessions
{
    public class PollCoreTests
    {
        private readonly StoredSession session = new StoredSession(new SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local));
        private readonly ChannelManager channelManager = new ChannelManager();
        private readonly List<string> events = new List<string>();

        public PollCoreTests()
        {
            ServiceLocator.Register<IInvoker>(new TestInvoker());
            ServiceLocator.Register<ISessionSource>(new ItemProvider());
            channelManager.Close();
        }

        private SessionConfig Config(bool anonymous, int answers, int selectionLimit)
        {
            QuestionConfig question = new QuestionConfig(QuestionTypeEnum.MultipleChoice, anonymous, answers, selectionLimit, false, DefaultAnswerOption.None, false, -1);
            return new SessionConfig(question, 10000, ResponseDenominatorOption.FromEnum(ResponseDenominator.Responses), 0, true, session);
        }

        private ISyncVisitor Attach(SessionConfig config)
        {
            return channelManager.Attach(config,
                delegate { Add("started"); },
                delegate { Add("ended"); },
                delegate(object s, ResponseEventArgs e) { Add("received " + e.ResponseKind.ID); },
                delegate(object s, ResponseEventArgs e) { Add("updated " + e.ResponseKind.ID); },
                delegate(object s, ResponseEventArgs e) { Add("rejected " + e.ResponseKind.ID); },
                delegate { Add("cancelled"); });
        }

        private void Add(string seen)
        {
            lock (events) events.Add(seen);
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        private List<string> Events()
        {
            lock (events) return new List<string>(events);
        }

        [Fact]
        public void SimulatedPollFillsTheRunningPollAndMapsToTheSessionResponses()
        {
            SessionConfig config = Config(true, 4, 2);
            config.InitialRows = 3;
            ISyncVisitor poll = Attach(config);
            WaitFor(() => Events().FindAll(e => e.StartsWith("updated")).Count == 3);

            Assert.Same(poll, channelManager.Detach());
            Assert.True(poll.IsClosed);
            List<string> seen = Events();
            Assert.Equal("started", seen[0]);
            Assert.Equal("ended", seen[seen.Count - 1]);
            Assert.Equal(3, seen.FindAll(e => e.StartsWith("received")).Count);

            QuestionTypeResponses responses = QuestionPollMapper.ToResponses(poll);
            Assert.Equal(3, responses.Quantity);
            Assert.Equal(3, responses.Response.Length);
            Assert.All(responses.Response, r => Assert.Equal(2, r.Part.Length));
            Assert.Equal(poll.PollStart.Value.Ticks, responses.PollStart);
            Assert.False(responses.FixedResponseDenominatorSpecified);
            int[] counts = poll.GetSelectedIndexes(true);
            Assert.Equal(6, counts[0] + counts[1] + counts[2] + counts[3]);
        }

        [Fact]
        public void SimulationEndsWhenTheFrequencyExceedsTheAnswers()
        {
            SessionConfig config = Config(true, 2, 5);
            config.InitialRows = 2;
            ISyncVisitor poll = Attach(config);
            WaitFor(() => Events().FindAll(e => e.StartsWith("updated")).Count == 2);
            channelManager.Detach();
            Assert.All(poll.Responses, r => Assert.Equal(2, r.Part.Length));
        }

        [Fact]
        public void DeviceIsTheSessionRespondentAndLaterAnswersReplaceItsResponse()
        {
            session.Document.RespondentList.Respondents = new RespondentType[0];
            session.Refresh();
            ISyncVisitor poll = Attach(Config(false, 4, 1));

            ResponseType first = ResponseHelper.CreateResponse("D1", 1);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(1, 1), first);
            Assert.True(poll.AddResponse(first));
            ResponseType second = ResponseHelper.CreateResponse("D1", 2);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(3, 2), second);
            Assert.True(poll.AddResponse(second));

            Assert.Equal(1, poll.Quantity);
            Assert.Same(second, poll.GetLatestResponse("D1"));
            Assert.True(poll.DeviceInSession("D1"));
            RespondentType respondent = session.FindRespondent("D1");
            Assert.Single(session.Document.RespondentList.Respondents);
            Assert.True(second.RespondentIDSpecified);
            Assert.Equal(respondent.ID, second.RespondentID);
            Assert.Equal(new[] { respondent }, poll.Respondents);
            Assert.Equal(new[] { "started", "received D1", "updated D1" }, Events());
        }

        [Fact]
        public void ResponseAfterTheEndIsRejectedAndANewPollCancelsTheRunningOne()
        {
            ISyncVisitor first = Attach(Config(true, 4, 1));
            Attach(Config(true, 4, 1));
            Assert.True(first.IsClosed);
            ISyncVisitor second = channelManager.Detach();

            ResponseType late = ResponseHelper.CreateResponse("D2", 3);
            Assert.False(second.LogResponse(late));
            Assert.Equal(0, second.Quantity);
            Assert.Null(channelManager.Detach());
            Assert.Equal(new[] { "started", "cancelled", "started", "ended", "rejected D2" }, Events());
        }
    }
}
