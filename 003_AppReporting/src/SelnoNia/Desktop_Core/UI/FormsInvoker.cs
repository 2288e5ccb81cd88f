using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The IInvoker of the WinForms program: runs work on the thread of the main window, shows its
    /// messages and file dialogs, runs timers and reads the clipboard. Callers pass (message,
    /// caption, detail): Register shows an error, Unregister a warning, Update an information,
    /// Contains asks yes or no, ShowDialog asks yes, no or cancel. Encode is the open dialog and
    /// Decode the save dialog; each starts in the folder given as text and returns the chosen file
    /// or null.
    /// </summary>
    public class FormsInvoker : IInvoker
    {
        private readonly Control owner;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public FormsInvoker(Control owner)
        {
            this.owner = owner;
            // The window handle must exist before work can be queued to its thread.
            IntPtr handle = owner.Handle;
        }

        public void Invoke(Action action)
        {
            Execute(action);
        }

        public void Invoke<T>(Action<T> action, T arg)
        {
            Execute(delegate { action(arg); });
        }

        public void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            Execute(delegate { action(arg1, arg2); });
        }

        public void Invoke<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            Execute(delegate { action(arg1, arg2, arg3); });
        }

        public void Invoke<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            Execute(delegate { action(arg1, arg2, arg3, arg4); });
        }

        public TResult Invoke<TResult>(Func<TResult> func)
        {
            return Execute(func);
        }

        public TResult Invoke<T, TResult>(Func<T, TResult> func, T arg)
        {
            return Execute(delegate { return func(arg); });
        }

        public TResult Invoke<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            return Execute(delegate { return func(arg1, arg2); });
        }

        public TResult Invoke<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3)
        {
            return Execute(delegate { return func(arg1, arg2, arg3); });
        }

        public TResult Invoke<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            return Execute(delegate { return func(arg1, arg2, arg3, arg4); });
        }

        public void Register(string title, string message, string detail)
        {
            Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void Unregister(string title, string message, string detail)
        {
            Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void Update(string title, string message, string detail)
        {
            Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public bool Contains(string title, string message, string detail)
        {
            return Show(title, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public UIDialogResult ShowDialog(string title, string message, string detail)
        {
            DialogResult result = Show(title, message, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes) return UIDialogResult.Yes;
            if (result == DialogResult.No) return UIDialogResult.No;
            return UIDialogResult.Cancel;
        }

        public void Register(DeviceRequest request, string title, string message, string detail)
        {
            Register(title, message, detail);
        }

        public void Unregister(DeviceRequest request, string title, string message, string detail)
        {
            Unregister(title, message, detail);
        }

        public void Update(DeviceRequest request, string title, string message, string detail)
        {
            Update(title, message, detail);
        }

        public bool Contains(DeviceRequest request, string title, string message, string detail)
        {
            return Contains(title, message, detail);
        }

        public UIDialogResult ShowDialog(DeviceRequest request, string title, string message, string detail)
        {
            return ShowDialog(title, message, detail);
        }

        /// <summary>
        /// A timer on the window's thread that calls handler every interval milliseconds; the
        /// returned handle starts and stops it.
        /// </summary>
        public ITimerHandle Subscribe(int interval, EventHandler handler)
        {
            return Execute(delegate
            {
                Timer timer = new Timer();
                timer.Interval = interval;
                timer.Tick += handler;
                return new TimerHandle(timer);
            });
        }

        /// <summary>
        /// Runs the work queued to the window's thread.
        /// </summary>
        public void Flush()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Queues the work to the window's thread. An error it throws goes to the program's
        /// handler (Application.ThreadException), which logs and shows it.
        /// </summary>
        public void Schedule(Action action)
        {
            owner.BeginInvoke((Action)delegate
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Application.OnThreadException(e);
                }
            });
        }

        public void Execute(Action action)
        {
            if (owner.InvokeRequired)
            {
                owner.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public TResult Execute<TResult>(Func<TResult> func)
        {
            if (owner.InvokeRequired)
            {
                return (TResult)owner.Invoke(func);
            }
            return func();
        }

        public string Encode(string text, FileFilter filter)
        {
            return Execute(delegate
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    return ShowFileDialog(dialog, text, filter);
                }
            });
        }

        public string Encode(string text, FileFilter filter, DeviceRequest request)
        {
            return Encode(text, filter);
        }

        public string Decode(string text, FileFilter filter)
        {
            return Decode(text, filter, string.Empty);
        }

        public string Decode(string text, FileFilter filter, string defaultValue)
        {
            return Execute(delegate
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.FileName = defaultValue;
                    return ShowFileDialog(dialog, text, filter);
                }
            });
        }

        public string Decode(string text, FileFilter filter, DeviceRequest request, string defaultValue)
        {
            return Decode(text, filter, defaultValue);
        }

        public void Store(string key, string value)
        {
            values[key] = value;
        }

        public string Load(string key)
        {
            string value;
            values.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// The text on the clipboard.
        /// </summary>
        public string Describe()
        {
            return Execute(delegate { return Clipboard.GetText(); });
        }

        private DialogResult Show(string title, string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Execute(delegate { return MessageBox.Show(owner, title, message, buttons, icon); });
        }

        private string ShowFileDialog(FileDialog dialog, string folder, FileFilter filter)
        {
            dialog.InitialDirectory = folder;
            if (filter != null)
            {
                string[] patterns = new string[filter.Extensions.Length];
                for (int i = 0; i < patterns.Length; i++)
                {
                    patterns[i] = "*." + filter.Extensions[i].TrimStart('*', '.');
                }
                string joined = string.Join(";", patterns);
                dialog.Filter = filter.Description + " (" + joined + ")|" + joined;
            }
            if (dialog.ShowDialog(owner) != DialogResult.OK)
            {
                return null;
            }
            return dialog.FileName;
        }

        private class TimerHandle : ITimerHandle
        {
            private readonly Timer timer;

            public TimerHandle(Timer timer)
            {
                this.timer = timer;
            }

            public void Start()
            {
                timer.Start();
            }

            public void Stop()
            {
                timer.Stop();
            }
        }
    }
}
