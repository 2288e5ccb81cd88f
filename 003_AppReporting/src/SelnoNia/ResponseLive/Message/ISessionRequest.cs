using System.Runtime.Serialization;

namespace SelnoNia.ResponseLive.Message
{
    /// <summary>
    /// A request about one session of a logged-in user: the user's ticket, the session's ticket and
    /// the session code (SessionId) that the client holds for it.
    /// </summary>
    public interface ISessionRequest
    {
        long UserTicket { get; set; }
        long SessionTicket { get; set; }
        string SessionId { get; set; }
    }

    /// <summary>
    /// The fields every session request carries.
    /// </summary>
    [DataContract]
    public abstract class SessionRequest : ISessionRequest
    {
        [DataMember]
        public long UserTicket { get; set; }

        [DataMember]
        public long SessionTicket { get; set; }

        [DataMember]
        public string SessionId { get; set; }
    }
}
