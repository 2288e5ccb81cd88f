using System;
using System.Windows.Forms;
using App.Reporting;
using log4net;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The IRetryScheduler of the WinForms program: runs the work at once on the main window's
    /// thread under the wait cursor. Work that fails is logged and its error shown (ScheduleOnce),
    /// run again up to the given number of attempts (ScheduleRetry) or handed to its completion
    /// handler (ScheduleWithFailure), which gets the error, or null when the work succeeded.
    /// </summary>
    public class WorkScheduler : IRetryScheduler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WorkScheduler));

        public void ScheduleOnce(Action action, string name)
        {
            ScheduleWithFailure(action, delegate(Exception e)
            {
                if (e != null)
                {
                    ServiceLocator.Resolve<IInvoker>().Register(e.Message, name, null);
                }
            }, name);
        }

        public void ScheduleRetry(Action action, string name, int attempts)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    Run(action);
                    return;
                }
                catch (Exception e)
                {
                    log.Error(name + " failed, attempt " + attempt, e);
                    if (attempt >= attempts)
                        return;
                }
            }
        }

        public void ScheduleWithFailure(Action action, Action<Exception> onFailure, string name)
        {
            try
            {
                Run(action);
            }
            catch (Exception e)
            {
                log.Error(name + " failed", e);
                onFailure(e);
                return;
            }
            onFailure(null);
        }

        public void CancelAll()
        {
        }

        private static void Run(Action action)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                action();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
