using System;
using System.Windows.Forms;
using App.Reporting;
using log4net;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The program's start: configures logging, registers the services, adds every module and
    /// starts them in two phases (all register, then all start), then runs the main window until it
    /// is closed. A module of another part is added with one line in AddModules.
    /// </summary>
    public static partial class Program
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
                // An error in a window's handler or in work queued to the window's thread is logged
                // and shown, and the program goes on. The message shows once the handler has
                // returned: under Mono an error that comes while the handler runs (in the message's
                // own loop) ends the program.
                Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
                {
                    log.Error("Unhandled error", e.Exception);
                    mainForm.BeginInvoke((Action)delegate
                    {
                        MessageBox.Show(e.Exception.Message, e.Exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                };
                mainForm.AddMenuItem("Receiver", "Receivers...", delegate { new CommLink.ReceiverWindow().Show(mainForm); });
                new Analysis.XmlDocumentMenu(mainForm).AddItems(mainForm.AddMenuItem);
                ServiceLocator.Register<IInvoker>(new FormsInvoker(mainForm));
                ServiceLocator.Resolve<IEventBus>().Initialize();
                ModuleStarter modules = new ModuleStarter();
                AddModules(modules, mainForm);
                modules.Start();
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

        /// <summary>
        /// The platform's application object and modules (Program.Platform.cs).
        /// </summary>
        static partial void AddModules(ModuleStarter modules, MainForm mainForm);
    }
}
