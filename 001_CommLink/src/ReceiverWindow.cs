using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using log4net;

namespace CommLink
{
    /// <summary>
    /// The program's way in to the receiver link: lists the receivers that DeviceCatalog finds, opens
    /// the chosen one and configures it from the link settings, and lists what each step gave and
    /// every frame the open link receives. The link is closed with the window.
    /// </summary>
    public class ReceiverWindow : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReceiverWindow));

        private ListBox receivers = new ListBox();
        private ListBox results = new ListBox();
        private FtdiDeviceConnection link;

        public ReceiverWindow()
        {
            Text = "Receivers";
            Width = 760;
            Height = 360;
            Button open = new Button();
            open.Text = "Open and configure";
            open.Dock = DockStyle.Top;
            open.Click += delegate { OpenChosen(); };
            receivers.Dock = DockStyle.Top;
            results.Dock = DockStyle.Fill;
            Controls.Add(results);
            Controls.Add(open);
            Controls.Add(receivers);
            FormClosed += delegate { CloseLink(); };

            foreach (Message entry in new DeviceCatalog().GetInbox())
            {
                receivers.Items.Add(entry);
            }
            Report(receivers.Items.Count + " receiver(s) found");
        }

        private void OpenChosen()
        {
            FtdiDeviceIdentity receiver = receivers.SelectedItem as FtdiDeviceIdentity;
            if (receiver == null)
            {
                Report("Choose a receiver first");
                return;
            }
            CloseLink();
            try
            {
                link = new FtdiDeviceFinder().CreateConnection(receiver);
                link.RegisterHandler(OnFrame, false);
                link.Connect();
                Report("Opened " + receiver.SerialNumber + ", connected: " + link.IsConnected());
            }
            catch (Exception e)
            {
                Fail("Could not open " + receiver.SerialNumber, e);
                return;
            }
            try
            {
                DeviceSettings settings = new DeviceSettings(LinkSettings(receiver));
                link.Configure(settings.TimeoutMs, settings.ReadRetries, settings.WriteRetries, settings.Priority, settings.BufferSize, settings.PacketLimit, settings.PollCount);
                Report("Configured " + receiver.SerialNumber);
            }
            catch (Exception e)
            {
                Fail("Not configured, the link settings could not be read", e);
            }
        }

        /// <summary>
        /// The link settings that 003's SessionClient gives the receiver's ports (CreateSettings), with
        /// a port pattern that matches the chosen serial number.
        /// </summary>
        private static Dictionary<string, string> LinkSettings(FtdiDeviceIdentity receiver)
        {
            return new App.Reporting.SessionClient().CreateSettings("^" + Regex.Escape(receiver.SerialNumber) + "$");
        }

        /// <summary>
        /// Runs on the link's receive thread.
        /// </summary>
        private void OnFrame(Frame frame, IDevice device, long time)
        {
            BeginInvoke((MethodInvoker)delegate { Report("Received " + frame); });
        }

        private void CloseLink()
        {
            if (link == null) return;
            try
            {
                link.Disconnect();
            }
            catch (Exception e)
            {
                Log.Error("Could not close " + link.LastMessage, e);
            }
            link = null;
        }

        private void Fail(string text, Exception e)
        {
            Log.Error(text, e);
            Report(text + ": " + e.GetType().Name + " " + e.Message);
        }

        private void Report(string line)
        {
            Log.Info(line);
            results.Items.Add(line);
        }
    }
}
