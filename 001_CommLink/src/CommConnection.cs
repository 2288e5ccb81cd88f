using System.IO.Ports;
using log4net;

namespace CommLink
{
    public delegate void DeviceCallback(IDevice device);
    public delegate bool DevicePredicate(IDevice device);
    /// <summary>
    /// Receives the frame, the device it arrived on, and a time value.
    /// </summary>
    public delegate void PacketReceivedHandler(Frame packet, IDevice device, long time);

    public enum PowerState
    {
        Off = 0,
        On = 1,
    }

    /// <summary>
    /// These values span 0 to 15, the same range as a four-bit field.
    /// </summary>
    public enum ResultCode
    {
        Code0 = 0,
        Code1 = 1,
        Code2 = 2,
        Code3 = 3,
        Code4 = 4,
        Code5 = 5,
        Code6 = 6,
        Code7 = 7,
        Code8 = 8,
        Code9 = 9,
        Code10 = 10,
        Code11 = 11,
        Code12 = 12,
        Code13 = 13,
        Code14 = 14,
        Code15 = 15,
    }

    /// <summary>
    /// Defines the operations that can be done on a device that's been opened.
    /// </summary>
    public interface IDevice
    {
        Message LastMessage { get; }

        /// <summary>
        /// Sends without waiting. ExchangePacket returns a reply frame.
        /// </summary>
        void SendPacket(Frame packet);

        Frame ExchangePacket(Frame packet);

        /// <summary>
        /// Register and unregister each take the same flag, so a handler should be removed with the
        /// flag it was added with.
        /// </summary>
        void RegisterHandler(PacketReceivedHandler handler, bool flag);

        void UnregisterHandler(PacketReceivedHandler handler, bool flag);

        void SetFilter(DevicePredicate filter);

        void SetDeviceCallback(DeviceCallback callback);

        /// <summary>
        /// A function to check whether the device driver is open
        /// </summary>
        bool IsConnected();

        void Connect();

        void Disconnect();

        void Reset();

        bool IsSupported(int value);

        /// <summary>
        /// Writes a single byte to the connection
        /// </summary>
        void WriteByte(byte value);

        /// <summary>
        /// Writes multiple bytes to the comm connection
        /// </summary>
        void WriteBytes(byte[] data);

        /// <summary>
        /// Attempts to read a byte from the connection into the given byte variable.
        /// </summary>
        bool TryReadByte(ref byte value);

        /// <summary>
        /// Returns the number of bytes in the receive buffer
        /// </summary>
        int GetBufferedCount();

        /// <summary>
        /// Reads bytes from the receive buffer into the given array.
        /// </summary>
        int ReadBuffer(byte[] buffer, int count);

        KeyValueStore GetState();

        byte[] ReadResponse();

        void SendBytes(byte[] data);

        void Flush();
    }
}
