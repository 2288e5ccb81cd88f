/*
 * Drives a channel-selection view for a link device. Initialize pulls six services from
 * ServiceLocator and listens for participant-channel status. Release then reconnects the route,
 * wires its events, fills both channel lists and enables the channel. When the incoming state
 * changes, the chosen receive and transmit channels are checked and applied as a ChannelPair to
 * the channel range, while changes to the selected channels only refresh the displayed mode.
 * Status reports from the participant channel are either published on the event bus or turned into
 * a scheduled error message. Initialize must run before Release, because every other method uses
 * the fields it sets.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace App.Reporting
{
    public class ChannelManager2 : IReleasable
    {
    #region "Private Member Variables"
/// <summary>
/// All six services stay null until Initialize assigns them.
/// </summary>
private IParticipantChannel participantChannel;
        private IChannelRange channelRange;
        private IInvoker invoker;
        private ISurveyClient surveyClient;
        private IEventBus eventBus;
        private IChannelRoute channelRoute;
    #endregion
        public ChannelManager2()
        {
		}
        /// <summary>
        /// Good 'ol logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger
		                                                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
		public void Initialize()
        {
			participantChannel = ServiceLocator.Create2<IParticipantChannel>();
			channelRange = ServiceLocator.Create2<IChannelRange>();
			invoker = ServiceLocator.Create2<IInvoker>();
			surveyClient = ServiceLocator.Create2<ISurveyClient>();
			eventBus = ServiceLocator.Create2<IEventBus>();
			channelRoute = ServiceLocator.Create2<IChannelRoute>();
			// Status handling is wired here, so status reports can arrive before Release has set
			// up the route.
			participantChannel.StatusChanged += new ConfigurationHandler(OnStatusChanged);
		}
        
		public void Release()
        {
			channelRoute.Reconnect();
			AttachEventHandlers();
			channelRoute.Channel.Enable();
		}
        
        private bool ConfigureLinkDevice()
        {
			log.Debug((object) ("ConfigureLinkDevice"));
			// Target holds the receive channel and Source the transmit channel. With both at 3,
			// the pair is rejected with a user message and false. With rx 5 and tx 2,
			// ChannelPair(2, 5) is applied, transmit first.
			int rxChannel = (int)channelRoute.Target.Current;
			int txChannel = (int)channelRoute.Source.Current;

			if (rxChannel.Equals(txChannel))
			{
				invoker.Register(UiStrings.ReceiveChannel_And_TransmitChannel_Identical_Error, surveyClient.Title, null);
				log.Debug((object) ("Leaving ConfigureLinkDevice : False"));
				return false;
			}
			ChannelPair configSettings = new ChannelPair(txChannel, rxChannel);
			channelRange.ApplyPair(configSettings);
			return true;
		}
        
		private void AttachEventHandlers()
        {
			channelRoute.IsIncoming.Changed += new EventHandler(DelegateConverter.Create<object, EventArgs>((object sender, EventArgs args) =>
			{
				OnConnectionStateChanged();
			}).Invoke);

			channelRoute.IsOutgoing.Changed += new EventHandler(DelegateConverter.Create<object, EventArgs>((object sender, EventArgs args) =>
			{
				OnDisconnected();
			}).Invoke);

			channelRoute.Target.ProgressChanged += new EventHandler(DelegateConverter.Create<object, EventArgs>((object sender, EventArgs args) =>
			{
				OnRxTxChannelChanged();
			}).Invoke);

			channelRoute.Source.ProgressChanged += new EventHandler(DelegateConverter.Create<object, EventArgs>((object sender, EventArgs args) =>
			{
				OnRxTxChannelChanged();
			}).Invoke);

			PopulateChannelLists();

			// Receive starts at the range's MaxChannel and transmit at its MinChannel, and the
			// mode label is computed from that same starting pair.
			SetChannels(channelRange.MaxChannel, channelRange.MinChannel);
			UpdateMode(channelRange.MaxChannel,channelRange.MinChannel);
		}

        private void SetChannels(int rxChannel, int txChannel)
        {
	        channelRoute.Target.Current = rxChannel;
	        channelRoute.Source.Current = txChannel;
        }

        private void UpdateMode(int rxChannel, int txChannel)
        {
	        // ChannelPair takes the transmit channel first, the same order ConfigureLinkDevice
	        // uses.
	        ChannelPair settings = new ChannelPair(txChannel, rxChannel);
	        channelRoute.Mode.Text = 
				settings.Mode.ToString();
        }

        private void PopulateChannelLists()
        {
	        // Each list gets the 16 values 0 through 15 inclusive.
	        for (int rxPower = 0; rxPower <= 15; rxPower++)
	        {
		        channelRoute.Source.AddItem(rxPower);
	        }

	        for (int txPower = 0; txPower <= 15; txPower++)
	        {
		        channelRoute.Target.AddItem(txPower);
	        }
        }

		private void OnStatusChanged(bool success, ConnectionInfo2 connectionInfo, ChannelPair configurationSettings)
		{
			if (success)
			{
				ConnectionStateEventArgs args = new ConnectionStateEventArgs(connectionInfo, configurationSettings);

				// The event name comes from a string resource, and subscribers receive this
				// manager as sender along with the connection info and settings.
				eventBus.Publish<ConnectionStateEventArgs>
					(StringResources.ReadString(4423), this, args);
			}
			else
			{
				// On failure the message registration is itself deferred through Schedule rather
				// than made directly.
				invoker.Schedule
					(delegate { invoker.Register(UiStrings.ResponseLink_Device_Configuration_Failure, surveyClient.Title, null); });
			}
		}

		private void OnConnectionStateChanged()
		{
			log.Debug((object) ("ConnectionStateChanged"));
			bool result = ConfigureLinkDevice();
			// The channel is refreshed whether or not the pair was accepted.
			channelRoute.Channel.Refresh();
		}

		private void OnDisconnected()
		{
			log.Debug((object)("Disconnected"));
			channelRoute.Channel.Refresh();
		}

		private void OnRxTxChannelChanged()
		{
			log.Debug((object) ("RxTxChannelChanged"));
		    int rxChannel = (int)channelRoute.Target.Current;
			int txChannel = (int)channelRoute.Source.Current;

			// A value of -1 means no selection could be read. If both are -1, only the receive
			// error is logged, and the mode label keeps its previous text.
			if (rxChannel == -1)
			{
				log.Error((object) "Operation Failed to Retrieve RxChannel");
				return;
			}

			if (txChannel == -1)
			{
				log.Error((object) "Operation Failed to Retrieve TxChannel");
				return;
			}

			UpdateMode(rxChannel, txChannel);
		}
    }
}
