namespace CommLink
{
    using System;

    /// <summary>
    /// The raw byte members of SerialConnection: buffers, block reads and writes.
    /// </summary>
    internal partial class SerialConnection
    {
        /// <summary>
        /// Whether the port can run at the given baud rate; SerialPort takes any positive rate and
        /// leaves the rest to the driver.
        /// </summary>
        public bool IsSupported(int baudRate) =>
            baudRate > 0;

        public int GetBufferedCount() =>
            this.port.BytesToRead;

        /// <summary>
        /// Reads up to count bytes into the start of buffer and returns how many were read.
        /// </summary>
        public int ReadBuffer(byte[] buffer, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            return this.port.Read(buffer, 0, count);
        }

        /// <summary>
        /// Returns every byte received and not yet read, possibly none.
        /// </summary>
        public byte[] ReadResponse()
        {
            byte[] buffer = new byte[this.port.BytesToRead];
            int read = this.port.Read(buffer, 0, buffer.Length);
            Array.Resize(ref buffer, read);
            return buffer;
        }

        public void SendBytes(byte[] data)
        {
            this.WriteBytes(data);
        }

        /// <summary>
        /// Drops what is waiting in both directions, and any frame begun.
        /// </summary>
        public void Flush()
        {
            this.port.DiscardInBuffer();
            this.port.DiscardOutBuffer();
            this.reader.Reset();
        }
    }
}
