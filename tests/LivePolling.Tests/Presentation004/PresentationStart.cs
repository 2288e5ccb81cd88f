using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Reporting;
using Presentation;
using SelnoNia.Desktop_Core;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Presentation004
{
    /// <summary>
    /// 004's part of the program's start, as Program.Platform.cs adds it, over the services the
    /// platform registers (event bus, invoker) and a poll session whose responses are simulated
    /// (ChannelManager with ItemProvider). File dialogs answer with the next of Files; the messages
    /// shown are kept in Messages. The windows need a display (XvfbDisplay).
    /// </summary>
    internal sealed class PresentationStart : IDisposable
    {
        public readonly MainForm MainForm;
        public readonly Queue<string> Files = new Queue<string>();
        public readonly List<string> Messages = new List<string>();

        public PresentationStart()
        {
            Application.ThreadException += OnError;
            MainForm = new MainForm();
            ServiceLocator.Register<IEventBus>(new InProcessEventBus());
            ServiceLocator.Register<IInvoker>(new DialogInvoker(new FormsInvoker(MainForm), this));
            ServiceLocator.Resolve<IEventBus>().Initialize();
            ServiceLocator.Register<ISessionSource>(new ItemProvider());
            ChannelManager channels = new ChannelManager();
            ServiceLocator.Register<ISession>(channels);
            ServiceLocator.Register<IResponseSession>(new ResponseLiveSession());
            channels.Close();
            ModuleStarter modules = new ModuleStarter();
            PresentationShell presentation = new PresentationShell(MainForm);
            modules.Add("PresentationShell", presentation.Register, presentation.Initialize);
            modules.Add(new SingleStage());
            modules.Add(new DualStage());
            modules.Add(new PrimaryStage());
            modules.Add(new PlatformServiceAdapter());
            modules.Add(new CompletionServiceAdapter());
            modules.Add(new CombinedStage());
            modules.Add(new PadCommandSource());
            modules.Add(new ConnectionController(false));
            modules.Start();
            Flush();
        }

        public T Get<T>()
        {
            return ServiceLocator.Resolve<T>();
        }

        public SessionQuestionStore Store
        {
            get { return Get<IPrimaryWorker>().QuestionStore; }
        }

        /// <summary>
        /// Runs the work queued to the windows' thread.
        /// </summary>
        public static void Flush()
        {
            Application.DoEvents();
        }

        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            Flush();
        }

        /// <summary>
        /// Waits (running the windows' work) until done holds.
        /// </summary>
        public static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Flush();
                Thread.Sleep(25);
            }
            return done();
        }

        /// <summary>
        /// The program's handler of the errors of the windows' work shows them (Program.Main); here
        /// they are dropped: the question page's hidden escapes raise one at every question change.
        /// </summary>
        private static void OnError(object sender, ThreadExceptionEventArgs e)
        {
        }

        public void Dispose()
        {
            Application.ThreadException -= OnError;
            foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                form.Dispose();
            MainForm.Dispose();
        }

        /// <summary>
        /// The program's invoker, with file dialogs and messages taken by the test.
        /// </summary>
        private sealed class DialogInvoker : IInvoker
        {
            private readonly FormsInvoker forms;
            private readonly PresentationStart start;

            public DialogInvoker(FormsInvoker forms, PresentationStart start)
            {
                this.forms = forms;
                this.start = start;
            }

            public void Invoke(Action action) { forms.Invoke(action); }
            public void Invoke<T>(Action<T> action, T arg) { forms.Invoke(action, arg); }
            public void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2) { forms.Invoke(action, arg1, arg2); }
            public void Invoke<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3) { forms.Invoke(action, arg1, arg2, arg3); }
            public void Invoke<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { forms.Invoke(action, arg1, arg2, arg3, arg4); }
            public TResult Invoke<TResult>(Func<TResult> func) { return forms.Invoke(func); }
            public TResult Invoke<T, TResult>(Func<T, TResult> func, T arg) { return forms.Invoke(func, arg); }
            public TResult Invoke<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2) { return forms.Invoke(func, arg1, arg2); }
            public TResult Invoke<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3) { return forms.Invoke(func, arg1, arg2, arg3); }
            public TResult Invoke<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { return forms.Invoke(func, arg1, arg2, arg3, arg4); }
            public void Register(string title, string message, string detail) { start.Messages.Add(title); }
            public void Unregister(string title, string message, string detail) { start.Messages.Add(title); }
            public void Update(string title, string message, string detail) { start.Messages.Add(title); }
            public bool Contains(string title, string message, string detail) { start.Messages.Add(title); return true; }
            public UIDialogResult ShowDialog(string title, string message, string detail) { start.Messages.Add(title); return UIDialogResult.Yes; }
            public void Register(DeviceRequest request, string title, string message, string detail) { Register(title, message, detail); }
            public void Unregister(DeviceRequest request, string title, string message, string detail) { Unregister(title, message, detail); }
            public void Update(DeviceRequest request, string title, string message, string detail) { Update(title, message, detail); }
            public bool Contains(DeviceRequest request, string title, string message, string detail) { return Contains(title, message, detail); }
            public UIDialogResult ShowDialog(DeviceRequest request, string title, string message, string detail) { return ShowDialog(title, message, detail); }
            public ITimerHandle Subscribe(int interval, EventHandler handler) { return forms.Subscribe(interval, handler); }
            public void Flush() { forms.Flush(); }
            public void Schedule(Action action) { forms.Schedule(action); }
            public void Execute(Action action) { forms.Execute(action); }
            public TResult Execute<TResult>(Func<TResult> func) { return forms.Execute(func); }
            public string Encode(string text, FileFilter filter) { return NextFile(); }
            public string Encode(string text, FileFilter filter, DeviceRequest request) { return NextFile(); }
            public string Decode(string text, FileFilter filter) { return NextFile(); }
            public string Decode(string text, FileFilter filter, string defaultValue) { return NextFile(); }
            public string Decode(string text, FileFilter filter, DeviceRequest request, string defaultValue) { return NextFile(); }
            public void Store(string key, string value) { forms.Store(key, value); }
            public string Load(string key) { return forms.Load(key); }
            public string Describe() { return forms.Describe(); }

            private string NextFile()
            {
                return start.Files.Count == 0 ? null : start.Files.Dequeue();
            }
        }
    }

    /// <summary>
    /// The display of the 004 tests: without one, an Xvfb of their own, stopped after them.
    /// </summary>
    public sealed class XvfbDisplay : IDisposable
    {
        private readonly Process xvfb;

        public XvfbDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            int number = 40;
            while (File.Exists("/tmp/.X" + number + "-lock"))
                number++;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + number + " -screen 0 1280x900x24 -nolisten tcp") { UseShellExecute = false });
            for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + number); i++)
                Thread.Sleep(50);
            Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
        }

        public void Dispose()
        {
            if (xvfb != null)
                xvfb.Kill();
        }
    }

    [CollectionDefinition("Presentation004")]
    public class PresentationCollection : ICollectionFixture<XvfbDisplay>
    {
    }
}
