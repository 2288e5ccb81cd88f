using System;
using System.Windows.Forms;
using App.Reporting;
using log4net;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The program's start: configures logging, registers the services, then runs the main window
    /// until it is closed.
    /// </summary>
    public static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        [STAThread]
        public static int Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            log.Info("Starting");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            RegisterServices();
            using (MainForm mainForm = new MainForm())
            {
                mainForm.AddMenuItem("Receiver", "Receivers...", delegate { new CommLink.ReceiverWindow().Show(mainForm); });
                new Analysis.XmlDocumentMenu(mainForm).AddItems(mainForm.AddMenuItem);
                new Analysis.AnalysisMenu(mainForm).AddItems(mainForm.AddMenuItem);
                Application.Run(mainForm);
            }
            log.Info("Stopped");
            return 0;
        }

        /// <summary>
        /// Registers the services that the parts resolve from the ServiceLocator.
        /// </summary>
        internal static void RegisterServices()
        {
            ServiceLocator.Register<IEventBus>(new InProcessEventBus());
        }
    }
}
