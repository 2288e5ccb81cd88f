namespace App.Reporting
{
    /// <summary>
    /// A device connected to a Response Live session, as the service describes it. The
    /// participant's names, user id and previous servers are not in the service's device data, so
    /// they stay unset.
    /// </summary>
    public class ConnectionInfo
    {
        private readonly string serial;
        private readonly bool licensed;

        public ConnectionInfo(DeviceId deviceId, string serial, string hardwareVersion, string originalInstitution, bool licensed)
        {
            DeviceId = deviceId;
            this.serial = serial;
            HardwareVersion = hardwareVersion;
            OriginalInstitution = originalInstitution;
            this.licensed = licensed;
        }

        public DeviceId DeviceId { get; private set; }

        public string HardwareVersion { get; private set; }

        public string OriginalInstitution { get; private set; }

        public string PreviousServers { get; private set; }

        public string PreviousServersMax { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string UserId { get; private set; }
    }
}
