using System;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The sessions' part of the start (003): the current session (IQuestionGroup, ISessionStatus),
    /// the application as ISurveyClient, the respondent list (ResponseSyncTask) with its column
    /// header dialog, the session that runs polls and its response sources, XML export, merge and
    /// the list of questions asked, with a Sessions menu item for each.
    /// </summary>
    public static partial class Program
    {
        static void AddSessions(ModuleStarter modules, MainForm mainForm, SurveyApplication application)
        {
            StoredSession session = new StoredSession(application.Session);
            ServiceLocator.Register<ISurveyClient>(application);
            ServiceLocator.Register<IQuestionGroup>(session);
            ServiceLocator.Register<ISessionStatus>(session);
            ServiceLocator.Register<IRetryScheduler>(new WorkScheduler());

            // Each opening of the respondent list gets a new window; the presenter resolves the
            // first at start.
            ServiceLocator.Register<IConnectionManager>(new RespondentListView());
            modules.Add(new ResponseSyncTask());
            mainForm.AddMenuItem("Sessions", "Respondent list...", delegate
            {
                ServiceLocator.Register<IConnectionManager>(new RespondentListView());
                RespondentListPresenter presenter = (RespondentListPresenter)ServiceLocator.Resolve<IActionRunner>();
                presenter.ResolveDependencies();
                presenter.Execute();
            });
            ColumnHeaderDialogPresenter columnHeader = new ColumnHeaderDialogPresenter();
            modules.Add("ColumnHeaderDialogPresenter", delegate
            {
                ServiceLocator.Register<IDeviceLink>(new ColumnHeaderView());
                ServiceLocator.Register(columnHeader);
            }, columnHeader.Initialize);

            ChannelManager channelManager = new ChannelManager();
            modules.Add("ChannelManager", delegate
            {
                ServiceLocator.Register<ISession>(channelManager);
                ServiceLocator.Register<ISessionSource>(new ItemProvider());
            }, channelManager.Close);
            mainForm.AddMenuItem("Sessions", "Poll...", delegate { new PollWindow().Show(mainForm); });

            QuestionListView questionList = new QuestionListView();
            QuestionListPresenter questions = new QuestionListPresenter();
            modules.Add("QuestionListPresenter", delegate
            {
                ServiceLocator.Register<IQuestionTracker>(questionList);
                ServiceLocator.Register<IMessageBus>(questions);
            }, questions.Initialize);
            mainForm.AddMenuItem("Sessions", "Questions asked...", delegate { questionList.Show(mainForm); });

            SessionXmlExporter exporter = new SessionXmlExporter();
            modules.Add("SessionXmlExporter", delegate { ServiceLocator.Register<IRefreshable>(exporter); }, exporter.Initialize);
            mainForm.AddMenuItem("Sessions", "Export session as XML...", delegate { exporter.Refresh(); });
            mainForm.AddMenuItem("Sessions", "Merge sessions...", delegate
            {
                ServiceLocator.Register<IPageLayout>(new MergeView());
                SessionMergeController merge = new SessionMergeController();
                merge.Initialize();
                merge.Refresh();
            });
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
    }
}
