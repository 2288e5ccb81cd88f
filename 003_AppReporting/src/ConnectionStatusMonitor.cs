/*
 * Keeps a bound item's title in step with the session locale and the connected channel's ID, and
 * rebuilds it when the survey client closes, faults or is cancelled, or when the channel reports a
 * disconnect. Initialize resolves every collaborator from ServiceLocator and subscribes to their
 * events, so it must run before Back, Forward or any handler. Back fetches, titles and shows an
 * item once and keeps it in _item. Clicking that item clears _item, which stops the handlers from
 * updating and lets Back show a new item.
 */
namespace App.Reporting
{
    using log4net;
    using System;
    using System.Collections.Generic;

    public class ConnectionStatusMonitor : IBrowserCommands
    {
        // log4net
        private static readonly ILog Log = LogManager.GetLogger(typeof(ConnectionStatusMonitor));

        private IBindable _bindable = null;
        /// <summary>
        /// Set by Back and cleared by item_Clicked; while it is non-null, Back does nothing and
        /// Forward disables the item.
        /// </summary>
        private IEditableItem _item = null;
        private IResponseSession _session = null;
        private IParticipantChannel _channel = null;
        private IChannelRange _channelRange = null;
        private ISurveyClient _surveyClient = null;
        private IInvoker _invoker = null;

        public ConnectionStatusMonitor()
        {
        }

        public void Initialize()
        {
            _bindable = ServiceLocator.Create2<IBindable>();
            _session = ServiceLocator.Create2<IResponseSession>();
            _surveyClient = ServiceLocator.Create2<ISurveyClient>();
            _invoker = ServiceLocator.Create2<IInvoker>();
            _channelRange = ServiceLocator.Create2<IChannelRange>();
            _channel = ServiceLocator.Create2<IParticipantChannel>();

            // Only the channel handler is subscribed directly; the three survey client handlers
            // are wrapped through DelegateConverter.Wrap and subscribed by its Invoke.
            _channel.MessageReceived += new DeviceConnectionHandler(channel_MessageReceived);
            _surveyClient.Faulted += new EventHandler<ConnectionStateEventArgs>(DelegateConverter.Wrap<object, ConnectionStateEventArgs>(new Action<object, ConnectionStateEventArgs>(surveyClient_Faulted)).Invoke);
            _surveyClient.Closed += new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(surveyClient_Closed)).Invoke);
            _surveyClient.Cancelled += new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(surveyClient_Cancelled)).Invoke);
        }

        public void Back()
        {
            if (_item != null)
            {
                Log.Debug(StringResources.ReadString(60678));
                return;
            }

            Log.Debug(StringResources.ReadString(60526));
            // Refresh runs before Source is read, so _item is whatever Source holds after the
            // refresh.
            _bindable.Refresh();
            _item = _bindable.Source;
            _item.Clicked += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(item_Clicked)).Invoke);
            // The title is written before Show, so the item appears with current connection
            // details.
            UpdateConnectionInfo();
            _item.Show();
        }

        public void Forward()
        {
            if (_item != null)
            {
                Log.Debug(StringResources.ReadString(60844));
                _item.Disable();
                return;
            }

            Log.Debug(StringResources.ReadString(60986));
        }

        private void item_Clicked(object sender, EventArgs e)
        {
            Log.Debug(StringResources.ReadString(61158));
            _item = null;
        }

        private void UpdateConnectionInfo()
        {
            Log.Debug(StringResources.ReadString(61302));
            // Each part is added only if present, so the title can have zero, one or two lines.
            string sLocale = _session.Locale;
            List<string> lstBase = new List<string>();
            if (sLocale != null)
            {
                Log.Debug(StringResources.ReadString(61458));
                // Resource 61672 separates label and value here and in the channel part.
                string sPortName = UiStrings.Session_ID + StringResources.ReadString(61672) + sLocale;
                lstBase.Add(sPortName);
            }

            if (_channel.IsConnected)
            {
                ChannelPair channelPair = _channelRange.Pair;
                int iChannelID = channelPair.Channel_ID;
                Log.Debug(StringResources.ReadString(61677));
                string sChannelPart = string.Concat(UiStrings.Channel_Code, StringResources.ReadString(61672), iChannelID);
                lstBase.Add(sChannelPart);
            }

            string sFinalPortInfo;
            // For example, a non-null locale and a connected channel give two entries joined by a
            // newline into a two-line title.
            if (lstBase.Count > 0)
            {
                sFinalPortInfo = string.Join<string>(Environment.NewLine, lstBase);
            }
            else
            {
                Log.Debug(StringResources.ReadString(61879));
                // With no locale and no connection, the list is empty and this fixed text replaces
                // the join.
                sFinalPortInfo = UiStrings.No_Connection;
            }

            _bindable.Title = sFinalPortInfo;
        }

        private void surveyClient_Cancelled(object sender, EventArgs e)
        {
            // A cancellation refreshes the title only while the session is inactive.
            if (!_session.IsActive)
            {
                if (_item != null && _item.AutoConnect)
                {
                    Log.Debug(StringResources.ReadString(62017));
                    UpdateConnectionInfo();
                }
            }
        }

        private void surveyClient_Closed(object sender, EventArgs e)
        {
            if (_item != null && _item.AutoConnect)
            {
                Log.Debug(StringResources.ReadString(62225));
                UpdateConnectionInfo();
            }
        }

        private void channel_MessageReceived(bool isConnected, ConnectionInfo2 info)
        {
            // AutoConnect is read from the bindable's current Source, not from _item, here and in
            // surveyClient_Faulted.
            if (_item != null && _bindable.Source.AutoConnect)
            {
                if (!isConnected)
                {
                    // Only a disconnect triggers an update, and it is scheduled through the
                    // invoker, which runs invoker_Refresh later instead of in this handler.
                    _invoker.Schedule(new Action(invoker_Refresh));
                }
            }
        }

        private void surveyClient_Faulted(object sender, ConnectionStateEventArgs e)
        {
            if (_item != null && _bindable.Source.AutoConnect)
            {
                Log.Debug(StringResources.ReadString(62447));
                UpdateConnectionInfo();
            }
        }

        private void invoker_Refresh()
        {
            Log.Debug(StringResources.ReadString(62675));
            UpdateConnectionInfo();
        }
    }
}
