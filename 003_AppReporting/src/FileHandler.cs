using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// Takes a keypad's text answer (a type 173 submit) into the running poll: one text part,
    /// checked against the question; accepted when stored, rejected otherwise.
    /// </summary>
    public class FileHandler
    {
        private readonly ResponseGateway gateway;

        public FileHandler(ISyncVisitor syncVisitor)
        {
            gateway = new ResponseGateway(syncVisitor);
        }

        public SubmitResponse Write(string deviceId, string text, int txAttempt, long timeOfReception)
        {
            ResponseType response = ResponseHelper.CreateResponse(deviceId, timeOfReception);
            ResponseHelper.AddPart(ResponseHelper.CreateStringPart(text, timeOfReception), response);
            return new SubmitResponse(gateway.Store(response) ? SubmitStatus.Accepted : SubmitStatus.Rejected, null);
        }
    }
}
