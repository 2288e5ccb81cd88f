using System;
using log4net;

namespace App.Reporting
{
    /// <summary>
    /// Handles packets received from devices and builds the packets sent back to them.
    /// </summary>
    public class PacketSubmitter : IConfigurationSink
    {
        private ILinkConnection connection;
        private ResponseReceivedHandler responseReceivedHandler;
        private DeviceReceptionHandler receptionHandler;
        private ResponseReceivedHandler alternateResponseReceivedHandler;
        private DeviceReceptionHandler alternateReceptionHandler;
        private ValueResponseHandler valueResponseHandler;
        private DeviceResponseHandler deviceResponseHandler;
        private ResponseHandler textResponseHandler;
        private ResponseDispatchHandler dispatchHandler;

        private static readonly ILog log = LogManager.GetLogger(typeof(PacketSubmitter));

        public PacketSubmitter(ILinkConnection connection)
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
        public Packet Transmit(Packet receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            if (receivedPacket == null)
                throw new ArgumentNullException(StringResources.ReadString(88467));

            Packet result = null;
            try
            {
                // The order of the tests matters: packet types 1 and 4 are settled before the link
                // and submit classifications are asked, and type 163 is matched before the general
                // submit test, so a packet that would also pass IsSubmitPacket is handled as a
                // response submit.
                if (receivedPacket.Type == 1)
                    result = ProcessSingleResponse(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (receivedPacket.Type == 4)
                    NotifyDeviceReception(receivedPacket, receptionIdentifier);
                else if (PacketKind.IsLinkPacket(receivedPacket))
                    result = connection.HandlePacket(receivedPacket, receptionIdentifier);
                else if (receivedPacket.Type == 163)
                    result = ProcessResponseSubmit(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (PacketKind.IsSubmitPacket(receivedPacket))
                    result = ProcessSubmitRequest(receivedPacket, receptionIdentifier, ref postResponseAction);
                else if (receivedPacket.Type == 174)
                    result = ProcessDispatchRequest(receivedPacket, receptionIdentifier, ref postResponseAction);
                else
                {
                    // Unknown packet types are logged and produce no reply.
                    log.Error(StringResources.ReadString(88480) + receivedPacket.Type + StringResources.ReadString(88561) + receivedPacket + StringResources.ReadString(88584));
                }
            }
            catch (Exception x)
            {
                log.Error(StringResources.ReadString(88629) + receivedPacket, x);
            }
            return result;
        }

        /// <summary>
        /// A single key press carries its value in the header byte, so the value passed on is
        /// always in the range 0 to 255, and the device always gets an acknowledgement, negative
        /// when no handler is registered or the handler refuses.
        /// </summary>
        private Packet ProcessSingleResponse(Packet receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            PacketHeader header = PacketHeader.Parse(receivedPacket.Data);
            byte value = header.Data;
            byte txAttempt = header.TxAttempt;
            bool isAlternateDevice = IsAlternateDevice(receivedPacket.DeviceId);
            bool isSubmission = false;
            bool accepted = NotifyResponseReceived(receivedPacket, receivedPacket.SenderSerial, value, txAttempt, receptionIdentifier, isSubmission, isAlternateDevice, ref postResponseAction);
            return PacketFactory.CreateAcknowledge(receivedPacket, accepted);
        }

        private Packet ProcessResponseSubmit(Packet receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            return SubmitPacket(receivedPacket, receptionIdentifier, new SubmitRequestHandler(HandleResponseSubmit), ref postResponseAction);
        }

        private Packet ProcessSubmitRequest(Packet receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            return SubmitPacket(receivedPacket, receptionIdentifier, new SubmitRequestHandler(HandleSubmitRequest), ref postResponseAction);
        }

        private Packet ProcessDispatchRequest(Packet receivedPacket, long receptionIdentifier, ref Action postResponseAction)
        {
            PacketDescriptor descriptor = PacketDescriptor.Parse(receivedPacket.Data);
            // With no dispatch handler the poll response is built with null poll info.
            IPollInfo pollInfo = null;
            if (dispatchHandler != null)
                pollInfo = dispatchHandler(receivedPacket.SenderSerial, descriptor.TxAttempt, receptionIdentifier, ref postResponseAction);

            return PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, receivedPacket.DeviceId, (SubmitContext)descriptor, pollInfo);
        }

        private Packet HandleSubmitRequest(Packet receivedPacket, SubmitData submitData, long receptionIdentifier, CommLink commLink, ref Action postResponseAction)
        {
            // Only reached through SubmitPacket, which catches these exceptions and sends a
            // negative acknowledgement.
            if (!PacketKind.IsSubmitPacket(receivedPacket))
                throw new ArgumentException(StringResources.ReadString(88833) + receivedPacket.Type + StringResources.ReadString(88880));

            Packet result = null;
            if (receivedPacket.Type == 168)
                result = HandleSingleValueSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else if (receivedPacket.Type == 171)
                result = HandleMultipleValueSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else if (receivedPacket.Type == 173)
                result = HandleTextSubmit(receivedPacket, submitData, receptionIdentifier, commLink, ref postResponseAction);
            else
                throw new Exception(StringResources.ReadString(89010) + receivedPacket.Type + StringResources.ReadString(89119) + receivedPacket);

            return result;
        }

        private Packet HandleSingleValueSubmit(Packet receivedPacket, SubmitData submitData, long receptionIdentifier, CommLink commLink, ref Action postResponseAction)
        {
            // With no handler registered the device still gets a poll response with null poll
            // info, rather than an acknowledgement, so the submit is not treated as failed.
            if (valueResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(89152) + receivedPacket + StringResources.ReadString(89458));
                return PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, commLink.DeviceId, (SubmitContext)submitData, null);
            }

            if (!commLink.HasValue)
                throw new Exception(StringResources.ReadString(89650) + receivedPacket);

            int value = (int)commLink.Value;
            Packet result;
            SubmitResponse response = valueResponseHandler(commLink.DeviceSerial, value, ((TransmitInfo)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
            if (response == null)
                throw new Exception(StringResources.ReadString(90202));

            // An accepted single value needs answer poll info to build the answer reply; any other
            // poll info type is an error, which SubmitPacket turns into a negative
            // acknowledgement.
            if (response.SubmitResult == SubmitStatus.Accepted)
            {
                IPollInfo pollInfo = response.PollInfo;
                if (!(pollInfo is AnswerPollInfo))
                    throw new Exception(StringResources.ReadString(90406) + pollInfo.GetType().FullName + StringResources.ReadString(90465) + response + StringResources.ReadString(90504) + typeof(AnswerPollInfo).FullName);

                AnswerPollInfo answerPollInfo = (AnswerPollInfo)pollInfo;
                result = PacketFactory.CreateAnswerResponse(receivedPacket, submitData, commLink, answerPollInfo.AnswerOptionFormat);
            }
            else
            {
                // Every other status, including Rejected, goes through the shared status mapping.
                result = CreateSubmitResponse(receivedPacket, submitData, commLink, response);
            }
            return result;
        }

        private Packet HandleMultipleValueSubmit(Packet receivedPacket, SubmitData submitData, long receptionIdentifier, CommLink commLink, ref Action postResponseAction)
        {
            if (deviceResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(90525) + receivedPacket + StringResources.ReadString(90827));
                return PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, commLink.DeviceId, (SubmitContext)submitData, null);
            }

            if (!commLink.HasValue)
                throw new Exception(StringResources.ReadString(91017) + receivedPacket);

            // The cast assumes the link holds an int array for multiple-value packets; any other
            // type throws and ends in a negative acknowledgement.
            int[] values = (int[])commLink.Value;
            SubmitResponse response = deviceResponseHandler(commLink.DeviceSerial, values, ((TransmitInfo)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
            if (response == null)
                throw new Exception(StringResources.ReadString(91567));

            return CreateSubmitResponse(receivedPacket, submitData, commLink, response);
        }

        private Packet HandleTextSubmit(Packet receivedPacket, SubmitData submitData, long receptionIdentifier, CommLink commLink, ref Action postResponseAction)
        {
            if (textResponseHandler == null)
            {
                log.Debug(StringResources.ReadString(91769) + receivedPacket + StringResources.ReadString(91969));
                return PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, commLink.DeviceId, (SubmitContext)submitData, null);
            }

            Packet result;
            // A text submit without a value is acknowledged as accepted without calling the
            // handler.
            if (commLink.HasValue)
            {
                string text = (string)commLink.Value;
                SubmitResponse response = textResponseHandler(commLink.DeviceSerial, text, ((TransmitInfo)submitData).TxAttempt, receptionIdentifier, ref postResponseAction);
                // A null response from the text handler fails inside CreateSubmitResponse, which
                // also ends in a negative acknowledgement.
                result = CreateSubmitResponse(receivedPacket, submitData, commLink, response);
            }
            else
            {
                bool accepted = true;
                result = PacketFactory.CreateSubmitAck(receivedPacket, submitData, commLink, accepted);
            }
            return result;
        }

        /// <summary>
        /// Accepted and Rejected become an acknowledgement, UpdatePollInfo a poll response with the
        /// new poll info, NoChange a poll response with null poll info; any other status throws.
        /// </summary>
        private Packet CreateSubmitResponse(Packet receivedPacket, SubmitData submitData, CommLink commLink, SubmitResponse response)
        {
            Packet result;
            SubmitStatus status = response.SubmitResult;
            if (status == SubmitStatus.Accepted || status == SubmitStatus.Rejected)
            {
                bool accepted = status == SubmitStatus.Accepted;
                result = PacketFactory.CreateSubmitAck(receivedPacket, submitData, commLink, accepted);
            }
            else if (status == SubmitStatus.UpdatePollInfo)
            {
                result = PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, commLink.DeviceId, (SubmitContext)submitData, response.PollInfo);
            }
            else if (status == SubmitStatus.NoChange)
            {
                result = PacketFactory.CreatePollResponse(receivedPacket.ReturnAddress, commLink.DeviceId, (SubmitContext)submitData, null);
            }
            else
            {
                throw new Exception(StringResources.ReadString(92117) + status);
            }
            return result;
        }

        private Packet HandleResponseSubmit(Packet receivedPacket, SubmitData submitData, long receptionIdentifier, CommLink commLink, ref Action postResponseAction)
        {
            // HasValue is not checked here, so a missing or non-integer value throws and
            // SubmitPacket answers with a negative acknowledgement.
            int value = (int)commLink.Value;
            byte txAttempt = ((TransmitInfo)submitData).TxAttempt;
            bool isAlternateDevice = IsAlternateDevice(commLink.DeviceId);
            // Marks this as a submitted response, unlike the single key press path, which passes
            // false for the same handler.
            bool isSubmission = true;
            bool accepted = NotifyResponseReceived(receivedPacket, commLink.DeviceSerial, value, txAttempt, receptionIdentifier, isSubmission, isAlternateDevice, ref postResponseAction);
            return PacketFactory.CreateSubmitAck(receivedPacket, submitData, commLink, accepted);
        }

        private Packet SubmitPacket(Packet receivedPacket, long receptionIdentifier, SubmitRequestHandler requestHandler, ref Action postResponseAction)
        {
            CommLink commLink;
            SubmitData submitData;
            Packet result = connection.BeginSubmit(receivedPacket, receptionIdentifier, out commLink, out submitData);
            // A non-null packet from BeginSubmit is returned as is and no handler runs; EndSubmit
            // is not called on this path.
            if (result != null)
                return result;

            // Without a link there is nothing to reply through, so the packet is logged and no
            // reply is sent.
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
                    log.Error(StringResources.ReadString(92538) + commLink.DeviceSerial + StringResources.ReadString(92876) + receivedPacket, x);
                    // A handler failure is turned into a negative acknowledgement instead of
                    // propagating, so the device still gets a reply for this submit.
                    result = PacketFactory.CreateSubmitAck(receivedPacket, submitData, commLink, false);
                }
            }
            finally
            {
                // EndSubmit runs on every path once BeginSubmit has produced a link, including
                // when the handler threw, and receives whatever reply is being returned, so the
                // connection always sees the submit closed.
                connection.EndSubmit(receivedPacket, submitData, commLink, receptionIdentifier, result);
            }
            return result;
        }

        private bool NotifyResponseReceived(Packet receivedPacket, string deviceSerial, int value, byte txAttempt, long receptionIdentifier, bool isSubmission, bool isAlternateDevice, ref Action postResponseAction)
        {
            // Stays false when the matching handler is not registered, so the device is told the
            // response was not accepted.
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
        /// Presence packets never produce a reply; when the matching handler is not registered the
        /// packet is silently dropped.
        /// </summary>
        private void NotifyDeviceReception(Packet receivedPacket, long receptionIdentifier)
        {
            bool isAlternateDevice = IsAlternateDevice(receivedPacket.DeviceId);
            if (!isAlternateDevice && receptionHandler != null)
                receptionHandler(receivedPacket.SenderSerial, receptionIdentifier);
            else if (isAlternateDevice && alternateReceptionHandler != null)
                alternateReceptionHandler(receivedPacket.SenderSerial, receptionIdentifier);
        }

        private bool IsAlternateDevice(uint deviceId)
        {
            // A device ID from 0xD00000 through 0xDFFFFF inclusive, for example 0xD12345, counts
            // as an alternate device and is routed to the alternate handlers; 0xCFFFFF and
            // 0xE00000 are not.
            return deviceId >= 0xD00000u && deviceId <= 0xDFFFFFu;
        }

        /// <summary>
        /// Handlers are write-only and may stay unset; each processing path checks for null and
        /// falls back to a default reply or logs.
        /// </summary>
        public ResponseReceivedHandler ConnectionTimeout
        {
            set { responseReceivedHandler = value; }
        }

        public DeviceReceptionHandler RetryPolicy
        {
            set { receptionHandler = value; }
        }

        public ResponseReceivedHandler ReadTimeout
        {
            set { alternateResponseReceivedHandler = value; }
        }

        public DeviceReceptionHandler WritePolicy
        {
            set { alternateReceptionHandler = value; }
        }

        public ValueResponseHandler Handler
        {
            set { valueResponseHandler = value; }
        }

        public DeviceResponseHandler ResponseHandler
        {
            set { deviceResponseHandler = value; }
        }

        public ResponseHandler Logger
        {
            set { textResponseHandler = value; }
        }

        public ResponseDispatchHandler DispatchHandler
        {
            set { dispatchHandler = value; }
        }

        private delegate Packet SubmitRequestHandler(Packet commLinkSubmitPacket, SubmitData commLinkSubmitData, long timeOfReception, CommLink commLink, ref Action postResponseAction);
    }
}
