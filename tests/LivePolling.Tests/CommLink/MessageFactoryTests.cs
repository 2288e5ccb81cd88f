using System.Linq;
using CommLink;
using Xunit;

namespace LivePolling.Tests
{
    public class MessageFactoryTests
    {
        [Fact]
        public void RepliesAndCommandsCarryTheirPayloadEncodings()
        {
            Frame request = new Frame(1, 0x123456u, 0x000001u);

            Frame query = MessageFactory.BuildQueryMessage(request, 0x123456, 0xABCDEF, 5, 0x0102);
            Assert.Equal(9, query.Channel);
            Assert.Equal(0x000001u, query.SourceId);
            Assert.Equal(0x123456u, query.DestinationId);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0xAB, 0xCD, 0xEF, 5, 1, 2 }, query.Payload);

            ChoiceQuestion choice = new ChoiceQuestion(PowerState.On, true, 4, 2);
            Frame option = MessageFactory.BuildOptionMessage(1, 0x123456, new SequenceHeader(3, 1), choice);
            Assert.Equal(176, option.Channel);
            Assert.Equal(new byte[] { 0x33, 0x42 }, option.Payload);

            byte[] selection = new UserSelectionPacket(3, new byte[] { 1, 2, 3, 0, 1 }, 2).ToBytes();
            Assert.Equal(new byte[] { 0x35, 0x02, 0x6C, 0x40 }, selection);
            Assert.Equal(new byte[] { 1, 2, 3, 0, 1 }, UserSelectionPacket.Parse(selection).SelectionBytes);

            Frame extended = MessageFactory.BuildExtendedStatus(1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
            Frame status = MessageFactory.BuildStatusMessage(1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
            Assert.Equal(30, extended.Payload.Length);
            Assert.Equal(extended.Payload.Skip(6), status.Payload);

            Assert.Equal(new byte[] { 1, 2, 0x09, 0xD6 }, MessageFactory.BuildShortStatus(1, 2, 2518).Payload);
        }
    }
}
