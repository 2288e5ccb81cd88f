/*
 * STAND-IN part of FTD2XX_NET (see FTDI.cs): one simulated receiver named by the setting
 * LIVEPOLLING_SIM_RECEIVER. While it is open, a background thread copies the bytes that arrive in
 * its input file or named pipe into a receive queue, and writes go straight to its output path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FTD2XX_NET
{
    internal class SimulatedReceiver
    {
        public const string Setting = "LIVEPOLLING_SIM_RECEIVER";

        private static readonly Dictionary<string, SimulatedReceiver> known = new Dictionary<string, SimulatedReceiver>();

        private readonly Queue<byte> received = new Queue<byte>();
        private readonly object writeLock = new object();
        private FileStream output;
        private int generation;
        private bool isOpen;

        private SimulatedReceiver(string serialNumber, string description, string inputPath, string outputPath)
        {
            SerialNumber = serialNumber;
            Description = description;
            InputPath = inputPath;
            OutputPath = outputPath;
        }

        public string SerialNumber { get; private set; }
        public string Description { get; private set; }
        public string InputPath { get; private set; }
        public string OutputPath { get; private set; }

        public bool IsOpen
        {
            get { lock (received) return isOpen; }
        }

        public int Available
        {
            get { lock (received) return received.Count; }
        }

        /// <summary>
        /// The receivers the setting names now, in its order: "serial,description,input,output",
        /// several separated by ';'. An entry without four fields is skipped. A receiver keeps its
        /// state (open or not) while the setting names it with the same paths.
        /// </summary>
        public static List<SimulatedReceiver> List()
        {
            List<SimulatedReceiver> devices = new List<SimulatedReceiver>();
            string setting = Environment.GetEnvironmentVariable(Setting) ?? "";
            lock (known)
            {
                foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] fields = entry.Split(',');
                    if (fields.Length != 4) continue;
                    string serial = fields[0].Trim();
                    SimulatedReceiver device;
                    if (!known.TryGetValue(serial, out device) || device.InputPath != fields[2].Trim() || device.OutputPath != fields[3].Trim())
                    {
                        device = new SimulatedReceiver(serial, fields[1].Trim(), fields[2].Trim(), fields[3].Trim());
                        known[serial] = device;
                    }
                    devices.Add(device);
                }
            }
            return devices;
        }

        /// <summary>
        /// Starts taking the bytes that arrive in the input from now on. False when already open.
        /// </summary>
        public bool Open()
        {
            int current;
            long start = File.Exists(InputPath) ? new FileInfo(InputPath).Length : 0;
            lock (received)
            {
                if (isOpen) return false;
                isOpen = true;
                received.Clear();
                current = ++generation;
            }
            Thread pump = new Thread(() => Pump(current, start));
            pump.IsBackground = true;
            pump.Name = "Simulated receiver " + SerialNumber;
            pump.Start();
            return true;
        }

        public void Close()
        {
            lock (received)
            {
                isOpen = false;
                generation++;
                Monitor.PulseAll(received);
            }
            lock (writeLock)
            {
                if (output != null) output.Dispose();
                output = null;
            }
        }

        /// <summary>
        /// Waits until count bytes are queued, the timeout (ms, 0: none) has passed or the device
        /// is closed, and copies out what is queued, up to count. -1 when the device is closed.
        /// </summary>
        public int Read(byte[] buffer, int count, int timeout)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            lock (received)
            {
                while (isOpen && received.Count < count)
                {
                    if (timeout == 0)
                    {
                        Monitor.Wait(received);
                        continue;
                    }
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) break;
                    Monitor.Wait(received, left);
                }
                if (!isOpen) return -1;
                int read = Math.Min(count, received.Count);
                for (int i = 0; i < read; i++)
                {
                    buffer[i] = received.Dequeue();
                }
                return read;
            }
        }

        /// <summary>
        /// Appends to the output path, opened on the first write (a named pipe blocks here until
        /// someone reads it).
        /// </summary>
        public void Write(byte[] data, int count)
        {
            lock (writeLock)
            {
                if (output == null)
                {
                    output = new FileStream(OutputPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                    if (output.CanSeek) output.Seek(0, SeekOrigin.End);
                }
                output.Write(data, 0, count);
                output.Flush();
            }
        }

        public void DropReceived()
        {
            lock (received) received.Clear();
        }

        /// <summary>
        /// Follows the input like tail -f: a file is read from start, the length it had at open, a
        /// named pipe from whatever its writers send. Ends when the device is closed or reopened.
        /// </summary>
        private void Pump(int current, long start)
        {
            try
            {
                using (FileStream input = new FileStream(InputPath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite, 1))
                {
                    if (input.CanSeek) input.Seek(start, SeekOrigin.Begin);
                    byte[] chunk = new byte[512];
                    while (IsCurrent(current))
                    {
                        int count = input.Read(chunk, 0, chunk.Length);
                        if (count == 0)
                        {
                            Thread.Sleep(20);
                            continue;
                        }
                        lock (received)
                        {
                            if (generation != current) return;
                            for (int i = 0; i < count; i++)
                            {
                                received.Enqueue(chunk[i]);
                            }
                            Monitor.PulseAll(received);
                        }
                    }
                }
            }
            catch (IOException)
            {
                // The input can no longer be read: the device is gone, as when it is unplugged.
                lock (received)
                {
                    if (generation == current) isOpen = false;
                    Monitor.PulseAll(received);
                }
            }
        }

        private bool IsCurrent(int current)
        {
            lock (received) return generation == current;
        }
    }
}
