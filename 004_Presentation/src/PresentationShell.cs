/*
 * This part's start: its application object, settings and windows, registered before any stage
 * starts, and its menu items in the main window. The stages and the connection controller are
 * added to the start beside it (Program.Platform.cs).
 */
using System;
using App.Reporting;
using log4net;
using SelnoNia.Application_Core.Exception;
using SelnoNia.Desktop_Core;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace Presentation
{
    public class PresentationShell
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PresentationShell));
        private readonly DesktopApplication2 application = new DesktopApplication2(SurveyApplication.CurrentPlatform == DesktopApplicationPlatform.DESKTOP_APPLICATION_PLATFORM_UNIX);
        private readonly ConfigurationStore settings = new ConfigurationStore();
        private readonly QuestionEditModel editor = new QuestionEditModel();
        private readonly QuestionBankView bank;
        private readonly SlideHostWindow host = new SlideHostWindow();
        private readonly ChartWindow chart = new ChartWindow();
        private readonly ProgressStore page = new ProgressStore();
        private readonly QuizSession quiz = new QuizSession();
        private readonly Connectivity connectivity = new Connectivity();

        public PresentationShell(MainForm mainForm)
        {
            bank = new QuestionBankView(editor);
            mainForm.AddMenuItem("Presentation", "Question bank and live poll", delegate { host.Show(); host.Activate(); });
            mainForm.AddMenuItem("Presentation", "Quiz view", delegate { quiz.NotifyNavigation(); });
            mainForm.AddMenuItem("Presentation", "Open session package...", delegate { OpenPackage(); });
            mainForm.AddMenuItem("Presentation", "Save session package as...", delegate { SavePackage(); });
        }

        public void Register()
        {
            ServiceLocator.Register<ClientSession>(application);
            ServiceLocator.Register<IStorageLocations>(new StorageLocations());
            ServiceLocator.Register<ConfigurationStore>(settings);
            ServiceLocator.Register<MessageBus>(new MessageBus(settings));
            ServiceLocator.Register<IResourceStrings>(new LabelTextSource());
            ServiceLocator.Register<QuestionEditModel>(editor);
            ServiceLocator.Register<IListCommands>(bank);
            ServiceLocator.Register<IExamSummary>(bank);
            ServiceLocator.Register<ISlideHost>(host);
            ServiceLocator.Register<IWindowState>(host);
            ServiceLocator.Register<IChartLabelView>(chart);
            ServiceLocator.Register<IResultsView>(chart);
            ServiceLocator.Register<ProgressStore>(page);
            ServiceLocator.Register<QuizSession>(quiz);
            ServiceLocator.Register<IQuizHost>(quiz);
            ServiceLocator.Register<QuestionWidget>(quiz.Widget);
            ServiceLocator.Register<App.Reporting.IAnswerSubmitter>(quiz.Widget);
            ServiceLocator.Register<ResultsPanel>(new ResultsPanel());
            ServiceLocator.Register<ResponsePublisher>(new ResponsePublisher());
            ServiceLocator.Register<Connectivity>(connectivity);
            ServiceLocator.Register<Poller>(new Poller());
        }

        /// <summary>
        /// Loads this part's settings and puts the detail panels into the host, before the stages
        /// start.
        /// </summary>
        public void Initialize()
        {
            settings.Load(application.ConfigFilePath, application.ConfigurationValues);
            host.AddDetail(host.PresenterOption, bank);
            host.AddDetail(host.NotesOption, quiz.ControlPanel.Control);
            host.AddDetail(host.LabelOption, ((PadCommandSourceBase)ServiceLocator.Resolve<IPadEventSink>()).Panel);
            quiz.ControlPanel.Control.Controls.Add(page.AnswerControl.Control);
            connectivity.Start();
        }

        /// <summary>
        /// A package that cannot be read is logged and reported with the program's message: one
        /// without its entries as not a session file, any other as an unexpected error.
        /// </summary>
        private void OpenPackage()
        {
            IInvoker invoker = ServiceLocator.Resolve<IInvoker>();
            string path = invoker.Encode(application.DataDirectory, application.Session);
            if (path == null)
                return;
            try
            {
                ServiceLocator.Resolve<ISecondaryWorker>().Open(path);
            }
            catch (PreviewException e)
            {
                log.Error("Could not open the session package " + path, e);
                invoker.Register(e.Error == PreviewError.CurrentUriIsNonValidUri ? UiStrings.The_Specified_File_Is_Not_A_Session_File : UiStrings.Unexpected_Error_Occurred, CommandKind.Ixrito_Response_360, null);
            }
        }

        private void SavePackage()
        {
            string path = ServiceLocator.Resolve<IInvoker>().Decode(application.DataDirectory, application.Session);
            if (path != null)
                ServiceLocator.Resolve<ISecondaryWorker>().Save(path);
        }
    }
}
