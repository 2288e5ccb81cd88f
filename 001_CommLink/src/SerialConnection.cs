/*
 * Adapts a SerialPort to the IDevice interface. Byte-level reads and writes go straight to the
 * port and refuse to run while it is closed, so Connect must come first. Frame traffic goes
 * through a MessageWriter and a MessageReader, each given this connection: SendPacket only writes,
 * while ExchangePacket writes a request and then reads a frame back. Disconnect closes and
 * disposes the port.
 */
namespace CommLink
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;

    internal partial class SerialConnection : IDevice
    {
        /// <summary>
        /// Built once from the port name in the constructor and returned unchanged by LastMessage.
        /// </summary>
        private UnimplementedMessage lastMessage;
        private MessageWriter writer;
        private List<PacketReceivedHandler> handlers;
        private MessageReader reader;
        private SerialPort port;
        private static readonly ILog Log;

        static SerialConnection()
        {
            Log = LogManager.GetLogger(typeof(SerialConnection));
        }

        /// <summary>
        /// A null port throws before the reader, writer or message is created.
        /// </summary>
        public SerialConnection(SerialPort port)
        {
            this.handlers = new List<PacketReceivedHandler>();
            if (port == null)
            {
                throw new ArgumentNullException(Strings.Get(0x494d), Strings.Get(0x12));
            }
            this.port = port;
            this.reader = new MessageReader(this);
            this.writer = new MessageWriter(this);
            this.lastMessage = new UnimplementedMessage(port.PortName);
        }

        public bool IsConnected() => 
            this.port.IsOpen;

        public void Connect()
        {
            this.port.Open();
        }

        /// <summary>
        /// SerialPort.ReadByte waits until a byte arrives or the read timeout expires, and a
        /// timeout throws TimeoutException. Only the end-of-stream result -1 makes this method
        /// return false, and in that case value is left untouched.
        /// </summary>
        public bool TryReadByte(ref byte value)
        {
            if (!this.IsConnected())
            {
                throw new PacketFormatException(Strings.Get(0x48b0) + this.port.PortName + Strings.Get(0x483a));
            }
            int num = this.port.ReadByte();
            bool flag1 = false;
            if (num != -1)
            {
                value = (byte) num;
                flag1 = true;
            }
            return flag1;
        }

        public void WriteBytes(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(Strings.Get(0x3a1d), Strings.Get(0x12));
            }
            // Checks run null first, then empty, then connection state, so a bad argument is
            // reported even while the port is closed.
            if (data.Length == 0)
            {
                throw new ArgumentException(Strings.Get(0x3a30));
            }
            if (!this.IsConnected())
            {
                throw new PacketFormatException(Strings.Get(0x485d) + this.port.PortName + Strings.Get(0x483a));
            }
            this.port.Write(data, 0, data.Length);
        }

        public void Reset()
        {
            // Resetting is refused while the reader reports it is mid-read; otherwise the reader's
            // own Reset is called.
            if (this.reader.IsReading)
            {
                throw new ArgumentException(Strings.Get(0x394c));
            }
            this.reader.Reset();
        }

        /// <summary>
        /// Each call returns a new KeyValueStore, and nothing is kept on the connection.
        /// </summary>
        public KeyValueStore GetState() => 
            new KeyValueStore();

        public void SetDeviceCallback(DeviceCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(Strings.Get(0x3c90), Strings.Get(0x12));
            }
            throw new NotImplementedException(Strings.Get(0x4926));
        }

        public void WriteByte(byte value)
        {
            // Checked here with its own message, even though WriteBytes repeats the connection
            // check.
            if (!this.IsConnected())
            {
                throw new PacketFormatException(Strings.Get(0x47f3) + this.port.PortName + Strings.Get(0x483a));
            }
            this.WriteBytes(new byte[] { value });
        }

        public void SetFilter(DevicePredicate filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(Strings.Get(0x3c63), Strings.Get(0x12));
            }
            throw new NotImplementedException(Strings.Get(0x4926));
        }

        public void UnregisterHandler(PacketReceivedHandler handler, bool enabled)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(Strings.Get(0x4901), Strings.Get(0x12));
            }
            throw new NotImplementedException(Strings.Get(0x4926));
        }

        public void RegisterHandler(PacketReceivedHandler handler, bool enabled)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(Strings.Get(0x4901), Strings.Get(0x12));
            }
            throw new NotImplementedException(Strings.Get(0x4926));
        }

        public void SendPacket(Frame frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException(Strings.Get(0xa3), Strings.Get(0x12));
            }
            this.writer.Write(frame);
        }

        public void Disconnect()
        {
            // Calling this on an already-closed port does nothing.
            if (this.port.IsOpen)
            {
                Log.Debug(Strings.Get(0x4751) + this.port.PortName);
                try
                {
                    this.port.Close();
                    this.port.Dispose();
                    // Waits 1000 ms (0x3e8) after closing and disposing, before logging
                    // completion.
                    System.Threading.Thread.Sleep(0x3e8);
                    Log.Debug(Strings.Get(0x477a) + this.port.PortName + Strings.Get(0x4791));
                }
                catch (Exception exception)
                {
                    // Any failure while closing is logged and rethrown as a PortException that
                    // carries the original as its inner exception.
                    string message = Strings.Get(0x47ba) + this.port.PortName;
                    Log.Error(message, exception);
                    throw new PortException(message, exception);
                }
            }
        }

        public Frame ExchangePacket(Frame request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(Strings.Get(0x200f), Strings.Get(0x12));
            }
            // The write completes before the read starts, so the returned frame is whatever the
            // reader produces after the request has been sent.
            this.writer.Write(request);
            return this.reader.ReadFrame();
        }

        public Message LastMessage =>
            this.lastMessage;
    }
}
