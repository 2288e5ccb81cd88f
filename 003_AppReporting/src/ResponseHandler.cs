using System;

namespace App.Reporting
{
    /// <summary>
    /// The ref Action lets a handler hand back work for the caller to run after the response has
    /// been produced.
    /// </summary>
    public delegate SubmitResponse ResponseHandler(string deviceId, string freeTextValue, int txAttempt, long timeOfReception, ref Action postResponseAction);
    public delegate SubmitResponse ValueResponseHandler(string deviceId, int value, int txAttempt, long timeOfReception, ref Action postResponseAction);
}
