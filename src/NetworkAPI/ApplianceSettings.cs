/*
 * Holds the settings records the appliance API passes around: encoder settings, audio encoder
 * settings and board information. Encoder numbers stay as strings so the text "Default" can sit
 * where a number goes, and each choice is an enum whose members are the reply labels with an
 * "Enc_" prefix. The ConvertLabelStringTo methods turn a label into its member, Reset writes the
 * values the parameterless constructor starts from, the copy constructor duplicates every
 * property, and Equals compares them one by one.
 */
using System;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public class EncoderSettings : IEquatable<EncoderSettings>
        {
            /// <summary>
            /// Four strings, not ints, so each side can hold "Default"; as a struct, a region is
            /// copied on assignment and its Equals compares the four strings by value.
            /// </summary>
            public struct EncoderRegion
            {
                public EncoderRegion(string x, string y, string width, string height)
                {
                    X = x;
                    Y = y;
                    Width = width;
                    Height = height;
                }
                public string X { get; private set; }
                public string Y { get; private set; }
                public string Width { get; private set; }
                public string Height { get; private set; }
            }
            /// <summary>
            /// Like the other choice enums except EncodingState, this puts Enc_Default first with
            /// value 0, so an unset property and the converter's fallback are the same member.
            /// </summary>
            public enum EncoderRateControlMode
            {
                Enc_Default,
                Enc_CBR,
                Enc_VBR,
                Enc_CQP,
            }
            public enum EncoderH264Profile
            {
                Enc_Default,
                Enc_Baseline,
                Enc_Main,
                Enc_High,
            }
            /// <summary>
            /// Members are "Enc_" plus the label, so "10" maps to Enc_10, whose numeric value is 2,
            /// not 10.
            /// </summary>
            public enum EncoderBitDepth
            {
                Enc_Default,
                Enc_8,
                Enc_10,
            }
            public enum EncoderChroma
            {
                Enc_Default,
                Enc_420,
                Enc_422,
                Enc_444,
            }
            public enum EncoderFrameRate
            {
                Enc_Default,
                Enc_24,
                Enc_25,
                Enc_30,
                Enc_50,
                Enc_60,
            }
            /// <summary>
            /// No default member: Enc_Inactive, value 0, is both the unset state and the fallback
            /// for unknown labels.
            /// </summary>
            public enum EncodingState
            {
                Enc_Inactive,
                Enc_Active,
            }
            public enum EncodingMode
            {
                Enc_Default,
                Enc_Hardware,
                Enc_Software,
            }
            /// <summary>
            /// Starts from Reset, so the strings hold "Default" or empty rather than null.
            /// </summary>
            public EncoderSettings()
            {
                Reset();
            }
            public EncoderSettings(EncoderSettings settings)
            {
                // A null source returns at once without calling Reset, leaving the strings and the
                // four region strings null, the enums at their first member and ShowCursor false.
                if (null == settings)
                    return;
                EncoderName = settings.EncoderName;
                SourceName = settings.SourceName;
                // Region is a struct, so the copy gets its own value.
                Region = settings.Region;
                FrameWidth = settings.FrameWidth;
                FrameHeight = settings.FrameHeight;
                RateControlMode = settings.RateControlMode;
                TargetBitRate = settings.TargetBitRate;
                MaxBitRate = settings.MaxBitRate;
                QpMin = settings.QpMin;
                QpMax = settings.QpMax;
                H264Profile = settings.H264Profile;
                IPeriod = settings.IPeriod;
                PPeriod = settings.PPeriod;
                BitDepth = settings.BitDepth;
                Chroma = settings.Chroma;
                FrameRate = settings.FrameRate;
                ShowCursor = settings.ShowCursor;
                State = settings.State;
                Mode = settings.Mode;
            }
            public string EncoderName { get; set; }
            public string SourceName { get; set; }
            /// <summary>
            /// Set as a whole: the region's setters are private, so changing one side means
            /// building a new EncoderRegion.
            /// </summary>
            public EncoderRegion Region { get; set; }
            public string FrameWidth { get; set; }
            public string FrameHeight { get; set; }
            public EncoderRateControlMode RateControlMode { get; set; }
            public string TargetBitRate { get; set; }
            public string MaxBitRate { get; set; }
            public string QpMin { get; set; }
            public string QpMax { get; set; }
            public EncoderH264Profile H264Profile { get; set; }
            public string IPeriod { get; set; }
            public string PPeriod { get; set; }
            public EncoderBitDepth BitDepth { get; set; }
            public EncoderChroma Chroma { get; set; }
            public EncoderFrameRate FrameRate { get; set; }
            public bool ShowCursor { get; set; }
            public EncodingState State { get; set; }
            public EncodingMode Mode { get; set; }
            /// <summary>
            /// Only the four listed labels reach EnumTryParse, with "Enc_" in front: "CBR" gives
            /// Enc_CBR. The switch is case-sensitive, so "cbr", null, or a numeric string such as
            /// "1" that Enum.TryParse alone would accept, all give Enc_Default.
            /// </summary>
            public static EncoderRateControlMode ConvertLabelStringToRateControlMode(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "CBR":
                    case "VBR":
                    case "CQP":
                        return EnumTryParse<EncoderRateControlMode>("Enc_" + labelString, EncoderRateControlMode.Enc_Default);
                    default:
                        return EncoderRateControlMode.Enc_Default;
                }
            }
            /// <summary>
            /// Same pattern: "High" gives Enc_High, and an unlisted profile such as "High10" gives
            /// Enc_Default.
            /// </summary>
            public static EncoderH264Profile ConvertLabelStringToH264Profile(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "Baseline":
                    case "Main":
                    case "High":
                        return EnumTryParse<EncoderH264Profile>("Enc_" + labelString, EncoderH264Profile.Enc_Default);
                    default:
                        return EncoderH264Profile.Enc_Default;
                }
            }
            /// <summary>
            /// Example: "8" becomes "Enc_8" and so Enc_8; "12" is not listed and gives Enc_Default.
            /// </summary>
            public static EncoderBitDepth ConvertLabelStringToBitDepth(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "8":
                    case "10":
                        return EnumTryParse<EncoderBitDepth>("Enc_" + labelString, EncoderBitDepth.Enc_Default);
                    default:
                        return EncoderBitDepth.Enc_Default;
                }
            }
            /// <summary>
            /// "422" gives Enc_422; a form such as "4:2:2" is not listed and gives Enc_Default.
            /// </summary>
            public static EncoderChroma ConvertLabelStringToChroma(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "420":
                    case "422":
                    case "444":
                        return EnumTryParse<EncoderChroma>("Enc_" + labelString, EncoderChroma.Enc_Default);
                    default:
                        return EncoderChroma.Enc_Default;
                }
            }
            /// <summary>
            /// Only the five listed rates map; "29.97", or "25 " with a trailing space, gives
            /// Enc_Default.
            /// </summary>
            public static EncoderFrameRate ConvertLabelStringToFrameRate(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "24":
                    case "25":
                    case "30":
                    case "50":
                    case "60":
                        return EnumTryParse<EncoderFrameRate>("Enc_" + labelString, EncoderFrameRate.Enc_Default);
                    default:
                        return EncoderFrameRate.Enc_Default;
                }
            }
            /// <summary>
            /// There is no "Default" label here: it, like any unknown text, gives Enc_Inactive.
            /// </summary>
            public static EncodingState ConvertLabelStringToEncodingState(string labelString)
            {
                switch (labelString)
                {
                    case "Inactive":
                    case "Active":
                        return EnumTryParse<EncodingState>("Enc_" + labelString, EncodingState.Enc_Inactive);
                    default:
                        return EncodingState.Enc_Inactive;
                }
            }
            /// <summary>
            /// "Hardware" gives Enc_Hardware; any unlisted label gives Enc_Default.
            /// </summary>
            public static EncodingMode ConvertLabelStringToEncodingMode(string labelString)
            {
                switch (labelString)
                {
                    case "Default":
                    case "Hardware":
                    case "Software":
                        return EnumTryParse<EncodingMode>("Enc_" + labelString, EncodingMode.Enc_Default);
                    default:
                        return EncodingMode.Enc_Default;
                }
            }
            /// <summary>
            /// Compares all nineteen properties; strings compare ordinally and case-sensitively, so
            /// "Default" and "default" differ, and the two regions compare through the struct's
            /// value equality.
            /// </summary>
            public bool Equals(EncoderSettings other)
            {
                bool isEqualedSettings = EncoderName == other.EncoderName &&
                                         SourceName == other.SourceName &&
                                         Region.Equals(other.Region) &&
                                         FrameWidth == other.FrameWidth &&
                                         FrameHeight == other.FrameHeight &&
                                         RateControlMode == other.RateControlMode &&
                                         TargetBitRate == other.TargetBitRate &&
                                         MaxBitRate == other.MaxBitRate &&
                                         QpMin == other.QpMin &&
                                         QpMax == other.QpMax &&
                                         H264Profile == other.H264Profile &&
                                         IPeriod == other.IPeriod &&
                                         PPeriod == other.PPeriod &&
                                         BitDepth == other.BitDepth &&
                                         Chroma == other.Chroma &&
                                         FrameRate == other.FrameRate &&
                                         ShowCursor == other.ShowCursor &&
                                         State == other.State &&
                                         Mode == other.Mode;
                return isEqualedSettings;
            }
            /// <summary>
            /// Writes every property, so two freshly reset instances are equal; a new setting must
            /// be added here, to the copy constructor and to Equals to keep that true.
            /// </summary>
            public void Reset()
            {
                // Names reset to empty, while the numeric settings reset to the text "Default".
                EncoderName = string.Empty;
                SourceName = string.Empty;
                // The region resets to "Default" on all four sides, not to zero.
                Region = new EncoderRegion("Default", "Default", "Default", "Default");
                FrameWidth = "Default";
                FrameHeight = "Default";
                RateControlMode = EncoderRateControlMode.Enc_Default;
                TargetBitRate = "Default";
                MaxBitRate = "Default";
                QpMin = "Default";
                QpMax = "Default";
                H264Profile = EncoderH264Profile.Enc_Default;
                IPeriod = "Default";
                PPeriod = "Default";
                BitDepth = EncoderBitDepth.Enc_Default;
                Chroma = EncoderChroma.Enc_Default;
                FrameRate = EncoderFrameRate.Enc_Default;
                ShowCursor = false;
                // Inactive is the reset state, since EncodingState has no default member.
                State = EncodingState.Enc_Inactive;
                Mode = EncodingMode.Enc_Default;
            }
        }
        public partial class AudioEncoderSettings
        {
            /// <summary>
            /// Copied field to field by the copy constructor, not through a property.
            /// </summary>
            private string maxLatency;
            public AudioEncoderSettings()
            {
                // A new instance starts from whatever Reset writes rather than from nulls.
                Reset();
            }
            public AudioEncoderSettings(AudioEncoderSettings settings)
            {
                // A null source returns without copying or resetting, so every property keeps its
                // type's default.
                if (null == settings)
                    return;
                AudioEncoderName = settings.AudioEncoderName;
                SourceName = settings.SourceName;
                BitRate = settings.BitRate;
                StreamFormat = settings.StreamFormat;
                Profile = settings.Profile;
                QualityLevel = settings.QualityLevel;
                Tns = settings.Tns;
                maxLatency = settings.maxLatency;
                State = settings.State;
            }
            public string AudioEncoderName { get; set; }
            public string SourceName { get; set; }
            public string BitRate { get; set; }
            public AacStreamFormat StreamFormat { get; set; }
            public AacProfile Profile { get; set; }
            public AacQualityLevel QualityLevel { get; set; }
            public AacTns Tns { get; set; }
        }
        /// <summary>
        /// One board of an appliance host, as "ipxdevice /all" reports it and SetIPDevice sets it.
        /// </summary>
        public class SELRAFENInfo
        {
            /// <summary>
            /// Every board property except UseDHCP is text as the board reports it, temperature and
            /// usage figures included; none is parsed to a number here.
            /// </summary>
            public string SerialNumber { get; set; }
            public string ProductName { get; set; }
            public string FirmwareRevision { get; set; }
            public string MacAddress { get; set; }
            public string Temperature { get; set; }
            public string CPUUsage { get; set; }
            public string MemoryUsage { get; set; }
            public string VideoCodecUsage { get; set; }
            /// <summary>
            /// The example program prints " (DHCP)" after a board's IPv4 address when this is true.
            /// </summary>
            public bool UseDHCP { get; set; }
            public string IPv4IPAddress { get; set; }
            public string IPv4SubnetMask { get; set; }
            public string IPv4Gateway { get; set; }
            public string IPv6IPAddress { get; set; }
            public string IPv6PrefixLength { get; set; }
            public string IPv6Gateway { get; set; }
            public string NameServer { get; set; }
            public string TimeServer { get; set; }
        }
    }
}
