using System.Runtime.Serialization;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ORBackend.DTO.ResponseLive.User;

namespace SelnoNia.ResponseLive.Message
{
    /// <summary>
    /// The answer of an operation that has nothing to return but its success.
    /// </summary>
    [DataContract]
    public class SuccessResponse
    {
    }

    [DataContract]
    public class CheckVersionResponse
    {
        [DataMember]
        public bool Success { get; set; }
    }

    [DataContract]
    public class LoginResponse
    {
        [DataMember]
        public LoginInfoDTO LoginInfo { get; set; }
    }

    [DataContract]
    public class CreateSessionResponse
    {
        /// <summary>
        /// The code participants type on their phones to join the session.
        /// </summary>
        [DataMember]
        public string SessionCode { get; set; }

        [DataMember]
        public long SessionTicket { get; set; }
    }

    [DataContract]
    public class GetSessionConnectionsResponse
    {
        [DataMember]
        public SessionConnectionsDTO SessionConnections { get; set; }
    }

    [DataContract]
    public class GetSessionSmsDevicesResponse
    {
        [DataMember]
        public SessionSmsDevicesDTO SessionSmsDevices { get; set; }
    }

    [DataContract]
    public class GetSessionDataResponse
    {
        [DataMember]
        public SessionDataDTO SessionData { get; set; }
    }

    [DataContract]
    public class StopPollingResponse
    {
        [DataMember]
        public SessionDataDTO SessionData { get; set; }
    }
}
