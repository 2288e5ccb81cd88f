using System;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace LivePolling.Tests.ResponseLive
{
    /// <summary>
    /// Test invoker: keeps the handler SessionManager subscribes and runs it when the test ticks,
    /// as the program's timer would; work handed to it runs at once, on the test's thread.
    /// </summary>
    internal class TickInvoker : IInvoker, ITimerHandle
    {
        private EventHandler handler;

        public void Tick()
        {
            handler(this, EventArgs.Empty);
        }

        public ITimerHandle Subscribe(int interval, EventHandler handler)
        {
            this.handler = handler;
            return this;
        }

        public void Flush()
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Invoke(Action action) { action(); }
        public void Invoke<T>(Action<T> action, T arg) { throw new NotSupportedException(); }
        public void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2) { throw new NotSupportedException(); }
        public void Invoke<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3) { throw new NotSupportedException(); }
        public void Invoke<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { throw new NotSupportedException(); }
        public TResult Invoke<TResult>(Func<TResult> func) { return func(); }
        public TResult Invoke<T, TResult>(Func<T, TResult> func, T arg) { throw new NotSupportedException(); }
        public TResult Invoke<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2) { throw new NotSupportedException(); }
        public TResult Invoke<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3) { throw new NotSupportedException(); }
        public TResult Invoke<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { throw new NotSupportedException(); }
        public void Register(string title, string message, string detail) { throw new NotSupportedException(); }
        public void Unregister(string title, string message, string detail) { throw new NotSupportedException(); }
        public void Update(string title, string message, string detail) { throw new NotSupportedException(); }
        public bool Contains(string title, string message, string detail) { throw new NotSupportedException(); }
        public UIDialogResult ShowDialog(string title, string message, string detail) { throw new NotSupportedException(); }
        public void Register(DeviceRequest request, string title, string message, string detail) { throw new NotSupportedException(); }
        public void Unregister(DeviceRequest request, string title, string message, string detail) { throw new NotSupportedException(); }
        public void Update(DeviceRequest request, string title, string message, string detail) { throw new NotSupportedException(); }
        public bool Contains(DeviceRequest request, string title, string message, string detail) { throw new NotSupportedException(); }
        public UIDialogResult ShowDialog(DeviceRequest request, string title, string message, string detail) { throw new NotSupportedException(); }
        public void Schedule(Action action) { action(); }
        public void Execute(Action action) { throw new NotSupportedException(); }
        public TResult Execute<TResult>(Func<TResult> func) { throw new NotSupportedException(); }
        public string Encode(string text, FileFilter filter) { throw new NotSupportedException(); }
        public string Encode(string text, FileFilter filter, DeviceRequest request) { throw new NotSupportedException(); }
        public string Decode(string text, FileFilter filter) { throw new NotSupportedException(); }
        public string Decode(string text, FileFilter filter, string defaultValue) { throw new NotSupportedException(); }
        public string Decode(string text, FileFilter filter, DeviceRequest request, string defaultValue) { throw new NotSupportedException(); }
        public void Store(string key, string value) { throw new NotSupportedException(); }
        public string Load(string key) { throw new NotSupportedException(); }
        public string Describe() { throw new NotSupportedException(); }
    }
}
