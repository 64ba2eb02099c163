using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public enum CommandStatus
        {
            OK,
            UnknownError,
            NotFound,
            Unsupported,
            NotSupported,
            InvalidParameters,
            InternalError,
            InvalidCredential,
            IPPossiblyChanged,
        }
        public enum Capability
        {
            Encoder,
            Audio,
            Audio_Core,
            AudioTracks_Single_Output,
            BackgroundAudio,
            RTSPServer,
            Recording,
            StreamingServer_SRT,
            Base_Scheduler,
        }
        /// <summary>
        /// The capabilities the appliance named in its reply to "Capabilities", one name a line.
        /// Names this client does not know are ignored.
        /// </summary>
        public class Capabilities
        {
            private readonly HashSet<Capability> supported = new HashSet<Capability>();
            public Capabilities(string reply)
            {
                foreach (string line in reply.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Capability capability;
                    if (Enum.TryParse(line.Trim(), out capability))
                        supported.Add(capability);
                }
            }
            public CommandStatus IsSupported(Capability capability)
            {
                return supported.Contains(capability) ? CommandStatus.OK : CommandStatus.Unsupported;
            }
            public CommandStatus IsSupported_Base_Scheduler
            {
                get { return IsSupported(Capability.Base_Scheduler); }
            }
        }

        public const int DefaultPort = 5950;
        /// <summary>
        /// The two texts of an audio track's Mute field.
        /// </summary>
        public const string Muted = "On";
        public const string Unmuted = "Off";

        private readonly string host;
        private readonly int port;
        private Capabilities capabilities = new Capabilities(string.Empty);
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        public Appliance(string host, int port = DefaultPort)
        {
            this.host = host;
            this.port = port;
        }

        public bool IsReady
        {
            get { return client != null && client.Connected; }
        }

        /// <summary>
        /// Opens the connection and reads the appliance's capabilities. Any failure, a
        /// Disconnect from another thread included, leaves the appliance disconnected.
        /// </summary>
        public CommandStatus Connect()
        {
            Disconnect();
            try
            {
                client = new TcpClient();
                client.Connect(host, port);
                NetworkStream stream = client.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            }
            catch
            {
                Disconnect();
                return CommandStatus.InternalError;
            }
            capabilities = new Capabilities(SendCommand("Capabilities"));
            return IsReady ? CommandStatus.OK : CommandStatus.InternalError;
        }

        public void Disconnect()
        {
            TcpClient connection = client;
            client = null;
            if (connection != null)
                connection.Close();
        }

        public CommandStatus Start(bool withoutBackground, bool withoutScheduler)
        {
            string command = "Start" + (withoutBackground ? " /NoBackground" : string.Empty) + (withoutScheduler ? " /NoScheduler" : string.Empty);
            return ErrorFromResult(SendCommand(command));
        }

        /// <summary>
        /// Sends one command line and returns the reply's lines up to the empty line that ends
        /// it. Not connected gives "InvalidCredential"; an I/O failure closes the connection and
        /// gives "InternalError".
        /// </summary>
        private string SendCommand(string command)
        {
            if (!IsReady)
                return CommandStatus.InvalidCredential.ToString();
            try
            {
                writer.WriteLine(command);
                List<string> lines = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != string.Empty)
                {
                    if (line == null)
                        throw new IOException("The appliance closed the connection.");
                    lines.Add(line);
                }
                return string.Join("\r\n", lines);
            }
            catch
            {
                Disconnect();
                return CommandStatus.InternalError.ToString();
            }
        }

        /// <summary>
        /// A reply that is exactly a status name is that status; anything else is data and gives
        /// UnknownError.
        /// </summary>
        private CommandStatus ErrorFromResult(string result)
        {
            string text = result.Trim();
            return Enum.IsDefined(typeof(CommandStatus), text) ? (CommandStatus)Enum.Parse(typeof(CommandStatus), text) : CommandStatus.UnknownError;
        }

        private string[,] GetFields(string result)
        {
            return ParseFields(result);
        }

        /// <summary>
        /// The value of the first field with this name, or an empty string.
        /// </summary>
        private static string GetField(string result, string name)
        {
            string[,] fields = ParseFields(result);
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                if (fields[i, 0] == name)
                    return fields[i, 1];
            }
            return string.Empty;
        }

        /// <summary>
        /// One row a line: "Key: value" splits at the first colon, a bare word gives an empty
        /// value. Both sides are trimmed.
        /// </summary>
        private static string[,] ParseFields(string result)
        {
            string[] lines = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[,] fields = new string[lines.Length, 2];
            for (int i = 0; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                fields[i, 0] = (colon < 0 ? lines[i] : lines[i].Substring(0, colon)).Trim();
                fields[i, 1] = colon < 0 ? string.Empty : lines[i].Substring(colon + 1).Trim();
            }
            return fields;
        }

        private static T EnumTryParse<T>(string value, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// For an appliance that does not take "/W": the layout is looked up by name, then its
        /// windows are read one at a time until the reply is no longer window data.
        /// </summary>
        private CommandStatus GetLayoutAndWindowsLegacy(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            windowsList = new List<StreamingWindow>();
            CommandStatus status = GetLayout(layoutName, out layout);
            for (int i = 0; status == CommandStatus.OK; i++)
            {
                string result = SendCommand("LayoutWindow \"" + layoutName + "\" " + i);
                if (ErrorFromResult(result) != CommandStatus.UnknownError)
                    break;
                StreamingWindow window;
                status = StreamingWindow.FromResult(i, result, out window);
                if (status == CommandStatus.OK)
                    windowsList.Add(window);
            }
            return status;
        }
    }
}
