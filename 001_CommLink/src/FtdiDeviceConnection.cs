namespace CommLink
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using FTD2XX_NET;

    using log4net;

    /// <summary>
    /// A link to one FTDI device through the D2XX driver. Frames go out and come in as MessageWriter
    /// and MessageReader frame them. Once handlers are registered, Connect starts a receive thread
    /// that hands every frame read to them; Disconnect stops it.
    /// </summary>
    public class FtdiDeviceConnection : IDevice
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FtdiDeviceConnection));

        private FTDI ftdi;
        private FtdiDeviceIdentity identity;
        private MessageReader reader;
        private MessageWriter writer;
        private List<KeyValuePair<PacketReceivedHandler, bool>> handlers = new List<KeyValuePair<PacketReceivedHandler, bool>>();
        private DevicePredicate filter;
        private DeviceCallback deviceCallback;
        private volatile Thread receiveThread;

        public FtdiDeviceConnection(FTDI ftdi, FtdiDeviceIdentity identity)
        {
            if (ftdi == null) throw new ArgumentNullException(nameof(ftdi));
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            this.ftdi = ftdi;
            this.identity = identity;
            this.reader = new MessageReader(this);
            this.writer = new MessageWriter(this);
        }

        public Message LastMessage
        {
            get { return identity; }
        }

        public bool IsConnected()
        {
            return ftdi.IsOpen;
        }

        /// <summary>
        /// Opens the device unless it is open. When handlers are registered and no receive thread
        /// runs, it then asks the filter (if one is set) and starts the thread if the filter agrees.
        /// </summary>
        public void Connect()
        {
            if (!ftdi.IsOpen)
            {
                CheckStatus(ftdi.OpenBySerialNumber(identity.SerialNumber), "Open " + identity.SerialNumber);
                Log.Debug("Opened " + identity.SerialNumber);
            }
            lock (handlers)
            {
                if (handlers.Count == 0 || receiveThread != null) return;
            }
            if (filter != null && !filter(this)) return;
            Thread thread = new Thread(ReceiveLoop);
            thread.IsBackground = true;
            thread.Name = "Receive " + identity.SerialNumber;
            receiveThread = thread;
            thread.Start();
        }

        /// <summary>
        /// The settings that DeviceSettings reads, in its order: line speed, data bits, stop bits,
        /// parity, flow control and the read and write timeouts in milliseconds.
        /// </summary>
        public void Configure(uint baudRate, byte dataBits, byte stopBits, byte parity, ushort flowControl, uint readTimeout, uint writeTimeout)
        {
            CheckStatus(ftdi.SetBaudRate(baudRate), "Set baud rate " + baudRate);
            CheckStatus(ftdi.SetDataCharacteristics(dataBits, stopBits, parity), "Set data characteristics");
            // XON and XOFF are the usual DC1 and DC3 characters.
            CheckStatus(ftdi.SetFlowControl(flowControl, 0x11, 0x13), "Set flow control " + flowControl);
            CheckStatus(ftdi.SetTimeouts(readTimeout, writeTimeout), "Set timeouts");
        }

        /// <summary>
        /// Stops the receive thread and closes the device; nothing happens when it is closed.
        /// </summary>
        public void Disconnect()
        {
            receiveThread = null;
            if (ftdi.IsOpen)
            {
                CheckStatus(ftdi.Close(), "Close " + identity.SerialNumber);
                Log.Debug("Closed " + identity.SerialNumber);
            }
        }

        public void SendPacket(Frame packet)
        {
            if (packet == null) throw new ArgumentNullException(nameof(packet));
            writer.Write(packet);
        }

        /// <summary>
        /// Writes the frame and returns the next frame read (null when none comes within the read
        /// timeout). While the receive thread runs, call it only from a handler, or the two readers
        /// take each other's frames.
        /// </summary>
        public Frame ExchangePacket(Frame packet)
        {
            if (packet == null) throw new ArgumentNullException(nameof(packet));
            writer.Write(packet);
            return reader.ReadFrame();
        }

        /// <summary>
        /// The flag is kept with the handler, so that it is removed with the flag it was added with.
        /// </summary>
        public void RegisterHandler(PacketReceivedHandler handler, bool flag)
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            lock (handlers)
            {
                handlers.Add(new KeyValuePair<PacketReceivedHandler, bool>(handler, flag));
            }
        }

        public void UnregisterHandler(PacketReceivedHandler handler, bool flag)
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            lock (handlers)
            {
                handlers.Remove(new KeyValuePair<PacketReceivedHandler, bool>(handler, flag));
            }
        }

        /// <summary>
        /// Asked by Connect before the receive thread starts; false keeps it from starting.
        /// </summary>
        public void SetFilter(DevicePredicate filter)
        {
            this.filter = filter;
        }

        /// <summary>
        /// Called when the receive thread stops because the device failed.
        /// </summary>
        public void SetDeviceCallback(DeviceCallback callback)
        {
            this.deviceCallback = callback;
        }

        /// <summary>
        /// Drops a frame begun; refused while a frame is being read.
        /// </summary>
        public void Reset()
        {
            if (reader.IsReading)
            {
                throw new InvalidOperationException("Cannot reset " + identity.SerialNumber + " while a frame is being read");
            }
            reader.Reset();
        }

        /// <summary>
        /// Whether the chip can run at the given baud rate (up to 3 MBaud).
        /// </summary>
        public bool IsSupported(int baudRate)
        {
            return baudRate > 0 && baudRate <= 3000000;
        }

        public void WriteByte(byte value)
        {
            WriteBytes(new byte[] { value });
        }

        public void WriteBytes(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            uint written = 0;
            CheckStatus(ftdi.Write(data, data.Length, ref written), "Write to " + identity.SerialNumber);
            if (written != data.Length)
            {
                throw new DeviceException(FTDI.FT_STATUS.FT_IO_ERROR, "Wrote " + written + " of " + data.Length + " bytes to " + identity.SerialNumber);
            }
        }

        /// <summary>
        /// False when no byte came within the read timeout.
        /// </summary>
        public bool TryReadByte(ref byte value)
        {
            byte[] buffer = new byte[1];
            if (ReadBuffer(buffer, 1) != 1) return false;
            value = buffer[0];
            return true;
        }

        public int GetBufferedCount()
        {
            uint count = 0;
            CheckStatus(ftdi.GetRxBytesAvailable(ref count), "Read queue of " + identity.SerialNumber);
            return (int)count;
        }

        /// <summary>
        /// Reads up to count bytes into the start of buffer, waiting at most the read timeout, and
        /// returns how many were read.
        /// </summary>
        public int ReadBuffer(byte[] buffer, int count)
        {
            uint read = 0;
            CheckStatus(ftdi.Read(buffer, (uint)count, ref read), "Read from " + identity.SerialNumber);
            return (int)read;
        }

        public KeyValueStore GetState()
        {
            return new KeyValueStore();
        }

        /// <summary>
        /// Returns every byte received and not yet read, possibly none.
        /// </summary>
        public byte[] ReadResponse()
        {
            byte[] buffer = new byte[GetBufferedCount()];
            Array.Resize(ref buffer, ReadBuffer(buffer, buffer.Length));
            return buffer;
        }

        public void SendBytes(byte[] data)
        {
            WriteBytes(data);
        }

        /// <summary>
        /// Drops what is waiting in both directions, and any frame begun.
        /// </summary>
        public void Flush()
        {
            CheckStatus(ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX | FTDI.FT_PURGE.FT_PURGE_TX), "Purge " + identity.SerialNumber);
            reader.Reset();
        }

        /// <summary>
        /// Runs until Disconnect or another Connect's thread replaces it. Timestamps are DateTime
        /// ticks, as PageRecord counts them. A frame the codec refuses is logged and dropped; a
        /// handler that throws is logged and the others still get the frame; a device that fails
        /// ends the thread and is reported to the device callback.
        /// </summary>
        private void ReceiveLoop()
        {
            try
            {
                while (receiveThread == Thread.CurrentThread)
                {
                    Frame frame;
                    try
                    {
                        frame = reader.ReadFrame();
                    }
                    catch (ArgumentException e)
                    {
                        Log.Error("Dropped a frame from " + identity.SerialNumber + " that the codec refuses", e);
                        continue;
                    }
                    if (frame == null) continue;
                    long time = DateTime.Now.Ticks;
                    KeyValuePair<PacketReceivedHandler, bool>[] current;
                    lock (handlers)
                    {
                        current = handlers.ToArray();
                    }
                    foreach (KeyValuePair<PacketReceivedHandler, bool> handler in current)
                    {
                        try
                        {
                            handler.Key(frame, this, time);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Handler failed on " + frame, e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (receiveThread != Thread.CurrentThread) return;
                receiveThread = null;
                Log.Error("Receiving from " + identity.SerialNumber + " failed", e);
                if (deviceCallback != null) deviceCallback(this);
            }
        }

        private static void CheckStatus(FTDI.FT_STATUS status, string message)
        {
            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new DeviceException(status, message);
            }
        }
    }
}
