/*
 * STAND-IN, not FTDI's library. FTD2XX_NET is the managed wrapper of FTDI's D2XX USB driver, which
 * no package registry here serves. This assembly holds only the members that LivePolling calls
 * (001_CommLink and 003's DeviceController), written from those callers.
 *
 * With no setting it lists no device. The environment variable LIVEPOLLING_SIM_RECEIVER names
 * simulated receivers, each as serial number, description, input path and output path:
 *
 *   LIVEPOLLING_SIM_RECEIVER="HUB0001,Keypad receiver,/tmp/hub.in,/tmp/hub.out[;SERIAL,...]"
 *
 * An opened device reads the bytes that are written to its input path (a file or a named pipe
 * made with mkfifo) after it was opened, and Write appends to its output path. Nothing is made
 * up: every byte read is one that a person or a test wrote, every byte written lands in the file.
 */
using System;
using System.Collections.Generic;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INVALID_PARAMETER
        }

        public class FT_DEVICE_INFO_NODE
        {
            public uint Flags;
            public uint Type;
            public uint ID;
            public uint LocId;
            public string SerialNumber;
            public string Description;
        }

        public class FT_FLAGS
        {
            /// <summary>
            /// Set in a device list entry while the device is open.
            /// </summary>
            public const uint FT_FLAGS_OPENED = 1;
        }

        public class FT_PURGE
        {
            public const uint FT_PURGE_RX = 1;
            public const uint FT_PURGE_TX = 2;
        }

        private static uint vendorId;
        private static uint productId;

        private SimulatedReceiver device;
        private uint readTimeout;

        public bool IsOpen
        {
            get { return device != null; }
        }

        public FT_STATUS SetVIDPID(uint vid, uint pid)
        {
            vendorId = vid;
            productId = pid;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)SimulatedReceiver.List().Count;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Fills the list with one entry per device, up to the list's length.
        /// </summary>
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (devicelist == null) return FT_STATUS.FT_INVALID_PARAMETER;
            List<SimulatedReceiver> devices = SimulatedReceiver.List();
            for (int i = 0; i < devicelist.Length && i < devices.Count; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE
                {
                    Flags = devices[i].IsOpen ? FT_FLAGS.FT_FLAGS_OPENED : 0,
                    ID = (vendorId << 16) | productId,
                    LocId = (uint)(i + 1),
                    SerialNumber = devices[i].SerialNumber,
                    Description = devices[i].Description
                };
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// A device can be open through one FTDI object at a time, as with the driver.
        /// </summary>
        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            SimulatedReceiver found = SimulatedReceiver.List().Find(d => d.SerialNumber == serialnumber);
            if (found == null) return FT_STATUS.FT_DEVICE_NOT_FOUND;
            if (!found.Open()) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            device = found;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            device.Close();
            device = null;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Waits until numBytesToRead bytes have arrived or the read timeout (0: none) has passed,
        /// then hands over what has arrived.
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            SimulatedReceiver open = device;
            if (open == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (dataBuffer == null || numBytesToRead > dataBuffer.Length) return FT_STATUS.FT_INVALID_PARAMETER;
            int read = open.Read(dataBuffer, (int)numBytesToRead, (int)readTimeout);
            if (read < 0) return FT_STATUS.FT_IO_ERROR;
            numBytesRead = (uint)read;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (dataBuffer == null || numBytesToWrite > dataBuffer.Length) return FT_STATUS.FT_INVALID_PARAMETER;
            try
            {
                device.Write(dataBuffer, numBytesToWrite);
            }
            catch (System.IO.IOException)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            RxQueue = (uint)device.Available;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Drops the bytes received and not yet read. Written bytes are never held back, so there is
        /// nothing to drop on the transmit side.
        /// </summary>
        public FT_STATUS Purge(uint purgemask)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if ((purgemask & FT_PURGE.FT_PURGE_RX) != 0) device.DropReceived();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            readTimeout = ReadTimeout;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Line settings mean nothing to a file or a pipe; they are accepted on an open device.
        /// </summary>
        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
