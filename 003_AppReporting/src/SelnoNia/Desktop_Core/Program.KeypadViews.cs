using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The receiver's windows whose presenters need the application as ISurveyClient: the radio
    /// channel pair (ChannelManager2 with ChannelRouteView) and the remote pad's pairing window
    /// (PairedDeviceSync with PairedDeviceView), each a Receiver menu item.
    /// </summary>
    public static partial class Program
    {
        static partial void AddKeypadViews(ModuleStarter modules, MainForm mainForm)
        {
            ChannelRouteView channelView = new ChannelRouteView();
            ChannelManager2 channels = new ChannelManager2();
            modules.Add("ChannelManager2", delegate
            {
                ServiceLocator.Register<IChannelRoute>(channelView);
                ServiceLocator.Register<IReleasable>(channels);
            }, channels.Initialize);
            // Each opening builds the window anew (Reconnect), with its lists filled from the pair.
            mainForm.AddMenuItem("Receiver", "Radio channels...", delegate
            {
                channels.Release();
                channelView.Channel.Show();
            });

            PairedDeviceView padView = new PairedDeviceView();
            PairedDeviceSync pairing = new PairedDeviceSync();
            modules.Add("PairedDeviceSync", delegate
            {
                ServiceLocator.Register<IQuestionView>(padView);
                ServiceLocator.Register<IBatchJob>(pairing);
            }, pairing.Initialize);
            mainForm.AddMenuItem("Receiver", "Remote pad...", delegate { pairing.Flush(); });
        }
    }
}
