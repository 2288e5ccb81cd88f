using System.Runtime.Serialization;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;

namespace SelnoNia.ResponseLive.Message
{
    [DataContract]
    public class PingRequest
    {
    }

    [DataContract]
    public class CheckVersionRequest
    {
        [DataMember]
        public string Version { get; set; }
    }

    [DataContract]
    public class LoginRequest
    {
        /// <summary>
        /// User name and password, joined and encrypted by ClientHelper.CreateEncryptedUserAndPassword.
        /// </summary>
        [DataMember]
        public string Credentials { get; set; }
    }

    [DataContract]
    public class LogoutRequest
    {
        [DataMember]
        public long UserTicket { get; set; }
    }

    [DataContract]
    public class CreateSessionRequest
    {
        [DataMember]
        public SessionAttributesDTO SessionAttributes { get; set; }

        [DataMember]
        public long UserTicket { get; set; }

        [DataMember]
        public bool UseCustomSessionCode { get; set; }
    }

    [DataContract]
    public class GetSessionConnectionsRequest : SessionRequest
    {
    }

    [DataContract]
    public class GetSessionSmsDevicesRequest : SessionRequest
    {
    }

    [DataContract]
    public class GetSessionDataRequest : SessionRequest
    {
    }

    [DataContract]
    public class SetSessionQuestionRequest : SessionRequest
    {
        [DataMember]
        public QuestionDTO Question { get; set; }
    }

    [DataContract]
    public class StartPollingRequest : SessionRequest
    {
    }

    [DataContract]
    public class StopPollingRequest : SessionRequest
    {
    }

    [DataContract]
    public class DisplayQuestionResultRequest : SessionRequest
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string[] Answers { get; set; }

        /// <summary>
        /// One value per answer, in the order of Answers.
        /// </summary>
        [DataMember]
        public double[] AnswerResults { get; set; }

        [DataMember]
        public int ResultDenominator { get; set; }

        [DataMember]
        public ResultValueFormatDTO ResultValueFormat { get; set; }

        [DataMember]
        public AnswerBulletStyleDTO AnswerBulletStyle { get; set; }
    }

    [DataContract]
    public class DisplayWelcomeMessageRequest : SessionRequest
    {
    }

    [DataContract]
    public class SetSessionIdleRequest : SessionRequest
    {
    }
}
