using System;
using CommLink;
using Xunit;

namespace LivePolling.Tests
{
    public class FrameCodecTests
    {
        [Fact]
        public void BytesAndFramesConvertBothWaysAndChannelZeroIsRefused()
        {
            byte[] bytes = { 0xA0, 0x12, 0x34, 0x56, 0xC0, 0x00, 0x01, 0x05, 0x01 };
            Frame frame = FrameCodec.Decode(bytes);

            Assert.Equal(0xA0, frame.Channel);
            Assert.Equal("123456", frame.SourceIdHex);
            Assert.Equal(0xC00001u, frame.DestinationId);
            Assert.Equal(new byte[] { 0x05, 0x01 }, frame.Payload);
            Assert.Equal(bytes, FrameCodec.Encode(frame));
            Assert.Throws<ArgumentException>(() => FrameCodec.Decode(new byte[] { 0, 0x12, 0x34, 0x56, 0xC0, 0x00, 0x01 }));
        }

        [Fact]
        public void HexIdsAreReadWhole()
        {
            Assert.Equal(0xC00001u, FrameCodec.ParseHexUInt32("00C00001"));
            Frame frame = new Frame(1, FrameCodec.FormatHex(0x1C00001), "C00001");
            Assert.Equal(0x1C00001u, frame.SourceId);
            Assert.Equal(0xC00001u, frame.DestinationId);
        }
    }
}
