namespace App.Reporting
{
    /// <summary>
    /// Accepts keypad answers per device and stores them through a ResponseGateway built from the
    /// same visitor as the base service.
    /// </summary>
    public class ResponseService2 : ResponseServiceBase
    {
        ResponseGateway gateway;
        public ResponseService2(ISyncVisitor syncVisitor) : base(syncVisitor) { gateway = new ResponseGateway(syncVisitor); }
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ResponseService2));
        public SubmitResponse SubmitResponse(string deviceId, int[] values, int txAttempt, long timeOfReception)
        {
            // An empty device id is rejected as well as null, since the id keys both the
            // per-device execution and the stored response.
            if (string.IsNullOrEmpty(deviceId)) throw new System.ArgumentException(StringResources.ReadString(5171));
            // Values are joined only for the debug log; a null values array passes through here
            // and reaches the gateway unchecked.
            var joinedValues = string.Join(StringResources.ReadString(86565), values);
            Log.Debug(StringResources.ReadString(138338) + deviceId + StringResources.ReadString(138552) + joinedValues);
            // The actual store runs inside ExecuteForDevice so that the base class controls how
            // submissions for the same device are executed.
            SubmitResponse result = ExecuteForDevice(deviceId, delegate
            {
                SubmitResponse response = SubmitResponseCore(deviceId, values, txAttempt, timeOfReception);
                return response; });
            return result;
        }
        private SubmitResponse SubmitResponseCore(string deviceId, int[] values, int txAttempt, long timeOfReception)
        {
            // A disabled service and service mode 1 both answer Unavailable without touching the
            // gateway, so nothing is stored in either case.
            if (!ServiceState.IsEnabled) { SubmitResponse disabledResponse = CreateResponse(SubmitStatus.Unavailable); return disabledResponse; }
            if (ServiceState.Mode == 1) { SubmitResponse blockedResponse = CreateResponse(SubmitStatus.Unavailable); return blockedResponse; }
            // A response already held for this device and reception time is looked up first and
            // passed to StoreResponse along with the new values.
            var existing = gateway.FindResponse(deviceId, timeOfReception);
            var stored = gateway.StoreResponse(deviceId, values, timeOfReception, existing);
            // Any false result from the gateway is reported as Failed rather than Unavailable, so
            // callers can tell a rejected store from a closed service.
            var status = stored ? SubmitStatus.Success : SubmitStatus.Failed;
            SubmitResponse result = CreateResponse(status);
            return result; }
    }
}
