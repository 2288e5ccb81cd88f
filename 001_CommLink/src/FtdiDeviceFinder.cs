/*
 * Lists FTDI USB devices through the FTD2XX_NET driver wrapper, keeps those whose serial number
 * matches a regular expression, and can wrap matches in FtdiDeviceConnection objects.
 * GetAllDevices asks the driver for a device count and then for the info list; GetDevicesMatching,
 * FindFirstDevice and CreateConnectionsMatching all build on that list. Any driver status other
 * than FT_OK becomes a DeviceException. Each call enumerates again, since nothing is cached
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommLink
{
    using System.Text.RegularExpressions;

    using FTD2XX_NET;

    using log4net;

    public class FtdiDeviceFinder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FtdiDeviceFinder));

        /// <summary>
        /// Get the first matching FTDI device
        /// </summary>
        /// <param name="serialPattern"></param>
        /// <returns></returns>
        public FTDI.FT_DEVICE_INFO_NODE FindFirstDevice(string serialPattern)
        {
            if (serialPattern == null) throw new ArgumentNullException(nameof(serialPattern));
            var l_devices = GetDevicesMatching(serialPattern);
            FTDI.FT_DEVICE_INFO_NODE l_valueOrDefault;
            // Returns the first match in driver order, or null when nothing matches, so callers
            // must check for null.
            if (l_devices.Count > 0)
            {
                l_valueOrDefault = l_devices.ElementAt(0);
            }
            else
            {
                l_valueOrDefault = null;
            }

            return l_valueOrDefault;
        }

        public List<FTDI.FT_DEVICE_INFO_NODE> GetDevicesMatching(string serialPattern)
        {
            if (serialPattern == null) throw new ArgumentNullException(nameof(serialPattern));
            var l_list = GetAllDevices().ToList();
            var l_ret = FilterBySerialPattern(l_list, serialPattern);
            return l_ret;
        }

        public List<FTDI.FT_DEVICE_INFO_NODE> FilterBySerialPattern(List<FTDI.FT_DEVICE_INFO_NODE> devices, string serialPattern)
        {
            if (devices == null) throw new ArgumentNullException(nameof(devices));
            if (serialPattern == null) throw new ArgumentNullException(nameof(serialPattern));
            var l_list = new List<FTDI.FT_DEVICE_INFO_NODE>();
            // The pattern is not anchored, so "AB" matches any serial containing AB; use ^ and $
            // for an exact match. An invalid pattern throws from the Regex constructor, and an
            // empty pattern matches every device that has a serial.
            var l_regex = new Regex(serialPattern);
            foreach (var l_device in devices)
            {
                // Devices with no serial number are skipped because Regex.IsMatch throws on null
                // input.
                if (l_device.SerialNumber == null) continue;
                if (!l_regex.IsMatch(l_device.SerialNumber)) continue;
                l_list.Add(l_device);
            }

            return l_list;
        }

        public List<FtdiDeviceConnection> CreateConnectionsMatching(string deviceName, string serialPattern)
        {
            if (deviceName == null) throw new ArgumentNullException(nameof(deviceName));
            if (serialPattern == null) throw new ArgumentNullException(nameof(serialPattern));
            var l_devices = new List<FtdiDeviceConnection>();
            var l_deviceParams = GetDevicesMatching(serialPattern);
            foreach (var l_deviceParam in l_deviceParams)
            {
                // Each connection gets its own FTDI instance, so no two connections share a driver
                // object.
                var l_ftdi = new FTDI();
                // The serial number from the info node is passed as the identity, together with
                // the node itself.
                var l_device = new FtdiDeviceConnection(l_ftdi, new FtdiDeviceIdentity(l_deviceParam.SerialNumber, l_deviceParam));
                l_devices.Add(l_device);
            }

            return l_devices;
        }

        public FTDI.FT_DEVICE_INFO_NODE[] GetAllDevices()
        {
            // Enumeration takes two steps: query the count, then allocate an array of that size
            // for the driver to fill.
            uint l_numDevices = 0;
            FTDI.FT_STATUS l_status = FTDI.FT_STATUS.FT_OK;
            FTDI l_ftdi = new FTDI();
            // Only the count query is timed, and the duration is written to the debug log.
            System.DateTime l_start1 = DateTime.Now;
            l_status = l_ftdi.GetNumberOfDevices(ref l_numDevices);
            System.TimeSpan l_duration1 = DateTime.Now - l_start1;
            CheckStatus(l_status, "Network failure");
            Log.Debug("GetNumberOfDevicesByUsbVid duration:" + l_duration1.TotalSeconds + "s");
            // When no devices are present, an empty array is returned and GetDeviceList is never
            // called.
            if (l_numDevices == 0) return new FTDI.FT_DEVICE_INFO_NODE[0];
            var l_devices = new FTDI.FT_DEVICE_INFO_NODE[l_numDevices];
            l_status = l_ftdi.GetDeviceList(l_devices);
            CheckStatus(l_status, "Error getting device list");
            Log.Debug("Num devices found: " + l_devices.Count());
            for (uint i = 0; i < l_numDevices; ++i)
            {
                Log.Debug(
                    "Device found id:" + i + " " + l_devices[i].SerialNumber + " flags:"
                    + string.Format("0x{0:X}", l_devices[i].Flags) + " Type:" + l_devices[i].Type + " ID:"
                    + string.Format("0x{0:X}", l_devices[i].ID) + " LocID:" + string.Format("0x{0:X}", l_devices[i].LocId)
                    + " desc:" + l_devices[i].Description);
            }

            return l_devices;
        }

        public FtdiDeviceConnection CreateConnection(FtdiDeviceIdentity identity)
        {
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            var l_ftdi = new FTDI();
            // Unlike CreateConnectionsMatching, the identity comes from the caller rather than
            // from enumeration.
            var l_device = new FtdiDeviceConnection(l_ftdi, identity);
            Log.Debug("Opened - " + identity.SerialNumber);
            return l_device;
        }

        private void CheckStatus(FTDI.FT_STATUS status, string message)
        {
            // The driver status and the given message are carried in the DeviceException so
            // callers can tell which step failed.
            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new DeviceException(status, message);
            }
        }
    }
}
