// Example host of the libraries: it plays the part of the program that loads them, handing in an
// event sender and a configuration saver that print what they get.
//   mono CalviLiaExample.exe ethernet IP PORT [PIN PROGRAM ZONE]
//   mono CalviLiaExample.exe rs232 PATH [PIN PROGRAM ZONE]
//   mono CalviLiaExample.exe ui IP PORT
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TORDABEX.CalviLia.Common;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.UI;
using TORDABEX.CalviLia.Communications;
using TORDABEX.CalviLia.Communications.Protocol;

namespace CalviLiaExample
{
    /// <summary>
    /// Drains the shared queue whenever the shared event is set, handing on each message.
    /// </summary>
    public class EventSender : IToOtherSystemEventSender
    {
        /// <summary>
        /// The listener sets this after each enqueue. An AutoResetEvent lets one wait through for
        /// each Set.
        /// </summary>
        private AutoResetEvent _are;
        /// <summary>
        /// The field is volatile so that the worker thread sees the write made by Stop.
        /// </summary>
        private volatile bool _running;

        protected ConcurrentQueue<IntraSystemsMessage> Queue { get; private set; }

        /// <summary>
        /// Call Init before Start, because the worker thread reads Queue and _are.
        /// </summary>
        public void Init(CalviLiaSettings settings, ConcurrentQueue<IntraSystemsMessage> sharedQueue, AutoResetEvent sharedARE)
        {
            Queue = sharedQueue;
            _are = sharedARE;
        }

        public void Start()
        {
            _running = true;
            new Thread(() =>
            {
                while (_running)
                {
                    // The 100 ms timeout lets the loop check _running again, so Stop ends the
                    // thread within about that time even when no events come.
                    if (!_are.WaitOne(100)) continue;
                    // After a wake the inner loop drains everything queued, since several enqueues
                    // can share one Set. It also stops mid-drain once Stop clears _running.
                    while (_running && Queue.TryDequeue(out IntraSystemsMessage message))
                        Handle(message);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _running = false;
        }

        /// <summary>
        /// Overriding this sends messages elsewhere. Here each message is printed on one line.
        /// </summary>
        protected virtual void Handle(IntraSystemsMessage m)
        {
            Console.WriteLine("EVENT {0} source={1} id={2} description='{3}' panel={4}", m.MessageId, m.Source, m.ItemId, m.ItemDescription, m.PanelId);
        }
    }

    /// <summary>
    /// The progress object passed as UserState of each progress event and as the Result of the
    /// completion.
    /// </summary>
    public class SaverState : IConfigurationSaverState
    {
        public int Percentage { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Prints each program and zone that it is given, reporting progress to its caller.
    /// </summary>
    public class ConfigurationSaver : IConfigurationSaver
    {
        public IDictionary<int, IItemData> Programs { get; set; }
        public IDictionary<int, IItemData> Zones { get; set; }
        public IDictionary<int, IItemData> Outputs { get; set; }
        public ICallerToConfigurationSaver Caller { get; set; }
        public bool FinishedOk { get; private set; }
        public bool Cancelled { get; private set; }

        public void RunAsync()
        {
            new Thread(RunSync) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Builds one line per program, then one per zone, and prints them in order while reporting
        /// progress. Set Programs and Zones before calling this. Outputs is not read.
        /// </summary>
        public void RunSync()
        {
            var items = new List<string>();
            foreach (IItemData program in Programs.Values)
                items.Add("program " + program.Id + " '" + program.Name + "'");
            foreach (IItemData zone in Zones.Values)
                items.Add("zone " + zone.Id + " '" + zone.Name + "' " + string.Join(" ", zone.Properties));
            // Cancelled is cleared at the start of every run, so a Cancel made before RunSync has
            // no effect.
            Cancelled = false;
            var state = new SaverState();
            for (int i = 0; i < items.Count && !Cancelled; i++)
            {
                Console.WriteLine("SAVE " + items[i]);
                // The percentage uses integer division: 3 items give 33, 66 and 100. With no items
                // the loop does not run, and the completion carries a state of 0 percent.
                state = new SaverState { Percentage = (i + 1) * 100 / items.Count, Message = items[i] };
                Caller?.ShowSaveProgress(new ProgressChangedEventArgs(state.Percentage, state));
            }
            FinishedOk = !Cancelled;
            // The completion carries the last state, no error and the cancel flag. A cancelled run
            // reports the last item reached.
            Caller?.ShowSaveProgressEnd(new RunWorkerCompletedEventArgs(state, null, Cancelled));
        }

        /// <summary>
        /// Cancel only sets the flag. The loop checks it before the next item.
        /// </summary>
        public void Cancel()
        {
            Cancelled = true;
        }
    }

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // The ui mode needs IP and PORT. Shorter ui arguments fall through to the check below.
            if (args.Length >= 3 && args[0] == "ui")
                return RunUi(args[1], args[2]);
            // Any first word other than ethernet is handled below as rs232, with args[1] as the
            // port name.
            if (args.Length < 2 || (args[0] == "ethernet" && args.Length < 3))
            {
                Console.WriteLine("Usage: CalviLiaExample.exe ethernet IP PORT [PIN PROGRAM ZONE] | rs232 PATH [PIN PROGRAM ZONE] | ui IP PORT");
                return 2;
            }

            // The same id is stored as the PanelId setting and passed to every manager call, so
            // all calls reach this panel.
            const string panelId = "example";
            var dic = new Dictionary<string, string> { { "PanelId", panelId } };
            int next;
            if (args[0] == "ethernet")
            {
                dic["CommunicationModuleType"] = "Ethernet";
                dic["Ethernet_IP"] = args[1];
                dic["Ethernet_Port"] = args[2];
                next = 3;
            }
            else
            {
                dic["CommunicationModuleType"] = "RS232";
                dic["RS232_PortName"] = args[1];
                next = 2;
            }
            // From fills the absent keys: the port, pass phrase and user code get their defaults.
            CalviLiaSettings settings = CalviLiaSettings.From(dic);
            // The optional arguments come after the connection ones. For example, in "ethernet IP
            // PORT PIN PROGRAM ZONE" the PIN is args[3]. Missing ones fall back to the settings'
            // user code, program 1 and zone 1.
            string pin = args.Length > next ? args[next] : settings.UserCode;
            string programId = args.Length > next + 1 ? args[next + 1] : "1";
            string zoneId = args.Length > next + 2 ? args[next + 2] : "1";

            CalviLiaManager manager = CalviLiaManager.Instance;
            manager.Init(panelId, settings, new EventSender(), out string message);
            Console.WriteLine("Init: " + message);
            // Start needs the configuration and the model is used below. A failure therefore stops
            // the panel and exits with code 1.
            if (!manager.UpdateConfiguration(panelId, new ConfigurationSaver(), out CalviLiaUserConfiguration conf, out ICalviLiaModel model, out message))
            {
                Console.WriteLine("UpdateConfiguration failed: " + message);
                manager.Stop(panelId);
                return 1;
            }
            Console.WriteLine("Model: {0} ({1} zones, {2} programs)", model.Description, model.ZonesQuantity, model.ProgramsQuantity);
            foreach (IItemData program in conf.Programs.Values)
                Console.WriteLine("Program {0}: {1}", program.Id, program.Name);
            foreach (IItemData zone in conf.Zones.Values)
                Console.WriteLine("Zone {0}: {1}", zone.Id, zone.Name);

            // The listener tracks only the programs and zones held in conf.
            manager.Start(panelId, conf, out message);
            Console.WriteLine("Start: " + message);

            // Each request prints whether it succeeded and its raw reply bytes in hex.
            manager.RequestForGeneralStatus(panelId, out Handshake handshake);
            Print("General status", handshake.Ok, handshake.AllResponseData);
            // Asks for every zone of the model, from 1 to its zone count.
            manager.RequestForZoneStatus(panelId, 1, model.ZonesQuantity, out Handshakes handshakes);
            Print("Zone status", handshakes.Ok, handshakes.AllResponseData);
            manager.RequestForClock(panelId, out handshake);
            Print("Clock", handshake.Ok, handshake.AllResponseData);
            manager.RequestForEventSynchronization(panelId, out handshake);
            Print("Event synchronization", handshake.Ok, handshake.AllResponseData);
            manager.RequestForInputExpansionStatus(panelId, 1, 2, out handshake);
            Print("Input expansion status", handshake.Ok, handshake.AllResponseData);

            // The program and zone ids and the command names go to the manager as strings.
            manager.SendCommandToProgram(panelId, pin, programId, "Arm", out ProtocolCommandsForResponses response, out message);
            Console.WriteLine("Arm program {0}: {1} ({2})", programId, response, message);
            manager.SendCommandToZone(panelId, pin, zoneId, "Isolate", out response, out message);
            Console.WriteLine("Isolate zone {0}: {1} ({2})", zoneId, response, message);

            // The wait gives the listener and the event sender time to print state changes before
            // Stop.
            Thread.Sleep(5000);
            manager.Stop(panelId);
            // The exit codes are 2 for a usage error, 1 for a failed configuration update and 0
            // here.
            return 0;
        }

        private static void Print(string request, bool ok, byte[] data)
        {
            Console.WriteLine("{0}: Ok={1} data=[{2}]", request, ok, data.PrintAsHex());
        }

        /// <summary>
        /// The settings control in a form, its panel registered under the control's PanelId.
        /// </summary>
        private static int RunUi(string ip, string port)
        {
            var control = new CalviLiaConfigurationUserControl();
            control.SetSettings(new Dictionary<string, string> { { "Ethernet_IP", ip }, { "Ethernet_Port", port } });
            control.ConfigurationSaver = new ConfigurationSaver();
            control.ConfigurationChangedByUser += (sender, e) =>
            {
                control.ConfigurationIsValid(out string validation);
                Console.WriteLine("ConfigurationIsValid: " + validation);
            };
            // The manager gets the control's own Settings and its PanelId, so the panel it
            // registers is the one the control edits.
            CalviLiaManager.Instance.Init(control.Settings.PanelId, control.Settings, new EventSender(), out string message);
            Console.WriteLine("Init: " + message);

            // The form is sized to the control so that the control fills it.
            var form = new Form { Text = "CalviLia settings", ClientSize = control.Size };
            form.Controls.Add(control);
            Application.Run(form);
            // Application.Run returns when the form closes. StopAllPanels is then called before
            // the program exits.
            CalviLiaManager.Instance.StopAllPanels();
            return 0;
        }
    }
}
