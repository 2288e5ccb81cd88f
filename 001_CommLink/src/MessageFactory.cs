/*
 * Static helpers build outgoing Frame objects. Each method wraps a fixed channel number and,
 * except EncodeFlagged, a body serialized with ToBytes into a new Frame. Most reply builders first
 * check the received frame's Channel and copy its DestinationId and SourceId into the same
 * constructor slots. The session-based builders instead put session.PeerAddress in the second
 * slot, and the status builders put the fixed value 1u in one or both slots. No state is kept
 * between calls.
 */
namespace CommLink {

	public sealed class MessageFactory {

        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private MessageFactory(){

		}
        /// <summary>
        /// Accepts only a channel-1 frame and replies with no data, on channel 2 when acknowledge
        /// is true and on channel 3 otherwise.
        /// </summary>
        public static Frame EncodeFlagged(Frame packet, bool acknowledge) {
			if( packet == null ) throw new System.ArgumentNullException(@"pPkt", @"must not be null");
			if( packet.Channel != 1 ) throw new System.ArgumentException(@"Invalid packet type  = 0x"+@"" + (byte) 1 + @"," + @"The packet is"+@"" + packet);
            return new Frame(acknowledge ? (byte) 2 : (byte) 3, packet.DestinationId, packet.SourceId);
        }
        /// <summary>
        /// preparePacket must pass PacketTypeChecks.IsSpecialFrame. The CommHeader pairs
        /// payload.SequenceNumber with the caller's identifier and is sent on channel 161.
        /// </summary>
        public static Frame BuildHeaderMessage(Frame preparePacket, uint identifier, IPacketPayload payload) {
			if( preparePacket == null ) throw new System.ArgumentNullException(@"pPreparePkt", @"must not be null");
			if( !PacketTypeChecks.IsSpecialFrame(preparePacket) ) throw new System.ArgumentException(@"The packet "+@"" + preparePacket);
            CommHeader header = new CommHeader(payload.SequenceNumber, identifier);
            byte[] data = header.ToBytes();
            Frame frame = new Frame(161, preparePacket.DestinationId, preparePacket.SourceId, data);
            return frame;
        }
        /// <summary>
        /// Requires a channel-160 frame and a non-null header. The header's SequenceNumber is
        /// wrapped in a LowNibbleField and sent on channel 162.
        /// </summary>
        public static Frame BuildAnswerMessage(Frame preparePacket, SequenceHeader packetHeader) {
			if( preparePacket == null ) throw new System.ArgumentNullException(@"pPreparePkt", @"must not be null");
			if( preparePacket.Channel != 160 ) throw new System.ArgumentException(@"Invalid packet type  = 0x"+@"" + (byte) 160 + @"," + @"The packet is"+@"" + preparePacket);
			if( packetHeader == null ) throw new System.ArgumentNullException(@"pPkt");
            LowNibbleField field = new LowNibbleField(packetHeader.SequenceNumber);
            byte[] data = field.ToBytes();
            Frame frame = new Frame(162, preparePacket.DestinationId, preparePacket.SourceId, data);
            return frame;
        }
        /// <summary>
        /// The frame must pass IsAcceptedFrame and its SourceId must equal session.Address,
        /// otherwise ArgumentException. For example, accepted true yields channel 164 and false
        /// yields 165, with payload.SequenceNumber as the body.
        /// </summary>
        public static Frame BuildResponseMessage(Frame protocol, IPacketPayload payload, Session session, bool accepted) {
			if( protocol == null ) throw new System.ArgumentNullException(@"pPrototol", @"must not be null");
			if( !PacketTypeChecks.IsAcceptedFrame(protocol) ) throw new System.ArgumentException(@"Invalid packet type = 0x" + protocol.Channel + @", Protocol parameter");
			if( session == null ) throw new System.ArgumentNullException(@"pTransaction");
			// This check ties the reply to the session that the received frame came from, before
			// its peer address is used as the second address.
			if( protocol.SourceId != session.Address ) throw new System.ArgumentException(@"Invalid protocol identifier = 0x"+@"" + protocol.SourceId + @" or transaction identifier = 0x"+@"" + session.Address);
			byte channel = accepted ? (byte) 164 : (byte) 165;
			LowNibbleField field = new LowNibbleField(payload.SequenceNumber);
			byte[] data = field.ToBytes();
			Frame frame = new Frame(channel, protocol.DestinationId, session.PeerAddress, data);
            return frame;
        }
        /// <summary>
        /// Applies the same session checks as BuildResponseMessage but requires channel 168. It
        /// packs the sequence number with powerState into an AnswerOptionCommand sent on channel
        /// 169.
        /// </summary>
        public static Frame BuildAcknowledgement(Frame protocol, IPacketPayload payload, Session session, PowerState powerState) {
			if( protocol == null ) throw new System.ArgumentNullException(@"pPrototol", @"must not be null");
			if( protocol.Channel != 168 ) throw new System.ArgumentException(@"Invalid packet type  = 0x"+@"" + (byte) 168 + @"," + @"The packet is"+@"" + protocol);
			if( session == null ) throw new System.ArgumentNullException(@"pTransaction");
			if( protocol.SourceId != session.Address ) throw new System.ArgumentException(@"Invalid protocol identifier = 0x"+@"" + protocol.SourceId + @" or transaction identifier = 0x"+@"" + session.Address);
            AnswerOptionCommand command = new AnswerOptionCommand(payload.SequenceNumber, powerState);
            byte[] data = command.ToBytes();
            Frame frame = new Frame(169, protocol.DestinationId, session.PeerAddress, data);
            return frame;
        }
        /// <summary>
        /// With a null response, channel 166 carries only the question's sequence number. Otherwise
        /// CreateResponsePacket chooses both the channel and the body from the response's runtime
        /// type.
        /// </summary>
        public static Frame BuildOptionMessage(uint destinationId, uint sourceId, ISequenced question, ResponseBase response) {
			if( question == null ) throw new System.ArgumentNullException(@"pQuestion");
            byte channel;
            IBinaryPacket packet = null;
            if( response != null ) {
                channel = CreateResponsePacket(response, question, out packet);
            } else {
                channel = 166;
                packet = new LowNibbleField(question.SequenceNumber);
            }
            // packet is set by both branches by this point, because CreateResponsePacket either
            // assigns it or throws.
            byte[] data = packet.ToBytes();
			Frame frame = new Frame(channel, destinationId, sourceId, data);
            return frame;
        }
        /// <summary>
        /// Tests types in order: ScaleAnswer gives 175, ChoiceQuestion gives 176 and TextAnswer
        /// gives 177. Any other type throws System.Exception naming the type, so a new response
        /// type needs its own branch here.
        /// </summary>
        private static byte CreateResponsePacket(ResponseBase response, ISequenced question, out IBinaryPacket packet) {
            byte channel;
			byte sequenceNumber = question.SequenceNumber;
			if( response is ScaleAnswer ) {
				channel = 175;
				ScaleAnswer scaleAnswer = (ScaleAnswer) response;
				packet = new AnswerOptionCommand(sequenceNumber, scaleAnswer.AnswerOptionFormat);
			} else if( response is ChoiceQuestion ) {
				channel = 176;
				ChoiceQuestion choiceQuestion = (ChoiceQuestion) response;
				packet = new PollFrame(sequenceNumber, choiceQuestion);
			} else if( response is TextAnswer ) {
				channel = 177;
				TextAnswer textAnswer = (TextAnswer) response;
				packet = new MaxCharactersCommand(sequenceNumber, textAnswer.MaxNoOfCharacters);
			} else {
				throw new System.Exception(@"not supported format of the question layout : " + response.GetType().FullName);
			}
			return channel;
		}
        /// <summary>
        /// Accepts a frame on channel 1 or 160. It sends deviceId, counter, index and length as a
        /// CounterRecord on channel 9.
        /// </summary>
        public static Frame BuildQueryMessage(Frame packet, uint deviceId, uint counter, byte index, ushort length) {
			if( packet == null ) throw new System.ArgumentNullException(@"pPkt", @"must not be null");
			if( packet.Channel != 1 && packet.Channel != 160 ) throw new System.ArgumentException(@"Invalid packet type = 0x"+@"" + (byte) 1 + @", = 0x"+@"" + (byte) 160 + @"," + @"The packet is"+@"" + packet);
            CounterRecord record = new CounterRecord(deviceId, counter, index, length);
            byte[] data = record.ToBytes();
            Frame frame = new Frame(9, packet.DestinationId, packet.SourceId, data);
            return frame;
        }
        /// <summary>
        /// Not tied to a received frame. The first address slot is the fixed 1u, destinationId goes
        /// in the second slot and the channel is 10.
        /// </summary>
        public static Frame BuildCounterMessage(uint destinationId, uint counter, byte index) {
            DevicePacket devicePacket = new DevicePacket(counter, index);
            byte[] data = devicePacket.ToBytes();
            Frame frame = new Frame(10, 1u, destinationId, data);
            return frame;
        }
        /// <summary>
        /// Forwards all fourteen values to EncodedHeader in the same order, on channel 11. Many of
        /// them share a type, so a swapped argument compiles without error.
        /// </summary>
        public static Frame BuildExtendedStatus(uint destinationId, uint word1, uint word2, byte byte1, byte byte2, uint word3, uint word4, byte byte3, byte byte4, uint word5, uint word6, uint word7, byte byte5, byte byte6, uint word8) {
            EncodedHeader body = new EncodedHeader(word1, word2, byte1, byte2, word3, word4, byte3, byte4, word5, word6, word7, byte5, byte6, word8);
            byte[] data = body.ToBytes();
            Frame frame = new Frame(11, 1u, destinationId, data);
            return frame;
        }
        /// <summary>
        /// Takes the same values as BuildExtendedStatus minus word1 and word2, packed as a
        /// DeviceRecord on channel 12.
        /// </summary>
        public static Frame BuildStatusMessage(uint destinationId, byte byte1, byte byte2, uint word3, uint word4, byte byte3, byte byte4, uint word5, uint word6, uint word7, byte byte5, byte byte6, uint word8) {
            DeviceRecord record = new DeviceRecord(byte1, byte2, word3, word4, byte3, byte4, word5, word6, word7, byte5, byte6, word8);
            byte[] data = record.ToBytes();
            Frame frame = new Frame(12, 1u, destinationId, data);
            return frame;
        }
        /// <summary>
        /// Both address slots are the fixed 1u, and index, code and length go out as a PageHeader
        /// on channel 6.
        /// </summary>
        public static Frame BuildShortStatus(byte index, byte code, ushort length) {
            PageHeader pageHeader = new PageHeader(index, code, length);
            byte[] data = pageHeader.ToBytes();
            Frame frame = new Frame(6, 1u, 1u, data);
            return frame;
        }
    }
}
