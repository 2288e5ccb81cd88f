using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The session windows that need the application as ISurveyClient: the respondent list
    /// (ResponseSyncTask), the questions asked, XML export and merge, each a Sessions menu item.
    /// </summary>
    public static partial class Program
    {
        static partial void AddSessionWindows(ModuleStarter modules, MainForm mainForm, SurveyApplication application)
        {
            ServiceLocator.Register<ISurveyClient>(application);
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
        }
    }
}
