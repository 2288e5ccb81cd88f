using System;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The sessions' part of the start (003): the current session (IQuestionGroup, ISessionStatus),
    /// the session that runs polls with its response sources, the column header dialog, and the
    /// Sessions menu: Poll..., Load stored session... and the windows of Program.SessionWindows.cs.
    /// </summary>
    public static partial class Program
    {
        static void AddSessions(ModuleStarter modules, MainForm mainForm, SurveyApplication application)
        {
            StoredSession session = new StoredSession(new SessionContext(application.SessionOwner, application.SessionStart, TimeZoneInfo.Local));
            ServiceLocator.Register<IQuestionGroup>(session);
            ServiceLocator.Register<ISessionStatus>(session);

            modules.Add(new ResponseRegistrar(true));
            mainForm.AddMenuItem("Sessions", "Poll...", delegate { new PollWindow().Show(mainForm); });

            ColumnHeaderDialogPresenter columnHeader = new ColumnHeaderDialogPresenter();
            modules.Add("ColumnHeaderDialogPresenter", delegate
            {
                ServiceLocator.Register<IDeviceLink>(new ColumnHeaderView());
                ServiceLocator.Register(columnHeader);
            }, columnHeader.Initialize);

            AddSessionWindows(modules, mainForm, application);
            mainForm.AddMenuItem("Sessions", "Load stored session...", delegate
            {
                using (FolderBrowserDialog folder = new FolderBrowserDialog())
                {
                    if (folder.ShowDialog(mainForm) != DialogResult.OK)
                        return;
                    try
                    {
                        session.Load(folder.SelectedPath);
                        MessageBox.Show(mainForm, "Session of " + folder.SelectedPath + ": " + session.Document.Questions.Length + " questions, " + session.Document.RespondentList.Respondents.Length + " respondents", "Load stored session");
                    }
                    catch (SessionException e)
                    {
                        MessageBox.Show(mainForm, e.Message + Environment.NewLine + e.InnerException, "Load stored session", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            });
        }

        /// <summary>
        /// The windows that need the application as ISurveyClient (Program.SessionWindows.cs).
        /// </summary>
        static partial void AddSessionWindows(ModuleStarter modules, MainForm mainForm, SurveyApplication application);
    }
}
