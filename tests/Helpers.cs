using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using CalviLiaExample;
using TORDABEX.CalviLia.Communications;
using Xunit;

// The manager is a process-wide singleton and some tests read the console: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// The panel stand-in of stubs/ in its own process, over TCP or over a socat pty pair.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        private readonly Process _process;
        private readonly Process _socat;
        private readonly List<string> _lines = new List<string>();

        public int Port { get; }

        /// <summary>
        /// The end of the pty pair that the module opens.
        /// </summary>
        public string SerialPath { get; }

        public StandIn(string model = "TP8_88P", bool serial = false, int port = 0)
        {
            string where = "tcp " + (port != 0 ? port : FreePort());
            if (serial)
            {
                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                SerialPath = Path.Combine(dir, "module");
                _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={SerialPath} pty,raw,echo=0,link={dir}/panel") { UseShellExecute = false });
                Wait(() => File.Exists(SerialPath) && File.Exists(dir + "/panel"), "the pty pair");
                where = "serial " + dir + "/panel";
            }
            var info = new ProcessStartInfo("mono", $"\"{Folder}/PanelStandIn.exe\" {where} {model} \"{Folder}/layout.txt\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _process = Process.Start(info);
            // These handlers run off the test thread, so _lines is locked. A null Data marks the
            // end of the stream and is skipped.
            _process.OutputDataReceived += (s, e) => { lock (_lines) if (e.Data != null) _lines.Add(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_lines) if (e.Data != null) _lines.Add(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            string ready = WaitFor(serial ? "Serving" : "Listening on");
            // The regex takes the digits after the first colon. For "Listening on host:20345 as X"
            // it gives 20345.
            if (!serial) Port = int.Parse(Regex.Match(ready, @":(\d+)").Groups[1].Value);
        }

        /// <summary>
        /// A free port below 32768, since the settings keep the port in a short.
        /// </summary>
        public static int FreePort()
        {
            // The search starts at a random port from 20000 to 29999 and steps up past any port
            // whose bind throws. The listener is stopped before returning, so the caller can bind
            // the port itself.
            for (int port = 20000 + new Random().Next(10000); ; port++)
            {
                try
                {
                    var listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    listener.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
        }

        public void Send(string line)
        {
            _process.StandardInput.WriteLine(line);
            WaitFor("Changed: " + line);
        }

        public string[] Lines
        {
            get { lock (_lines) return _lines.ToArray(); }
        }

        public string WaitFor(string text, int count = 1)
        {
            // count waits for the nth matching line, but the return value is the first match, not
            // the nth.
            Wait(() => Lines.Count(l => l.Contains(text)) >= count, "'" + text + "' from the stand-in");
            return Lines.First(l => l.Contains(text));
        }

        public void Kill()
        {
            // WaitForExit follows Kill so the process is gone before Dispose goes on to socat.
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
        }

        public void Dispose()
        {
            Kill();
            if (_socat != null && !_socat.HasExited) _socat.Kill();
        }

        public static void Wait(Func<bool> condition, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The deadline is checked only after the condition fails, so a condition that
                // turns true just at the deadline still passes.
                if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// A TCP relay in front of the stand-in that hands on each piece of its replies in two halves,
    /// 100 ms apart, as a reply that is split over several segments arrives.
    /// </summary>
    internal sealed class SplittingRelay : IDisposable
    {
        private readonly TcpListener _listener;

        /// <summary>
        /// The port is picked before the listener in the constructor binds it.
        /// </summary>
        public int Port { get; } = StandIn.FreePort();

        public SplittingRelay(int panelPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    using (TcpClient module = _listener.AcceptTcpClient())
                    using (var panel = new TcpClient("127.0.0.1", panelPort))
                    {
                        // NoDelay sends the two halves as separate segments instead of letting
                        // them be coalesced.
                        module.NoDelay = true;
                        NetworkStream toModule = module.GetStream(), toPanel = panel.GetStream();
                        // Requests go straight through on their own thread; only replies are
                        // split.
                        new Thread(() => { try { toModule.CopyTo(toPanel); } catch (IOException) { } }) { IsBackground = true }.Start();
                        var buffer = new byte[4096];
                        for (int n; (n = toPanel.Read(buffer, 0, buffer.Length)) > 0;)
                        {
                            // A 48-byte read goes out as 24 bytes, then a 100 ms pause, then 24
                            // bytes. A 1-byte read goes out as 0 bytes, then 1.
                            toModule.Write(buffer, 0, n / 2);
                            Thread.Sleep(100);
                            toModule.Write(buffer, n / 2, n - n / 2);
                        }
                    }
                }
                catch (Exception)
                {
                    // The relay ends with either side.
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Stopping the listener makes a pending AcceptTcpClient throw, which the relay
            // thread's catch absorbs. A relay that is already connected keeps running until either
            // side closes.
            _listener.Stop();
        }
    }

    /// <summary>
    /// The example host's event sender, keeping what it drains.
    /// </summary>
    internal sealed class RecordingEventSender : EventSender
    {
        private readonly List<IntraSystemsMessage> _messages = new List<IntraSystemsMessage>();

        protected override void Handle(IntraSystemsMessage message)
        {
            // Locked because Messages may be read from a test thread while messages are being
            // added.
            lock (_messages) _messages.Add(message);
        }

        /// <summary>
        /// Messages queued and not drained (the sender drains nothing after Stop).
        /// </summary>
        public int Pending
        {
            get { return Queue.Count; }
        }

        public IntraSystemsMessage[] Messages
        {
            get { lock (_messages) return _messages.ToArray(); }
        }

        public IntraSystemsMessage WaitFor(Func<IntraSystemsMessage, bool> match, string what)
        {
            StandIn.Wait(() => Messages.Any(match), what);
            return Messages.First(match);
        }
    }

    /// <summary>
    /// A panel registered in the manager under its own id, against its own stand-in.
    /// </summary>
    internal sealed class TestPanel : IDisposable
    {
        private static int _count;

        /// <summary>
        /// Interlocked.Increment gives each TestPanel a distinct id, and the manager keeps panels
        /// apart by that id.
        /// </summary>
        public string Id { get; } = "panel" + Interlocked.Increment(ref _count);
        public StandIn StandIn { get; }
        public RecordingEventSender Sender { get; } = new RecordingEventSender();
        public CalviLiaSettings Settings { get; }
        public string InitMessage { get; }

        public TestPanel(string model = "TP8_88P", bool serial = false)
        {
            StandIn = new StandIn(model, serial);
            var dic = serial
                ? new Dictionary<string, string> { { "CommunicationModuleType", "RS232" }, { "RS232_PortName", StandIn.SerialPath } }
                : new Dictionary<string, string> { { "Ethernet_IP", "127.0.0.1" }, { "Ethernet_Port", StandIn.Port.ToString() } };
            dic["PanelId"] = Id;
            Settings = CalviLiaSettings.From(dic);
            // Init's message is kept so tests can assert on it; Init's return value is not checked
            // here.
            CalviLiaManager.Instance.Init(Id, Settings, Sender, out string message);
            InitMessage = message;
        }

        public CalviLiaUserConfiguration UpdateConfiguration()
        {
            // The manager's message becomes the assertion's failure text, and the second out value
            // is discarded.
            Assert.True(CalviLiaManager.Instance.UpdateConfiguration(Id, new ConfigurationSaver(), out CalviLiaUserConfiguration conf, out _, out string message), message);
            return conf;
        }

        public void Dispose()
        {
            CalviLiaManager.Instance.Stop(Id);
            StandIn.Dispose();
        }
    }

    /// <summary>
    /// Collects what is written to the console (the libraries' log) while it is in use.
    /// </summary>
    internal sealed class ConsoleCapture : IDisposable
    {
        /// <summary>
        /// Console.Out is captured at field initialisation, before the constructor replaces it with
        /// SetOut.
        /// </summary>
        private readonly TextWriter _original = Console.Out;
        private readonly StringWriter _writer = new StringWriter();
        private readonly TextWriter _synchronized;

        public ConsoleCapture()
        {
            // The libraries may log from several threads. The synchronized wrapper locks on itself
            // for each write, so Text, which takes the same lock, reads between whole writes.
            _synchronized = TextWriter.Synchronized(_writer);
            Console.SetOut(_synchronized);
        }

        public string Text
        {
            get { lock (_synchronized) return _writer.ToString(); }
        }

        public void Dispose()
        {
            // Only the console is restored; Text stays readable after Dispose.
            Console.SetOut(_original);
        }
    }
}
