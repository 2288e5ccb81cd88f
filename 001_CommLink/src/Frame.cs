using System;
using Util;

namespace CommLink
{
// 数据包发送给众筹工位 Mail包后有回传
public class Frame
{
	private uint sourceId;

	// 邮寄ID.
	private uint destinationId;

	// 接收器ID.
	private byte channel;

	// 邮包数据内容
	private byte[] payload;

	public Frame(byte channel, string sourceIdHex, string destinationIdHex, byte[] payload)
		: this(channel, FrameCodec.ParseHexUInt32(sourceIdHex), FrameCodec.ParseHexUInt32(destinationIdHex), payload)
	{
	}

	public Frame(byte channel, uint sourceId, uint destinationId, byte[] payload)
	{
		// A byte cannot be negative, so this only rejects channel 0.
		if (channel <= 0)
			throw new ArgumentException("receiver id:" + channel + " must greater than 0");
		if (payload == null)
			throw new ArgumentException("data payload can't be null");
		// Lengths 0 to 255 pass, so the length always fits in one byte.
		if (payload.Length > 255)
			throw new ArgumentException("data payload length " + payload.Length + " must less than 255");
		this.channel = channel;
		this.sourceId = sourceId;
		this.destinationId = destinationId;
		// The array is copied so later changes by the caller do not alter this frame.
		this.payload = (byte[])payload.Clone();
	}

	public Frame(byte channel, string sourceIdHex, string destinationIdHex)
		: this(channel, FrameCodec.ParseHexUInt32(sourceIdHex), FrameCodec.ParseHexUInt32(destinationIdHex))
	{
	}

	public Frame(byte channel, uint sourceId, uint destinationId)
	{
		if (channel <= 0)
			throw new ArgumentException("receiver id:" + channel + " must greater than 0");
		this.channel = channel;
		this.sourceId = sourceId;
		this.destinationId = destinationId;
		// A frame built without a payload carries an empty array, never null, so Payload and
		// ToString always have an array to work on.
		payload = new byte[0];
	}

	public uint SourceId
	{
		get {
				return this.sourceId;
			}
	}

	public string SourceIdHex
	{
		get {
				return FrameCodec.FormatHex(this.sourceId);
			}
	}

	public uint DestinationId
	{
		get {
				return this.destinationId;
			}
	}

	public string DestinationIdHex
	{
		get {
				return FrameCodec.FormatHex(this.destinationId);
			}
	}

	public byte Channel
	{
		get {
				return this.channel;
			}
	}

	public byte[] Payload
	{
		get {
				// A copy is returned so callers cannot change the stored payload.
				return (byte[])this.payload.Clone();
			}
	}

	public override string ToString()
	{
		// The channel is padded to eight hex digits like the ids, e.g. channel 5 prints as
		// 0x00000005.
		return "Receiver{" + ("ReceiverId=" + string.Format("0x{0:x8}", new object[] {this.channel}) + ",") + ("SerialNumber=" + string.Format("0x{0:x8}", new object[] {this.sourceId}) + ",") + ("MailNo=" + string.Format("0x{0:x8}", new object[] {this.destinationId}) + ",") + ("DataPayload=" + Bytes.ToHexString(this.payload)) + "}";
	}
}
}
