// Stand-in for the alarm control panel (a device that can't be had here). It answers the
// requests of the communication libraries from a small state of its own, so that they can run:
//   mono PanelStandIn.exe tcp PORT|serial PATH MODEL LAYOUT [USERCODE [PASSPHRASE]]
// Over TCP (127.0.0.1; port 0 takes a free one) it reads the plain IV of each connection, then
// deciphers each request and ciphers each reply with the project's own cipher class; over a
// serial path the frames go plain. Lines on standard input change its state:
//   zone ID alarm|tamper|open|normal
//   panel lowbattery|powerfailure|tamper|accessdenied|pstn|gsm on|off
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TORDABEX.CalviLia.Common;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Entities;
using TORDABEX.CalviLia.Communications.Protocol;
using TORDABEX.CalviLia.Cryptography.Managed;

namespace PanelStandIn
{
    internal class Zone
    {
        public string Name;
        public ZoneStatusType StatusType;
        public bool[] Programs = new bool[32];
        public bool Isolated, Alarm, Tamper, Open;
    }

    internal class Panel
    {
        // General status flags: name, byte of the reply data (0-based) and bit.
        private static readonly Dictionary<string, int[]> FlagPositions = new Dictionary<string, int[]>
        {
            { "lowbattery", new[] { 8, 2 } }, { "powerfailure", new[] { 8, 3 } }, { "pstn", new[] { 9, 1 } },
            { "accessdenied", new[] { 9, 4 } }, { "gsm", new[] { 9, 7 } }, { "tamper", new[] { 10, 0 } }
        };

        private readonly ICalviLiaModel _model;
        private readonly byte[] _userCode;
        private readonly Dictionary<int, Zone> _zones = new Dictionary<int, Zone>();
        private readonly Dictionary<int, string> _programNames = new Dictionary<int, string>();
        private readonly Dictionary<int, byte> _expansions = new Dictionary<int, byte>();
        private readonly byte[] _programStatus;
        private readonly HashSet<string> _flags = new HashSet<string>();
        private ushort _changes;

        public Panel(ICalviLiaModel model, string layoutPath, string userCode)
        {
            _model = model;
            _userCode = ProtocolMessage.ConvertUserCode(userCode);
            _programStatus = new byte[model.ProgramsQuantity + 1];
            foreach (string line in File.ReadAllLines(layoutPath).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#'))
            {
                string[] words = line.Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
                int id = int.Parse(words[1]);
                if (words[0] == "zone")
                {
                    var zone = new Zone { StatusType = (ZoneStatusType)Enum.Parse(typeof(ZoneStatusType), words[2]), Name = words[4] };
                    foreach (string program in words[3].Split(',').Where(p => p != "-"))
                        zone.Programs[int.Parse(program) - 1] = true;
                    _zones[id] = zone;
                }
                else if (words[0] == "program")
                    _programNames[id] = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)[2];
                else if (words[0] == "expansion")
                    _expansions[id] = (byte)(words[2] == "present" ? 1 : 2);
            }
        }

        /// <summary>
        /// Length of the request frame that starts with these bytes, as far as they tell it.
        /// </summary>
        public int FrameLength(IList<byte> frame)
        {
            int header = _userCode.Length + 3;
            return frame.Count < header ? header : header + frame[header - 1] + 2;
        }

        public byte[] Answer(List<byte> frame)
        {
            lock (this)
            {
                int header = _userCode.Length + 3;
                var command = (ProtocolCommandsForRequests)frame[header - 2];
                List<byte> data = frame.GetRange(header, frame[header - 1]);
                byte[] crc = ProtocolMessage.CalculateCRC(frame, header + data.Count - 1).GetBytes();
                List<byte> reply = frame[0] != 2 || !frame.Skip(1).Take(_userCode.Length).SequenceEqual(_userCode)
                    || frame[header + data.Count] != crc[0] || frame[header + data.Count + 1] != crc[1]
                    ? null
                    : Reply(command, data);
                Console.WriteLine("{0} [{1}] -> {2}", command, data.PrintAsHex(), reply == null ? "NAck" : "Ack");
                return Frame(reply == null ? ProtocolCommandsForResponses.NAck : ProtocolCommandsForResponses.Ack, reply ?? new List<byte>());
            }
        }

        /// <summary>
        /// The data of the reply, or null for a NAck.
        /// </summary>
        private List<byte> Reply(ProtocolCommandsForRequests command, List<byte> data)
        {
            var reply = new List<byte>();
            int from = data.Count >= 4 ? BitConverter.ToInt16(data.ToArray(), 0) : 0;
            int to = data.Count >= 4 ? BitConverter.ToInt16(data.ToArray(), 2) : -1;
            switch (command)
            {
                case ProtocolCommandsForRequests.RequestForGeneralStatus:
                    reply.AddRange(new byte[11]);
                    reply[5] = (byte)_model.ControlPanelTypeId;
                    foreach (string flag in _flags)
                        reply[FlagPositions[flag][0]] |= (byte)(1 << FlagPositions[flag][1]);
                    return reply;
                case ProtocolCommandsForRequests.RequestForZoneStatus:
                    for (int id = from; id <= to; id++) reply.Add(ZoneStatus(id));
                    return reply;
                case ProtocolCommandsForRequests.RequestForDetailedZoneStatus:
                    for (int id = from; id <= to; id++)
                    {
                        reply.Add(ZoneStatus(id));
                        _zones.TryGetValue(id, out Zone zone);
                        reply.Add((byte)(zone == null ? 0 : (zone.Open ? 1 << 3 : 0) | (zone.Alarm ? 1 << 5 : 0)));
                    }
                    return reply;
                case ProtocolCommandsForRequests.RequestForProgramStatus:
                    for (int id = from; id <= to; id++)
                    {
                        byte status = id >= 1 && id <= _model.ProgramsQuantity ? _programStatus[id] : (byte)0;
                        bool alarm = status == 3 && _zones.Values.Any(z => z.Alarm && z.Programs[id - 1]);
                        reply.Add((byte)(status | (alarm ? 1 << 5 : 0)));
                    }
                    return reply;
                case ProtocolCommandsForRequests.RequestForEventDownloadSyncronization:
                    reply.AddRange(_changes.GetBytes());
                    return reply;
                case ProtocolCommandsForRequests.RequestForClock:
                    DateTime now = DateTime.Now;
                    reply.AddRange(new[] { now.Day, now.Month, now.Year % 100, now.Hour, now.Minute, now.Second }.Select(v => (byte)v));
                    return reply;
                case ProtocolCommandsForRequests.RequestForInputExpansionStatus:
                    for (int id = from; id <= to; id++)
                    {
                        _expansions.TryGetValue(id, out byte presence);
                        reply.AddRange(new byte[] { (byte)id, 0, presence, 0, 0 });
                    }
                    return reply;
                case ProtocolCommandsForRequests.Arming_Disarming_Bypass_OfProgram:
                    int program = BitConverter.ToInt16(data.ToArray(), 0);
                    byte[] statuses = { 0x00, 0x03, 0x04 }; // Disarm: in stand-by, Arm: armed, Bypass: end of bypass
                    if (program < 1 || program > _model.ProgramsQuantity || data[2] >= statuses.Length) return null;
                    _programStatus[program] = statuses[data[2]];
                    _changes++;
                    return reply;
                case ProtocolCommandsForRequests.IsolationReintegrationOfZone:
                    if (!_zones.TryGetValue(BitConverter.ToInt16(data.ToArray(), 0), out Zone isolated) || data[2] > 1) return null;
                    isolated.Isolated = data[2] == 1;
                    _changes++;
                    return reply;
                case ProtocolCommandsForRequests.RequestForZoneSettings:
                    for (int id = from; id <= to; id++)
                    {
                        _zones.TryGetValue(id, out Zone zone);
                        var programs = new byte[4];
                        for (int p = 0; zone != null && p < 32; p++)
                            if (zone.Programs[p]) programs[p / 8] |= (byte)(1 << (p % 8));
                        reply.AddRange(programs);
                        reply.AddRange(new byte[] { (byte)(zone?.StatusType ?? ZoneStatusType.Unknown), 0, 0, 0 });
                    }
                    return reply;
                case ProtocolCommandsForRequests.RequestForZoneDescription:
                    for (int id = from; id <= to; id++)
                        reply.AddRange(Description(_zones.TryGetValue(id, out Zone zone) ? zone.Name : null));
                    return reply;
                case ProtocolCommandsForRequests.RequestForProgramDescription:
                    for (int id = from; id <= to; id++)
                        reply.AddRange(Description(_programNames.TryGetValue(id, out string name) ? name : null));
                    return reply;
                default:
                    return null;
            }
        }

        private byte ZoneStatus(int id)
        {
            if (!_zones.TryGetValue(id, out Zone zone)) return 0;
            // Isolation, input alarm, tamper; the zone is active and learnt.
            return (byte)((zone.Isolated ? 1 : 0) | (zone.Alarm ? 1 << 1 : 0) | (zone.Tamper ? 1 << 2 : 0) | 1 << 6 | 1 << 7);
        }

        private static byte[] Description(string name)
        {
            var bytes = new byte[30];
            if (name != null) Encoding.ASCII.GetBytes(name, 0, Math.Min(name.Length, 30), bytes, 0);
            return bytes;
        }

        private static byte[] Frame(ProtocolCommandsForResponses command, List<byte> data)
        {
            var frame = new List<byte> { 2, (byte)command, (byte)data.Count };
            frame.AddRange(data);
            frame.AddRange(ProtocolMessage.CalculateCRC(frame, frame.Count - 1).GetBytes());
            return frame.ToArray();
        }

        /// <summary>
        /// Applies one line of standard input.
        /// </summary>
        public void Change(string line)
        {
            lock (this)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 3 && words[0] == "zone" && _zones.TryGetValue(int.Parse(words[1]), out Zone zone))
                {
                    zone.Alarm = words[2] == "alarm";
                    zone.Tamper = words[2] == "tamper";
                    zone.Open = words[2] == "open";
                }
                else if (words.Length == 3 && words[0] == "panel" && FlagPositions.ContainsKey(words[1]))
                {
                    if (words[2] == "on") _flags.Add(words[1]);
                    else _flags.Remove(words[1]);
                }
                else
                {
                    Console.WriteLine("Unknown line: " + line);
                    return;
                }
                _changes++;
                Console.WriteLine("Changed: " + line);
            }
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: PanelStandIn.exe tcp PORT|serial PATH MODEL LAYOUT [USERCODE [PASSPHRASE]]");
                return 2;
            }
            // Defaults of the user code and pass phrase are those of the libraries' settings.
            CalviLiaSettings defaults = CalviLiaSettings.From(new Dictionary<string, string>());
            var model = CalviLiaModel.GetModel((CalviLiaModelCodes)Enum.Parse(typeof(CalviLiaModelCodes), args[2]));
            var panel = new Panel(model, args[3], args.Length > 4 ? args[4] : defaults.UserCode);
            byte[] key = Encoding.UTF8.GetBytes(args.Length > 5 ? args[5] : defaults.PassPhrase);

            if (args[0] == "tcp")
            {
                var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
                listener.Start();
                Console.WriteLine("Listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + " as " + model.Description);
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => ServeTcp(client, panel, key)) { IsBackground = true }.Start();
                    }
                }) { IsBackground = true }.Start();
            }
            else
            {
                Console.WriteLine("Serving " + args[1] + " as " + model.Description);
                new Thread(() => ServeSerial(args[1], panel)) { IsBackground = true }.Start();
            }

            string line;
            while ((line = Console.ReadLine()) != null)
                panel.Change(line);
            // Without standard input it goes on serving until it is stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void ServeTcp(TcpClient client, Panel panel, byte[] key)
        {
            Console.WriteLine("Connected");
            using (client)
            {
                NetworkStream stream = client.GetStream();
                var iv = new byte[16];
                var buffer = new byte[4096];
                for (int read = 0, n = 1; read < iv.Length && n > 0; read += n)
                    n = stream.Read(iv, read, iv.Length - read);
                var crypto = new CryptoManager_NetFramework(key, iv);
                try
                {
                    while (true)
                    {
                        // The request is read until its frame is whole; padding after it is dropped.
                        var received = new List<byte>();
                        List<byte> request;
                        do
                        {
                            int n = stream.Read(buffer, 0, buffer.Length);
                            if (n == 0) throw new EndOfStreamException();
                            received.AddRange(buffer.Take(n));
                            request = crypto.Decrypt(received.ToArray()).ToList();
                        }
                        while (request.Count < panel.FrameLength(request));
                        byte[] reply = crypto.Encrypt(panel.Answer(request));
                        stream.Write(reply, 0, reply.Length);
                        crypto.RecreateIV();
                    }
                }
                catch (IOException)
                {
                }
            }
            Console.WriteLine("Disconnected");
        }

        private static void ServeSerial(string path, Panel panel)
        {
            using (var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (var output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                while (true)
                {
                    var request = new List<byte>();
                    while (request.Count < panel.FrameLength(request))
                    {
                        int b = input.ReadByte();
                        if (b < 0) return;
                        // A frame starts with STX.
                        if (request.Count > 0 || b == 2) request.Add((byte)b);
                    }
                    byte[] reply = panel.Answer(request);
                    output.Write(reply, 0, reply.Length);
                    output.Flush();
                }
            }
        }
    }
}
