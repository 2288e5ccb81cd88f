/*
 * Routes each frame received from a device to a handler chosen by its channel, and builds the
 * reply frame, if there is one. Transmit is the entry point for frames. Status reports and
 * response submissions end in NotifyResponseReceived, reception notices end in
 * NotifyDeviceReception, and value, text and dispatch submissions end in the delegates set through
 * the write-only properties. Submissions pass through SubmitPacket, which gets the session from
 * the PacketDispatcher, runs the chosen handler and then hands the reply back to the dispatcher to
 * store. Handlers are optional, and most missing ones lead to a debug log and a default reply.
 */
using System;
using log4net;
using CommLink;

namespace App.Reporting
{
    /// <summary>
    /// Handles packets received from devices and builds the packets sent back to them.
    /// </summary>
    public class PacketSubmitter : IConfigurationSink
    {
        /// <summary>
        /// Never null after construction. It resolves submission sessions, stores their replies and
        /// answers the frames that IsSpecialFrame matches.
        /// </summary>
        private PacketDispatcher connection;
        /// <summary>
        /// The primary/alternate pairs are chosen per device by IsAlternateDevice, so a device with
        /// an ID in the alternate range is served only by the alternate handler of each pair.
        /// </summary>
        private ResponseReceivedHandler responseReceivedHandler;
        private DeviceReceptionHandler receptionHandler;
        private ResponseReceivedHandler alternateResponseReceivedHandler;
        private DeviceReceptionHandler alternateReceptionHandler;
        /// <summary>
        /// Value, multi-value and text submissions each go to their own delegate. When one is null,
        /// the submission is answered with an option message that carries no poll info.
        /// </summary>
        private ValueResponseHandler valueResponseHandler;
        private DeviceResponseHandler deviceResponseHandler;
        private ResponseHandler textResponseHandler;
        /// <summary>
        /// Used only for channel 174. When it is null, the dispatch reply is still built, but with
        /// null poll info.
        /// </summary>
        private ResponseDispatchHandler dispatchHandler;

        private static readonly ILog log = LogManager.GetLogger(typeof(PacketSubmitter));

        public PacketSubmitter(PacketDispatcher connection)
        {
            if (connection == null)
                throw new ArgumentNullException(StringResources.ReadString(93365));

            this.connection = connection;
        }

        /// <summary>
        /// Processes a received packet.
        /// </summary>
        /// <param name="receivedPacket">The received packet.</param>
        /// <param name="receptionIdentifier">The reception identifier.</param>
        /// <param name="postResponseAction">The post response action.</param>
        /// <returns>The packet to send back, or <c>null</c>.</returns>
        /// <exception cref="System.ArgumentNullException">receivedPacket</exception>
        public Frame Transmit(Frame receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            if (receivedPacket == null)
                throw new ArgumentNullException(StringResources.ReadString(88467));

            Frame result = null;
            try
            {
                if (receivedPacket.Channel == 1)
                    result = ProcessSingleResponse(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (receivedPacket.Channel == 4)
                    NotifyDeviceReception(receivedPacket, receptionIdentifier);
                else if (PacketTypeChecks.IsSpecialFrame(receivedPacket))
                    result = connection.ProcessRequest(receivedPacket, receptionIdentifier);
                else if (receivedPacket.Channel == 163)
                    result = ProcessResponseSubmit(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (PacketTypeChecks.IsAcceptedFrame(receivedPacket))
                    result = ProcessSubmitRequest(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (receivedPacket.Channel == 174)
                    result = ProcessDispatchRequest(receivedPacket, receptionIdentifier, ref postResponseAction);
                else
                {
                    // An unmatched channel is only logged. The result stays null, so nothing is
                    // sent back.
                    log.Error(StringResources.ReadString(88480) + receivedPacket.Channel + StringResources.ReadString(88561) + receivedPacket + StringResources.ReadString(88584));
                }
            }
            catch (Exception x)
            {
                log.Error(StringResources.ReadString(88629) + receivedPacket, x);
            }
            return result;
        }

        /// <summary>
        /// The parsed sequence number is passed on as the reported value, with isSubmission false.
        /// This separates a plain status report from a channel 163 submission, which reaches the
        /// same notifier through HandleResponseSubmit. The reply is a flagged copy of the received
        /// frame that encodes whether the handler accepted the report.
        /// </summary>
        private Frame ProcessSingleResponse(Frame receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            StatusPacket header = StatusPacket.Parse(receivedPacket.Payload);
            byte value = header.SequenceNumber;
            byte txAttempt = header.TxAttempt;
            bool isAlternateDevice = IsAlternateDevice(receivedPacket.SourceId);
            bool isSubmission = false;
            bool accepted = NotifyResponseReceived(receivedPacket, receivedPacket.SourceIdHex, value, txAttempt, receptionIdentifier, isSubmission, isAlternateDevice, ref postResponseAction);
            return MessageFactory.EncodeFlagged(receivedPacket, accepted);
        }

        private Frame ProcessResponseSubmit(Frame receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            return SubmitPacket(receivedPacket, receptionIdentifier, new SubmitRequestHandler(HandleResponseSubmit), ref postResponseAction);
        }

        private Frame ProcessSubmitRequest(Frame receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            return SubmitPacket(receivedPacket, receptionIdentifier, new SubmitRequestHandler(HandleSubmitRequest), ref postResponseAction);
        }

        /// <summary>
        /// The reply swaps the addresses: it comes from the frame's destination and goes back to
        /// its source, with the parsed header as the sequence reference.
        /// </summary>
        private Frame ProcessDispatchRequest(Frame receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            SequenceHeader descriptor = SequenceHeader.FromBytes(receivedPacket.Payload);
            ResponseBase pollInfo = null;
            if (dispatchHandler != null)
                pollInfo = dispatchHandler(receivedPacket.SourceIdHex, descriptor.TxAttempt, receptionIdentifier, ref postResponseAction);

            return MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, receivedPacket.SourceId, (ISequenced)descriptor, pollInfo);
        }

        /// <summary>
        /// Reached only through SubmitPacket, so an exception thrown here becomes a logged
        /// rejection reply rather than escaping. Of the accepted frames, only channels 168, 171 and
        /// 173 have handlers; any other accepted channel throws.
        /// </summary>
        private Frame HandleSubmitRequest(Frame receivedPacket, IPacketPayload submitData, long receptionIdentifier, Session commLink, ref Action postResponseAction)
        {
            if (!PacketTypeChecks.IsAcceptedFrame(receivedPacket))
                throw new ArgumentException(StringResources.ReadString(88833) + receivedPacket.Channel + StringResources.ReadString(88880));

            Frame result = null;
            if (receivedPacket.Channel == 168)
                result = HandleSingleValueSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else if (receivedPacket.Channel == 171)
                result = HandleMultipleValueSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else if (receivedPacket.Channel == 173)
                result = HandleTextSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else
                throw new Exception(StringResources.ReadString(89010) + receivedPacket.Channel + StringResources.ReadString(89119) + receivedPacket);

            return result;
        }

        /// <summary>
        /// The session must be complete before its result is read as an int. A null response and an
        /// Accepted response without ScaleAnswer poll info both throw. Every other status is mapped
        /// by CreateSubmitResponse.
        /// </summary>
        private Frame HandleSingleValueSubmit(Frame receivedPacket, IPacketPayload submitData, long receptionIdentifier, Session commLink, ref Action postResponseAction)
        {
            if (valueResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(89152) + receivedPacket + StringResources.ReadString(89458));
                return MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, commLink.PeerAddress, (ISequenced)submitData, null);
            }

            if (!commLink.IsComplete)
                throw new Exception(StringResources.ReadString(89650) + receivedPacket);

            int value = (int)commLink.Result;
            Frame result;
            SubmitResponse response = valueResponseHandler(commLink.PeerAddressHex, value, ((ITransmittable)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
            if (response == null)
                throw new Exception(StringResources.ReadString(90202));

            // Accepted is handled here instead of in CreateSubmitResponse. The acknowledgement is
            // built with the answer option format from the ScaleAnswer.
            if (response.SubmitResult == SubmitStatus.Accepted)
            {
                ResponseBase pollInfo = response.PollInfo;
                if (!(pollInfo is ScaleAnswer))
                    throw new Exception(StringResources.ReadString(90406) + pollInfo.GetType().FullName + StringResources.ReadString(90465) + response + StringResources.ReadString(90504) + typeof(ScaleAnswer).FullName);

                ScaleAnswer answerPollInfo = (ScaleAnswer)pollInfo;
                result = MessageFactory.BuildAcknowledgement(receivedPacket, submitData, commLink, answerPollInfo.AnswerOptionFormat);
            }
            else
            {
                result = CreateSubmitResponse(receivedPacket, submitData, commLink, response);
            }
            return result;
        }

        /// <summary>
        /// Same contract as the single-value path, but the completed session result is read as an
        /// int array. Every status, including Accepted, goes through CreateSubmitResponse.
        /// </summary>
        private Frame HandleMultipleValueSubmit(Frame receivedPacket, IPacketPayload submitData, long receptionIdentifier, Session commLink, ref Action postResponseAction)
        {
            if (deviceResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(90525) + receivedPacket + StringResources.ReadString(90827));
                return MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, commLink.PeerAddress, (ISequenced)submitData, null);
            }

            if (!commLink.IsComplete)
                throw new Exception(StringResources.ReadString(91017) + receivedPacket);

            int[] values = (int[])commLink.Result;
            SubmitResponse response = deviceResponseHandler(commLink.PeerAddressHex, values, ((ITransmittable)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
            if (response == null)
                throw new Exception(StringResources.ReadString(91567));

            return CreateSubmitResponse(receivedPacket, submitData, commLink, response);
        }

        private Frame HandleTextSubmit(Frame receivedPacket, IPacketPayload submitData, long receptionIdentifier, Session commLink, ref Action postResponseAction)
        {
            if (textResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(91769) + receivedPacket + StringResources.ReadString(91969));
                return MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, commLink.PeerAddress, (ISequenced)submitData, null);
            }

            Frame result;
            // Until the session is complete, the text handler is not called. Each partial
            // submission is answered as accepted, and the handler sees the full string only once
            // the session is complete.
            if (commLink.IsComplete)
            {
                string text = (string)commLink.Result;
                SubmitResponse response = textResponseHandler(commLink.PeerAddressHex, text, ((ITransmittable)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
                result = CreateSubmitResponse(receivedPacket, submitData, commLink, response);
            }
            else
            {
                bool accepted = true;
                result = MessageFactory.BuildResponseMessage(receivedPacket, submitData, commLink, accepted);
            }
            return result;
        }

        /// <summary>
        /// Maps the handler's status to a reply. Accepted and Rejected give a response message
        /// flagged true or false. UpdatePollInfo gives an option message that carries the new poll
        /// info. NoChange gives an option message with null poll info. Any other status throws.
        /// </summary>
        private Frame CreateSubmitResponse(Frame receivedPacket, IPacketPayload submitData, Session commLink, SubmitResponse response)
        {
            Frame result;
            SubmitStatus status = response.SubmitResult;
            if (status == SubmitStatus.Accepted || status == SubmitStatus.Rejected)
            {
                bool accepted = status == SubmitStatus.Accepted;
                result = MessageFactory.BuildResponseMessage(receivedPacket, submitData, commLink, accepted);
            }
            else if (status == SubmitStatus.UpdatePollInfo)
            {
                result = MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, commLink.PeerAddress, (ISequenced)submitData, response.PollInfo);
            }
            else if (status == SubmitStatus.NoChange)
            {
                result = MessageFactory.BuildOptionMessage(receivedPacket.DestinationId, commLink.PeerAddress, (ISequenced)submitData, null);
            }
            else
            {
                throw new Exception(StringResources.ReadString(92117) + status);
            }
            return result;
        }

        /// <summary>
        /// Unlike the value handlers, this path does not check commLink.IsComplete before reading
        /// the result as an int. The accept flag from the primary or alternate response handler
        /// becomes the reply's accept flag.
        /// </summary>
        private Frame HandleResponseSubmit(Frame receivedPacket, IPacketPayload submitData, long receptionIdentifier, Session commLink, ref Action postResponseAction)
        {
            int value = (int)commLink.Result;
            byte txAttempt = ((ITransmittable)submitData).TxAttempt;
            bool isAlternateDevice = IsAlternateDevice(commLink.PeerAddress);
            bool isSubmission = true;
            bool accepted = NotifyResponseReceived(receivedPacket, commLink.PeerAddressHex, value, txAttempt, receptionIdentifier, isSubmission, isAlternateDevice, ref postResponseAction);
            return MessageFactory.BuildResponseMessage(receivedPacket, submitData, commLink, accepted);
        }

        /// <summary>
        /// Shared path for channel 163 and accepted frames. When ResolveTransaction already
        /// produces a frame, that frame is returned without running the handler or storing
        /// anything. When no session is resolved, the frame is logged and null is returned.
        /// </summary>
        private Frame SubmitPacket(Frame receivedPacket, long receptionIdentifier, SubmitRequestHandler requestHandler, ref Action postResponseAction)
        {
            Session commLink;
            IPacketPayload submitData;
            Frame result = connection.ResolveTransaction(receivedPacket, receptionIdentifier, out commLink, out submitData);
            if (result != null)
                return result;

            if (commLink == null)
            {
                log.Error(StringResources.ReadString(92190) + receivedPacket);
                return null;
            }

            try
            {
                try
                {
                    result = requestHandler(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
                }
                catch (Exception x)
                {
                    log.Error(StringResources.ReadString(92538) + commLink.PeerAddressHex + StringResources.ReadString(92876) + receivedPacket, x);
                    result = MessageFactory.BuildResponseMessage(receivedPacket, submitData, commLink, false);
                }
            }
            finally
            {
                connection.StoreResponse(receivedPacket, submitData, commLink, receptionIdentifier, result);
            }
            return result;
        }

        /// <summary>
        /// Returns false when the matching handler is not set. The sender is then told the report
        /// was not accepted, and only a debug log records why.
        /// </summary>
        private bool NotifyResponseReceived(Frame receivedPacket, string deviceSerial, int value, byte txAttempt, long receptionIdentifier, bool isSubmission, bool isAlternateDevice, ref Action postResponseAction)
        {
            bool accepted = false;
            if (!isAlternateDevice)
            {
                if (responseReceivedHandler != null)
                    accepted = responseReceivedHandler(deviceSerial, value, txAttempt, receptionIdentifier, isSubmission, ref postResponseAction);
                else
                    log.Debug(StringResources.ReadString(92893) + receivedPacket + StringResources.ReadString(93010));
            }
            else
            {
                if (alternateResponseReceivedHandler != null)
                    accepted = alternateResponseReceivedHandler(deviceSerial, value, txAttempt, receptionIdentifier, isSubmission, ref postResponseAction);
                else
                    log.Debug(StringResources.ReadString(93133) + receivedPacket + StringResources.ReadString(93246));
            }
            return accepted;
        }

        /// <summary>
        /// Produces no reply frame. When the matching handler is not set, the notice is dropped
        /// without logging.
        /// </summary>
        private void NotifyDeviceReception(Frame receivedPacket, long receptionIdentifier)
        {
            bool isAlternateDevice = IsAlternateDevice(receivedPacket.SourceId);
            if (!isAlternateDevice && receptionHandler != null)
                receptionHandler(receivedPacket.SourceIdHex, receptionIdentifier);
            else if (isAlternateDevice && alternateReceptionHandler != null)
                alternateReceptionHandler(receivedPacket.SourceIdHex, receptionIdentifier);
        }

        /// <summary>
        /// Inclusive range check on the source ID. For example, 0xD00000 and 0xDFFFFF are both
        /// alternate, while 0xCFFFFF and 0xE00000 are not.
        /// </summary>
        private bool IsAlternateDevice(uint deviceId)
        {
            return deviceId >= 0xD00000u && deviceId <= 0xDFFFFFu;
        }

        /// <summary>
        /// Sets the primary response handler, which NotifyResponseReceived uses for devices outside
        /// the alternate range. Like the other properties here, it is write-only, and it can be set
        /// to null to detach the handler.
        /// </summary>
        public ResponseReceivedHandler ConnectionTimeout
        {
            set { responseReceivedHandler = value; }
        }

        /// <summary>
        /// Sets the reception handler that NotifyDeviceReception calls for channel 4 frames from
        /// devices outside the alternate range.
        /// </summary>
        public DeviceReceptionHandler RetryPolicy
        {
            set { receptionHandler = value; }
        }

        /// <summary>
        /// Sets the response handler that NotifyResponseReceived uses for devices in the alternate
        /// ID range.
        /// </summary>
        public ResponseReceivedHandler ReadTimeout
        {
            set { alternateResponseReceivedHandler = value; }
        }

        /// <summary>
        /// Sets the reception handler for channel 4 frames from devices in the alternate ID range.
        /// </summary>
        public DeviceReceptionHandler WritePolicy
        {
            set { alternateReceptionHandler = value; }
        }

        /// <summary>
        /// Sets the handler for channel 168 submissions. Its Accepted response must carry
        /// ScaleAnswer poll info.
        /// </summary>
        public ValueResponseHandler Handler
        {
            set { valueResponseHandler = value; }
        }

        /// <summary>
        /// Sets the handler for channel 171 submissions, which receives the completed session
        /// result as an int array.
        /// </summary>
        public DeviceResponseHandler ResponseHandler
        {
            set { deviceResponseHandler = value; }
        }

        /// <summary>
        /// Sets the handler for channel 173 submissions. It is called only once the session holding
        /// the text is complete.
        /// </summary>
        public ResponseHandler Logger
        {
            set { textResponseHandler = value; }
        }

        /// <summary>
        /// Sets the handler that supplies poll info for channel 174 dispatch replies.
        /// </summary>
        public ResponseDispatchHandler DispatchHandler
        {
            set { dispatchHandler = value; }
        }

        /// <summary>
        /// Common signature of HandleSubmitRequest and HandleResponseSubmit, which lets
        /// SubmitPacket wrap either one in the same resolve, handle and store sequence.
        /// </summary>
        private delegate Frame SubmitRequestHandler(Frame commLinkSubmitPacket, IPacketPayload commLinkSubmitData, long timeOfReception, Session commLink, ref Action postResponseAction);
    }
}
