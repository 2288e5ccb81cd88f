using System.Linq;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// Stores a keypad's answer in the running poll: one response of the device with one part per
    /// value, checked against the question (ResponseHelper.ValidateResponse), then published to the
    /// poll's handlers on the poll's own thread.
    /// </summary>
    public class ResponseGateway
    {
        private readonly ISyncVisitor syncVisitor;

        public ResponseGateway(ISyncVisitor syncVisitor)
        {
            this.syncVisitor = syncVisitor;
        }

        /// <summary>
        /// The device's response received at that time, when it is stored already; otherwise null.
        /// </summary>
        public ResponseType FindResponse(string deviceId, long timeOfReception)
        {
            ResponseType latest = syncVisitor.GetLatestResponse(deviceId);
            return latest != null && latest.Time == timeOfReception ? latest : null;
        }

        public ResponseType GetResponseType(string deviceId, long timeOfReception)
        {
            return FindResponse(deviceId, timeOfReception);
        }

        /// <summary>
        /// True when the values are stored, or were stored already (existing). Answers count from 1.
        /// </summary>
        public bool StoreResponse(string deviceId, int[] values, long timeOfReception, ResponseType existing)
        {
            if (existing != null)
                return true;
            if (values == null || values.Length == 0 || values.Any(value => value < 1))
                return false;
            ResponseType response = ResponseHelper.CreateResponse(deviceId, timeOfReception);
            foreach (int value in values)
            {
                ResponseHelper.AddPart(ResponseHelper.CreateIntPart(value, timeOfReception), response);
            }
            return Store(response);
        }

        public bool AcceptResponse(string deviceId, int value, long timeOfReception, ResponseType existing)
        {
            return StoreResponse(deviceId, new[] { value }, timeOfReception, existing);
        }

        internal bool Store(ResponseType response)
        {
            if (!ResponseHelper.ValidateResponse(response, syncVisitor.Settings.Question) || !syncVisitor.LogResponse(response))
                return false;
            syncVisitor.Post(() => syncVisitor.PublishResponse(response));
            return true;
        }
    }
}
