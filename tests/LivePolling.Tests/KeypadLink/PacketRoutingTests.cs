using System;
using System.Collections.Generic;
using System.Text;
using App.Reporting;
using CommLink;
using Xunit;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// PacketSubmitter routing the frames of keypads and the remote pad over the receiver's
    /// transactions (PacketDispatcher), with the replies that MessageFactory builds.
    /// </summary>
    public class PacketRoutingTests
    {
        private const uint Keypad = 0x123456;
        private const uint Pad = 0xD00001;
        private const uint Hub = 0x000001;
        private const uint SessionAddress = 0xC00001;

        private readonly PacketSubmitter submitter = new PacketSubmitter(new PacketDispatcher());
        private readonly List<string> calls = new List<string>();

        [Fact]
        public void KeyPressesAreAcknowledgedAsTheirHandlerDecidesAndPresenceGetsNoReply()
        {
            Assert.Equal(3, Transmit(new Frame(1, Keypad, Hub, new byte[] { 2, 0 })).Channel);

            submitter.ConnectionTimeout = Record(true);
            submitter.ReadTimeout = Record(false);
            submitter.RetryPolicy = (serial, time) => calls.Add("presence " + serial);
            submitter.WritePolicy = (serial, time) => calls.Add("pad presence " + serial);
            Frame ack = Transmit(new Frame(1, Keypad, Hub, new byte[] { 2, 1 }));
            Assert.Equal(2, ack.Channel);
            Assert.Equal(Keypad, ack.DestinationId);
            Assert.Equal(3, Transmit(new Frame(1, Pad, Hub, new byte[] { 1, 0 })).Channel);
            Assert.Null(Transmit(new Frame(4, Keypad, Hub, new byte[] { 0 })));
            Assert.Null(Transmit(new Frame(4, Pad, Hub, new byte[] { 0 })));
            Assert.Null(Transmit(new Frame(99, Keypad, Hub, new byte[] { 0 })));
            Assert.Equal(new[] { "123456 2 1 False", "D00001 1 0 False", "presence 123456", "pad presence D00001" }, calls);
        }

        [Fact]
        public void AMultiFrameSubmitReachesItsHandlerOnceAndARetransmissionGetsTheSameReply()
        {
            submitter.ResponseHandler = delegate(string serial, int[] values, int txAttempt, long time, ref Action after)
            {
                calls.Add(serial + " " + string.Join(",", values));
                return new SubmitResponse(SubmitStatus.Success, null);
            };
            Frame header = Transmit(new Frame(0xAA, Keypad, Hub, new UserSelectionPacket(0, new byte[] { 1, 2 }, 1).ToBytes()));
            Assert.Equal(161, header.Channel);
            Assert.Equal(new byte[] { 0, 0xC0, 0x00, 0x01 }, header.Payload);

            Frame accepted = Transmit(new Frame(0xAB, SessionAddress, Hub, new UserSelectionPacket(1, new byte[] { 3, 0 }, 1).ToBytes()));
            Assert.Equal(164, accepted.Channel);
            Assert.Equal(Keypad, accepted.DestinationId);
            Assert.Same(accepted, Transmit(new Frame(0xAB, SessionAddress, Hub, new UserSelectionPacket(1, new byte[] { 3, 0 }, 2).ToBytes())));
            Assert.Equal(new[] { "123456 7,8" }, calls);
        }

        [Fact]
        public void ASubmittedValueIsAnsweredByItsStatusAndAFailingHandlerGetsARefusal()
        {
            Queue<SubmitResponse> answers = new Queue<SubmitResponse>(new[]
            {
                new SubmitResponse(SubmitStatus.Accepted, new ScaleAnswer(PowerState.On, 5)),
                new SubmitResponse(SubmitStatus.Accepted, new TextAnswer(ResultCode.Code4)),
                new SubmitResponse(SubmitStatus.UpdatePollInfo, new ChoiceQuestion(PowerState.Off, false, 4, 1)),
                new SubmitResponse(SubmitStatus.NoChange, null),
                new SubmitResponse(SubmitStatus.Failed, null),
            });
            submitter.Handler = delegate(string serial, int value, int txAttempt, long time, ref Action after)
            {
                calls.Add(serial + " " + value);
                return answers.Dequeue();
            };
            // Accepted with answer settings, accepted without them (refused), new poll settings,
            // no change, failed.
            Assert.Equal(new byte[] { 169, 165, 176, 166, 165 }, Array.ConvertAll(new byte[5], i => SubmitOne(0xA7, 0xA8, 300)));
            Assert.Equal(5, calls.Count);
            Assert.Equal("123456 300", calls[0]);

            // A type 163 submit goes to the response handler as a submission.
            submitter.ConnectionTimeout = Record(true);
            Assert.Equal(164, SubmitOne(0xA0, 0xA3, 7));
            Assert.Equal("123456 7 1 True", calls[5]);
        }

        [Fact]
        public void TextSubmitsAndPollRequestsGetThePollSettingsTheirHandlersGive()
        {
            Transmit(Text(0xAC, Keypad, 0, false, ""));
            // Without a handler the device is sent no poll settings.
            Assert.Equal(166, Transmit(Text(0xAD, SessionAddress, 1, true, "Yes")).Channel);

            submitter.Logger = delegate(string serial, string text, int txAttempt, long time, ref Action after)
            {
                calls.Add(serial + " " + text);
                return new SubmitResponse(SubmitStatus.Accepted, null);
            };
            Transmit(Text(0xAC, Keypad, 0, false, "He"));
            Transmit(Text(0xAD, 0xC00002, 1, false, "l"));
            Assert.Equal(164, Transmit(Text(0xAD, 0xC00002, 2, true, "lo")).Channel);
            Assert.Equal(new[] { "123456 Hello" }, calls);

            submitter.DispatchHandler = delegate(string serial, int txAttempt, long time, ref Action after) { return new TextAnswer(ResultCode.Code9); };
            Frame poll = Transmit(new Frame(174, Keypad, Hub, new SequenceHeader(3, 1).ToBytes()));
            Assert.Equal(177, poll.Channel);
            Assert.Equal(Keypad, poll.DestinationId);
        }

        private byte SubmitOne(byte special, byte accepted, int value)
        {
            Frame header = Transmit(new Frame(special, Keypad, Hub, new ResponseFrame(0, false, new byte[0], 1).ToBytes()));
            uint address = (uint)((header.Payload[1] << 16) | (header.Payload[2] << 8) | header.Payload[3]);
            return Transmit(new Frame(accepted, address, Hub, new ResponseFrame(1, true, new[] { (byte)(value >> 8), (byte)value }, 1).ToBytes())).Channel;
        }

        private static Frame Text(byte channel, uint source, byte sequence, bool completed, string text)
        {
            return new Frame(channel, source, Hub, new ResponseFrame(sequence, completed, Encoding.UTF8.GetBytes(text), 1).ToBytes());
        }

        private ResponseReceivedHandler Record(bool answer)
        {
            return delegate(string serial, int value, int txAttempt, long time, bool isSubmission, ref Action after)
            {
                calls.Add(serial + " " + value + " " + txAttempt + " " + isSubmission);
                return answer;
            };
        }

        private Frame Transmit(Frame frame)
        {
            Action after = null;
            return submitter.Transmit(frame, DateTime.Now.Ticks, ref after);
        }
    }
}
