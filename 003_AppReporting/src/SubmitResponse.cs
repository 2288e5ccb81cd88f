namespace App.Reporting
{
    /// <summary>
    /// What a response handler decided about a device's submit, and the poll settings (001's
    /// ResponseBase: ScaleAnswer, ChoiceQuestion or TextAnswer) that the reply to the device carries,
    /// where the status needs one.
    /// </summary>
    public class SubmitResponse
    {
        private readonly SubmitStatus submitResult;
        private readonly CommLink.ResponseBase pollInfo;

        public SubmitResponse(SubmitStatus submitResult, CommLink.ResponseBase pollInfo)
        {
            this.submitResult = submitResult;
            this.pollInfo = pollInfo;
        }

        public SubmitStatus SubmitResult { get { return submitResult; } }

        public CommLink.ResponseBase PollInfo { get { return pollInfo; } }

        public override string ToString()
        {
            return submitResult + (pollInfo == null ? "" : " " + pollInfo.GetType().Name);
        }
    }

    /// <summary>
    /// Accepted and Rejected answer a submit, UpdatePollInfo and NoChange send the poll settings (new
    /// or none), Unavailable says the service takes no answers now. The per-device store
    /// (ResponseService2) and the handlers' fallbacks call Accepted Success and Rejected Failed: the
    /// same two answers, so the device gets the same acknowledgement.
    /// </summary>
    public enum SubmitStatus
    {
        Accepted,
        Rejected,
        UpdatePollInfo,
        NoChange,
        Unavailable,
        Success = Accepted,
        Failed = Rejected
    }
}
