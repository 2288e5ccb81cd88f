using System;
using System.Collections.Generic;
using System.Linq;

namespace CommLink
{
	// 众筹5100 下载数据包
	public class Session
	{
		// Serial Number.
		private uint address;

		// Mail no.
		private uint peerAddress;

		// Crowd command packet handler.
		private IPacketCodec codec;

		// Mail next step packet.
		private byte[] selection;

		// Mail packet content if  packet is available , as for some packet , packet would be converted to other packet content.
		private object result;

		// Is Mail packet is complete.
		private bool isComplete;
		private List<IPacketPayload> packets = new List<IPacketPayload>();

		public Session(uint address, uint peerAddress, IPacketPayload firstPacket, IPacketCodec codec)
		{
			// The range is 0xC00000 to 0xCFFFFF inclusive, so only addresses with 0xC in the top
			// hex digit of a 24-bit value are accepted.
			if (address < 12582912 || address > 13631487)
				throw new ArgumentException("Serial Number:" + address + " must between " + 12582912u + " and " + 13631487u);
			if (address == peerAddress)
				throw new ArgumentException("Serial Number duplicates with mail id:" + address);
			if (firstPacket == null)
				throw new ArgumentNullException("Input Payload can't null");
			if (codec == null)
				throw new ArgumentNullException("packet offset can't be null");
			this.address = address;
			this.peerAddress = peerAddress;
			// The first packet is stored here, so the packet list is never empty and Last() in
			// LastSequenceNumber cannot fail.
			this.packets.Add(firstPacket);
			this.selection = firstPacket.SelectionBytes;
			this.isComplete = false;
			this.codec = codec;
		}

		// 序列号.
		public uint Address
		{
			get {
					return this.address;
				}
		}

		// 序列号HEX.
		public string AddressHex
		{
			get {
					return FrameCodec.FormatHex(this.address);
				}
		}

		// 邮寄id.
		public uint PeerAddress
		{
			get {
					return this.peerAddress;
				}
		}

		// 邮寄id HEX.
		public string PeerAddressHex
		{
			get {
					return FrameCodec.FormatHex(this.peerAddress);
				}
		}

		public byte PacketType
		{
			get {
					return codec.CommLinkSubmitPacketType;
				}
		}

		public void Submit(IPacketPayload packet)
		{
			if (packet == null)
				throw new ArgumentException("Packet must not be null");
			// Once a session is complete it accepts no more packets.
			if (isComplete)
				throw new ArgumentException("Packet already completed.SN:" + this.AddressHex + ":" + this.PeerAddressHex + ".");
			// The codec sees only the earlier packets, because the current packet is added after
			// decoding. The selection it returns replaces the stored one.
			this.isComplete = this.codec.TryDecode(packet, this.packets, this.selection, out this.selection);
			this.packets.Add(packet);
			// Result stays null until the decode reports completion.
			if (this.isComplete)
				this.result = this.codec.DecodeObject(this.selection);
		}

		public byte LastSequenceNumber
		{
			get {
					return this.packets.Last().SequenceNumber;
				}
		}

		public byte NextSequenceNumber
		{
			get {
					// Sequence numbers wrap within 0 to 15, e.g. 3 gives 4 and 15 gives 0. Any
					// value above 15 also gives 0.
					byte b = this.LastSequenceNumber < 15 ? (byte)(this.LastSequenceNumber + 1) : (byte)0;
					return b;
				}
		}

		public object Result
		{
			get {
					return this.result;
				}
		}

		public bool IsComplete
		{
			get {
					return this.isComplete;
				}
		}
	}
}
