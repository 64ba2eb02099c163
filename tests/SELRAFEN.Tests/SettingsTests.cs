/*
 * Unit tests that pin down how the appliance settings classes turn display labels into enum
 * values, limit and validate the audio encoder's maximum latency, and decide equality between a
 * settings object and its copy.
 */
using System;
using NetworkAPI;
using Xunit;
using static NetworkAPI.Appliance;

namespace SELRAFEN.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LabelConvertersMapListedLabelsAndFallBackToDefault()
        {
            Assert.Equal(AudioEncoderSettings.AacQualityLevel.Aac_Level1, AudioEncoderSettings.ConvertLabelStringToQualityLevel("Level 1"));
            Assert.Equal(AudioEncoderSettings.AacTns.Aac_Enable, AudioEncoderSettings.ConvertLabelStringToTns("On"));
            // Matching is case-sensitive: "On" gives Aac_Enable, but "on" falls back to
            // Aac_Default, as a null label does on the next line.
            Assert.Equal(AudioEncoderSettings.AacTns.Aac_Default, AudioEncoderSettings.ConvertLabelStringToTns("on"));
            Assert.Equal(AudioEncoderSettings.AacProfile.Aac_Default, AudioEncoderSettings.ConvertLabelStringToProfile(null));
            Assert.Equal(StreamingServerSettings.StreamingServerKeyLength.Stream_24, StreamingServerSettings.ConvertLabelStringToKeyLength("24"));
            // "8" is not a listed key length, so it gets Stream_Default instead of an exception.
            Assert.Equal(StreamingServerSettings.StreamingServerKeyLength.Stream_Default, StreamingServerSettings.ConvertLabelStringToKeyLength("8"));
            // Turning a key length into its encryption string and back must give Stream_32 again,
            // so the two converters have to stay in step.
            Assert.Equal(StreamingServerSettings.StreamingServerKeyLength.Stream_32,
                StreamingServerSettings.ConvertEncryptionStringToKeyLength(StreamingServerSettings.ConvertKeyLengthToEncryptionString(StreamingServerSettings.StreamingServerKeyLength.Stream_32)));
            Assert.Equal("Multicast", RtspServerSettings.ConvertRoutingSchemeToLabelString(RtspServerSettings.RtspRoutingScheme.Rtsp_Multicast));
            // An unrecognised label such as "Broadcast" maps to Rtsp_Unicast, not to a default
            // value.
            Assert.Equal(RtspServerSettings.RtspRoutingScheme.Rtsp_Unicast, RtspServerSettings.ConvertLabelStringToRoutingScheme("Broadcast"));
            Assert.Equal(EncoderSettings.EncoderChroma.Enc_422, EncoderSettings.ConvertLabelStringToChroma("422"));
            Assert.Equal(EncoderSettings.EncoderFrameRate.Enc_Default, EncoderSettings.ConvertLabelStringToFrameRate("29.97"));
            Assert.Equal(RecordingSettings.RecordingState.Rec_Active, RecordingSettings.ConvertLabelStringToState("Active"));
        }

        [Fact]
        public void MaxLatencyIsClampedAndKeepsDefault()
        {
            AudioEncoderSettings settings = new AudioEncoderSettings();
            // A new object reads back "40" without any value being set.
            Assert.Equal("40", settings.MaxLatency);
            settings.MaxLatency = "9000";
            // 9000 is over the limit and reads back as 5000.
            Assert.Equal("5000", settings.MaxLatency);
            settings.MaxLatency = "Default";
            Assert.Equal("Default", settings.MaxLatency);
            // Any text other than "Default" must parse as a number, so "fast" throws
            // FormatException.
            Assert.Throws<FormatException>(() => settings.MaxLatency = "fast");
        }

        [Fact]
        public void EqualsComparesStateOnlyWhenAsked()
        {
            RecordingSettings recording = new RecordingSettings();
            RecordingSettings active = new RecordingSettings(recording) { State = RecordingSettings.RecordingState.Rec_Active };
            // With one argument, Equals ignores State, so the copied settings still match after
            // only State changed.
            Assert.True(recording.Equals(active));
            Assert.False(recording.Equals(active, true));

            StreamingServerSettings server = new StreamingServerSettings();
            StreamingServerSettings moved = new StreamingServerSettings(server) { URL = "srt://elsewhere" };
            // Passing false leaves URL out of the comparison, and true puts it back in.
            Assert.True(server.Equals(moved, false));
            Assert.False(server.Equals(moved, true));
            // Changing the copy's nested encoder frame rate is enough to make the one-argument
            // Equals fail.
            moved.EncoderSettings.FrameRate = EncoderSettings.EncoderFrameRate.Enc_60;
            Assert.False(server.Equals(moved));
        }
    }
}
