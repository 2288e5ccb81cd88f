using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Analysis;
using App.Reporting;
using CommLink;
using SelnoNia.Application_Core;
using Xunit;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// Keypad answers reaching the running poll: the receiver's source (DefaultResponseSource's
    /// CalriTraResponseSource) started by ChannelManager, answering through PacketSubmitter.
    /// </summary>
    public class KeypadAnswerTests
    {
        private const uint Hub = 0x000001;

        private readonly PacketSubmitter submitter = new PacketSubmitter(new PacketDispatcher());
        private readonly ChannelManager channelManager = new ChannelManager();
        private readonly List<string> events = new List<string>();

        public KeypadAnswerTests()
        {
            ServiceLocator.Register<IInvoker>(new Sessions.TestInvoker());
            ServiceLocator.Register<IConfigurationSink>(submitter);
            ServiceLocator.Register<ISessionSource>(new DefaultResponseSource());
            channelManager.Close();
        }

        [Fact]
        public void AnswersFedToTheReceiverAreAcknowledgedAndReachTheRunningPoll()
        {
            using (SimulatedHub hub = new SimulatedHub(0x00, 0x00, 0x01))
            {
                hub.Connected(new SessionClient()).RegisterPacketHandler(submitter.Transmit);
                ISyncVisitor poll = Attach(QuestionTypeEnum.MultipleChoice, 4, -1);

                // A key press, a single value submitted (0xA7/0xA8), two values (0xAA/0xAB).
                hub.Feed(new Frame(1, 0x111111, Hub, new byte[] { 3, 0 }));
                Assert.Equal(0x111111u, hub.WaitFor(SimulatedHub.Outbox, 2).DestinationId);
                hub.Feed(new Frame(0xA7, 0x222222, Hub, Value(0, false)));
                hub.WaitFor(SimulatedHub.Outbox, 161);
                hub.Feed(new Frame(0xA8, 0xC00001, Hub, Value(1, true, 2)));
                Assert.Equal(new byte[] { 0x10 }, hub.WaitFor(SimulatedHub.Outbox, 169).Payload);
                hub.Feed(new Frame(0xAA, 0x333333, Hub, new UserSelectionPacket(0, new byte[] { 0, 1 }, 1).ToBytes()));
                hub.WaitFor(SimulatedHub.Outbox, 161, 1);
                hub.Feed(new Frame(0xAB, 0xC00002, Hub, new UserSelectionPacket(1, new byte[] { 1, 0 }, 1).ToBytes()));
                Assert.Equal(0x333333u, hub.WaitFor(SimulatedHub.Outbox, 164).DestinationId);

                Assert.Equal(new[] { "received 111111 3", "received 222222 2", "received 333333 1,4" }, Events());
                Assert.Equal(3, poll.Quantity);
            }
        }

        [Fact]
        public void AnswersTheQuestionCannotTakeAreRefusedAndAClosedPollTakesNone()
        {
            Attach(QuestionTypeEnum.MultipleChoice, 4, 1);
            Assert.Equal(3, Transmit(new Frame(1, 0x111111, Hub, new byte[] { 5, 0 })).Channel);
            Assert.Equal(3, Transmit(new Frame(1, 0x111111, Hub, new byte[] { 0, 0 })).Channel);
            // Several values where one is asked for.
            Transmit(new Frame(0xAA, 0x333333, Hub, new UserSelectionPacket(0, new byte[] { 0, 1 }, 1).ToBytes()));
            Assert.Equal(165, Transmit(new Frame(0xAB, 0xC00001, Hub, new UserSelectionPacket(1, new byte[] { 1, 0 }, 1).ToBytes())).Channel);
            Assert.Equal(176, Transmit(new Frame(174, 0x111111, Hub, new SequenceHeader(2, 0).ToBytes())).Channel);

            // A single value where several are asked for is ignored: no poll settings change.
            Attach(QuestionTypeEnum.MultipleChoice, 4, 2);
            Transmit(new Frame(0xA7, 0x222222, Hub, Value(0, false)));
            Assert.Equal(166, Transmit(new Frame(0xA8, 0xC00002, Hub, Value(1, true, 2))).Channel);
            Assert.DoesNotContain(Events(), e => e.StartsWith("received"));

            channelManager.Detach();
            Assert.Equal(3, Transmit(new Frame(1, 0x111111, Hub, new byte[] { 1, 0 })).Channel);
            Assert.Equal(166, Transmit(new Frame(174, 0x111111, Hub, new SequenceHeader(3, 0).ToBytes())).Channel);
        }

        [Fact]
        public void ATextQuestionTakesTextsAndRefusesKeyPresses()
        {
            Attach(QuestionTypeEnum.FreeText, -1, 1);
            Assert.Equal(3, Transmit(new Frame(1, 0x111111, Hub, new byte[] { 1, 0 })).Channel);
            Assert.Equal(177, Transmit(new Frame(174, 0x111111, Hub, new SequenceHeader(1, 0).ToBytes())).Channel);
            Transmit(new Frame(0xAC, 0x444444, Hub, new ResponseFrame(0, false, Encoding.UTF8.GetBytes("Ye"), 1).ToBytes()));
            Assert.Equal(164, Transmit(new Frame(0xAD, 0xC00001, Hub, new ResponseFrame(1, true, Encoding.UTF8.GetBytes("s"), 1).ToBytes())).Channel);
            Assert.Equal(new[] { "received 444444 Yes" }, Events().Where(e => e.StartsWith("received")));
        }

        private ISyncVisitor Attach(QuestionTypeEnum type, int answers, int selectionLimit)
        {
            StoredSession session = new StoredSession(new SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local));
            QuestionConfig question = new QuestionConfig(type, true, answers, selectionLimit, false, DefaultAnswerOption.None, false, type == QuestionTypeEnum.FreeText ? 100 : -1);
            SessionConfig config = new SessionConfig(question, 10000, ResponseDenominatorOption.FromEnum(SelnoNia.Application_Core.ResponseDenominator.Responses), 0, true, session);
            return channelManager.Attach(config, null, null, Record("received"), Record("updated"), Record("rejected"), null);
        }

        private EventHandler<ResponseEventArgs> Record(string what)
        {
            return (sender, e) =>
            {
                string values = string.Join(",", e.ResponseKind.Part.Select(p => p.IntValSpecified ? p.IntVal.ToString() : p.StringVal));
                lock (events) events.Add(what + " " + e.ResponseKind.ID + " " + values);
            };
        }

        private List<string> Events()
        {
            lock (events) return new List<string>(events);
        }

        private static byte[] Value(byte sequence, bool completed, params byte[] value)
        {
            return new ResponseFrame(sequence, completed, value, 1).ToBytes();
        }

        private Frame Transmit(Frame frame)
        {
            Action after = null;
            return submitter.Transmit(frame, DateTime.Now.Ticks, ref after);
        }
    }
}
