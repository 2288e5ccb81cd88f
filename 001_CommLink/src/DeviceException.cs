/*
 * DeviceException reports a failed call of the FTDI driver with its status; PortException a
 * failure of a serial port.
 */
using System;
using FTD2XX_NET;

namespace CommLink {
    public class DeviceException : Exception {
        public DeviceException(FTDI.FT_STATUS status, string message) : base(message + " (" + status + ")") {
        }
    }

    public class PortException : Exception {
        public PortException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
