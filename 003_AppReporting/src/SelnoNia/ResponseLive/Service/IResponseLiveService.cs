using System.ServiceModel;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ORBackend.DTO.ResponseLive.User;
using SelnoNia.ResponseLive.Message;

namespace SelnoNia.ResponseLive.Service
{
    /// <summary>
    /// The Response Live cloud service as the program reaches it over WCF (BasicHttpBinding, see
    /// ClientHelper.CreateChannel). A user logs in for a ticket, opens a session for a session code
    /// that participants type on their phones, and then pushes questions and results to the phones
    /// and collects their connections and answers.
    /// </summary>
    [ServiceContract]
    public interface IResponseLiveService
    {
        [OperationContract]
        SuccessResponse Ping(PingRequest request);

        /// <summary>
        /// Success only when the service speaks the contract version the client was built with.
        /// </summary>
        [OperationContract]
        CheckVersionResponse CheckVersion(CheckVersionRequest request);

        /// <summary>
        /// Unknown credentials give LoginInfo.Success == false, not a fault.
        /// </summary>
        [OperationContract]
        LoginResponse Login(LoginRequest request);

        [OperationContract]
        SuccessResponse Logout(LogoutRequest request);

        /// <summary>
        /// Opens a session for the user, or hands back the one the user still has open.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(NoCustomSessionCodeFailureDTO))]
        [FaultContract(typeof(LicenseDoesNotIncludeSmsFailureDTO))]
        CreateSessionResponse CreateSessionOrReconnect(CreateSessionRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        GetSessionConnectionsResponse GetSessionConnections(GetSessionConnectionsRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        GetSessionSmsDevicesResponse GetSessionSmsDevices(GetSessionSmsDevicesRequest request);

        /// <summary>
        /// Returns the connection events and responses that arrived since the last call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        GetSessionDataResponse GetSessionData(GetSessionDataRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        SuccessResponse SetSessionQuestion(SetSessionQuestionRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        SuccessResponse StartPolling(StartPollingRequest request);

        /// <summary>
        /// Ends polling and returns the session data not fetched yet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        StopPollingResponse StopPolling(StopPollingRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        SuccessResponse DisplayQuestionResult(DisplayQuestionResultRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        SuccessResponse DisplayWelcomeMessage(DisplayWelcomeMessageRequest request);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFailureDTO))]
        [FaultContract(typeof(SessionClosedFailureDTO))]
        SuccessResponse SetSessionIdle(SetSessionIdleRequest request);
    }
}
