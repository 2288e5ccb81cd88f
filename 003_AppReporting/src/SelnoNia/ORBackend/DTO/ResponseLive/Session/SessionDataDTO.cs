using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelnoNia.ORBackend.DTO.ResponseLive.Session
{
    /// <summary>
    /// What happened in a session since it was last asked: phones that connected or disconnected,
    /// and the answers they sent.
    /// </summary>
    [DataContract]
    public class SessionDataDTO
    {
        [DataMember]
        public List<DeviceConnectionEventDTO> DeviceConnectionEvents { get; set; }

        [DataMember]
        public List<DeviceConnectionEventDTO> SmsDeviceConnectionEvents { get; set; }

        [DataMember]
        public List<ResponseDTO> Responses { get; set; }
    }

    [DataContract]
    public class ResponseDTO
    {
        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public ResponseChannelDTO Channel { get; set; }

        [DataMember]
        public List<ResponsePartDTO> ResponseParts { get; set; }

        /// <summary>
        /// Seconds since the session started.
        /// </summary>
        [DataMember]
        public double Time { get; set; }
    }

    /// <summary>
    /// One answer of a response: the number of a choice (from 1) or a text.
    /// </summary>
    [DataContract]
    public class ResponsePartDTO
    {
        [DataMember]
        public int? IntValue { get; set; }

        [DataMember]
        public string StringValue { get; set; }

        /// <summary>
        /// Seconds since the session started.
        /// </summary>
        [DataMember]
        public double Time { get; set; }
    }

    public enum ResponseChannelDTO
    {
        ANSWER,
    }

    [DataContract]
    public class DeviceDTO
    {
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// Serial, hardware version and original institution, joined as ClientHelper.SplitFields
        /// splits them.
        /// </summary>
        [DataMember]
        public string DeviceInfo { get; set; }

        [DataMember]
        public bool Licensed { get; set; }
    }

    [DataContract]
    public class DeviceConnectionEventDTO
    {
        [DataMember]
        public DeviceDTO Device { get; set; }

        [DataMember]
        public DeviceConnectionEventCodeDTO EventCode { get; set; }

        /// <summary>
        /// Device id and session code, joined as ClientHelper.SplitFields splits them.
        /// </summary>
        [DataMember]
        public string SecurityToken { get; set; }
    }

    public enum DeviceConnectionEventCodeDTO
    {
        CONNECTED,
        DISCONNECTED,
    }

    [DataContract]
    public class SessionConnectionsDTO
    {
        [DataMember]
        public List<DeviceDTO> ConnectedDevices { get; set; }
    }

    [DataContract]
    public class SessionSmsDevicesDTO
    {
        [DataMember]
        public List<DeviceDTO> SmsDevices { get; set; }
    }
}
