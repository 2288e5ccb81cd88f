/*
 * Declares two response delegates, a retry scheduler and a parameter store keyed by int arrays or
 * strings, plus an internal access flag enum.
 */
namespace App.Reporting
{
    /// <summary>
    /// postResponseAction is passed by ref, so a handler can replace the caller's action variable.
    /// </summary>
    public delegate SubmitResponse DeviceResponseHandler(string deviceId, int[] values, int txAttempt, long timeOfReception, ref System.Action postResponseAction);
    public delegate CommLink.ResponseBase ResponseDispatchHandler(string deviceId, int txAttempt, long timeOfReception, ref System.Action postResponseAction);

    public interface IRetryScheduler
    {
        void ScheduleRetry(System.Action action, string name, int attempts);
        void CancelAll();
        void ScheduleOnce(System.Action action, string name);
        void ScheduleWithFailure(System.Action action, System.Action<System.Exception> onFailure, string name);
    }

    public interface IParameterStore
    {
        bool HasData();
        void Clear();
        bool TryGetValues(int[] keys, object[] values);
        void SetValues(int[] keys, object[] values);
        bool ContainsKey(string key);
        void Remove(string key);
        bool TryAdd(int[] indices, object[] values);
        void Add(int[] indices, object[] values);
        bool HasEntry(int index, object value, string name);
        void AddEntry(int index, object value, string name);
        bool Matches(int row, object rowValue, int index, object value, string name);
        string FormatKey(int row, object rowValue, int index, object value, string name);
    }

        /// <summary>
        /// Each value is a distinct bit, so Read | Write gives 3 and all four together give 15.
        /// </summary>
        internal enum AccessFlags
        {
            Read = 1,
            Write = 2,
            Execute = 4,
            Admin = 8,
        }

}
