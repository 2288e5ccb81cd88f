using System;
using System.Collections.Generic;
using log4net;

namespace App.Reporting
{
    /// <summary>
    /// The session that runs polls (ISession, registered by ResponseRegistrar). Close is its start
    /// step: it takes the channels of the registered ISessionSource and starts each (IChannel.Close
    /// is the channels' start step). Attach starts a poll (ChannelPoll) and hands it to every
    /// channel; Detach takes it from them and ends it.
    /// </summary>
    public class ChannelManager : ISession
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ChannelManager));

        private List<IChannel> channels = new List<IChannel>();
        private ChannelPoll poll;
        private string endpoint;

        public ChannelManager()
        {
        }

        /// <summary>
        /// A channel whose start fails is logged and left out, so the others still take part.
        /// </summary>
        public void Close()
        {
            ISessionSource source = ServiceLocator.Create2<ISessionSource>();
            List<IChannel> started = new List<IChannel>();
            foreach (IChannel channel in source.GetSessions())
            {
                try
                {
                    channel.Close();
                    started.Add(channel);
                }
                catch (Exception e)
                {
                    log.Error("Response channel " + channel.GetType().Name + " could not start", e);
                }
            }
            channels = started;
            log.Debug(channels.Count + " response channels from " + source.GetType().Name);
        }

        /// <summary>
        /// Starts a poll. The handlers are, in order: started, ended, received, updated, rejected,
        /// cancelled. A poll still running is cancelled first.
        /// </summary>
        public ISyncVisitor Attach(SessionConfig config, EventHandler<ContextEventArgs> contextHandler1, EventHandler<ContextEventArgs> contextHandler2, EventHandler<ResponseEventArgs> responseHandler1, EventHandler<ResponseEventArgs> responseHandler2, EventHandler<ResponseEventArgs> responseHandler3, EventHandler<ContextEventArgs> contextHandler3)
        {
            if (poll != null)
            {
                ChannelPoll running = poll;
                Release();
                running.Cancel();
            }
            ChannelPoll started = new ChannelPoll(config, ServiceLocator.Create2<IInvoker>());
            started.StatusChanged += contextHandler1;
            started.Paused += contextHandler2;
            started.Accepted += responseHandler1;
            started.TimedOut += responseHandler2;
            started.Rejected += responseHandler3;
            started.Warning += contextHandler3;
            poll = started;
            started.Start();
            foreach (IChannel channel in channels)
            {
                try
                {
                    channel.Attach(started);
                }
                catch (Exception e)
                {
                    log.Error("Response channel " + channel.GetType().Name + " could not attach", e);
                }
            }
            return started;
        }

        /// <summary>
        /// Ends the running poll and returns it (null when none runs).
        /// </summary>
        public ISyncVisitor Detach()
        {
            ChannelPoll ended = poll;
            if (ended == null)
                return null;
            Release();
            ended.Flush();
            return ended;
        }

        private void Release()
        {
            poll = null;
            foreach (IChannel channel in channels)
            {
                try
                {
                    channel.Flush();
                    channel.Disconnect();
                }
                catch (Exception e)
                {
                    log.Error("Response channel " + channel.GetType().Name + " could not disconnect", e);
                }
            }
        }

        /// <summary>
        /// All started channels as one (null when there is none).
        /// </summary>
        public IChannel Channel
        {
            get { return channels.Count == 0 ? null : new CompositeSyncNode(channels); }
        }

        /// <summary>
        /// The started channel with that address, or null.
        /// </summary>
        public IChannel OpenChannel(string name)
        {
            return channels.Find(channel => channel.Address == name);
        }

        public void Connect(string address)
        {
            endpoint = address;
        }

        /// <summary>
        /// The address given to Connect, else the channels' addresses.
        /// </summary>
        public string Endpoint
        {
            get
            {
                if (endpoint != null)
                    return endpoint;
                IChannel all = Channel;
                return all == null ? string.Empty : all.Address;
            }
        }
    }
}
