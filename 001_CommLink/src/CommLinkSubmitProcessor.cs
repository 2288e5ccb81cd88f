/*
 * Handles packets with type code 0xAD as ResponseFrame objects. Each frame's selection bytes are
 * added to the end of a growing response buffer, and the frame reports whether the response is
 * complete. Parse builds a frame from raw bytes. TryDecode takes a parsed frame and joins its
 * bytes to the buffer. DecodeObject turns finished bytes into text and logs their hex form.
 */
using System;
using log4net;

namespace CommLink
{
    public class CommLinkSubmitProcessor : IPacketCodec
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommLinkSubmitProcessor));

        public byte CommLinkSubmitPacketType
        {
            get
            {
                // Fixed type code that identifies the packets this codec accepts.
                return 0xAD;
            }
        }

        public IPacketPayload Parse(byte[] packetBytes)
        {
            if (packetBytes == null)
            {
                throw new System.ArgumentNullException("StatusUpdate bytes is null");
            }

            // All parsing is done by ResponseFrame.Parse; this method only rejects null input.
            var updateStatus = ResponseFrame.Parse(packetBytes);

            return updateStatus;
        }

        public bool TryDecode(IPacketPayload currentPacket, System.Collections.Generic.IList<IPacketPayload> packets, byte[] responseBytes, out byte[] combinedBytes)
        {
            if (currentPacket == null)
            {
                throw new System.ArgumentNullException("currentPacket is null");
            }

            if (!(currentPacket is ResponseFrame))
            {
                throw new System.ArgumentException("currentPacket is of type " + currentPacket.GetType().FullName + " and must be of type " + typeof(ResponseFrame).FullName);
            }

            if (packets == null)
            {
                throw new System.ArgumentNullException("StatusUpdate packets is null");
            }

            // An empty list throws ArgumentNullException, not ArgumentException. Past this check
            // the list's contents are never read.
            if (packets.Count == 0)
            {
                throw new System.ArgumentNullException("StatusUpdate packets count "+ packets.Count + " must be greater than 0");
            }

            if (responseBytes == null)
            {
                throw new System.ArgumentNullException("responseBytes is null");
            }

            var updateStatus = this.ToResponseFrame(currentPacket);
            var submitBytes = updateStatus.SelectionBytes;
            
            // The result is the existing response bytes followed by this frame's selection bytes.
            // For example, 4 existing bytes and 3 new ones give a 7-byte array with the new bytes
            // at indexes 4 to 6. responseBytes is left unchanged, so the caller must keep
            // combinedBytes as the running buffer.
            combinedBytes = new byte[responseBytes.Length + submitBytes.Length];

            System.Array.Copy(responseBytes, combinedBytes, responseBytes.Length);
            int startIndex = responseBytes.Length;
            System.Array.Copy(submitBytes, 0, combinedBytes, startIndex, submitBytes.Length);

            // The return value is the frame's Completed flag, not a success flag; combinedBytes is
            // filled whenever the method returns.
            var completed = updateStatus.Completed;

            return completed;
        }

        /// <summary>
        /// Checks the type again so the cast below can never throw InvalidCastException.
        /// </summary>
        private ResponseFrame ToResponseFrame(IPacketPayload packet)
        {
            if (!(packet is ResponseFrame))
            {
                throw new System.ArgumentException("currentPacket is of type " + packet.GetType().FullName + " and must be of type " + typeof(ResponseFrame).FullName);
            }

            return (ResponseFrame)packet;
        }

        /// <summary>
        /// Returns the object as a string.
        /// </summary>
        /// <param name="data">Bytes of the data</param>
        /// <returns></returns>
        public object DecodeObject(byte[] data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data is null");
            }

            // The hex string is used only for logging. The result is the UTF-8 decoding of the
            // whole array, so invalid byte sequences become replacement characters.
            var bytes = Bytes.ToHexString(data);
            Log.Debug("DecodeObject bytes as hex: " + bytes);
            var result = System.Text.Encoding.UTF8.GetString(data);
            Log.Debug("DecodeObject (" + bytes + ") - " + result);

            return result;
        }
    }
}
