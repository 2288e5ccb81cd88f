/*
 * Holds a minimum and maximum channel pair, sends it to a participant channel and saves it in the
 * settings. Initialize must run first. It resolves the store and channel, rebuilds the pair from
 * two saved integers, sends it and subscribes so that each connect resends it. ApplyPair checks,
 * sends and saves a new pair.
 */
using System;
using System.Diagnostics;
using log4net.Appender;
using log4net.Layout;
using Util;

namespace App.Reporting
{
    public class RangeBinding : IChannelRange
    {
        #region Variables
        private IConfigStore configStore;
        private IParticipantChannel channel;
        private ChannelPair pair;
        #endregion Variables

        #region CONSTRUCTORS
        public RangeBinding()
        {
        }
        #endregion CONSTRUCTORS

        #region Methods
        private static readonly log4net.ILog Log
            = log4net.LogManager.GetLogger(typeof(RangeBinding));
        /// <summary>
        /// Until this runs, channel is null and the pair is default. Calling it twice adds a second
        /// handler, so each connect sends twice.
        /// </summary>
        public void Initialize()
        {
            configStore = ServiceLocator.Create2<IConfigStore>();
            channel = ServiceLocator.Create2<IParticipantChannel>();

            int e = configStore.GetInt(DefaultSettings.LabelTextKey);
            int y = configStore.GetInt(DefaultSettings.LabelFontKey);
            pair = new ChannelPair(e, y);
            SendPair();
            channel.MessageReceived += OnConnectionChanged;
        }

        public void ApplyPair(ChannelPair newPair)
        {
            // Equal ends, for example 5 and 5, are rejected before any state changes. The order of
            // the two ends is not checked.
            if (newPair.MinChannel == newPair.MaxChannel)
            {
                throw new ArgumentException(
                    StringResources.ReadString(3558) +
                    newPair + StringResources.ReadString(3599));
            }

            pair = newPair;

            // The pair is sent before it is saved, so if Send throws, the field holds the new pair
            // while the settings keep the old one.
            SendPair();

            IConfigStore e = ServiceLocator.Create2<IConfigStore>();
            e.SetInt(DefaultSettings.LabelTextKey, newPair.MinChannel);
            e.SetInt(DefaultSettings.LabelFontKey, newPair.MaxChannel);
        }

        public int MinChannel
        {
            get { return pair.MinChannel; }
        }
        public int MaxChannel
        {
            get { return pair.MaxChannel; }
        }
        public ChannelPair Pair
        {
            get { return pair; }
        }

        private void OnConnectionChanged(bool connected, ConnectionInfo2 info)
        {
            if (connected) SendPair();
        }

        /// <summary>
        /// When no connection is open, the pair is only logged. OnConnectionChanged sends it once a
        /// connection opens.
        /// </summary>
        private void SendPair()
        {
            if (channel.IsConnected)
            {
                channel.Send(pair);
                return;
            }
            Log.Debug(
                StringResources.ReadString(3714));
        }

        #endregion Methods
    }
}
