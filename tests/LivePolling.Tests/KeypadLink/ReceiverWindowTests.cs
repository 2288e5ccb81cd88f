using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// The receiver's windows with their presenters: the radio channel pair (ChannelManager2 with
    /// ChannelRouteView) and the remote pad's pairing window (PairedDeviceSync with
    /// PairedDeviceView). The application (ISurveyClient) is stood in for.
    /// </summary>
    [Collection("Presentation004")]
    public class ReceiverWindowTests
    {
        private readonly Stand<ISurveyClient> application = new Stand<ISurveyClient>((name, args) => name == "get_Title" ? "Live Polling" : null);

        public ReceiverWindowTests()
        {
            ServiceLocator.Register<ISurveyClient>(application.Object);
        }

        [Fact]
        public void TheChannelWindowShowsTheSavedPairAndAppliesTheChosenOne()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            using (SimulatedHub hub = new SimulatedHub(0x00, 0x00, 0x05))
            {
                SessionClient client = hub.Connected(new SessionClient());
                PersistentSettings settings = new PersistentSettings();
                settings.Load(file, new Dictionary<string, string> { { DefaultSettings.LabelTextKey, "2" } });
                ServiceLocator.Register<IConfigStore>(settings);
                ServiceLocator.Register<IParticipantChannel>(client);
                ServiceLocator.Register<IInvoker>(new Sessions.TestInvoker());
                InProcessEventBus bus = new InProcessEventBus();
                bus.Initialize();
                ServiceLocator.Register<IEventBus>(bus);
                RangeBinding range = new RangeBinding();
                range.Initialize();
                ServiceLocator.Register<IChannelRange>(range);
                ChannelRouteView view = new ChannelRouteView();
                ServiceLocator.Register<IChannelRoute>(view);
                ChannelManager2 channels = new ChannelManager2();
                channels.Initialize();

                channels.Release();
                view.Channel.Show();
                Assert.Equal(2, (int)view.Source.Current);
                Assert.Equal(16, view.Target.Total);
                view.Source.Current = 3;
                view.Target.Current = 5;
                Assert.Equal("53", view.Mode.Text);
                Press(view.IsIncoming);
                Assert.Equal("3/5", range.Pair.ToString());
                Assert.Equal(5, settings.GetInt(DefaultSettings.LabelFontKey));
                view.Channel.Close();
            }
        }

        [Fact]
        public void ThePairingWindowShowsThePadAndSavesIt()
        {
            Stand<IToggleable> pad = new Stand<IToggleable>((name, args) => name == "get_Mode" ? DeviceId.Parse("D00007") : null);
            ServiceLocator.Register<IToggleable>(pad.Object);
            PairedDeviceView view = new PairedDeviceView();
            ServiceLocator.Register<IQuestionView>(view);
            PairedDeviceSync pairing = new PairedDeviceSync();
            pairing.Initialize();
            string shown = null;
            Timer user = new Timer { Interval = 200 };
            user.Tick += delegate
            {
                user.Stop();
                shown = view.QuestionText.Text;
                Press(view.FooterButton);
            };
            user.Start();

            pairing.Flush();
            Assert.Equal("D00007", shown);
            Assert.Equal(new[] { "add_Finished" }, application.Calls);
            Assert.Equal(new[] { "get_Mode", "Apply", "set_Mode", "Revert" }, pad.Calls);

            // Cleared, then cancelled: the pad stays as it was.
            Timer cancel = new Timer { Interval = 200 };
            cancel.Tick += delegate { cancel.Stop(); Press(view.QuestionButton); Press(view.CancelButton); };
            cancel.Start();
            pairing.Flush();
            Assert.Equal(new[] { "get_Mode", "Apply", "set_Mode", "Revert", "get_Mode", "Apply", "Revert" }, pad.Calls);
        }

        private static void Press(INotifiable item)
        {
            ((Button)typeof(ButtonItem).GetField("button", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item)).PerformClick();
        }
    }
}
