/*
 * Declares a dispatcher that runs delegates for its callers, with overloads for zero to four
 * arguments that either return nothing or return a result. It also manages dialog-like entries
 * identified by title, message and detail strings, optionally tied to a DeviceRequest. Further
 * members subscribe timer handlers, schedule or execute actions, encode and decode text against a
 * FileFilter, and store and load string values by key.
 */
namespace App.Reporting
{

    public interface IInvoker
    {
        /// <summary>
        /// Arguments are passed next to the delegate instead of being bound into it, one generic
        /// overload for each argument count.
        /// </summary>
        void Invoke(System.Action action);
        void Invoke<T>(System.Action<T> action, T arg);
        void Invoke<T1, T2>(System.Action<T1, T2> action, T1 arg1, T2 arg2);
        void Invoke<T1, T2, T3>(System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3);
        void Invoke<T1, T2, T3, T4>(System.Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
        /// <summary>
        /// The Func overloads hand the delegate's TResult back to the caller of Invoke.
        /// </summary>
        TResult Invoke<TResult>(System.Func<TResult> func);
        TResult Invoke<T, TResult>(System.Func<T, TResult> func, T arg);
        TResult Invoke<T1, T2, TResult>(System.Func<T1, T2, TResult> func, T1 arg1, T2 arg2);
        TResult Invoke<T1, T2, T3, TResult>(System.Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3);
        TResult Invoke<T1, T2, T3, T4, TResult>(System.Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
        /// <summary>
        /// Register, Unregister, Update, Contains and ShowDialog all take the same three strings.
        /// </summary>
        void Register(string title, string message, string detail);
        void Unregister(string title, string message, string detail);
        void Update(string title, string message, string detail);
        bool Contains(string title, string message, string detail);
        SelnoNia.Desktop_Core.UI.UIDialogResult ShowDialog(string title, string message, string detail);
        /// <summary>
        /// The same five operations repeat here with a DeviceRequest placed before the three
        /// strings.
        /// </summary>
        void Register(DeviceRequest request, string title, string message, string detail);
        void Unregister(DeviceRequest request, string title, string message, string detail);
        void Update(DeviceRequest request, string title, string message, string detail);
        bool Contains(DeviceRequest request, string title, string message, string detail);
        SelnoNia.Desktop_Core.UI.UIDialogResult ShowDialog(DeviceRequest request, string title, string message, string detail);
        /// <summary>
        /// The returned ITimerHandle is the handle for the subscription the handler is registered
        /// under; interval is a plain int whose unit is not stated here.
        /// </summary>
        ITimerHandle Subscribe(int interval, System.EventHandler handler);
        void Flush();
        void Schedule(System.Action action);
        void Execute(System.Action action);
        /// <summary>
        /// Only Execute has an overload that returns a value; Schedule takes a plain Action.
        /// </summary>
        TResult Execute<TResult>(System.Func<TResult> func);
        string Encode(string text, FileFilter filter);
        string Encode(string text, FileFilter filter, DeviceRequest request);
        string Decode(string text, FileFilter filter);
        /// <summary>
        /// The Decode overloads with a defaultValue string accept a fallback alongside the text and
        /// filter.
        /// </summary>
        string Decode(string text, FileFilter filter, string defaultValue);
        string Decode(string text, FileFilter filter, DeviceRequest request, string defaultValue);
        /// <summary>
        /// Store and Load pair a string key with a string value.
        /// </summary>
        void Store(string key, string value);
        string Load(string key);
        string Describe();
    }
}
