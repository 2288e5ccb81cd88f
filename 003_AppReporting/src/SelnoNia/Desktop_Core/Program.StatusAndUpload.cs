using App.Reporting;
using SelnoNia.Desktop_Core.UI;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The connection status (ConnectionStatusMonitor with ConnectionStatusView: the Response Live
    /// session code and the receiver's channel code), opened by Response Live > Connection
    /// status..., and the session upload dialog (SessionUploadPresenter with SessionUploadView, over
    /// the stand-in client of the cloud session store, PageRepository), opened by Sessions > Upload
    /// session....
    /// </summary>
    public static partial class Program
    {
        static void AddStatusAndUpload(ModuleStarter modules, MainForm mainForm)
        {
            ConnectionStatusMonitor status = new ConnectionStatusMonitor();
            modules.Add("ConnectionStatusMonitor", delegate { ServiceLocator.Register<IBindable>(new ConnectionStatusView()); }, status.Initialize);
            mainForm.AddMenuItem("Response Live", "Connection status...", delegate { status.Back(); });

            SessionUploadPresenter upload = new SessionUploadPresenter(new PageRepository());
            modules.Add("SessionUploadPresenter", delegate { ServiceLocator.Register<IDetailView>(new SessionUploadView()); }, upload.Start);
            mainForm.AddMenuItem("Sessions", "Upload session...", delegate { upload.Stop(); });
        }
    }
}
