namespace App.Reporting
{
    /// <summary>
    /// Takes a keypad's key press or submitted value (types 1 and 163) into the running poll: the
    /// value is the answer chosen. A press the hub repeats with the same reception time is stored
    /// once.
    /// </summary>
    public class ResponseProcessor
    {
        private readonly ResponseGateway gateway;

        public ResponseProcessor(ISyncVisitor syncVisitor)
        {
            gateway = new ResponseGateway(syncVisitor);
        }

        public bool TryProcess(string deviceId, int value, int txAttempt, long timeOfReception, bool isSubmission)
        {
            return gateway.AcceptResponse(deviceId, value, timeOfReception, gateway.FindResponse(deviceId, timeOfReception));
        }
    }
}
