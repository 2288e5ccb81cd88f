using System;
using System.Linq;
using System.Windows.Forms;
using App.Reporting;
using Presentation;
using SelnoNia.Application_Core;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using Xunit;

namespace LivePolling.Tests.Presentation004
{
    /// <summary>
    /// The detail panels of the presentation host, the remote pad's commands and the connection
    /// states, through MainDetailsPresenter, RemotePadCommandHandler and ConnectionController as
    /// the start joins them.
    /// </summary>
    [Collection("Presentation004")]
    public class PanelsAndPadTests : IDisposable
    {
        private readonly PresentationStart start = new PresentationStart();
        private readonly SlideHostWindow host;

        public PanelsAndPadTests()
        {
            host = (SlideHostWindow)start.Get<ISlideHost>();
        }

        public void Dispose()
        {
            start.Dispose();
        }

        private static Control Detail(IDetailsCheckBox option)
        {
            return ((DetailsCheckBox)option).Control;
        }

        private Control Shown()
        {
            return host.Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Fill).Controls.Cast<Control>().Single(c => c.Visible);
        }

        [Fact]
        public void DetailPanelsSwitchByOptionAndByCommand()
        {
            Assert.True(host.PresenterOption.Checked);
            Assert.IsType<QuestionBankView>(Shown());

            PresentationStart.Click(Detail(host.NotesOption));
            Assert.Same(start.Get<QuizSession>().ControlPanel.Control, Shown());
            Assert.False(host.PresenterOption.Checked);

            ICustomCommandHandler commands = start.Get<ICustomCommandHandler>();
            commands.ExecuteCommand(RemotePadCommand.Reserved4);
            Assert.Same(((PadCommandSourceBase)start.Get<IPadEventSink>()).Panel, Shown());
            Assert.True(host.LabelOption.Checked);
            Assert.False(host.NotesOption.Checked);

            // E5: a command without a panel leaves the shown one.
            commands.ExecuteCommand(RemotePadCommand.TogglePresentationWindow);
            Assert.True(host.LabelOption.Checked);
        }

        [Fact]
        public void RemotePadTogglesTheWindowsAndTheChartValueFormat()
        {
            QuestionBankView bank = (QuestionBankView)start.Get<IListCommands>();
            PresentationStart.Click(bank.AddButton.Control);
            PadCommandSourceBase pad = (PadCommandSourceBase)start.Get<IPadEventSink>();
            Func<string, Control> button = text => pad.Panel.Controls.Cast<Control>().Single(c => c.Text == text);
            IChartView page = start.Get<ProgressStore>().ChartView;
            IChartView chart = start.Get<IChartLabelView>().ChartView;
            pad.Reset();
            Assert.True(button("Question page").Enabled);

            PresentationStart.Click(button("Question page"));
            Assert.True(page.Visible);
            PresentationStart.Click(button("Results chart"));
            Assert.True(chart.Visible);
            // The chart's visibility follows into the quiz view's option.
            Assert.True(start.Get<QuizSession>().ChartState.IsChartVisible);
            PresentationStart.Click(button("Question page"));
            Assert.False(page.Visible);

            ConfigurationStore settings = start.Get<ConfigurationStore>();
            string before = settings.GetString(RemotePadCommandKeys.LabelFormatKey);
            PresentationStart.Click(button("Chart values"));
            string after = settings.GetString(RemotePadCommandKeys.LabelFormatKey);
            Assert.Equal(before == "Text" ? "QuestionNumber" : "Text", after);
            // E22: the results format on the phones is read back from the same setting.
            Assert.Equal(after, Enum.Parse(typeof(ResultValueFormatDTO), after).ToString());

            // E6: the pad's reset reaches the poll presenter.
            Assert.True(((ISecondWorker)start.Get<ISecondWorker>()).Reset());
        }

        [Fact]
        public void PanelsFollowTheConnectionAndTheStatusTextsAreHidden()
        {
            IEventBus bus = start.Get<IEventBus>();
            bus.Dispatch(Presentation.SessionEventNames.Disconnected, this, EventArgs.Empty);
            Assert.False(host.ChartInfo.Enabled);
            Assert.False(host.SlideInfo.Enabled);
            bus.Dispatch(Presentation.SessionEventNames.QuestionReceived, this, new ContextEventArgs(new ResponsePoll(4, false)));
            Assert.True(host.ChartInfo.Enabled);
            Assert.True(host.SlideInfo.Enabled);
            // "Response App" and "Response Link" with Connected / Disconnected are hidden texts.
            Assert.Equal(string.Empty, host.ChartInfo.Text);
            Assert.Equal(string.Empty, host.PageInfo.Text);
        }

        [Fact]
        public void SettingsOfThePresentationEachHaveTheirKeyAndDefault()
        {
            // E3, E4: logging and caching are two settings, and no key is its own default.
            ConfigurationStore settings = start.Get<ConfigurationStore>();
            Assert.Equal("24", settings.GetString(CommandSettings.FontSizeKey));
            Assert.Equal(BulletStyle.ppBulletAlphaUCParenRight.ToString(), settings.GetString(CommandSettings.BulletStyleKey));
            Assert.NotEqual(CommandSettings.EnableLoggingKey, CommandSettings.EnableCachingKey);
            Assert.True(AnswerParser.Parse(settings.GetString(CommandSettings.BulletStyleKey)).IsValid());
            Assert.DoesNotContain(CommandSettings.CommandMap, pair => pair.Key == pair.Value);
        }
    }
}
