/*
 * Keeps a two-way device session alive: an inbox device receives frames and an outbox device sends
 * replies, both picked through endpointRegistry by settings built from two port names. Initialize
 * builds the settings and starts the registry, then Connect opens the inbox, checks its port index
 * and hex serial, opens the outbox and wires the inbox callbacks; any failed step runs Disconnect,
 * which clears all connection state. After an inbox failure, or a failed first Connect, a
 * background thread retries until connected or until Shutdown sets isShuttingDown. Options queued
 * by Send are pushed to both devices by ApplyPendingOptions, which updates Peer and raises
 * StatusChanged.
 */
using log4net;
using CommLink;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;

namespace App.Reporting {
    public class SessionClient : IParticipantChannel {

        /// <summary>
        /// Milliseconds passed to Thread.Sleep between reconnect attempts, so a missing device is
        /// retried about every five seconds.
        /// </summary>
        private const int ReconnectInterval = 5000;

        private const ushort ChannelOptionValue = 0x09DE;

        /// <summary>
        /// Passed with ProductId into the ConnectionInfo2 that Connect builds, so event receivers
        /// see these values for each session.
        /// </summary>
        public const int ClientVersion     = 0x0403;

        public const int ProductId     = 0x8B78;

        public const string DeviceModel  = "OMRL-01";

        private const int InboxIndex     = 1;

        private const int OutboxIndex     = 2;

        /// <summary>
        /// Backing field for MessageReceived: raised with true at the end of a successful Connect
        /// and with false from OnFailure.
        /// </summary>
        private DeviceConnectionHandler               messageReceived;

        /// <summary>
        /// Backing field for StatusChanged, raised once per options attempt in ApplyPendingOptions
        /// whether or not it succeeded.
        /// </summary>
        private ConfigurationHandler               statusChanged;

        /// <summary>
        /// Set in Initialize; continuations returned by the packet handler go to its Schedule
        /// rather than running inline in OnPacketReceived.
        /// </summary>
        private IInvoker               invoker;

        /// <summary>
        /// Receives replies and RegisterReceiver frames; opened only after the inbox passed its
        /// checks and null while disconnected.
        /// </summary>
        private IDevice               outbox;

        /// <summary>
        /// Opened first by Connect and nulled by Disconnect; its filter, failure callback and
        /// packet handler drive the session.
        /// </summary>
        private IDevice               inbox;

        /// <summary>
        /// True only after every step of Connect succeeded; each Disconnect resets it, and
        /// ReconnectLoop stops once it is set.
        /// </summary>
        private bool                                            isConnected;

        /// <summary>
        /// Built in Connect from the parsed serial and port index; nulled by Disconnect.
        /// </summary>
        private ConnectionInfo2               transport;

        /// <summary>
        /// Built once in Initialize and used by OpenConnection to pick endpoints, so Connect needs
        /// Initialize to have run first.
        /// </summary>
        private Dictionary<string, string>                      inboxSettings;

        private Dictionary<string, string>                      outboxSettings;

        /// <summary>
        /// Set only by Shutdown and never cleared; OnValidate and ReconnectLoop check it.
        /// </summary>
        private bool                                            isShuttingDown;

        private PacketHandler               packetHandler;

        /// <summary>
        /// Written by Send and read by ApplyPendingOptions on another path, hence the
        /// compare-and-swap when it is cleared.
        /// </summary>
        private PageHeader               pendingOptions;

        /// <summary>
        /// Set only when both devices accepted an options request; cleared on Disconnect.
        /// </summary>
        private ChannelPair               peer;

        /// <summary>
        /// Must be started (Initialize does this) before Connect asks it for the inbox list.
        /// </summary>
        private IMessageService               endpointRegistry                       = new DeviceCatalog();

        public event DeviceConnectionHandler MessageReceived {
            // Lock-free add: combine with the last seen list and swap it in only if the field is
            // still that list; otherwise retry with the value CompareExchange returned, so
            // concurrent subscribers are not lost.
            add {
                DeviceConnectionHandler current = this.messageReceived;
                DeviceConnectionHandler previous;
                do {
                    previous = current;
                    DeviceConnectionHandler value2 = (DeviceConnectionHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<DeviceConnectionHandler>(ref this.messageReceived, value2, previous);
                } while (current != previous);
            }
            // Same compare-and-swap retry as add, removing the handler from whatever list is
            // current.
            remove {
                DeviceConnectionHandler current = this.messageReceived;
                while (true) {
                    DeviceConnectionHandler previous = current;
                    DeviceConnectionHandler value2 = (DeviceConnectionHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<DeviceConnectionHandler>(ref this.messageReceived, value2, previous);
                    bool flag = current == previous;
                    if (flag) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same compare-and-swap loop as MessageReceived, applied to the StatusChanged list.
        /// </summary>
        public event ConfigurationHandler StatusChanged {
            add {
                ConfigurationHandler current = this.statusChanged;
                while (true) {
                    ConfigurationHandler previous = current;
                    ConfigurationHandler value2 = (ConfigurationHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<ConfigurationHandler>(ref this.statusChanged, value2, previous);
                    bool flag = current == previous;
                    if (flag) {
                        break;
                    }
                }
            }
            remove {
                ConfigurationHandler current = this.statusChanged;
                while (true) {
                    ConfigurationHandler previous = current;
                    ConfigurationHandler value2 = (ConfigurationHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<ConfigurationHandler>(ref this.statusChanged, value2, previous);
                    bool flag = current == previous;
                    if (flag) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: settings and the started registry are both needed by Connect. If the
        /// first attempt fails, a reconnect thread takes over instead of Initialize failing.
        /// </summary>
        public void Initialize() {
            this.invoker = ServiceLocator.Create2<IInvoker>();
            this.inboxSettings = CreateSettings(SessionClient.InboxPortName);
            this.outboxSettings = CreateSettings(SessionClient.OutboxPortName);
            this.endpointRegistry.Start();
            this.Connect();
            bool flag = !this.isConnected;
            if (flag) {
                this.StartReconnect();
            }
        }

        /// <summary>
        /// Closing the inbox stops its receive thread (001's IDevice has no timed stop); the running
        /// reconnect loop ends on its next check of the flag.
        /// </summary>
        public void Shutdown() {
            // Set before disconnecting so the reconnect loop and OnValidate see it and stop rather
            // than reopen the session.
            this.isShuttingDown = true;
            bool flag = this.inbox != null;
            if (flag) {
                this.inbox.Disconnect();
            }
        }

        /// <summary>
        /// Only queues the request; nothing is sent until ApplyPendingOptions runs from OnValidate
        /// or after a reply in OnPacketReceived. A later Send replaces an unsent request.
        /// </summary>
        public void Send(ChannelPair channel) {
            bool flag = channel == null;
            if (flag) {
                throw new ArgumentNullException(StringResources.ReadString(130229));
            }
            // The byte casts keep only the low 8 bits, so a channel of 257 is queued as 1.
            this.pendingOptions = new PageHeader((byte)channel.Channel, (byte)channel.SubChannel, 2518);
            SessionClient.Logger.Debug(StringResources.ReadString(131207) + channel.Channel + StringResources.ReadString(131332) + channel.SubChannel);
        }

        public void Connect() {
            try {
                SessionClient.Logger.Debug(StringResources.ReadString(131369));
                // One endpoint list serves both lookups, so inbox and outbox come from the same
                // enumeration.
                List<Message> list =  this.endpointRegistry.GetInbox();
                this.inbox = this.OpenConnection(list, this.inboxSettings);
                bool flag = this.inbox == null;
                if (!flag) {
                    int portIndex;
                    // A port name that does not match InboxPortPattern, or whose captured index is
                    // not an integer, ends the attempt with everything cleared.
                    bool flag2 = !this.TryParsePortIndex(this.inbox, out portIndex);
                    if (flag2) {
                        this.Disconnect();
                    } else {
                        string text;
                        bool flag3 = !this.TryReadSerial(this.inbox, out text);
                        if (flag3) {
                            SessionClient.Logger.Error(StringResources.ReadString(131416) + this.inbox.LastMessage + StringResources.ReadString(131499));
                            this.Disconnect();
                        } else {
                            int num;
                            // The serial is parsed as hex into the transport id: "1A2B" gives
                            // 6699. More than eight hex digits overflows int and fails this check,
                            // while "FFFFFFFF" parses to -1.
                            bool flag4 = !int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num);
                            if (flag4) {
                                SessionClient.Logger.Error(StringResources.ReadString(131544) + text + StringResources.ReadString(131499));
                                this.Disconnect();
                            } else {
                                // If no outbox endpoint matches, the already opened inbox is
                                // closed again by Disconnect.
                                this.outbox = this.OpenConnection(list, this.outboxSettings);
                                bool flag5 = this.outbox == null;
                                if (flag5) {
                                    SessionClient.Logger.Error(StringResources.ReadString(131665));
                                    this.Disconnect();
                                } else {
                                    string description = portIndex.ToString() + StringResources.ReadString(131790);
                                    // Handlers are registered before inbox.Connect so no callback
                                    // can arrive without them.
                                    this.inbox.RegisterHandler(new PacketReceivedHandler(this.OnPacketReceived), false);
                                    this.inbox.SetFilter(new DevicePredicate(this.OnValidate));
                                    this.inbox.SetDeviceCallback(new DeviceCallback(this.OnFailure));
                                    // Set before Open, whose validation may already report pending
                                    // options with it.
                                    this.transport = new ConnectionInfo2(num, ClientVersion, ProductId, StringResources.ReadString(131799), description);
                                    this.inbox.Connect();
                                    // Flagged connected only after inbox.Connect returned; if it
                                    // throws, the catch below disconnects instead.
                                    this.isConnected = true;
                                    this.RaiseMessageReceived(true, this.transport);
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception in the sequence leaves state cleared; isConnected stays false, so
                // a running reconnect loop tries again.
                SessionClient.Logger.Error(StringResources.ReadString(131814), ex);
                this.Disconnect();
            }
        }

        /// <summary>
        /// Reads the index from the first capture group of the inbox port pattern matched against
        /// the device name; portIndex stays -1 on failure.
        /// </summary>
        private bool TryParsePortIndex(IDevice connection, out int portIndex) {
            portIndex = -1;
            Match match = SessionClient.InboxPortPattern.Match(connection.LastMessage.Name);
            bool flag = !match.Success;
            bool result;
            if (flag) {
                SessionClient.Logger.Error(StringResources.ReadString(131909) + connection.LastMessage);
                result = false;
            } else {
                Group group = match.Groups[1];
                string value = group.Value;
                bool flag2 = !int.TryParse(value, out portIndex);
                if (flag2) {
                    SessionClient.Logger.Error(StringResources.ReadString(132071) + value + StringResources.ReadString(132299) + connection.LastMessage.Name);
                    result = false;
                } else {
                    SessionClient.Logger.Debug(StringResources.ReadString(132322) + portIndex);
                    result = true;
                }
            }
            return result;
        }

        public bool IsConnected {
            get {
                return this.isConnected;
            }
        }

        public ConnectionInfo2 Transport {
            get {
                return this.transport;
            }
        }

        public ChannelPair Peer {
            get {
                return this.peer;
            }
        }

        /// <summary>
        /// Writes the frame straight to the outbox. Throws on a null frame or when no session is
        /// connected.
        /// </summary>
        public void RegisterReceiver(Frame packet) {
            bool flag = packet == null;
            if (flag) {
                throw new ArgumentNullException(StringResources.ReadString(88467), StringResources.ReadString(3515));
            }
            bool flag2 = !this.IsConnected;
            if (flag2) {
                throw new InvalidOperationException(StringResources.ReadString(132466));
            }
            outbox.SendPacket(packet);
        }

        /// <summary>
        /// A null handler is allowed: received packets are then logged and left unanswered.
        /// </summary>
        public void RegisterPacketHandler(PacketHandler packetHandler) {
            this.packetHandler = packetHandler;
            bool flag = packetHandler == null;
            if (flag) {
                SessionClient.Logger.Debug(StringResources.ReadString(132638));
            } else {
                SessionClient.Logger.Debug(StringResources.ReadString(132561));
            }
        }

        public IDevice Inbox {
            get {
                return this.inbox;
            }
        }

        public IDevice Outbox {
            get {
                return this.outbox;
            }
        }

        /// <summary>
        /// Filter callback of the inbox: during shutdown it tears the session down and rejects;
        /// otherwise it first pushes pending options, after the usual delay, and accepts.
        /// </summary>
        private bool OnValidate(IDevice connection) {
            bool flag = this.isShuttingDown;
            bool result;
            if (flag) {
                this.Disconnect();
                result = false;
            } else {
                this.ApplyPendingOptions(true);
                result = true;
            }
            return result;
        }

        private void OnFailure(IDevice connection) {
            SessionClient.Logger.Debug(StringResources.ReadString(132782));
            // Captured before Disconnect nulls the field, so the disconnect event still carries
            // the lost session's info.
            ConnectionInfo2 c = this.transport;
            this.Disconnect();
            this.RaiseMessageReceived(false, c);
            // Each failure starts a new retry thread; the loop exits at once if Connect succeeds
            // or shutdown began.
            this.StartReconnect();
        }

        private void StartReconnect() {
            Thread thread = new Thread(new ThreadStart(this.ReconnectThread));
            thread.Start();
            SessionClient.Logger.Debug(StringResources.ReadString(132912) + ReconnectInterval + StringResources.ReadString(99271));
        }

        /// <summary>
        /// Connects first and sleeps only after a failure, so the first retry is immediate and
        /// later ones are ReconnectInterval apart.
        /// </summary>
        private void ReconnectLoop() {
            SessionClient.Logger.Debug(StringResources.ReadString(133011));
            while (!this.isShuttingDown) {
                this.Connect();
                bool flag = this.isConnected;
                if (flag) {
                    break;
                }
                Thread.Sleep(ReconnectInterval);
            }
            SessionClient.Logger.Debug(StringResources.ReadString(133074));
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e) {
            this.Connect();
        }

        /// <summary>
        /// Packets of zero length are logged and dropped without reaching the handler. (A Frame carries
        /// no flags on the wire, so there is no flag to drop a packet by.)
        /// </summary>
        private void OnPacketReceived(Frame packet, IDevice connection, long timestamp) {
            SessionClient.Logger.Debug(StringResources.ReadString(133137) + packet);
            // Empty payloads are rejected here so the handler never sees them.
            bool flag2 = packet.Payload.Length == 0u;
            if (flag2) {
                SessionClient.Logger.Error(StringResources.ReadString(133344) + packet);
            } else {
                Frame c = null;
                System.Action continuation = null;
                bool flag3 = this.packetHandler != null;
                if (flag3) {
                    // The handler may return a reply frame and, through the ref argument, a
                    // continuation to run later; either may be null.
                    c = this.packetHandler(packet, timestamp, ref continuation);
                }
                bool flag4 = c != null;
                if (flag4) {
                    // With no outbox the method returns here, so the continuation is not scheduled
                    // either.
                    bool flag5 = this.outbox == null;
                    if (flag5) {
                        SessionClient.Logger.Error(StringResources.ReadString(133427) + packet + StringResources.ReadString(133601) + c);
                        return;
                    } else {
                        try {
                            this.outbox.SendPacket(c);
                            SessionClient.Logger.Debug(StringResources.ReadString(133634));
                            // Pending options are applied, after a delay of commandTimeout, only
                            // once a reply was sent successfully.
                            this.ApplyPendingOptions(true);
                        } catch (Exception ex) {
                            SessionClient.Logger.Error(StringResources.ReadString(133729), ex);
                        }
                    }
                } else {
                    // Only packets on channel 4 may go unanswered without an error being logged.
                    bool flag6 = packet.Channel != 4;
                    if (flag6) {
                        SessionClient.Logger.Error(StringResources.ReadString(133806) + packet);
                    }
                }
                bool flag7 = continuation != null;
                if (flag7) {
                    // Scheduled even when sending the reply failed, since that exception was
                    // caught above.
                    this.invoker.Schedule(delegate {
                        SessionClient.Logger.Debug(StringResources.ReadString(144553));
                        continuation();
                        SessionClient.Logger.Debug(StringResources.ReadString(144620));
                    });
                }
            }
        }


        /// <summary>
        /// Each device is closed if present, and the finally block resets all session fields even
        /// when a close throws, so callers can rely on a cleared state.
        /// </summary>
        private void Disconnect() {
            try {
                bool flag = this.inbox != null;
                if (flag) {
                    this.inbox.Disconnect();
                    SessionClient.Logger.Debug(StringResources.ReadString(134040) + this.inbox.LastMessage + StringResources.ReadString(134071));
                }
                bool flag2 = this.outbox != null;
                if (flag2) {
                    this.outbox.Disconnect();
                    SessionClient.Logger.Debug(StringResources.ReadString(134122) + this.outbox.LastMessage + StringResources.ReadString(134071));
                }
            } catch (Exception ex) {
                SessionClient.Logger.Error(StringResources.ReadString(134155), ex);
            } finally {
                this.inbox = null;
                this.outbox = null;
                this.transport = null;
                this.isConnected = false;
                this.peer = null;
            }
        }

        /// <summary>
        /// Handler exceptions are logged and swallowed so Connect and OnFailure continue past the
        /// event.
        /// </summary>
        private void RaiseMessageReceived(bool connected, ConnectionInfo2 transport) {
            bool flag = this.messageReceived != null;
            if (flag) {
                try {
                    this.messageReceived(connected, transport);
                } catch (Exception ex) {
                    SessionClient.Logger.Error(StringResources.ReadString(134212), ex);
                }
            }
        }

        /// <summary>
        /// Both ports share one layout: only the port name differs, and the command timeout is
        /// stored as a string alongside fixed values.
        /// </summary>
        internal Dictionary<string, string> CreateSettings(string portName) {
            return new Dictionary<string, string> {
                {
                    StringResources.ReadString(134329),
                    portName
                },
                {
                    StringResources.ReadString(134380),
                    StringResources.ReadString(134409)
                },
                {
                    StringResources.ReadString(134422),
                    ((byte)8).ToString()
                },
                {
                    StringResources.ReadString(134451),
                    ((byte)0).ToString()
                },
                {
                    StringResources.ReadString(134480),
                    ((byte)0).ToString()
                },
                {
                    StringResources.ReadString(134503),
                    ((ushort)0).ToString()
                },
                {
                    StringResources.ReadString(134538),
                    SessionClient.commandTimeout.ToString()
                },
                {
                    StringResources.ReadString(134579),
                    StringResources.ReadString(134622)
                }
            };
        }

        /// <summary>
        /// Takes a snapshot of the queued request; with none, nothing is sent and no event is
        /// raised.
        /// </summary>
        private void ApplyPendingOptions(bool delay) {
            PageHeader request = this.pendingOptions;
            bool flag = request == null;
            if (!flag) {
                bool flag2 = false;
                bool flag3 = false;
                bool flag4 = delay;
                if (flag4) {
                    // Blocks the calling thread for commandTimeout milliseconds (500) before the
                    // exchange.
                    Thread.Sleep(SessionClient.commandTimeout);
                }
                ConnectionInfo2 currentTransport = this.transport;
                // The same channel 6 frame, carrying the serialized request, goes to both devices.
                Frame controlPacket = new Frame(6, 1u, 1u, request.ToBytes());
                // The outbox is asked only when the inbox accepted, and success needs both: inbox
                // true and outbox false gives false.
                flag2 = this.TrySendOptions(controlPacket, this.inbox);
                if (flag2) {
                    flag3 = this.TrySendOptions(controlPacket, this.outbox);
                }
                bool success = flag2 ? flag3 : false;
                ChannelPair channelPair = new ChannelPair((int)request.MajorVersion, (int)request.MinorVersion);
                bool flag5 = success;
                if (flag5) {
                    // Peer changes only on success, but StatusChanged below reports failures too,
                    // with the pair that was tried.
                    this.peer = channelPair;
                }
                bool flag6 = this.statusChanged != null;
                if (flag6) {
                    this.statusChanged(success, currentTransport, channelPair);
                }
                // A request that Send made meanwhile stays pending for the next attempt.
                System.Threading.Interlocked.CompareExchange<PageHeader>(ref this.pendingOptions, null, request);
            }
        }

        /// <summary>
        /// Request/reply exchange: a reply on channel 4 counts as accepted; any other channel or an
        /// exception returns false.
        /// </summary>
        private bool TrySendOptions(Frame request, IDevice connection) {
            bool result;
            Frame controlPacket;
            try {
                controlPacket = connection.ExchangePacket(request);
                bool flag = controlPacket.Channel == 4;
                if (flag) {
                    SessionClient.Logger.Debug(StringResources.ReadString(134633) + connection.LastMessage + StringResources.ReadString(134648) + this.pendingOptions.MajorVersion + StringResources.ReadString(134749) + this.pendingOptions.MinorVersion);
                    result = true;
                } else {
                    SessionClient.Logger.Error(StringResources.ReadString(134788) + connection.LastMessage + StringResources.ReadString(134867) + this.pendingOptions + StringResources.ReadString(134968) + controlPacket);
                    result = false;
                }
            } catch (Exception ex) {
                SessionClient.Logger.Error(StringResources.ReadString(134788) + connection.LastMessage, ex);
                result = false;
            }
            return result;
        }

        private bool TryReadSerial(IDevice connection, out string serial) {
            bool result;
            try {
                // The serial request is a channel 7 frame with no payload; only a channel 8 reply
                // is accepted, and its payload bytes become the hex serial string.
                Frame controlPacket = new Frame(7, 1u, 1u);
                SessionClient.Logger.Debug(StringResources.ReadString(135003) + connection.LastMessage);
                Frame controlPacket2 = connection.ExchangePacket(controlPacket);
                bool flag = controlPacket2.Channel == 8;
                if (flag) {
                    serial = Bytes.ToHexString(controlPacket2.Payload);
                    SessionClient.Logger.Debug(StringResources.ReadString(134633) + connection.LastMessage + StringResources.ReadString(135082) + serial);
                    result = true;
                } else {
                    SessionClient.Logger.Error(StringResources.ReadString(135159) + connection.LastMessage + StringResources.ReadString(134867) + controlPacket + StringResources.ReadString(134968) + controlPacket2);
                    serial = null;
                    result = false;
                }
            } catch (Exception ex) {
                SessionClient.Logger.Error(StringResources.ReadString(135159) + connection.LastMessage, ex);
                serial = null;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The registry narrows the endpoints by the settings and the first match is opened; with
        /// no match, null is returned and Connect stops.
        /// </summary>
        private IDevice OpenConnection(List<Message> endpoints, Dictionary<string, string> settings) {
            List<Message> list = this.endpointRegistry.Filter(endpoints, settings);
            bool flag = list.Count > 0;
            IDevice result;
            if (flag) {
                Message iDevice = list[0];
                result = this.endpointRegistry.FindDevice(iDevice, settings);
            } else {
                result = null;
            }
            return result;
        }

        private void ReconnectThread() {
            this.ReconnectLoop();
        }


        private static readonly ILog                                Logger           = LogManager.GetLogger(typeof(SessionClient));

        /// <summary>
        /// Used both as a Thread.Sleep delay in milliseconds and as a value in both settings
        /// dictionaries.
        /// </summary>
        private static int                                          commandTimeout           = 500;

        private static readonly string                              PortPrefix           = StringResources.ReadString(135246);

        private static Regex                                        PortPattern           = new Regex(PortPrefix + StringResources.ReadString(135301));

        /// <summary>
        /// Serves as the inbox settings value and as the regex in InboxPortPattern, whose first
        /// group TryParsePortIndex reads.
        /// </summary>
        private static string                                       InboxPortName           = PortPrefix + StringResources.ReadString(135304);

        private static Regex                                        InboxPortPattern           = new Regex(SessionClient.InboxPortName);

        private static string                                       OutboxPortName           = PortPrefix + StringResources.ReadString(135309);

        private static Regex                                        OutboxPortPattern           = new Regex(SessionClient.OutboxPortName);

    }

}
