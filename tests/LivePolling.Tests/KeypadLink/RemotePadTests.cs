using System;
using System.Collections.Generic;
using System.IO;
using App.Reporting;
using CommLink;
using Presentation;
using SelnoNia.Desktop_Core.Module.CalriTra;
using Xunit;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// The remote presenter pad: its key presses (ids 0xD00000 to 0xDFFFFF) go through PacketSubmitter
    /// to RemotePadController, which runs 004's remote pad commands (ISecondWorker, stood in for
    /// here) through RemotePadCommands, as the settings map the pad keys to them.
    /// </summary>
    public class RemotePadTests
    {
        private const uint Hub = 0x000001;

        private readonly PacketSubmitter submitter = new PacketSubmitter(new PacketDispatcher());
        private readonly List<string> executed = new List<string>();
        private readonly Stand<ISecondWorker> commands;
        private readonly RemotePadController pad = new RemotePadController();
        private readonly PersistentSettings settings = new PersistentSettings();
        private readonly List<DeviceChangedEventArgs> discovered = new List<DeviceChangedEventArgs>();

        public RemotePadTests()
        {
            commands = new Stand<ISecondWorker>((name, args) => { executed.Add((string)args[0]); return true; });
            string file = Path.GetTempFileName();
            File.Delete(file);
            settings.Load(file, new Dictionary<string, string> { { DefaultSettings.NotesKey, "" } });
            ConfigurationStore padKeys = new ConfigurationStore();
            padKeys.Load(file, new Dictionary<string, string>
            {
                { RemotePadCommandKeys.TogglePresentationWindow, "TogglePresentationWindow" },
                { RemotePadCommandKeys.NoCommand, "" },
            });
            ServiceLocator.Register<ConfigurationStore>(padKeys);
            ServiceLocator.Register<ISecondWorker>(commands.Object);
            InProcessEventBus bus = new InProcessEventBus();
            ServiceLocator.Register<IInvoker>(new Sessions.TestInvoker());
            bus.Initialize();
            bus.Subscribe<DeviceChangedEventArgs>(typeof(DeviceChangedEventArgs).Name, (sender, e) => discovered.Add(e));
            ServiceLocator.Register<IEventBus>(bus);
            ServiceLocator.Register<IStatusChecks>(new RemotePadCommands());
            ServiceLocator.Register<IConfigurationSink>(submitter);
            ServiceLocator.Register<IScrollable>(new TimingMonitor(new SessionClient()));
            ServiceLocator.Register<IConfigStore>(settings);
            pad.Initialize();
        }

        [Fact]
        public void APairedPadsButtonRunsItsPadCommandAfterTheAcknowledgement()
        {
            pad.Mode = DeviceId.Parse("D00001");
            Assert.Equal("D00001", settings.GetString(DefaultSettings.NotesKey));
            pad.Apply();

            Action after;
            Assert.Equal(2, Press(0xD00001, CalriTraRemotePadButton.Custom1, out after).Channel);
            Assert.Empty(commands.Calls);
            // A second press while the command has not run yet is refused.
            Action none;
            Assert.Equal(3, Press(0xD00001, CalriTraRemotePadButton.Custom1, out none).Channel);
            after();
            Assert.Equal(new[] { "Execute" }, commands.Calls);
            Assert.Equal("TogglePresentationWindow", executed[0]);
            // A pad key that names no command, and a button the program has no command for.
            Assert.Equal(3, Press(0xD00001, CalriTraRemotePadButton.Custom4, out after).Channel);
            Assert.Equal(3, Press(0xD00001, CalriTraRemotePadButton.GoForward, out after).Channel);
            Assert.Equal(new[] { "Execute" }, commands.Calls);
        }

        [Fact]
        public void AnotherPadAnUnknownButtonOrADisconnectedPadRunNothing()
        {
            Action after;
            pad.Mode = DeviceId.Parse("D00001");
            Assert.Equal(3, Press(0xD00001, CalriTraRemotePadButton.GoBackward, out after).Channel);
            pad.Apply();
            Assert.Equal(3, Press(0xD00002, CalriTraRemotePadButton.GoBackward, out after).Channel);
            Assert.Equal(3, Press(0xD00001, (CalriTraRemotePadButton)9, out after).Channel);
            Assert.Throws<ArgumentException>(() => pad.Apply());
            pad.Revert();
            Assert.Equal(3, Press(0xD00001, CalriTraRemotePadButton.GoBackward, out after).Channel);
            Assert.Null(after);
            Assert.Empty(commands.Calls);
        }

        [Fact]
        public void WhilePairingEveryPadThatPressesIsReported()
        {
            pad.IsEnabled = false;
            Action after;
            Assert.Equal(2, Press(0xD00042, CalriTraRemotePadButton.PlayStop, out after).Channel);
            Assert.Equal("D00042", discovered[0].State.SerialNumber);
            Assert.Null(after);
        }

        private Frame Press(uint source, CalriTraRemotePadButton button, out Action after)
        {
            after = null;
            return submitter.Transmit(new Frame(1, source, Hub, new byte[] { (byte)button, 0 }), DateTime.Now.Ticks, ref after);
        }
    }
}
