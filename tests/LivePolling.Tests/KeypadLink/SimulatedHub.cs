using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using App.Reporting;
using CommLink;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// Two simulated receiver ports (the FTD2XX_NET stand-in's files) and the hub's firmware for the
    /// test: it answers the serial request (7) with its serial (8) and the channel options (6) with
    /// an acknowledgement (4), and keeps every frame the program wrote. Connected() gives a
    /// SessionClient connected to it past the two hidden strings that stop Connect in the program
    /// (the link settings' key names and the inbox port pattern): the ports are opened as
    /// DeviceCatalog.FindDevice opens them, and the pattern reads the port index from the name.
    /// </summary>
    internal sealed class SimulatedHub : IDisposable
    {
        public const string Inbox = "SIMHUB1";
        public const string Outbox = "SIMHUB2";

        private readonly string directory = Path.Combine(Path.GetTempPath(), "hub" + Guid.NewGuid().ToString("N"));
        private readonly string setting = Environment.GetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER");
        private readonly Dictionary<string, List<Frame>> written = new Dictionary<string, List<Frame>> { { Inbox, new List<Frame>() }, { Outbox, new List<Frame>() } };
        private readonly Dictionary<string, long> read = new Dictionary<string, long> { { Inbox, 0 }, { Outbox, 0 } };
        private readonly Thread firmware;
        private readonly byte[] serial;
        private readonly object pattern = PatternField.GetValue(null);
        private volatile bool running = true;
        private SessionClient client;

        public SimulatedHub(params byte[] serial)
        {
            this.serial = serial;
            Directory.CreateDirectory(directory);
            foreach (string port in written.Keys)
            {
                File.WriteAllBytes(PathOf(port, "in"), new byte[0]);
                File.WriteAllBytes(PathOf(port, "out"), new byte[0]);
            }
            Environment.SetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER",
                Inbox + ",Hub inbox," + PathOf(Inbox, "in") + "," + PathOf(Inbox, "out") + ";" +
                Outbox + ",Hub outbox," + PathOf(Outbox, "in") + "," + PathOf(Outbox, "out"));
            firmware = new Thread(Answer) { IsBackground = true };
            firmware.Start();
        }

        /// <summary>
        /// A SessionClient connected to this hub through its own Connect.
        /// </summary>
        public SessionClient Connected(SessionClient sessionClient)
        {
            client = sessionClient;
            Set(client, "endpointRegistry", new Ports());
            Set(client, "inboxSettings", new Dictionary<string, string> { { "port", Inbox } });
            Set(client, "outboxSettings", new Dictionary<string, string> { { "port", Outbox } });
            PatternField.SetValue(null, new Regex("SIMHUB(\\d)"));
            client.Connect();
            return client;
        }

        /// <summary>
        /// A frame sent by a keypad, as the hub hands it on.
        /// </summary>
        public void Feed(Frame frame)
        {
            Reply(Inbox, frame);
        }

        /// <summary>
        /// Waits until the program has written a frame on the channel to the port, and returns it.
        /// </summary>
        public Frame WaitFor(string port, byte channel, int skip = 0)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end)
            {
                lock (written)
                {
                    List<Frame> frames = written[port].FindAll(f => f.Channel == channel);
                    if (frames.Count > skip) return frames[skip];
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("No frame on channel " + channel + " to " + port);
        }

        /// <summary>
        /// The receiver goes away, as when it is unplugged: the stand-in's port closes under the link.
        /// </summary>
        public void Unplug()
        {
            Type receiver = typeof(FTD2XX_NET.FTDI).Assembly.GetType("FTD2XX_NET.SimulatedReceiver");
            System.Collections.IList all = (System.Collections.IList)receiver.GetMethod("List").Invoke(null, null);
            foreach (object port in all)
            {
                if ((string)receiver.GetProperty("SerialNumber").GetValue(port) == Inbox) receiver.GetMethod("Close").Invoke(port, null);
            }
        }

        public void Dispose()
        {
            if (client != null) client.Shutdown();
            running = false;
            firmware.Join();
            Environment.SetEnvironmentVariable("LIVEPOLLING_SIM_RECEIVER", setting);
            PatternField.SetValue(null, pattern);
            try { Directory.Delete(directory, true); } catch (IOException) { }
        }

        private string PathOf(string port, string direction)
        {
            return Path.Combine(directory, port + "." + direction);
        }

        private void Answer()
        {
            while (running)
            {
                foreach (string port in new[] { Inbox, Outbox })
                {
                    byte[] bytes = File.ReadAllBytes(PathOf(port, "out"));
                    long offset = read[port];
                    while (offset < bytes.Length && offset + 8 + bytes[offset] <= bytes.Length)
                    {
                        byte[] encoded = new byte[7 + bytes[offset]];
                        Array.Copy(bytes, offset + 1, encoded, 0, encoded.Length);
                        offset += 1 + encoded.Length;
                        Frame frame = FrameCodec.Decode(encoded);
                        lock (written) written[port].Add(frame);
                        if (frame.Channel == 7) Reply(port, new Frame(8, 1u, 1u, serial));
                        if (frame.Channel == 6) Reply(port, new Frame(4, 1u, 1u));
                    }
                    read[port] = offset;
                }
                Thread.Sleep(10);
            }
        }

        private void Reply(string port, Frame frame)
        {
            byte[] encoded = FrameCodec.Encode(frame);
            using (FileStream input = new FileStream(PathOf(port, "in"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                input.WriteByte((byte)frame.Payload.Length);
                input.Write(encoded, 0, encoded.Length);
            }
        }

        private static readonly FieldInfo PatternField = typeof(SessionClient).GetField("InboxPortPattern", BindingFlags.NonPublic | BindingFlags.Static);

        private static void Set(object target, string field, object value)
        {
            typeof(SessionClient).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// The receiver's ports, picked by the "port" setting and opened as DeviceCatalog.FindDevice
        /// does, with the link settings' values given as they are meant (9600 baud, 8 data bits, read
        /// timeout 2 s) since their key names are hidden.
        /// </summary>
        private class Ports : IMessageService
        {
            private readonly DeviceCatalog catalog = new DeviceCatalog();

            public void Start() { }
            public void Stop() { }
            public List<Message> GetInbox() { return catalog.GetInbox(); }
            public List<Message> Filter(List<Message> messages, Dictionary<string, string> options) { return messages.FindAll(m => m.Name == options["port"]); }

            public IDevice FindDevice(Message message, Dictionary<string, string> options)
            {
                FtdiDeviceConnection connection = new FtdiDeviceFinder().CreateConnection((FtdiDeviceIdentity)message);
                connection.Connect();
                connection.Configure(9600, 8, 0, 0, 0, 2000, 500);
                return connection;
            }

            public List<Message> GetOutbox() { throw new NotSupportedException(); }
            public List<Message> Filter(Dictionary<string, string> options) { throw new NotSupportedException(); }
            public List<Message> GetHistory() { throw new NotSupportedException(); }
            public List<Message> Search(List<Message> messages, Dictionary<string, string> options) { throw new NotSupportedException(); }
            public List<Message> Search(Dictionary<string, string> options) { throw new NotSupportedException(); }
        }
    }
}
