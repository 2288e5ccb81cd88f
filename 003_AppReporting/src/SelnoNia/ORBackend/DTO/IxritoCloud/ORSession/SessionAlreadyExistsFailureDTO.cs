using System.Runtime.Serialization;

namespace SelnoNia.ORBackend.DTO.IxritoCloud.ORSession
{
    /// <summary>
    /// Fault detail of the cloud session store: a session of that name is stored already.
    /// </summary>
    [DataContract]
    public class SessionAlreadyExistsFailureDTO
    {
    }
}
