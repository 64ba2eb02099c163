/*
 * Gives each named appliance object a small handle that keeps its name and the Appliance it
 * belongs to, and parses or sends the window and overlay data of layouts and sources.
 * StreamingWindow.FromResult reads the fields of one window reply with the appliance's field
 * parser. Source builds a SetSource command and turns the reply into a status through its
 * appliance, whose private helpers nested types may call.
 */
using System;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// GetSettings passes Name to the owning appliance's GetAudioEncoderSettings on each call;
        /// the handle stores only the name and the appliance.
        /// </summary>
        public class AudioEncoder
        {
            Appliance appliance;
            public AudioEncoder(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
            public CommandStatus GetSettings(out AudioEncoderSettings settings)
            {
                return appliance.GetAudioEncoderSettings(Name, out settings);
            }
        }
        /// <summary>
        /// Like the other handles here, only a name bound to an appliance; this class declares
        /// nothing beyond Name.
        /// </summary>
        public class RtspServer
        {
            Appliance appliance;
            public RtspServer(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
        }
        public class StreamingServer
        {
            Appliance appliance;
            public StreamingServer(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
        }
        public class Recording
        {
            Appliance appliance;
            public Recording(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
        }
        public class AudioTrack
        {
            Appliance appliance;
            public AudioTrack(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
        }
        public class Layout
        {
            Appliance appliance;
            public Layout(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }
        }
        /// <summary>
        /// One window of a layout: the source it shows, where and how large.
        /// </summary>
        public class StreamingWindow
        {
            public int Index { get; private set; }
            public string SourceName { get; private set; }
            public Point Location { get; private set; }
            public Size Size { get; private set; }
            /// <summary>
            /// Reads the Source, Position ("x,y") and Size ("w,h") fields of one window's reply.
            /// A position or size that does not parse gives InternalError and a null window.
            /// </summary>
            public static CommandStatus FromResult(int index, string text, out StreamingWindow window)
            {
                // Set first so the out parameter is assigned on every path and a failed parse
                // hands back null.
                window = null;
                // A missing field reads as an empty string, which splits into one element and so
                // fails the length check below.
                string[] position = GetField(text, "Position").Split(',');
                string[] size = GetField(text, "Size").Split(',');
                int x, y, width, height;
                // Example: "Position: 10, 20" and "Size: 640,360" give Location (10,20) and Size
                // (640,360), since int.TryParse allows surrounding spaces and a sign; "10,20,30"
                // has three parts and gives InternalError.
                if (position.Length != 2 || size.Length != 2 ||
                    !int.TryParse(position[0], out x) || !int.TryParse(position[1], out y) ||
                    !int.TryParse(size[0], out width) || !int.TryParse(size[1], out height))
                    return CommandStatus.InternalError;
                // A missing Source field does not fail the window; SourceName is then empty.
                window = new StreamingWindow
                {
                    Index = index,
                    SourceName = GetField(text, "Source"),
                    Location = new Point(x, y),
                    Size = new Size(width, height),
                };
                return CommandStatus.OK;
            }
        }
        public enum BlendingType
        {
            Default,
            Alpha,
            SourceColorKey,
            DestinationColorKey,
        }
        public class SourceSettings
        {
            public enum SourceType
            {
                Input,
                EdgeDevice,
                VLC,
                Image,
                HTML,
                IPSource,
                RTSP,
                Application,
                SourceTouring,
            }
            /// <summary>
            /// As flags, Video | Audio is 3, and None is 0 for no detection.
            /// </summary>
            [Flags]
            public enum DetectionFilterType
            {
                None = 0,
                Video = 1,
                Audio = 2,
            }
        }
        public partial class Source
        {
            /// <summary>
            /// Sends the overlay in the order GetImageOverlay reads it back: x, y, the quoted
            /// image, then blending type, alpha, source and destination color keys.
            /// </summary>
            public CommandStatus SetSourceImageOverlay(string image, Point location, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                // Enum values print by name, so Alpha at (10,20) with image logo.png, alpha 128
                // and keys K1 and K2 sends SetSource "Cam"
                // /OverlayImage:10,20,"logo.png",Alpha,128,K1,K2. Only the image is quoted, so the
                // color keys must not hold commas.
                string response = appliance.SendCommand($"SetSource \"{Name}\" /OverlayImage:{location.X},{location.Y},\"{image}\",{blendingType},{alpha},{sourceColorKey},{destinationColorKey}");
                // The status comes from the owning appliance's reply check, so OK means the
                // appliance answered exactly "OK".
                return ErrorFromResult(response);
            }
            /// <summary>
            /// Being nested in Appliance, Source may call its private members through the instance;
            /// these wrappers let Source's code use the same helper names as Appliance.
            /// </summary>
            private CommandStatus ErrorFromResult(string result)
            {
                return appliance.ErrorFromResult(result);
            }
            private string[,] GetFields(string result)
            {
                return appliance.GetFields(result);
            }
        }
    }
}
