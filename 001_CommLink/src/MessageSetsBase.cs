using System.Collections;
using System.Collections.Generic;

namespace CommLink
{
    /// <summary>
    /// Represents the interface that all objects that have a byte[] contents can implement. It defines
    /// how such a class should go about creating a byte array message buffer from itself.
    /// </summary>
    public interface IBinaryPacket
    {
        /// <summary>
        /// Converts the data in this packet to a byte[]- i.e. the logical serialisation
        /// </summary>
        /// <returns>
        /// Data in this object that's able to be sent as binary
        /// </returns>
        byte[] ToBytes();
    }

    /// <summary>
    /// Identifies packets that have a sequence number associated with them.
    /// </summary>
    public interface ISequenced : IBinaryPacket
    {
        byte SequenceNumber { get; }
    }

    /// <summary>
    /// Identifies packets that have a transmit attempt associated with them.
    /// </summary>
    public interface ITransmittable : IBinaryPacket
    {
        byte TxAttempt { get; }
    }

    /// <summary>
    /// A payload combines a sequence number, a transmit attempt and its selection IDs.
    /// UserSelectionPacket is one example.
    /// </summary>
    public interface IPacketPayload : IBinaryPacket,
                                      ISequenced,
                                      ITransmittable
    {
        byte[] SelectionBytes { get; }
    }

    public interface IPacketCodec
    {
        /// <summary>
        /// Gets the byte code that identifies the packet type that this interface expects to convert.
        /// </summary>
        byte CommLinkSubmitPacketType { get; }

        IPacketPayload Parse(byte[] data);

        /// <summary>
        /// Returns whether decoding succeeded. Output holds the decoded bytes.
        /// </summary>
        bool TryDecode(IPacketPayload payload, System.Collections.Generic.IList<IPacketPayload> payloads, byte[] input, out byte[] output);

        /// <summary>
        /// Used to determine incoming data and convert it to its equivalent commstack representation
        /// </summary>
        object DecodeObject(byte[] data);
    }
}
