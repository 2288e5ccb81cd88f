using System;
using System.Collections.Generic;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// Test invoker: runs work at once on the caller's thread, records the messages shown, answers
    /// every question with Answer and every file dialog with the next of Files.
    /// </summary>
    internal class TestInvoker : IInvoker
    {
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<string> Files = new Queue<string>();
        public bool Answer = true;
        public string Clipboard;

        public void Invoke(Action action) { action(); }
        public void Invoke<T>(Action<T> action, T arg) { action(arg); }
        public void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2) { action(arg1, arg2); }
        public void Invoke<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3) { action(arg1, arg2, arg3); }
        public void Invoke<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { action(arg1, arg2, arg3, arg4); }
        public TResult Invoke<TResult>(Func<TResult> func) { return func(); }
        public TResult Invoke<T, TResult>(Func<T, TResult> func, T arg) { return func(arg); }
        public TResult Invoke<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2) { return func(arg1, arg2); }
        public TResult Invoke<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3) { return func(arg1, arg2, arg3); }
        public TResult Invoke<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { return func(arg1, arg2, arg3, arg4); }

        public void Register(string title, string message, string detail) { Messages.Add(title); }
        public void Unregister(string title, string message, string detail) { Messages.Add(title); }
        public void Update(string title, string message, string detail) { Messages.Add(title); }
        public bool Contains(string title, string message, string detail) { Messages.Add(title); return Answer; }
        public UIDialogResult ShowDialog(string title, string message, string detail) { Messages.Add(title); return Answer ? UIDialogResult.Yes : UIDialogResult.No; }
        public void Register(DeviceRequest request, string title, string message, string detail) { Register(title, message, detail); }
        public void Unregister(DeviceRequest request, string title, string message, string detail) { Unregister(title, message, detail); }
        public void Update(DeviceRequest request, string title, string message, string detail) { Update(title, message, detail); }
        public bool Contains(DeviceRequest request, string title, string message, string detail) { return Contains(title, message, detail); }
        public UIDialogResult ShowDialog(DeviceRequest request, string title, string message, string detail) { return ShowDialog(title, message, detail); }

        public ITimerHandle Subscribe(int interval, EventHandler handler) { return null; }
        public void Flush() { }
        public void Schedule(Action action) { action(); }
        public void Execute(Action action) { action(); }
        public TResult Execute<TResult>(Func<TResult> func) { return func(); }
        public string Encode(string text, FileFilter filter) { return NextFile(); }
        public string Encode(string text, FileFilter filter, DeviceRequest request) { return NextFile(); }
        public string Decode(string text, FileFilter filter) { return NextFile(); }
        public string Decode(string text, FileFilter filter, string defaultValue) { return NextFile(); }
        public string Decode(string text, FileFilter filter, DeviceRequest request, string defaultValue) { return NextFile(); }
        public void Store(string key, string value) { }
        public string Load(string key) { return null; }
        public string Describe() { return Clipboard; }

        private string NextFile()
        {
            return Files.Count == 0 ? null : Files.Dequeue();
        }
    }
}
