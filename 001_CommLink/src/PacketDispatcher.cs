using System;
using System.Collections.Generic;
using log4net;

namespace CommLink
{
    /// <summary>
    /// Dispatches received frames to the packet codecs and correlates them with pending requests and sessions.
    /// </summary>
    public class PacketDispatcher
    {
        private static readonly ILog log;

        /// <summary>
        /// Assigns the packet codecs by packet type.
        /// </summary>
        private static IDictionary<byte, IPacketCodec> _packetCodecs;

        /// <summary>
        /// The codec table is built once per process. Pairs of channels share a codec type,
        /// although each channel gets its own instance, and a duplicate key would make the type
        /// initializer throw.
        /// </summary>
        static PacketDispatcher()
        {
            log = LogManager.GetLogger(typeof(PacketDispatcher));
            _packetCodecs = new Dictionary<byte, IPacketCodec>();
            _packetCodecs.Add(0xA0, new AckPacket());
            _packetCodecs.Add(0xA3, new AckPacket());
            _packetCodecs.Add(0xA7, new AckPacket2());
            _packetCodecs.Add(0xA8, new AckPacket2());
            _packetCodecs.Add(0xAA, new CommLinkSubmitHandler());
            _packetCodecs.Add(0xAB, new CommLinkSubmitHandler());
            _packetCodecs.Add(0xAC, new CommLinkSubmitProcessor());
            _packetCodecs.Add(0xAD, new CommLinkSubmitProcessor());
        }

        private PendingRequests _pendingRequests = new PendingRequests();
        private PageCache _pageCache = new PageCache();

        /// <summary>
        /// Processes a special request frame.
        /// </summary>
        /// <param name="frame">The received frame.</param>
        /// <param name="timestamp">A value indicating the time of reception.</param>
        /// <returns>Returns the pending or newly created response frame.</returns>
        public Frame ProcessRequest(Frame frame, long timestamp)
        {
            // Check the input.
            if (frame == null)
                throw new ArgumentNullException("frame");
            if (!PacketTypeChecks.IsSpecialFrame(frame))
                throw new ArgumentException("Frame channel " + frame.Channel + " is not a special packet type.");

            // Look up the codec for the current packet type.
            IPacketCodec codec = GetPacketCodec(frame.Channel);
            IPacketPayload payload = codec.Parse(frame.Payload);

            // The pending lookup runs before any new request is created, which means repeated
            // frames get the same response and do not create a second cache entry.
            Frame response = _pendingRequests.Find(frame, payload.SequenceNumber, payload.TxAttempt, payload.SelectionBytes, timestamp);
            if (response != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Pending request found; frame = " + frame + "; response = " + response);
                }
            }
            else
            {
                response = CreateRequest(frame, timestamp, payload, codec);
                if (log.IsDebugEnabled)
                {
                    log.Debug("New request for source " + frame.SourceIdHex + "; frame = " + frame + "; request = " + response);
                }
            }

            return response;
        }

        /// <summary>
        /// Gets the appropriate packet codec for the specific packet type.
        /// </summary>
        /// <param name="packetType">A value indicating the packet type.</param>
        /// <returns>Returns an interface to a packet codec matching that type.</returns>
        private IPacketCodec GetPacketCodec(byte packetType)
        {
            IPacketCodec codec;

            if (!_packetCodecs.TryGetValue(packetType, out codec))
            {
                // An unknown channel throws here, after the frame has already passed the channel
                // check but before anything is parsed.
                throw new Exception("packetCodecs does not contain an entry for the packet ID " + packetType);
            }

            return codec;
        }

        /// <summary>
        /// Correlates a received frame with a pending request or a cached session.
        /// </summary>
        /// <param name="frame">The received frame.</param>
        /// <param name="timestamp">A value indicating the time of reception.</param>
        /// <param name="session">The session the frame was submitted to; otherwise, null.</param>
        /// <param name="payload">The parsed payload of the frame.</param>
        /// <returns>Returns the pending response if the frame was already answered; otherwise, null.</returns>
        public Frame ResolveTransaction(Frame frame, long timestamp, out Session session, out IPacketPayload payload)
        {
            // Check the input.
            if (frame == null)
                throw new ArgumentNullException("frame");
            if (!PacketTypeChecks.IsAcceptedFrame(frame))
                throw new ArgumentException("Frame channel " + frame.Channel + " is not an accepted packet type.");

            IPacketCodec codec = GetPacketCodec(frame.Channel);
            payload = codec.Parse(frame.Payload);
            session = null;

            // A frame that matches a stored request is treated as a retransmission and answered
            // with the stored response, so the session is not advanced a second time.
            Frame pending = _pendingRequests.Find(frame, payload.SequenceNumber, payload.TxAttempt, payload.SelectionBytes, timestamp);
            if (pending != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Repeated frame = " + frame + "; response = " + pending);
                }
                return pending;
            }

            uint sourceId = frame.SourceId;
            Session cachedSession = _pageCache.FindByHash(sourceId);
            if (cachedSession == null)
            {
                // Both here and in the checks below, a null return with a null session means the
                // frame was rejected and not answered. The caller cannot tell this apart from a
                // successful submit except by the session value.
                log.Error("No session found for source " + FrameCodec.FormatHex(sourceId) + "; frame = " + frame);
                return null;
            }

            // The frame must arrive on the same channel as the packet type that opened the
            // session.
            if (frame.Channel != cachedSession.PacketType)
            {
                log.Error("Frame channel " + frame.Channel + " for source " + FrameCodec.FormatHex(sourceId) +
                          " does not match the session packet type " + cachedSession.PacketType + "; frame = " + frame);
                return null;
            }

            // Only the next expected sequence number is accepted. Gaps and old numbers are logged
            // and dropped with a null result, and the session is left unchanged.
            if (payload.SequenceNumber != cachedSession.NextSequenceNumber)
            {
                log.Error("Sequence number " + payload.SequenceNumber + " for source " + FrameCodec.FormatHex(sourceId) +
                          " does not match the expected " + cachedSession.NextSequenceNumber + "; frame = " + frame +
                          "; peer = " + cachedSession.PeerAddressHex + "; complete = " + cachedSession.IsComplete + ".");
                return null;
            }

            // The session's pending request is dropped before the new payload is submitted.
            // Because a frame seen again is caught earlier by the pending lookup, only a fresh,
            // in-order frame reaches this point.
            RemovePending(cachedSession);
            cachedSession.Submit(payload);
            session = cachedSession;

            if (log.IsDebugEnabled)
            {
                log.Debug("Submitted to session " + FrameCodec.FormatHex(sourceId) + "; result = " + cachedSession.Result + "; frame = " + frame);
            }

            return null;
        }

        /// <summary>
        /// Creates a new request for the frame and registers it as pending.
        /// </summary>
        private Frame CreateRequest(Frame frame, long timestamp, IPacketPayload payload, IPacketCodec codec)
        {
            Session evictedSession;
            // Adding an entry may push an older session out of the cache. That session's pending
            // request is removed so it cannot answer frames after the eviction.
            Session entry = _pageCache.AddEntry(frame.SourceId, payload, codec, out evictedSession);
            Frame request;

            if (evictedSession != null)
            {
                log.Debug("Evicted session " + evictedSession.AddressHex + " for source " + frame.SourceIdHex + ".");
                RemovePending(evictedSession);
            }

            request = MessageFactory.BuildHeaderMessage(frame, entry.Address, payload);
            // The request is registered under the same key fields that Find later matches on, so a
            // retransmission of this frame returns this request.
            _pendingRequests.Add(frame, payload.SequenceNumber, payload.TxAttempt, payload.SelectionBytes, timestamp, request);
            return request;
        }

        /// <summary>
        /// Removes the pending request belonging to a session.
        /// </summary>
        private void RemovePending(Session session)
        {
            // A pending request is stored under the source of the frame it answers: the peer
            // address for the special frame that opened the session, the session's own address
            // once an accepted frame has been answered. Whichever is held is removed; when neither
            // is, only an error is logged.
            bool removed = _pendingRequests.Remove(session.Address) || _pendingRequests.Remove(session.PeerAddress);
            if (!removed)
            {
                log.Error("No pending request removed for peer " + session.PeerAddressHex +
                          "; address = " + session.AddressHex + "; peer = " + session.PeerAddressHex +
                          "; complete = " + session.IsComplete);
            }
        }

        /// <summary>
        /// Stores the response to a frame as a pending request.
        /// </summary>
        public void StoreResponse(Frame frame, IPacketPayload payload, Session session, long timestamp, Frame response)
        {
            // Check the input.
            if (frame == null)
                throw new ArgumentNullException("frame");
            if (!PacketTypeChecks.IsAcceptedFrame(frame))
                throw new ArgumentException("Frame channel " + frame.Channel + " cannot be stored.");
            if (payload == null)
                throw new ArgumentNullException("payload");
            if (session == null)
                throw new ArgumentNullException("session");
            // A response may only be stored for the session that belongs to the frame's source,
            // and the check compares the addresses directly.
            if (session.Address != frame.SourceId)
                throw new ArgumentException("session.Address = " + session.Address + "; frame.SourceId = " + frame.SourceId);
            if (response == null)
                throw new ArgumentNullException("response");

            _pendingRequests.Add(frame, payload.SequenceNumber, payload.TxAttempt, payload.SelectionBytes, timestamp, response);
        }
    }
}
