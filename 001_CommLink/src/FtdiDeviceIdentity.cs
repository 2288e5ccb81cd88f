namespace CommLink
{
    using FTD2XX_NET;

    /// <summary>
    /// An FTDI device as the driver's device list shows it, named by its serial number.
    /// </summary>
    public class FtdiDeviceIdentity : Message
    {
        private FTDI.FT_DEVICE_INFO_NODE deviceInfo;

        public FtdiDeviceIdentity(string serialNumber, FTDI.FT_DEVICE_INFO_NODE deviceInfo) : base(serialNumber)
        {
            if (deviceInfo == null) throw new System.ArgumentNullException("deviceInfo");
            this.deviceInfo = deviceInfo;
        }

        public string SerialNumber
        {
            get { return Name; }
        }

        public FTDI.FT_DEVICE_INFO_NODE DeviceInfo
        {
            get { return deviceInfo; }
        }

        /// <summary>
        /// True when the device list showed the device as already open, taken by this or another
        /// program; such a device cannot be opened again. DeviceCatalog's Outbox and Filter keep the
        /// free devices, History and Search the taken ones.
        /// </summary>
        public bool IsProgrammed()
        {
            return (deviceInfo.Flags & FTDI.FT_FLAGS.FT_FLAGS_OPENED) != 0;
        }

        public override string ToString()
        {
            return SerialNumber + " - " + deviceInfo.Description;
        }
    }
}
