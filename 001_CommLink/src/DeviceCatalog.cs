/*
 * Lists attached FTDI devices as Message entries and opens configured connections to them. Every
 * list call asks the single FtdiDeviceFinder for devices and wraps each FT_DEVICE_INFO_NODE in an
 * FtdiDeviceIdentity keyed by its serial number. GetOutbox and both Filter overloads keep only
 * devices whose identity is not programmed, GetHistory and both Search overloads keep only
 * programmed ones, and GetInbox keeps all of them. FindDevice takes one of these entries plus a
 * settings dictionary, parsed by DeviceSettings, and returns an open, configured connection.
 */
namespace CommLink
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using FTD2XX_NET;
    using System.Linq;


    public class DeviceCatalog: IMessageService
    {
        /// <summary>
        /// One finder, created in the constructor, serves every method.
        /// </summary>
        private FtdiDeviceFinder deviceFinder;
        public DeviceCatalog()
        {
            deviceFinder = new FtdiDeviceFinder();
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DeviceCatalog));

        public void Start()
        {

        }

        public void Stop()
        {

        }




        public List<Message> GetInbox()
        {
            var devices = deviceFinder.GetAllDevices().ToList();
            var ld = devices;
            // No programmed check here, so programmed and unprogrammed devices both appear.
            return ld.ConvertAll<Message>(ToEntry);
        }

        public List<Message> GetOutbox()
        {
            var devices = deviceFinder.GetAllDevices().ToList();
            return ToEntries(devices, false);
        }

        public List<Message> Filter(List<Message> entries,
Dictionary<string, string> settings)
        {

            if (entries == null)
                throw new ArgumentNullException(Strings.Get(13237));

            if (settings == null)
                throw new ArgumentNullException(Strings.Get(13290));
            // DeviceSettings throws if a required key is missing or a value fails to parse, so a
            // bad dictionary fails before any device is touched.
            DeviceSettings deviceSettings = new DeviceSettings(settings);


            // Every entry must be an FtdiDeviceIdentity; any other Message type makes the cast in
            // FilterToDeviceInfo throw InvalidCastException.
            var nodes = entries.ConvertAll<FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE>(FilterToDeviceInfo);
            var matching = deviceFinder.FilterBySerialPattern(nodes, deviceSettings.Label);
            // The matches are rewrapped as new identities and programmed ones are dropped, so an
            // entry taken from GetHistory never survives this call.
            var result = ToEntries(matching, false);
            return result;
        }


        public List<Message> Filter(
    Dictionary<string, string> settings)
        {
            if (settings == null)
                throw new ArgumentNullException(Strings.Get(13290));
            DeviceSettings deviceSettings = new DeviceSettings(settings);
            // With no list given, the finder itself supplies the devices matching the Label
            // pattern.
            var found = deviceFinder.GetDevicesMatching(deviceSettings.Label);
            var result = ToEntries(found, false);
            return result;
        }


        public List<Message> GetHistory()
        {
            var devices = deviceFinder.GetAllDevices().ToList();
            // true keeps only programmed devices, the opposite of GetOutbox.
            return ToEntries(devices, true);
        }

        public List<Message> Search(List<Message> entries,
Dictionary<string, string> settings)
        {

            if (entries == null)
                throw new ArgumentNullException(Strings.Get(13237));

            if (settings == null)
                throw new ArgumentNullException(Strings.Get(13290));
            DeviceSettings deviceSettings = new DeviceSettings(settings);


            var nodes = entries.ConvertAll<FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE>(SearchToDeviceInfo);
            var matching = deviceFinder.FilterBySerialPattern(nodes, deviceSettings.Label);
            var result = ToEntries(matching, true);
            return result;
        }

        public List<Message> Search(
Dictionary<string, string> settings)
        {
            if (settings == null)
                throw new ArgumentNullException(Strings.Get(13290));
            DeviceSettings deviceSettings = new DeviceSettings(settings);
            var found = deviceFinder.GetDevicesMatching(deviceSettings.Label);
            return ToEntries(found, true);
        }


        /// <summary>
        /// An empty node list gives an empty result; each identity is built fresh, so entries
        /// passed into Filter or Search are never returned themselves.
        /// </summary>
        private List<Message> ToEntries(List<FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE> nodes, bool programmed)
        {
            var entries = new List<Message>();

            foreach (var node in nodes)
            {
                var identity = new FtdiDeviceIdentity(node.SerialNumber, node);
                if (identity.IsProgrammed() != programmed)
                {
                    continue;
                }
                entries.Add(identity);
            }
            return entries;
        }

        public IDevice FindDevice(Message entry, Dictionary<string, string> settings)
        {
            if (entry == null)
                throw new ArgumentNullException(Strings.Get(1), Strings.Get(18));

            if (settings == null)
                throw new ArgumentNullException(Strings.Get(13290));

            // Checking the type first gives an ArgumentException naming the expected type instead
            // of a cast failure.
            if (!(entry is FtdiDeviceIdentity))
            {
                throw new ArgumentException(
                    Strings.Get(13357) + typeof(FtdiDeviceIdentity).ToString());
            }

            FtdiDeviceIdentity identity = (FtdiDeviceIdentity)entry;
            string serialNumber = identity.SerialNumber;
            DeviceSettings deviceSettings = new DeviceSettings(settings);
            FtdiDeviceConnection connection = deviceFinder.CreateConnection(identity);
            // The connection is opened before the parsed timeouts, retries, buffer size and poll
            // count are applied to it; if either call throws, nothing is returned.
            connection.Connect();
            connection.Configure(deviceSettings.TimeoutMs, deviceSettings.ReadRetries, deviceSettings.WriteRetries, deviceSettings.Priority, deviceSettings.BufferSize, deviceSettings.PacketLimit, deviceSettings.PollCount);

            Log.Debug(
                Strings.Get(13410) + serialNumber
                + Strings.Get(13485) + deviceSettings.TimeoutMs
                + Strings.Get(13508) + deviceSettings.ReadRetries
                + Strings.Get(13531) + deviceSettings.Priority
                + Strings.Get(13550) + deviceSettings.BufferSize
                + Strings.Get(13579) + deviceSettings.PacketLimit
                + Strings.Get(13608) + deviceSettings.PollCount);
            // No reference to the connection is kept here.
            return connection;
        }

        private static Message ToEntry(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE node)
        {
            return new FtdiDeviceIdentity(node.SerialNumber, node);
        }

        private static FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE FilterToDeviceInfo(Message entry)
        {
            return ((FtdiDeviceIdentity)entry).DeviceInfo;
        }
        private static FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE SearchToDeviceInfo(Message entry)
        {
            return ((FtdiDeviceIdentity)entry).DeviceInfo;
        }

    }

}
