using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using CommLink;
using Xunit;

namespace LivePolling.Tests
{
    public class ReceiverLinkTests
    {
        [Fact]
        public void SimulatedReceiverIsListedOpenedAndCarriesFramesBothWays()
        {
            string input = Path.GetTempFileName();
            string output = Path.GetTempFileName();
            string setting = Environment.GetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER");
            Environment.SetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER", "SIM0001,Test receiver," + input + "," + output);
            try
            {
                DeviceCatalog catalog = new DeviceCatalog();
                FtdiDeviceIdentity receiver = (FtdiDeviceIdentity)catalog.GetOutbox().Single();
                Assert.Equal("SIM0001", receiver.SerialNumber);

                FtdiDeviceConnection link = new FtdiDeviceFinder().CreateConnection(receiver);
                BlockingCollection<Frame> received = new BlockingCollection<Frame>();
                link.RegisterHandler((frame, device, time) => received.Add(frame), false);
                link.Connect();
                Assert.True(link.IsConnected());
                Assert.Empty(catalog.GetOutbox());
                Assert.Equal("SIM0001", catalog.GetHistory().Single().Name);

                // Payload length, channel, source 123456, destination 000001, one payload byte: a
                // frame on channel 0, which the codec refuses and the link drops, then one on channel 1.
                File.WriteAllBytes(input, new byte[] { 1, 0, 0x12, 0x34, 0x56, 0, 0, 1, 0x30, 1, 1, 0x12, 0x34, 0x56, 0, 0, 1, 0x31 });
                Frame request;
                Assert.True(received.TryTake(out request, 5000));
                Assert.Equal(0x123456u, request.SourceId);
                Assert.Equal(new byte[] { 0x31 }, request.Payload);

                link.SendPacket(MessageFactory.EncodeFlagged(request, true));
                link.Disconnect();
                Assert.Equal(new byte[] { 0, 2, 0, 0, 1, 0x12, 0x34, 0x56 }, File.ReadAllBytes(output));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER", setting);
                File.Delete(input);
                File.Delete(output);
            }
        }

        [Fact]
        public void LinkSettingsWithoutEveryKeyAreRefused()
        {
            System.Collections.Generic.Dictionary<string, string> settings = new System.Collections.Generic.Dictionary<string, string> { { "COM_PORT", "HUB" } };
            Assert.Throws<ArgumentException>(() => new DeviceSettings(settings));
        }
    }
}
