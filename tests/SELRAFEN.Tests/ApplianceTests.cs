using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ApplianceStandIn;
using NetworkAPI;
using Xunit;
using static NetworkAPI.Appliance;

namespace SELRAFEN.Tests
{
    /// <summary>
    /// The stand-in appliance on a free loopback port, and an Appliance connected to it.
    /// </summary>
    public sealed class Device : IDisposable
    {
        /// <summary>
        /// The default state file supplies the encoders, layouts, boards and inputs the tests below
        /// expect.
        /// </summary>
        public Device(string capabilities = null, bool legacy = false, string stateFile = "appliance-state.txt")
        {
            // Null capabilities enables every Capability name. A test narrows the set with a
            // comma-separated list.
            StandIn = new StandInAppliance(stateFile, (capabilities ?? string.Join(",", Enum.GetNames(typeof(Capability)))).Split(','), legacy);
            Appliance = new Appliance("127.0.0.1", StandIn.Start(0));
            // Every test needs a live session, so a failed Connect fails here rather than inside
            // the test.
            Assert.Equal(CommandStatus.OK, Appliance.Connect());
        }
        public StandInAppliance StandIn { get; }
        public Appliance Appliance { get; }
        /// <summary>
        /// Some tests already call Disconnect or StandIn.Stop themselves, so here these run a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            Appliance.Disconnect();
            StandIn.Stop();
        }
    }

    public class ApplianceTests
    {
        [Fact]
        public void ConnectDisconnectAndMissingCapability()
        {
            // Only the Encoder capability is enabled, so recording and RTSP calls below report
            // Unsupported.
            using (Device device = new Device("Encoder"))
            {
                Appliance appliance = device.Appliance;
                Assert.True(appliance.IsReady);
                string[] names;
                Assert.Equal(CommandStatus.Unsupported, appliance.GetRecordingNames(out names));
                Assert.Equal(CommandStatus.Unsupported, appliance.CreateRtspServer("R", "Encoder 1"));
                Assert.Empty(device.StandIn.RtspServers);
                appliance.Disconnect();
                Assert.False(appliance.IsReady);
                // After a deliberate Disconnect the client answers InvalidCredential. A dropped
                // connection instead gives InternalError.
                Assert.Equal(CommandStatus.InvalidCredential, appliance.GetLayouts(out names));
            }
        }

        [Fact]
        public void LostConnectionGivesInternalError()
        {
            using (Device device = new Device())
            {
                // Stopping the server under a live session makes the next command fail with
                // InternalError and leaves the client not ready.
                device.StandIn.Stop();
                string[] names;
                Assert.Equal(CommandStatus.InternalError, device.Appliance.GetLayouts(out names));
                Assert.False(device.Appliance.IsReady);
            }
        }

        [Fact]
        public void VideoEncoderSettings()
        {
            using (Device device = new Device())
            {
                Dictionary<string, EncoderSettings> all;
                Assert.Equal(CommandStatus.OK, device.Appliance.GetAllEncodersSettings(out all));
                Assert.Equal(new[] { "Encoder 1", "Encoder 2" }, all.Keys);
                EncoderSettings first = all["Encoder 1"];
                Assert.Equal("Input 1", first.SourceName);
                // Region values are strings, and an unset one reads as "Default", as Encoder 2's X
                // shows.
                Assert.Equal("1920", first.Region.Width);
                Assert.Equal("40", first.QpMax);
                Assert.Equal(EncoderSettings.EncoderFrameRate.Enc_30, first.FrameRate);
                Assert.Equal(EncoderSettings.EncodingState.Enc_Active, first.State);

                EncoderSettings second;
                Assert.Equal(CommandStatus.OK, device.Appliance.GetEncoderSettings("Encoder 2", out second));
                Assert.Equal("Encoder 2", second.EncoderName);
                Assert.True(second.ShowCursor);
                Assert.Equal("Default", second.Region.X);
                Assert.Equal(EncoderSettings.EncodingMode.Enc_Software, second.Mode);
                // A single get and the get-all read must give equal settings for the same encoder.
                Assert.True(second.Equals(all["Encoder 2"]));
            }
        }

        [Fact]
        public void UnknownNamesAreNotFound()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                EncoderSettings encoder;
                RtspServer server;
                Layout layout;
                Size size;
                Assert.Equal(CommandStatus.NotFound, appliance.GetEncoderSettings("Encoder 9", out encoder));
                Assert.Equal(CommandStatus.NotFound, appliance.GetRtspServer("R", out server));
                Assert.Equal(CommandStatus.NotFound, appliance.GetLayout("Other", out layout));
                Assert.Equal(CommandStatus.NotFound, appliance.CreateRecording("Rec", "Encoder 9", "/media", "rec.ts"));
                // A Source for an unknown input is built without error. NotFound shows up only on
                // the first query.
                Assert.Equal(CommandStatus.NotFound, new Source(appliance, "Input 9").GetSize(out size));
                // Main already exists in the default state, so creating it again gives
                // InvalidParameters, not OK or NotFound.
                Assert.Equal(CommandStatus.InvalidParameters, appliance.CreateLayout("Main"));
            }
        }

        [Fact]
        public void UnsupportedFieldsAreSkippedAndMalformedOnesFail()
        {
            string stateFile = Path.GetTempFileName();
            // Plain carries an Unsupported bit rate, which must read back as "Default". Broken has
            // a two-value Region, which must fail the whole read even though its FrameRate line is
            // valid.
            File.WriteAllText(stateFile, "[Encoder Plain]\nTargetBitRate: Unsupported\nFrameRate: 60\n[Encoder Broken]\nRegion: 0,0\nFrameRate: 60\n");
            try
            {
                using (Device device = new Device(stateFile: stateFile))
                {
                    EncoderSettings settings;
                    Assert.Equal(CommandStatus.OK, device.Appliance.GetEncoderSettings("Plain", out settings));
                    Assert.Equal("Default", settings.TargetBitRate);
                    Assert.Equal(EncoderSettings.EncoderFrameRate.Enc_60, settings.FrameRate);
                    Assert.Equal(CommandStatus.InternalError, device.Appliance.GetEncoderSettings("Broken", out settings));
                    Dictionary<string, EncoderSettings> all;
                    Assert.Equal(CommandStatus.InternalError, device.Appliance.GetAllEncodersSettings(out all));
                    // The read stops with InternalError, yet the dictionary still holds both
                    // encoders from the file rather than only the ones before the failure.
                    Assert.Equal(2, all.Count);
                }
            }
            finally
            {
                File.Delete(stateFile);
            }
        }

        [Fact]
        public void AudioEncoders()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioEncoder("Mic", "Input 1"));
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioEncoder("Line", "Logo"));
                Assert.Equal(CommandStatus.OK, appliance.RenameAudioEncoder("Line", "Aux"));
                string[] names;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioEncoderNames(out names));
                // Names come back sorted: Aux comes before Mic though Mic was created first.
                Assert.Equal(new[] { "Aux", "Mic" }, names);
                AudioEncoder encoder;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioEncoder("Mic", out encoder));
                AudioEncoderSettings settings;
                Assert.Equal(CommandStatus.OK, encoder.GetSettings(out settings));
                Assert.Equal("Input 1", settings.SourceName);
                Assert.Equal("128", settings.BitRate);
                Dictionary<string, AudioEncoderSettings> all;
                Assert.Equal(CommandStatus.OK, appliance.GetAllAudioEncodersSettings(out all));
                Assert.Equal("Logo", all["Aux"].SourceName);
                Assert.True(settings.Equals(all["Mic"]));
                Assert.Equal(CommandStatus.OK, appliance.DeleteAudioEncoder("Aux"));
                Assert.Equal(CommandStatus.OK, appliance.DeleteAudioEncoder("Mic"));
                // Once the last audio encoder is gone, listing names gives NotFound rather than OK
                // with an empty array.
                Assert.Equal(CommandStatus.NotFound, appliance.GetAudioEncoderNames(out names));
            }
        }

        [Fact]
        public void RtspServers()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioEncoder("Mic", "Input 1"));
                Assert.Equal(CommandStatus.OK, appliance.CreateRtspServer("Live", "Encoder 1", "Mic"));
                RtspServerSettings settings;
                Assert.Equal(CommandStatus.OK, appliance.GetRtspServerSettings("Live", out settings));
                settings.RoutingScheme = RtspServerSettings.RtspRoutingScheme.Rtsp_Multicast;
                settings.MulticastAddress = "239.1.1.1";
                settings.TimeToLive = 16;
                settings.RtspPort = 8554;
                // Rebinding the server to Encoder 2 changes its video source to Logo, as read back
                // below, while the audio stays on Mic's Input 1.
                settings.EncoderSettings.EncoderName = "Encoder 2";
                Assert.Equal(CommandStatus.OK, appliance.SetRtspServerSettings("Live", ref settings));
                Assert.Equal(CommandStatus.OK, appliance.StartRtspServer("Live"));

                RtspServerSettings read;
                Assert.Equal(CommandStatus.OK, appliance.GetRtspServerSettings("Live", out read));
                Assert.Equal(RtspServerSettings.RtspServerState.Rtsp_Active, read.State);
                Assert.Equal("239.1.1.1", read.MulticastAddress);
                Assert.Equal("rtsp://127.0.0.1:8554/Live", read.URL);
                Assert.Equal("Logo", read.EncoderSettings.SourceName);
                Assert.Equal("Input 1", read.AudioEncoderSettings.SourceName);
                Dictionary<string, RtspServerSettings> all;
                Assert.Equal(CommandStatus.OK, appliance.GetAllRtspServersSettings(out all));
                Assert.True(read.Equals(all["Live"]));

                Assert.Equal(CommandStatus.OK, appliance.StopRtspServer("Live"));
                Assert.Equal(CommandStatus.OK, appliance.RenameRtspServer("Live", "Main"));
                RtspServer server;
                Assert.Equal(CommandStatus.OK, appliance.GetRtspServer("Main", out server));
                Assert.Equal(CommandStatus.OK, appliance.DeleteRtspServer("Main"));
                string[] names;
                Assert.Equal(CommandStatus.NotFound, appliance.GetRtspServerNames(out names));
            }
        }

        [Fact]
        public void SrtStreamingServers()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateStreamingServer("Out", "Encoder 1", StreamingServerSettings.StreamingServerType.Stream_SRT));
                StreamingServerSettings settings;
                Assert.Equal(CommandStatus.OK, appliance.GetStreamingServerSettings("Out", out settings));
                settings.DestinationAddress = "203.0.113.5";
                settings.KeyLength = StreamingServerSettings.StreamingServerKeyLength.Stream_16;
                settings.NewPassphrase = "secret-phrase";
                settings.BasePort = "9100";
                Assert.Equal(CommandStatus.OK, appliance.SetStreamingServerSettings("Out", ref settings));
                Assert.Equal(CommandStatus.OK, appliance.StartStreamingServer("Out"));

                Dictionary<string, StreamingServerSettings> all;
                Assert.Equal(CommandStatus.OK, appliance.GetAllStreamingServersSettings(out all));
                StreamingServerSettings read = all["Out"];
                Assert.Equal(StreamingServerSettings.StreamingServerType.Stream_SRT, read.Type);
                Assert.Equal(StreamingServerSettings.StreamingServerState.Stream_Active, read.State);
                Assert.Equal("srt://127.0.0.1:9100", read.URL);
                Assert.Equal("Input 1", read.EncoderSettings.SourceName);
                Assert.True(settings.Equals(read, false));

                Assert.Equal(CommandStatus.OK, appliance.StopStreamingServer("Out"));
                Assert.Equal(CommandStatus.OK, appliance.GetStreamingServerSettings("Out", out read));
                Assert.Equal(StreamingServerSettings.StreamingServerState.Stream_Inactive, read.State);
                Assert.Equal(CommandStatus.OK, appliance.RenameStreamingServer("Out", "Backup"));
                StreamingServer server;
                Assert.Equal(CommandStatus.OK, appliance.GetStreamingServer("Backup", out server));
                Assert.Equal(CommandStatus.OK, appliance.DeleteStreamingServer("Backup"));
                Assert.Equal(CommandStatus.NotFound, appliance.GetStreamingServer("Backup", out server));
            }
        }

        [Fact]
        public void Recordings()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateRecording("Rec", "Encoder 1", "/media", "rec.ts", "operator"));
                RecordingSettings settings;
                Assert.Equal(CommandStatus.OK, appliance.GetRecordingSettings("Rec", out settings));
                Assert.Equal("operator", settings.Username);
                settings.FileSplitLengthTime = 600;
                settings.FileName = "night.ts";
                Assert.Equal(CommandStatus.OK, appliance.SetRecordingSettings("Rec", ref settings));
                Assert.Equal(CommandStatus.OK, appliance.StartRecording("Rec"));

                Dictionary<string, RecordingSettings> all;
                Assert.Equal(CommandStatus.OK, appliance.GetAllRecordingsSettings(out all));
                Assert.Equal(RecordingSettings.RecordingState.Rec_Active, all["Rec"].State);
                Assert.True(settings.Equals(all["Rec"]));
                Assert.Equal(CommandStatus.OK, appliance.StopRecording("Rec"));
                Assert.Equal(CommandStatus.OK, appliance.RenameRecording("Rec", "Archive"));
                Recording recording;
                Assert.Equal(CommandStatus.OK, appliance.GetRecording("Archive", out recording));
                Assert.Equal(CommandStatus.OK, appliance.DeleteRecording("Archive"));
                Assert.Equal(CommandStatus.NotFound, appliance.GetRecording("Archive", out recording));
            }
        }

        [Fact]
        public void AudioTracksAndBackgroundAudio()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioTrack("Music", "Input 1"));
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioTrack("Voice"));
                string[] names;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrackNames(out names));
                // Track names also come back sorted, not in creation order.
                Assert.Equal(new[] { "Music", "Voice" }, names);
                AudioTrack track;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrack("Voice", out track));

                AudioTrackSettings settings;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrackSettings("Music", out settings));
                Assert.False(settings.Muted);
                settings.Volume = 35;
                settings.Muted = true;
                Assert.Equal(CommandStatus.OK, appliance.SetAudioTrackSettings("Music", ref settings));
                Assert.Equal(CommandStatus.OK, appliance.SetBackgroundAudio("Music"));
                string background;
                Assert.Equal(CommandStatus.OK, appliance.GetBackgroundAudioTrack(out background));
                Assert.Equal("Music", background);

                AudioTrackSettings read;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrackSettings("Music", out read));
                Assert.Equal(35, read.Volume);
                Assert.True(read.Muted);
                // SetBackgroundAudio marks the chosen track active.
                Assert.True(read.Active);
                Assert.Equal(CommandStatus.OK, appliance.DeleteAudioTrack("Voice"));
                Assert.Equal(CommandStatus.NotFound, appliance.GetAudioTrack("Voice", out track));
            }
        }

        [Fact]
        public void Layouts()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                Assert.Equal(CommandStatus.OK, appliance.CreateLayout("Studio"));
                string[] names;
                Assert.Equal(CommandStatus.OK, appliance.GetLayouts(out names));
                Assert.Equal(new[] { "Main", "Studio" }, names);
                Layout layout;
                // Layout lookup ignores case here, since "studio" finds "Studio".
                Assert.Equal(CommandStatus.OK, appliance.GetLayout("studio", out layout));
                Assert.Equal(CommandStatus.OK, appliance.ApplyLayout("Main"));
                string current;
                Assert.Equal(CommandStatus.OK, appliance.GetCurrentLayout(out current));
                Assert.Equal("Main", current);

                List<StreamingWindow> windows;
                Assert.Equal(CommandStatus.OK, appliance.GetLayoutAndWindows("Main", out layout, out windows));
                Assert.Equal(2, windows.Count);
                Assert.Equal("Logo", windows[1].SourceName);
                Assert.Equal(new Point(1280, 0), windows[1].Location);
                Assert.Equal(new Size(640, 360), windows[1].Size);

                Assert.Equal(CommandStatus.OK, appliance.CreateAudioTrack("Music"));
                Assert.Equal(CommandStatus.OK, appliance.CreateAudioTrack("Voice"));
                // Assigning both tracks to Main makes each of them active.
                Assert.Equal(CommandStatus.OK, appliance.SetLayoutAudioTracks("Main", new List<string> { "Music", "Voice" }));
                AudioTrackSettings voice;
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrackSettings("Voice", out voice));
                Assert.True(voice.Active);
                // Setting a single track replaces the layout's track set, so Voice, active after
                // the call above, becomes inactive.
                Assert.Equal(CommandStatus.OK, appliance.SetLayoutAudioTrack("Main", "Music"));
                Assert.Equal(CommandStatus.OK, appliance.GetAudioTrackSettings("Voice", out voice));
                Assert.False(voice.Active);

                Assert.Equal(CommandStatus.OK, appliance.DeleteLayout("Studio"));
                Assert.Equal(CommandStatus.NotFound, appliance.GetLayout("Studio", out layout));

                appliance.Disconnect();
                // The windows list comes back empty rather than null after a disconnected call.
                Assert.Equal(CommandStatus.InvalidCredential, appliance.GetLayoutAndWindows("Main", out layout, out windows));
                Assert.Empty(windows);
            }
        }

        [Fact]
        public void LayoutsWithoutMultiTrackOrWindowSwitch()
        {
            // Only Audio_Core is enabled and legacy is on. Reading a layout with its windows still
            // works, but assigning several tracks is Unsupported.
            using (Device device = new Device("Audio_Core", legacy: true))
            {
                Layout layout;
                List<StreamingWindow> windows;
                Assert.Equal(CommandStatus.OK, device.Appliance.GetLayoutAndWindows("Main", out layout, out windows));
                Assert.Equal("Main", layout.Name);
                Assert.Equal(new[] { "Input 1", "Logo" }, windows.ConvertAll(w => w.SourceName));
                Assert.Equal(CommandStatus.NotFound, device.Appliance.GetLayoutAndWindows("Other", out layout, out windows));
                Assert.Equal(CommandStatus.Unsupported, device.Appliance.SetLayoutAudioTracks("Main", new List<string> { "A", "B" }));
            }
        }

        [Fact]
        public void MalformedWindowStopsTheRead()
        {
            using (Device device = new Device())
            {
                // A Size with one number cannot be parsed. The read stops at window 1 and keeps
                // only window 0, which Assert.Single checks.
                device.StandIn.Layouts.Find("Main").Windows[1]["Size"] = "640";
                Layout layout;
                List<StreamingWindow> windows;
                Assert.Equal(CommandStatus.InternalError, device.Appliance.GetLayoutAndWindows("Main", out layout, out windows));
                Assert.Single(windows);
            }
        }

        [Fact]
        public void BoardsListAndNetworkSettings()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                SELRAFENInfo[] boards;
                Assert.Equal(CommandStatus.OK, appliance.GetSELRAFENBoards(out boards));
                Assert.Equal(new[] { "5A10-0001", "5A10-0002" }, Array.ConvertAll(boards, b => b.SerialNumber));
                Assert.Equal("00:1B:2C:3D:4E:01", boards[0].MacAddress);
                // Temperature is passed through as text, unit included.
                Assert.Equal("48 C", boards[0].Temperature);
                Assert.False(boards[0].UseDHCP);
                Assert.True(boards[1].UseDHCP);

                boards[0].NameServer = "198.51.100.53";
                Assert.Equal(CommandStatus.OK, appliance.SetSELRAFENBoards(boards[0]));
                Assert.Equal("198.51.100.53", device.StandIn.Boards.Find("5A10-0001")["NameServer"]);
                Assert.True(appliance.IsReady);

                boards[0].IPv4IPAddress = "192.0.2.20";
                // Changing the IPv4 address returns IPPossiblyChanged and leaves the client not
                // ready. The name server change above keeps it ready.
                Assert.Equal(CommandStatus.IPPossiblyChanged, appliance.SetSELRAFENBoards(boards[0]));
                Assert.False(appliance.IsReady);
                Assert.Equal("192.0.2.20", device.StandIn.Boards.Find("5A10-0001")["IPv4"]);
            }
        }

        [Fact]
        public void StartAndScheduler()
        {
            using (Device device = new Device())
            {
                Appliance appliance = device.Appliance;
                StandInAppliance standIn = device.StandIn;
                Assert.Equal(CommandStatus.OK, appliance.Start());
                Assert.True(standIn.Started && standIn.Background && standIn.Scheduler);
                Assert.Equal(CommandStatus.OK, appliance.Start(true));
                Assert.False(standIn.Background);
                Assert.True(standIn.Scheduler);
                // Every Start call sets both flags again. The first flag clears Background and the
                // second clears Scheduler, so Start(false, true) turns Background back on.
                Assert.Equal(CommandStatus.OK, appliance.Start(false, true));
                Assert.True(standIn.Background);
                Assert.False(standIn.Scheduler);
                Assert.Equal(CommandStatus.OK, appliance.StartScheduler());
                Assert.True(standIn.Scheduler);
                Assert.Equal(CommandStatus.OK, appliance.StopScheduler());
                Assert.False(standIn.Scheduler);
            }
        }

        [Fact]
        public void SourceSizeAndImageOverlay()
        {
            using (Device device = new Device())
            {
                Source source = new Source(device.Appliance, "Input 1");
                Size size;
                Assert.Equal(CommandStatus.OK, source.GetSize(out size));
                Assert.Equal(new Size(1920, 1080), size);

                string image;
                Point location;
                Assert.Equal(CommandStatus.OK, source.GetImageOverlay(out image, out location));
                // With no overlay set, the image name is an empty string, not null.
                Assert.Equal(string.Empty, image);
                // The colour keys are passed and read back as the same hex strings.
                Assert.Equal(CommandStatus.OK, source.SetSourceImageOverlay("station logo.png", new Point(10, 20), BlendingType.Alpha, "0x00FF00FF", "0x00000000", 128));
                BlendingType blending;
                string sourceKey, destinationKey;
                int alpha;
                Assert.Equal(CommandStatus.OK, source.GetImageOverlay(out image, out location, out blending, out sourceKey, out destinationKey, out alpha));
                Assert.Equal("station logo.png", image);
                Assert.Equal(new Point(10, 20), location);
                Assert.Equal(BlendingType.Alpha, blending);
                Assert.Equal("0x00FF00FF", sourceKey);
                Assert.Equal(128, alpha);
                // The short overload does not keep the earlier blending or alpha. They return to
                // Default and 255.
                Assert.Equal(CommandStatus.OK, source.SetSourceImageOverlay("plain.png", new Point(0, 0)));
                Assert.Equal(CommandStatus.OK, source.GetImageOverlay(out image, out location, out blending, out sourceKey, out destinationKey, out alpha));
                Assert.Equal(BlendingType.Default, blending);
                Assert.Equal(255, alpha);
            }
        }
    }
}
