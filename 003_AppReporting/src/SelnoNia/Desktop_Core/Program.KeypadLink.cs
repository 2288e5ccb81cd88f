using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The keypad receiver's part of the start: the licence held in the receiver (its check runs on
    /// every connect, so it starts before the receiver module connects), the receiver module
    /// (DeviceController: the hub link, packet routing, channel pair, keypad answers) and the remote
    /// presenter pad with its commands (RemotePadCommands), with Receiver > Licence... to show the
    /// licence state.
    /// </summary>
    public static partial class Program
    {
        static void AddKeypadLink(ModuleStarter modules, MainForm mainForm)
        {
            LicenseValidator licence = new LicenseValidator();
            modules.Add("LicenseValidator", delegate { ServiceLocator.Register<IItemInfo>(licence); }, licence.Initialize);
            DeviceController receiver = new DeviceController(false);
            modules.Add(receiver);
            // Refresh is the module's shutdown step: it ends the receiver link and its reconnects.
            mainForm.FormClosed += delegate { receiver.Refresh(); };
            RemotePadController pad = new RemotePadController();
            modules.Add("RemotePadController", delegate
            {
                ServiceLocator.Register<IToggleable>(pad);
                ServiceLocator.Register<IStatusChecks>(new RemotePadCommands());
            }, pad.Initialize);
            mainForm.AddMenuItem("Receiver", "Licence...", delegate
            {
                IItemInfo state = ServiceLocator.Resolve<IItemInfo>();
                MessageBox.Show(mainForm, "Licensed: " + state.IsLicensed + "\nCustomer: " + state.Label + "\nReceiver: " + state.Details + "\nResponse devices: " + state.ItemIndex, "Licence");
            });
            AddKeypadViews(modules, mainForm);
        }

        /// <summary>
        /// The receiver's windows that need ISurveyClient (Program.KeypadViews.cs).
        /// </summary>
        static partial void AddKeypadViews(ModuleStarter modules, MainForm mainForm);
    }
}
