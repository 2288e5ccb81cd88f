using System.Runtime.Serialization;

namespace SelnoNia.ORBackend.DTO.ResponseLive.User
{
    /// <summary>
    /// The outcome of a login; on success the ticket that the user's later requests carry.
    /// </summary>
    [DataContract]
    public class LoginInfoDTO
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public bool LightMode { get; set; }

        [DataMember]
        public long UserTicket { get; set; }
    }

    /// <summary>
    /// Fault detail: the user ticket is unknown or logged out.
    /// </summary>
    [DataContract]
    public class AuthenticationFailureDTO
    {
    }
}
