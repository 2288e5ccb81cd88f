using System.Collections.Generic;
using log4net;

namespace CommLink
{
    /// <summary>
    /// Reads frames from a device byte by byte. On the wire a frame is one byte holding the payload
    /// length, then the bytes of FrameCodec.Encode: channel, source and destination (three bytes
    /// each, most significant first) and the payload.
    /// </summary>
    internal class MessageReader
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MessageReader));

        /// <summary>
        /// Length byte, channel and the two ids come before the payload.
        /// </summary>
        private const int HeaderLength = 8;

        private IDevice device;
        private List<byte> partial = new List<byte>();
        private volatile bool reading;

        public MessageReader(IDevice device)
        {
            if (device == null) throw new System.ArgumentNullException("device");
            this.device = device;
        }

        /// <summary>
        /// True while ReadFrame runs.
        /// </summary>
        public bool IsReading
        {
            get { return reading; }
        }

        /// <summary>
        /// Drops the bytes of a frame that has begun to arrive but is not complete.
        /// </summary>
        public void Reset()
        {
            lock (partial)
            {
                if (partial.Count > 0) Log.Debug("Dropped " + partial.Count + " bytes of an incomplete frame");
                partial.Clear();
            }
        }

        /// <summary>
        /// Returns the next whole frame, or null when the device has no more bytes for now (a read
        /// timeout or the end of the stream); the bytes of a frame begun stay for the next call.
        /// </summary>
        public Frame ReadFrame()
        {
            lock (partial)
            {
                reading = true;
                try
                {
                    byte value = 0;
                    while (partial.Count == 0 || partial.Count < HeaderLength + partial[0])
                    {
                        if (!device.TryReadByte(ref value)) return null;
                        partial.Add(value);
                    }
                    byte[] frameBytes = partial.GetRange(1, partial.Count - 1).ToArray();
                    partial.Clear();
                    return FrameCodec.Decode(frameBytes);
                }
                finally
                {
                    reading = false;
                }
            }
        }
    }
}
