using System.Text;
using CommLink;
using Xunit;

namespace LivePolling.Tests
{
    public class PacketDispatcherTests
    {
        private const uint Handset = 0x123456;
        private const uint Receiver = 0x000001;

        [Fact]
        public void SubmitHandlerSessionMergesTheSelectionsAndAnswersARetransmissionWithTheStoredReply()
        {
            PacketDispatcher dispatcher = new PacketDispatcher();
            Frame special = new Frame(0xAA, Handset, Receiver, new UserSelectionPacket(0, new byte[] { 1, 2, 3 }, 1).ToBytes());

            Frame header = dispatcher.ProcessRequest(special, 1);
            Assert.Equal(161, header.Channel);
            Assert.Equal(Handset, header.DestinationId);
            Assert.Equal(new byte[] { 0, 0xC0, 0x00, 0x01 }, header.Payload);

            Session session;
            IPacketPayload payload;
            Frame accepted = new Frame(0xAB, 0xC00001u, Receiver, new UserSelectionPacket(1, new byte[] { 0, 1, 2 }, 1).ToBytes());
            Assert.Null(dispatcher.ResolveTransaction(accepted, 2, out session, out payload));
            Assert.Equal(new[] { 4, 9, 14 }, (int[])session.Result);

            Frame reply = MessageFactory.BuildResponseMessage(accepted, payload, session, true);
            Assert.Equal(164, reply.Channel);
            Assert.Equal(Handset, reply.DestinationId);
            dispatcher.StoreResponse(accepted, payload, session, 2, reply);

            Frame again = new Frame(0xAB, 0xC00001u, Receiver, new UserSelectionPacket(1, new byte[] { 0, 1, 2 }, 2).ToBytes());
            Assert.Same(reply, dispatcher.ResolveTransaction(again, 3, out session, out payload));
        }

        [Fact]
        public void ProcessorSessionJoinsItsFramesIntoText()
        {
            PacketDispatcher dispatcher = new PacketDispatcher();
            dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "", 1), 1);

            Session session = Submit(dispatcher, Processor(0xAD, 0xC00001, 1, false, "Hel", 1), 2);
            Assert.False(session.IsComplete);
            session = Submit(dispatcher, Processor(0xAD, 0xC00001, 2, true, "lo", 1), 3);
            Assert.Equal("Hello", session.Result);
        }

        [Fact]
        public void SpecialFrameRetransmissionKeepsItsSessionWhileChangedDataOpensANewOne()
        {
            PacketDispatcher dispatcher = new PacketDispatcher();
            Frame first = dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "A", 1), 1);

            Assert.Same(first, dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "A", 2), 2));
            Frame other = dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "B", 3), 3);
            Assert.Equal(new byte[] { 0, 0xC0, 0x00, 0x02 }, other.Payload);
        }

        [Fact]
        public void ReplyStoredForAnEvictedSessionIsDropped()
        {
            PacketDispatcher dispatcher = new PacketDispatcher();
            dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "", 1), 1);
            Submit(dispatcher, Processor(0xAD, 0xC00001, 1, false, "Hel", 1), 2);

            // The handset starts over, which evicts the first session.
            dispatcher.ProcessRequest(Processor(0xAC, Handset, 0, false, "", 1), 3);

            Session session;
            IPacketPayload payload;
            Assert.Null(dispatcher.ResolveTransaction(Processor(0xAD, 0xC00001, 1, false, "Hel", 2), 4, out session, out payload));
            Assert.Null(session);
        }

        private static Frame Processor(byte channel, uint source, byte sequence, bool completed, string text, byte txAttempt)
        {
            return new Frame(channel, source, Receiver, new ResponseFrame(sequence, completed, Encoding.UTF8.GetBytes(text), txAttempt).ToBytes());
        }

        /// <summary>
        /// Submits an accepted frame and stores its reply, as the program does.
        /// </summary>
        private static Session Submit(PacketDispatcher dispatcher, Frame accepted, long time)
        {
            Session session;
            IPacketPayload payload;
            Assert.Null(dispatcher.ResolveTransaction(accepted, time, out session, out payload));
            dispatcher.StoreResponse(accepted, payload, session, time, MessageFactory.BuildResponseMessage(accepted, payload, session, true));
            return session;
        }
    }
}
