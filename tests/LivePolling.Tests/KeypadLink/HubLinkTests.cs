using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using App.Reporting;
using CommLink;
using Xunit;

namespace LivePolling.Tests.KeypadLink
{
    public class HubLinkTests
    {
        private const uint Keypad = 0x123456;
        private const uint Hub = 0x000001;

        [Fact]
        public void TheHubIsConnectedItsSerialReadAndAfterItGoesAwayItIsConnectedAgain()
        {
            // In the program the link stops here: the link settings' key names are hidden strings.
            Assert.Throws<ArgumentException>(() => new SessionClient().CreateSettings(SimulatedHub.Inbox));

            using (SimulatedHub hub = new SimulatedHub(0x12, 0x34, 0x56))
            {
                SessionClient client = new SessionClient();
                BlockingCollection<bool> states = new BlockingCollection<bool>();
                client.MessageReceived += (connected, info) => states.Add(connected);
                hub.Connected(client);

                Assert.True(client.IsConnected);
                Assert.Equal("123456", client.Transport.DeviceLinkSerial);
                Assert.Equal("1", client.Transport.Description);
                Assert.True(Next(states));
                Assert.Empty(hub.WaitFor(SimulatedHub.Inbox, 7).Payload);

                hub.Unplug();
                Assert.False(Next(states));
                Assert.True(Next(states));
                Assert.True(client.IsConnected);
                hub.WaitFor(SimulatedHub.Inbox, 7, 1);
            }
        }

        [Fact]
        public void TheChannelPairIsSavedAndSentToBothPortsOnEachConnect()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            using (SimulatedHub hub = new SimulatedHub(0x00, 0x00, 0x07))
            {
                SessionClient client = hub.Connected(new SessionClient());
                client.RegisterPacketHandler(new PacketSubmitter(new PacketDispatcher()).Transmit);
                BlockingCollection<ChannelPair> configured = new BlockingCollection<ChannelPair>();
                client.StatusChanged += (success, info, pair) => { if (success) configured.Add(pair); };
                PersistentSettings settings = new PersistentSettings();
                settings.Load(file, new Dictionary<string, string> { { DefaultSettings.LabelTextKey, "0" } });
                ServiceLocator.Register<IConfigStore>(settings);
                ServiceLocator.Register<IParticipantChannel>(client);
                RangeBinding range = new RangeBinding();
                range.Initialize();

                Assert.Throws<ArgumentException>(() => range.ApplyPair(new ChannelPair(4, 4)));
                range.ApplyPair(new ChannelPair(3, 5));
                Assert.Equal(5, settings.GetInt(DefaultSettings.LabelFontKey));

                // The options go out after the next reply to a keypad.
                hub.Feed(new Frame(1, Keypad, Hub, new byte[] { 2, 0 }));
                Assert.Equal(new byte[] { 3, 5, 0x09, 0xD6 }, hub.WaitFor(SimulatedHub.Inbox, 6).Payload);
                Assert.Equal(new byte[] { 3, 5, 0x09, 0xD6 }, hub.WaitFor(SimulatedHub.Outbox, 6).Payload);
                Assert.Equal("3/5", Next(configured).ToString());
                Assert.Equal(0x35, client.Peer.Channel_ID);

                // Reconnected, the pair is sent again with the next reply.
                BlockingCollection<bool> states = new BlockingCollection<bool>();
                client.MessageReceived += (connected, info) => states.Add(connected);
                hub.Unplug();
                Assert.False(Next(states));
                Assert.True(Next(states));
                hub.Feed(new Frame(1, Keypad, Hub, new byte[] { 2, 1 }));
                Assert.Equal("3/5", Next(configured).ToString());
            }
        }

        [Fact]
        public void OptionsAskedForBeforeTheConnectOrDuringASendGoOutWithTheConnection()
        {
            using (SimulatedHub hub = new SimulatedHub(0x00, 0x00, 0x07))
            {
                SessionClient client = new SessionClient();
                BlockingCollection<ConnectionInfo2> sentOn = new BlockingCollection<ConnectionInfo2>();
                BlockingCollection<string> configured = new BlockingCollection<string>();
                client.StatusChanged += (success, info, pair) =>
                {
                    sentOn.Add(info);
                    configured.Add(pair.ToString());
                    if (pair.Channel == 3) client.Send(new ChannelPair(4, 6));
                };
                // Asked for before the hub is connected, the pair goes out as the inbox opens.
                client.Send(new ChannelPair(3, 5));
                hub.Connected(client);
                Assert.Equal("3/5", Next(configured));
                Assert.Equal("1", Next(sentOn).Description);

                // Asked for while the first was being sent, the pair goes out after the next reply.
                client.RegisterPacketHandler(new PacketSubmitter(new PacketDispatcher()).Transmit);
                hub.Feed(new Frame(1, Keypad, Hub, new byte[] { 2, 0 }));
                Assert.Equal("4/6", Next(configured));
            }
        }

        [Fact]
        public void ALicenceCheckWithoutAReceiverOrWithAnUnlicensedOneRefuses()
        {
            SessionClient client = new SessionClient();
            ServiceLocator.Register<IParticipantChannel>(client);
            LicenseValidator licence = new LicenseValidator();
            licence.Initialize();
            Assert.Equal(3, licence.Validate().Kind);

            using (SimulatedHub hub = new SimulatedHub(0x00, 0x00, 0x09))
            {
                hub.Connected(client);
                // The connect ran the check, which stops at the licence store's hidden passphrase.
                Assert.Throws<ArgumentException>(() => licence.Validate());
                Assert.False(licence.IsLicensed);
                Assert.Equal(5, licence.ItemIndex);
                Assert.Equal("", licence.Details);

                ComStateStore store = new ComStateStore("c2VjcmV0LWtleQ==");
                store.LastResult = new string('A', 24);
                Assert.NotEqual(0, licence.ValidateRequest(store).Kind);
                Assert.False(licence.IsLicensed);
            }
        }

        private static T Next<T>(BlockingCollection<T> items)
        {
            T item;
            if (!items.TryTake(out item, 20000)) throw new TimeoutException();
            return item;
        }
    }
}
