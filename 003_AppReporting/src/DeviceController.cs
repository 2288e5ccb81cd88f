/*
 * Builds the session client, device status, packet submitter and timing monitor, connects them,
 * publishes them to ServiceLocator and starts them. The constructor only creates and links
 * objects. RegisterComponents exposes those same instances under their interfaces. Initialize
 * first sets the FTDI driver IDs on Unix and MacOSX, then starts the session client, the device
 * status and the timing monitor.
 */
namespace App.Reporting {
    using FTD2XX_NET;
    using System;
    using System.Diagnostics;

    using log4net;
    using log4net.Config;

    public class DeviceController : ModuleBase
    {
        private bool registerDefaultSource;
        private CommLink.PacketDispatcher deviceSettings;
        private SessionClient sessionClient;
        private RangeBinding deviceStatus;
        private PacketSubmitter packetSubmitter;
        private TimingMonitor timingMonitor;
        private UInt32 vendorId;
        private UInt32 productId;

        public DeviceController(bool registerDefaultSource, UInt32 vendorId = 1027, UInt32 productId = 35704)
        {
            this.registerDefaultSource = registerDefaultSource;
            this.vendorId = vendorId;
            this.productId = productId;

            this.deviceSettings = new CommLink.PacketDispatcher();
            this.sessionClient = new SessionClient();
            this.deviceStatus = new RangeBinding();
            // The submitter shares the deviceSettings dispatcher, and it must exist before its
            // Transmit method is wrapped as the session client's packet handler on the next line.
            this.packetSubmitter = new PacketSubmitter(deviceSettings);
            this.sessionClient.RegisterPacketHandler(new PacketHandler(
                this.packetSubmitter.Transmit));
            // The monitor gets the same session client that is registered as IParticipantChannel,
            // so both observe one session.
            this.timingMonitor = new TimingMonitor(this.sessionClient);
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(DeviceController));

        public override void RegisterComponents()
        {
            ServiceLocator.Register<IParticipantChannel>(this.sessionClient);
            ServiceLocator.Register<IChannelRange>(this.deviceStatus);
            ServiceLocator.Register<IConfigurationSink>(this.packetSubmitter);
            ServiceLocator.Register<IScrollable>(this.timingMonitor);

            // An ISessionSource is registered only when the constructor flag is true; otherwise
            // none is registered here.
            if (this.registerDefaultSource)
            {
                ISessionSource responseSource = new DefaultResponseSource();
                ServiceLocator.Register<ISessionSource>(responseSource);
            }
        }

        public override void Initialize()
        {
            // The driver IDs are set before sessionClient.Initialize runs; on Windows and any
            // other platform this step is skipped and vendorId and productId go unused.
            switch (System.Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    this.SetDriverParameters();
                    break;
                default:
                    break;
            }

            this.sessionClient.Initialize();
            this.deviceStatus.Initialize();
            this.timingMonitor.Reset();
        }

        /// <summary>
        /// Only shuts the session client down; nothing in this method starts it again.
        /// </summary>
        public void Refresh()
        {
            this.sessionClient.Shutdown();
        }

        public string DisplayName
        {
            get
            {
                return "Core manager for CalriTra and legacy hub implementations";
            }
        }

        /// <summary>
        /// Set the CalriTra hub driver parameters.
        /// </summary>
        private void SetDriverParameters()
        {
            // X4 writes each ID as at least four uppercase hex digits.
            Log.Debug("Set FTDI VID to 0x" + this.vendorId.ToString("X4") + " and PID to 0x" + this.productId.ToString("X4") + ".");
            FTDI myFtdiDevice = new FTDI();
            FTDI.FT_STATUS status = myFtdiDevice.SetVIDPID(this.vendorId, this.productId);
            // A failed status is only logged, so Initialize still goes on to start the session
            // client.
            if (status == FTDI.FT_STATUS.FT_OK)
                Log.Debug("Done!");
            else
                Log.Error("SetVIDPID failed: " + status);
        }
    }
}
