using System;
using System.Collections.Generic;
using log4net;

namespace CommLink
{
	/// <summary>
	/// Holds only static members; the private constructor blocks instantiation and subclassing
	/// outside this class.
	/// </summary>
	public abstract class FrameCodec
	{
		private FrameCodec()
		{
		} // static class

        private static readonly ILog log = LogManager.GetLogger(typeof(FrameCodec));

        public static Frame Decode(byte[] bytes)
        {
            if (bytes == null) throw new NullReferenceException("bytes");

            int offset = 0;

            // Layout is one channel byte, two 24-bit ids, then the rest as payload, so at least 7
            // bytes are read before any payload.
            byte messageProtocol = bytes[offset++];
            uint testSerialNumber = ByteConverter.GetUint24(bytes, ref offset);
            uint testCounter = ByteConverter.GetUint24(bytes, ref offset);

            byte[] serverPayload = null;
            if (offset < bytes.Length)
            {
                int length = bytes.Length - offset;
                serverPayload = new byte[length];
                Buffer.BlockCopy(bytes, offset, serverPayload, 0, length);
            }
            else serverPayload = new byte[0];

            Frame result = new Frame(messageProtocol, testSerialNumber, testCounter, serverPayload);
            if (log.IsDebugEnabled) log.Debug("GetApiMessage(" + Bytes.ByteToHexBitFiddle(bytes) + ") Result: " + result);
            return result;

        }

        public static byte[] Encode(Frame frame)
        {
            if (frame == null) throw new NullReferenceException("frame");

            int payloadLength = frame.Payload.Length;
            // Only a capacity hint; the byte cast wraps for payloads over 247 bytes, but the list
            // still grows as needed.
            byte capacity = (byte)(8 + payloadLength);
            List<byte> frameBytes = new List<byte>(capacity);

            frameBytes.Add(frame.Channel);
            frameBytes.AddRange(ByteConverter.ToUInt24Bytes(frame.SourceId));
            frameBytes.AddRange(ByteConverter.ToUInt24Bytes(frame.DestinationId));
            if (frame.Payload.Length > 0)
                frameBytes.AddRange(frame.Payload);

            byte[] result = frameBytes.ToArray();
            if (log.IsDebugEnabled) log.Debug("Encode(" + frame + ") Result: " + Bytes.ByteToHexBitFiddle(result));
            return result;
        }

        public static uint ParseHexUInt32(string hex)
        {
            if (hex == null) throw new ArgumentNullException("hex", "hex must not be null");

            byte[] bytes = Bytes.HexBitFiddleToBytes(hex);
            // Every byte is read, most significant first, so "00C00001" and "C00001" both give
            // 0xC00001; more than four bytes do not fit a uint.
            if (bytes.Length > 4) throw new ArgumentException("hex " + hex + " is longer than eight digits", "hex");
            uint result = 0;
            foreach (byte b in bytes)
                result = (result << 8) | b;
            return result;
        }

        public static string FormatHex(uint value)
        {
            // Pads to six hex digits to match a 24-bit value, e.g. 0x1A2B becomes "001A2B"; larger
            // values print more digits.
            string result = string.Format("{0:X6}", value);
            return result;
        }
	}
}
