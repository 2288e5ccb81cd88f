using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The platform's part of the start: the application object, the start-up folders, logging
    /// and settings (LogConfigurator), the event bus and backup service (SessionReportProvider),
    /// the settings window and its monitor, and the web proxy (ServicePointConfig first, then
    /// ProxyConfigurator), the Response Live session and login and the report window, with a menu
    /// item for each window.
    /// </summary>
    public static partial class Program
    {
        static partial void AddModules(ModuleStarter modules, MainForm mainForm)
        {
            SurveyApplication application = new SurveyApplication(SurveyApplication.CurrentPlatform);
            ServiceLocator.Register<IDesktopContext>(application);
            ServiceLocator.Register<ILabelSet>(application);

            LogConfigurator logConfigurator = new LogConfigurator();
            ServiceLocator.Register<ITextTransformer>(logConfigurator);
            modules.Add("LogConfigurator", logConfigurator.RegisterLoader, logConfigurator.Initialize);

            modules.Add(new SessionReportProvider());
            AddSessions(modules, mainForm, application);

            SettingsView settingsView = new SettingsView(application.Settings, application.Description);
            SettingsMonitor settingsMonitor = new SettingsMonitor();
            modules.Add("SettingsMonitor", delegate
            {
                ServiceLocator.Register<IResponseProvider>(settingsView);
                ServiceLocator.Register<IResponseWriter>(settingsView);
                ServiceLocator.Register<IHeaderWriter>(settingsMonitor);
            }, settingsMonitor.Initialize);
            mainForm.AddMenuItem("Tools", "Settings...", delegate { settingsView.Show(mainForm); });

            ProxyConfigurator proxyConfigurator = new ProxyConfigurator();
            modules.Add("ProxyConfigurator", delegate
            {
                ServiceLocator.Register<IDeviceView>(new ProxyView());
                ServiceLocator.Register<IStartable>(proxyConfigurator);
                ServicePointConfig.ConfigureServicePoints();
            }, proxyConfigurator.Initialize);
            mainForm.AddMenuItem("Tools", "Web proxy...", delegate { proxyConfigurator.Start(); });

            // Reports: the report window and the anonymous-answers dialog that ReportGenerator
            // fills and asks; SessionModule makes the generator of ReportCatalog's report types,
            // whose texts and templates are hidden (see the README).
            ReportView reportView = new ReportView();
            SessionModule reports = null;
            modules.Add("SessionModule", delegate
            {
                ServiceLocator.Register<IAnswerPanel>(reportView);
                ServiceLocator.Register<IScoreView>(new AnonymousAnswersView());
                reports = new SessionModule(ReportCatalog.AllReports);
                reports.Register();
            }, delegate { if (reports != null) reports.Initialize(); });
            mainForm.AddMenuItem("Reports", "Generate report...", delegate { reportView.Show(mainForm); });

            Presentation.PresentationShell presentation = new Presentation.PresentationShell(mainForm);
            modules.Add("PresentationShell", presentation.Register, presentation.Initialize);
            modules.Add(new Presentation.SingleStage());
            modules.Add(new Presentation.DualStage());
            modules.Add(new Presentation.PrimaryStage());
            modules.Add(new Presentation.PlatformServiceAdapter());
            modules.Add(new Presentation.CompletionServiceAdapter());
            modules.Add(new Presentation.CombinedStage());
            modules.Add(new Presentation.PadCommandSource());
            modules.Add(new Presentation.ConnectionController(false));

            // Response Live: the session with its terms page and its login dialog; logging out
            // when the main window closes ends the session's polling.
            ResponseLiveSession responseLiveSession = new ResponseLiveSession();
            modules.Add("ResponseLiveSession", delegate
            {
                ServiceLocator.Register<IResponseSession>(responseLiveSession);
                ServiceLocator.Register<IDeviceSettings>(new TermsView());
                ServiceLocator.Register<ISessionView>(new ResponseAppView());
            }, responseLiveSession.Start);
            ResponseAppPresenter responseApp = new ResponseAppPresenter(responseLiveSession);
            modules.Add("ResponseAppPresenter", delegate { }, responseApp.Play);
            mainForm.AddMenuItem("Response Live", "Log in...", delegate { responseApp.Pause(); });
            mainForm.FormClosed += delegate { responseLiveSession.Flush(); };
            AddKeypadLink(modules, mainForm);
            AddStatusAndUpload(modules, mainForm);
        }
    }
}
