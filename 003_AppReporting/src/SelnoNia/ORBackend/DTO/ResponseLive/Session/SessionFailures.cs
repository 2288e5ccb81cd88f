using System.Runtime.Serialization;

namespace SelnoNia.ORBackend.DTO.ResponseLive.Session
{
    /// <summary>
    /// Fault detail: a custom session code was asked for, but the user's licence has none.
    /// </summary>
    [DataContract]
    public class NoCustomSessionCodeFailureDTO
    {
    }

    /// <summary>
    /// Fault detail: SMS answers were asked for, but the user's licence does not include them.
    /// </summary>
    [DataContract]
    public class LicenseDoesNotIncludeSmsFailureDTO
    {
    }

    /// <summary>
    /// Fault detail: the session asked about is not open (any more).
    /// </summary>
    [DataContract]
    public class SessionClosedFailureDTO
    {
    }
}
