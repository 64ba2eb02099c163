// A stand-in for the video appliance, which this machine lacks: a small TCP server on loopback
// that answers the text commands NetworkAPI's Appliance sends. It keeps in memory what its state
// file lists and what it is told, and builds every reply from that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NetworkAPI;

namespace ApplianceStandIn
{
    /// <summary>
    /// One named thing the appliance holds: ordered fields, plus a type line for sources and
    /// streaming servers and the windows of a layout.
    /// </summary>
    public class Record
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Record(string name)
        {
            Name = name;
        }
        public string Name { get; set; }
        public string Type { get; set; }
        public List<string> Keys { get; } = new List<string>();
        public List<Record> Windows { get; } = new List<Record>();
        public string this[string key]
        {
            get { string value; return values.TryGetValue(key, out value) ? value : null; }
            set
            {
                if (!values.ContainsKey(key))
                    Keys.Add(key);
                values[key] = value;
            }
        }
    }

    public class Table : List<Record>
    {
        public Record Find(string name)
        {
            return this.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class StandInAppliance
    {
        private const string OK = "OK", NotFound = "NotFound", InvalidParameters = "InvalidParameters";
        private readonly HashSet<string> capabilities;
        private readonly bool legacy;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;

        public Table Boards { get; } = new Table();
        public Table Sources { get; } = new Table();
        public Table Encoders { get; } = new Table();
        public Table Layouts { get; } = new Table();
        public Table AudioEncoders { get; } = new Table();
        public Table RtspServers { get; } = new Table();
        public Table StreamingServers { get; } = new Table();
        public Table Recordings { get; } = new Table();
        public Table AudioTracks { get; } = new Table();
        public string CurrentLayout { get; private set; } = string.Empty;
        public string BackgroundAudio { get; private set; } = string.Empty;
        public bool Started { get; private set; }
        public bool Background { get; private set; }
        public bool Scheduler { get; private set; }

        public StandInAppliance(string stateFile, IEnumerable<string> capabilities, bool legacy)
        {
            this.capabilities = new HashSet<string>(capabilities);
            this.legacy = legacy;
            Record current = null;
            foreach (string line in File.ReadAllLines(stateFile).Select(l => l.Trim()))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("["))
                {
                    string[] kindAndName = line.Trim('[', ']').Split(new char[] { ' ' }, 2);
                    current = new Record(kindAndName[1]);
                    if (kindAndName[0] == "Window")
                        Layouts.Find(kindAndName[1]).Windows.Add(current);
                    else
                        ((Table)GetType().GetProperty(kindAndName[0] + "s").GetValue(this)).Add(current);
                    continue;
                }
                int colon = line.IndexOf(':');
                if (line.StartsWith("Type:"))
                    current.Type = line.Substring(colon + 1).Trim();
                else
                    current[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ApplianceStandIn.exe <state file> [--port N] [--capabilities A,B,...] [--legacy]");
                Environment.Exit(2);
            }
            int port = Appliance.DefaultPort;
            string[] capabilities = Enum.GetNames(typeof(Appliance.Capability));
            bool legacy = false;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--capabilities")
                    capabilities = args[++i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                else if (args[i] == "--legacy")
                    legacy = true;
            }
            StandInAppliance appliance = new StandInAppliance(args[0], capabilities, legacy);
            Console.WriteLine("Stand-in appliance listening on 127.0.0.1:" + appliance.Start(port));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1 at the port (0 takes a free one) and returns the port.
        /// </summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients)
                clients.ForEach(c => c.Close());
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    List<string> reply;
                    lock (this)
                        reply = Handle(line);
                    writer.Write(string.Concat(reply.Select(l => l + "\r\n")) + "\r\n");
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Splits a command line at white space outside quotes: positional arguments lose their
        /// quotes, "/Name:value" switches are keyed by name without case.
        /// </summary>
        private static void Parse(string line, List<string> args, Dictionary<string, string> switches)
        {
            List<string> tokens = new List<string>();
            StringBuilder token = null;
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                    quoted = !quoted;
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (token != null)
                        tokens.Add(token.ToString());
                    token = null;
                }
                else
                    (token = token ?? new StringBuilder()).Append(c);
            }
            if (token != null)
                tokens.Add(token.ToString());
            foreach (string t in tokens)
            {
                if (t.StartsWith("/"))
                {
                    int colon = t.IndexOf(':');
                    switches[colon < 0 ? t.Substring(1) : t.Substring(1, colon - 1)] = colon < 0 ? string.Empty : Unquote(t.Substring(colon + 1));
                }
                else
                    args.Add(Unquote(t));
            }
        }

        private static string Unquote(string text)
        {
            return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
        }

        private static List<string> Reply(string status)
        {
            return new List<string> { status };
        }

        private List<string> Handle(string line)
        {
            List<string> args = new List<string>();
            Dictionary<string, string> switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Parse(line, args, switches);
            if (args.Count == 0)
                return Reply(InvalidParameters);
            string command = args[0].ToLowerInvariant();
            args.RemoveAt(0);
            string name = args.FirstOrDefault();
            switch (command)
            {
                case "capabilities":
                    return capabilities.Count == 0 ? Reply(NotFound) : capabilities.ToList();
                case "start":
                    Started = true;
                    Background = !switches.ContainsKey("NoBackground");
                    Scheduler = !switches.ContainsKey("NoScheduler");
                    return Reply(OK);
                case "startscheduler":
                case "stopscheduler":
                    Scheduler = command == "startscheduler";
                    return Reply(OK);
                case "status":
                    return new List<string>
                    {
                        "CurrentLayout: " + CurrentLayout,
                        "AudioTrack: " + BackgroundAudio,
                        "Started: " + Started,
                        "Background: " + Background,
                        "Scheduler: " + Scheduler,
                    };
                case "encoder":
                    return Read(Encoders, "EncoderName", name, switches);
                case "audioencoder":
                    return Read(AudioEncoders, "EncoderNameAudio", name, switches);
                case "rtspserver":
                    return Read(RtspServers, "RTSPServerName", name, switches);
                case "streamingserver":
                    return Read(StreamingServers, "StreamingServer", name, switches);
                case "recording":
                    return Read(Recordings, "RecordingName", name, switches);
                case "audiotrack":
                    return Read(AudioTracks, null, name, switches);
                case "source":
                    return Read(Sources, null, name, switches);
                case "ipxdevice":
                    return Boards.Count == 0 ? Reply(NotFound) : Boards.SelectMany(b => new[] { "HostBoardS/N: " + b.Name }.Concat(Fields(b))).ToList();
                case "layout":
                    if (name == null)
                        return Read(Layouts, null, null, switches);
                    if (legacy && switches.ContainsKey("W"))
                        return Reply(InvalidParameters);
                    Record layout = Layouts.Find(name);
                    if (layout == null)
                        return Reply(NotFound);
                    return Fields(layout).Concat(layout.Windows.SelectMany((w, i) => new[] { "Window " + i }.Concat(Fields(w)))).ToList();
                case "layoutwindow":
                    int index;
                    if (!legacy)
                        return Reply("NotSupported");
                    layout = Layouts.Find(name);
                    if (layout == null || args.Count < 2 || !int.TryParse(args[1], out index) || index < 0 || index >= layout.Windows.Count)
                        return Reply(NotFound);
                    return Fields(layout.Windows[index]).ToList();
                case "createaudioencoder":
                    return Create(AudioEncoders, name, null, switches, "Source=|AudioBitRate=128|AudioStreamFormat=Default|AudioProfile=Default|" +
                        "AudioQualityLevel=Default|AudioTNS=Default|AudioMaxLatency=Default|EncoderStateAudio=Inactive", "S=Source");
                case "creatertspserver":
                    return Create(RtspServers, name, null, new Dictionary<string, string> { { "E", args.ElementAtOrDefault(1) }, { "A", args.ElementAtOrDefault(2) ?? string.Empty } },
                        "URL=|RTSPState=Inactive|BasePort=8646|Port=3049|Suffix=" + name + "|RoutingScheme=Unicast|MulticastAddress=|MCTTL=1|EncoderName=|EncoderNameAudio=",
                        "E=EncoderName", "A=EncoderNameAudio");
                case "createstreamingserver":
                    if (args.ElementAtOrDefault(1) != "SRT")
                        return Reply(InvalidParameters);
                    return Create(StreamingServers, name, "SRT", new Dictionary<string, string> { { "E", args.ElementAtOrDefault(2) } },
                        "URL=|BasePort=9000|DestinationAddress=|Latency=120|KeyLength=Default|Passphrase=|State=Inactive|EncoderName=", "E=EncoderName");
                case "createrecording":
                    switches["E"] = args.ElementAtOrDefault(1);
                    switches["FilePath"] = args.ElementAtOrDefault(2);
                    switches["FileName"] = args.ElementAtOrDefault(3);
                    return Create(Recordings, name, null, switches, "FilePath=|FileName=|FileSplitLengthTime=0|Username=|Password=|RecordingState=Inactive|EncoderName=",
                        "E=EncoderName", "FilePath=FilePath", "FileName=FileName", "Username=Username", "Password=Password");
                case "createaudiotrack":
                    return Create(AudioTracks, name, null, new Dictionary<string, string> { { "S", args.ElementAtOrDefault(1) ?? string.Empty } },
                        "Source=|Volume=100|Mute=Off|Status=Inactive", "S=Source");
                case "createlayout":
                    return Create(Layouts, name, null, switches, string.Empty);
                case "renameaudioencoder":
                    return Rename(AudioEncoders, args);
                case "renamertspserver":
                    return Rename(RtspServers, args);
                case "renamestreamingserver":
                    return Rename(StreamingServers, args);
                case "renamerecording":
                    return Rename(Recordings, args);
                case "deleteaudioencoder":
                    return Delete(AudioEncoders, name);
                case "deletertspserver":
                    return Delete(RtspServers, name);
                case "deletestreamingserver":
                    return Delete(StreamingServers, name);
                case "deleterecording":
                    return Delete(Recordings, name);
                case "deleteaudiotrack":
                    return Delete(AudioTracks, name);
                case "deletelayout":
                    return Delete(Layouts, name);
                case "startrtspserver":
                case "stoprtspserver":
                    return Set(RtspServers, name, StateSwitch(command), "State=RTSPState");
                case "startstreamingserver":
                case "stopstreamingserver":
                    return Set(StreamingServers, name, StateSwitch(command), "State=State");
                case "startrecording":
                case "stoprecording":
                    return Set(Recordings, name, StateSwitch(command), "State=RecordingState");
                case "setrtspserver":
                    return Set(RtspServers, name, switches, "E=EncoderName", "A=EncoderNameAudio", "BP=BasePort", "Port=Port", "Suffix=Suffix",
                        "Routing=RoutingScheme", "MC=MulticastAddress", "MCTTL=MCTTL");
                case "setstreamingserver":
                    return Set(StreamingServers, name, switches, "E=EncoderName", "BP=BasePort", "DA=DestinationAddress", "L=Latency", "KL=KeyLength",
                        "NewPassphrase=Passphrase");
                case "setrecording":
                    return Set(Recordings, name, switches, "E=EncoderName", "FilePath=FilePath", "FileName=FileName", "TL=FileSplitLengthTime",
                        "Username=Username", "Password=Password");
                case "setaudiotrack":
                    return Set(AudioTracks, name, switches, "S=Source", "V=Volume", "Mute=Mute");
                case "setsource":
                    return Set(Sources, name, switches, "OverlayImage=OverlayImage");
                case "setlayout":
                    string tracks;
                    if (switches.TryGetValue("A", out tracks) && tracks.Split(',').Any(t => AudioTracks.Find(t) == null))
                        return Reply(NotFound);
                    return Set(Layouts, name, switches, "A=AudioTracks");
                case "applylayout":
                    layout = Layouts.Find(name);
                    if (layout == null)
                        return Reply(NotFound);
                    CurrentLayout = layout.Name;
                    return Reply(UpdateTrackStatus());
                case "setbackgroundaudio":
                    string trackName;
                    switches.TryGetValue("A", out trackName);
                    Record track = AudioTracks.Find(trackName);
                    if (track == null)
                        return Reply(NotFound);
                    BackgroundAudio = track.Name;
                    return Reply(UpdateTrackStatus());
                case "setipdevice":
                    Record board = Boards.Find(name);
                    if (board == null)
                        return Reply(NotFound);
                    string before = board["DHCP"] + "|" + board["IPv4"] + "|" + board["IPv6"];
                    if (switches.ContainsKey("DHCP") || switches.ContainsKey("IPv4"))
                        board["DHCP"] = switches.ContainsKey("DHCP") ? "ON" : "OFF";
                    Set(Boards, name, switches, "NameServer=NameServer", "TimeServer=TimeServer", "IPv4=IPv4", "IPv4Mask=IPv4SubnetMask",
                        "IPv4Gateway=IPv4Gateway", "Ipv6=IPv6", "IPv6Prefix=IPv6PrefixLength", "IPv6Gateway=IPv6Gateway");
                    return Reply(before == board["DHCP"] + "|" + board["IPv4"] + "|" + board["IPv6"] ? OK : "IPPossiblyChanged");
                default:
                    return Reply("NotSupported");
            }
        }

        private static Dictionary<string, string> StateSwitch(string command)
        {
            return new Dictionary<string, string> { { "State", command.StartsWith("start") ? "Active" : "Inactive" } };
        }

        /// <summary>
        /// A record's own fields, the type line first; an encoder it names is followed by that
        /// encoder's fields, an audio encoder by its fields with Source as SourceAudio.
        /// </summary>
        private IEnumerable<string> Fields(Record record)
        {
            if (record.Type != null)
                yield return record.Type;
            foreach (string key in record.Keys)
            {
                yield return key + ": " + record[key];
                Record encoder = key == "EncoderName" ? Encoders.Find(record[key]) : key == "EncoderNameAudio" ? AudioEncoders.Find(record[key]) : null;
                if (encoder != null)
                {
                    foreach (string field in Fields(encoder))
                        yield return key == "EncoderNameAudio" && field.StartsWith("Source:") ? "SourceAudio" + field.Substring("Source".Length) : field;
                }
            }
        }

        /// <summary>
        /// With /All every record under its header row; with a name that record's fields;
        /// otherwise the quoted names. Nothing to list answers NotFound.
        /// </summary>
        private List<string> Read(Table table, string header, string name, Dictionary<string, string> switches)
        {
            if (name != null)
            {
                Record record = table.Find(name);
                return record == null ? Reply(NotFound) : Fields(record).ToList();
            }
            if (table.Count == 0)
                return Reply(NotFound);
            if (switches.ContainsKey("All"))
                return table.SelectMany(r => new[] { header + ": " + r.Name }.Concat(Fields(r))).ToList();
            return table.Select(r => "\"" + r.Name + "\"").ToList();
        }

        /// <summary>
        /// Adds a record with the "Field=value|…" defaults in their order, then sets what the
        /// command carries through the map, as Set does. A name already there is refused.
        /// </summary>
        private List<string> Create(Table table, string name, string type, Dictionary<string, string> switches, string defaults, params string[] map)
        {
            if (string.IsNullOrEmpty(name) || table.Find(name) != null)
                return Reply(InvalidParameters);
            Record record = new Record(name) { Type = type };
            foreach (string field in defaults.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                record[field.Split('=')[0]] = field.Substring(field.IndexOf('=') + 1);
            table.Add(record);
            string status = Set(table, name, switches, map)[0];
            if (status != OK)
                table.Remove(record);
            return Reply(status);
        }

        private static List<string> Rename(Table table, List<string> args)
        {
            Record record = args.Count < 2 ? null : table.Find(args[0]);
            if (record == null)
                return Reply(NotFound);
            if (table.Find(args[1]) != null)
                return Reply(InvalidParameters);
            record.Name = args[1];
            return Reply(OK);
        }

        private List<string> Delete(Table table, string name)
        {
            if (!table.Remove(table.Find(name)))
                return Reply(NotFound);
            return Reply(UpdateTrackStatus());
        }

        /// <summary>
        /// Sets the fields that the command's switches carry, each "Switch=Field" of the map.
        /// An encoder, audio encoder or source that does not exist answers NotFound and changes
        /// nothing; an empty name clears the link.
        /// </summary>
        private List<string> Set(Table table, string name, Dictionary<string, string> switches, params string[] map)
        {
            Record record = table.Find(name);
            if (record == null)
                return Reply(NotFound);
            Dictionary<string, string> changes = new Dictionary<string, string>();
            foreach (string entry in map)
            {
                string[] pair = entry.Split(new char[] { '=' }, 2);
                string value;
                if (!switches.TryGetValue(pair[0], out value))
                    continue;
                Table linked = pair[1] == "EncoderName" ? Encoders : pair[1] == "EncoderNameAudio" ? AudioEncoders : pair[1] == "Source" ? Sources : null;
                if (value == null || (linked != null && value.Length > 0 && linked.Find(value) == null))
                    return Reply(NotFound);
                changes[pair[1]] = value;
            }
            foreach (KeyValuePair<string, string> change in changes)
                record[change.Key] = change.Value;
            if (table == RtspServers)
                record["URL"] = "rtsp://127.0.0.1:" + record["Port"] + "/" + record["Suffix"];
            else if (table == StreamingServers)
                record["URL"] = "srt://127.0.0.1:" + record["BasePort"];
            return Reply(UpdateTrackStatus());
        }

        /// <summary>
        /// An audio track is Active while it is the background audio or a track of the current
        /// layout.
        /// </summary>
        private string UpdateTrackStatus()
        {
            Record layout = Layouts.Find(CurrentLayout);
            string[] layoutTracks = (layout == null ? string.Empty : layout["AudioTracks"] ?? string.Empty).Split(',');
            foreach (Record track in AudioTracks)
            {
                bool active = string.Equals(track.Name, BackgroundAudio, StringComparison.OrdinalIgnoreCase) ||
                    layoutTracks.Contains(track.Name, StringComparer.OrdinalIgnoreCase);
                track["Status"] = active ? "Active" : "Inactive";
            }
            return OK;
        }
    }
}
