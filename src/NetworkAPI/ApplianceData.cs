/*
 * Defines the settings objects nested in Appliance for an AAC audio encoder, an RTSP server, a
 * streaming server, a recording and an audio track, plus the Source queries for size and image
 * overlay. Each settings class has a Reset that sets its defaults and a null-tolerant copy
 * constructor. Each has an Equals that compares fields one by one, following nested
 * EncoderSettings and AudioEncoderSettings through their own Equals. Static converters turn enum
 * members into label strings by removing a prefix such as "Rtsp_", and turn labels back by adding
 * it. Source sends a text command through its Appliance and picks values out of the reply with the
 * shared field helpers.
 */
using System;
using System.Net.Sockets;
using System.Drawing;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class AudioEncoderSettings : IEquatable<AudioEncoderSettings>
        {
            /// <summary>
            /// Member names are the label strings with an "Aac_" prefix;
            /// ConvertLabelStringToStreamFormat rebuilds a name from a label by adding that prefix.
            /// </summary>
            public enum AacStreamFormat
            {
                Aac_Default,
                Aac_RAW,
                Aac_ADTS,

            }
            /// <summary>
            /// Members match the labels "Default", "LC", "HEV1" and "HEV2" once the "Aac_" prefix
            /// is added, which ConvertLabelStringToProfile relies on.
            /// </summary>
            public enum AacProfile
            {
                Aac_Default,
                Aac_LC,
                Aac_HEV1,
                Aac_HEV2,
            }
            /// <summary>
            /// These member names have no space, but the labels they come from do ("Level 0"), so
            /// ConvertLabelStringToQualityLevel maps those labels by hand instead of adding a
            /// prefix.
            /// </summary>
            public enum AacQualityLevel
            {
                Aac_Default,
                Aac_Level0,
                Aac_Level1,
                Aac_Level2,
            }
            /// <summary>
            /// Reached from the labels "Default", "Enable" and "Disable" by adding a prefix, and
            /// also from "On" and "Off" through explicit cases in ConvertLabelStringToTns.
            /// </summary>
            public enum AacTns
            {
                Aac_Default,
                Aac_Disable,
                Aac_Enable,
            }
            /// <summary>
            /// Kept as a string so it can hold either the literal "Default" or a number of
            /// milliseconds in the range the setter enforces.
            /// </summary>
            public string MaxLatency
            {
                get { return maxLatency; }
                // "Default" is stored as is. Any other value is converted to an int and clamped to
                // 40..5000, so "7000" becomes "5000", "10" becomes "40", and a null converts to 0
                // and becomes "40". Text that is not a number makes Convert.ToInt32 throw
                // FormatException, and the old value stays in place.
                set { maxLatency = value == "Default" ? "Default" : Math.Min(5000, Math.Max(40, Convert.ToInt32(value))).ToString(); }
            }
            /// <summary>
            /// Label "Inactive" or "Active" plus the "Aac_" prefix gives each member name.
            /// </summary>
            public enum AacEncoderStateAudio
            {
                Aac_Inactive,
                Aac_Active,
            }
            /// <summary>
            /// As an auto-property of an enum it starts at Aac_Inactive, the first member, until
            /// Reset or a converter sets it.
            /// </summary>
            public AacEncoderStateAudio State
            {
                get;
                set;
            }
            /// <summary>
            /// Turns a label from the appliance into a stream format. Labels are matched by an
            /// ordinal, case-sensitive switch, so only the exact spellings below are recognized.
            /// </summary>
            public static AacStreamFormat ConvertLabelStringToStreamFormat(string labelString)
            {
                AacStreamFormat streamFormat = AacStreamFormat.Aac_Default;

                // Each known label gets "Aac_" added before parsing, e.g. "ADTS" becomes
                // "Aac_ADTS". "adts", an empty string or a null falls to the default case and
                // yields Aac_Default.
                switch (labelString)
                {
                    case "Default":
                        streamFormat = EnumTryParse<AacStreamFormat>("Aac_" + labelString, AacStreamFormat.Aac_Default);
                        break;
                    case "RAW":
                        streamFormat = EnumTryParse<AacStreamFormat>("Aac_" + labelString, AacStreamFormat.Aac_Default);
                        break;
                    case "ADTS":
                        streamFormat = EnumTryParse<AacStreamFormat>("Aac_" + labelString, AacStreamFormat.Aac_Default);
                        break;
                    default:
                        streamFormat = AacStreamFormat.Aac_Default;
                        break;
                };
                return streamFormat;
            }
            /// <summary>
            /// Works like ConvertLabelStringToStreamFormat: "HEV2" becomes "Aac_HEV2" and is parsed
            /// with Aac_Default as the fallback, while any label not listed gives Aac_Default.
            /// </summary>
            public static AacProfile ConvertLabelStringToProfile(string labelString)
            {
                AacProfile profile = AacProfile.Aac_Default;

                switch (labelString)
                {
                    case "Default":
                        profile = EnumTryParse<AacProfile>("Aac_" + labelString, AacProfile.Aac_Default);
                        break;
                    case "HEV1":
                        profile = EnumTryParse<AacProfile>("Aac_" + labelString, AacProfile.Aac_Default);
                        break;
                    case "HEV2":
                        profile = EnumTryParse<AacProfile>("Aac_" + labelString, AacProfile.Aac_Default);
                        break;
                    case "LC":
                        profile = EnumTryParse<AacProfile>("Aac_" + labelString, AacProfile.Aac_Default);
                        break;
                    default:
                        profile = AacProfile.Aac_Default;
                        break;
                };
                return profile;
            }
            /// <summary>
            /// Maps quality labels to levels. Only "Default" goes through the prefix-and-parse
            /// route.
            /// </summary>
            public static AacQualityLevel ConvertLabelStringToQualityLevel(string labelString)
            {
                AacQualityLevel qualityLevel = AacQualityLevel.Aac_Default;

                switch (labelString)
                {
                    case "Default":
                        qualityLevel = EnumTryParse<AacQualityLevel>("Aac_" + labelString, AacQualityLevel.Aac_Default);
                        break;
                    // "Aac_Level 0" would not match any member name because of the space, so each
                    // level label is assigned its member directly.
                    case "Level 0":
                        qualityLevel = AacQualityLevel.Aac_Level0;
                        break;
                    case "Level 1":
                        qualityLevel = AacQualityLevel.Aac_Level1;
                        break;
                    case "Level 2":
                        qualityLevel = AacQualityLevel.Aac_Level2;
                        break;
                    default:
                        qualityLevel = AacQualityLevel.Aac_Default;
                        break;
                };
                return qualityLevel;
            }
            /// <summary>
            /// Accepts two spellings for each setting: "Enable" or "On" gives Aac_Enable, and
            /// "Disable" or "Off" gives Aac_Disable. Anything else gives Aac_Default.
            /// </summary>
            public static AacTns ConvertLabelStringToTns(string labelString)
            {
                AacTns tns = AacTns.Aac_Default;

                switch (labelString)
                {
                    case "Default":
                        tns = EnumTryParse<AacTns>("Aac_" + labelString, AacTns.Aac_Default);
                        break;
                    case "Enable":
                        tns = EnumTryParse<AacTns>("Aac_" + labelString, AacTns.Aac_Default);
                        break;
                    case "Disable":
                        tns = EnumTryParse<AacTns>("Aac_" + labelString, AacTns.Aac_Default);
                        break;

                    // These aliases do not match member names even with the prefix added, so they
                    // are mapped by hand.
                    case "On":
                        tns = AacTns.Aac_Enable;
                        break;
                    case "Off":
                        tns = AacTns.Aac_Disable;
                        break;
                    default:
                        tns = AacTns.Aac_Default;
                        break;
                };
                return tns;
            }
            /// <summary>
            /// Any label other than exactly "Inactive" or "Active", null included, yields
            /// Aac_Inactive, so an unreadable state reads as inactive.
            /// </summary>
            public static AacEncoderStateAudio ConvertLabelStringToState(string labelString)
            {
                AacEncoderStateAudio state = AacEncoderStateAudio.Aac_Inactive;

                switch (labelString)
                {
                    case "Inactive":
                        state = EnumTryParse<AacEncoderStateAudio>("Aac_" + labelString, AacEncoderStateAudio.Aac_Inactive);
                        break;
                    case "Active":
                        state = EnumTryParse<AacEncoderStateAudio>("Aac_" + labelString, AacEncoderStateAudio.Aac_Inactive);
                        break;
                    default:
                        state = AacEncoderStateAudio.Aac_Inactive;
                        break;
                };
                return state;
            }
            /// <summary>
            /// Compares every field with ==, so strings compare by value. MaxLatency compares its
            /// stored string: "Default" and "40" are different even if the device behaves the same
            /// for both. Nested objects are not involved here.
            /// </summary>
            public bool Equals(AudioEncoderSettings other)
            {
                bool isEqualedSettings = AudioEncoderName == other.AudioEncoderName &&
                                         SourceName == other.SourceName &&
                                         BitRate == other.BitRate &&
                                         StreamFormat == other.StreamFormat &&
                                         Profile == other.Profile &&
                                         QualityLevel == other.QualityLevel &&
                                         Tns == other.Tns &&
                                         MaxLatency == other.MaxLatency &&
                                         State == other.State;
                return isEqualedSettings;
            }
            /// <summary>
            /// Sets the empty-state defaults. MaxLatency is assigned "0" through its setter, which
            /// clamps it, so after Reset the property reads "40", not "0".
            /// </summary>
            public void Reset()
            {
                this.AudioEncoderName = string.Empty;
                this.SourceName = string.Empty;
                this.BitRate = "0";
                this.StreamFormat = AacStreamFormat.Aac_Default;
                this.Profile = AacProfile.Aac_Default;
                this.QualityLevel = AacQualityLevel.Aac_Default;
                this.Tns = AacTns.Aac_Default;
                this.MaxLatency = "0";
                this.State = AacEncoderStateAudio.Aac_Inactive;
            }
        }
        /// <summary>
        /// Holds one RTSP server's settings, including the video and audio encoder settings it
        /// streams. The default constructor and Reset make sure both nested objects exist, which
        /// Equals depends on.
        /// </summary>
        public class RtspServerSettings : IEquatable<RtspServerSettings>
        {
            public enum RtspRoutingScheme
            {
                Rtsp_Multicast,
                Rtsp_Unicast,
            }
            public enum RtspServerState
            {
                Rtsp_Inactive,
                Rtsp_Active,
            }
            /// <summary>
            /// Calls Reset so every string is empty rather than null and both nested settings
            /// objects are created.
            /// </summary>
            public RtspServerSettings()
            {
                Reset();
            }
            /// <summary>
            /// Copies field by field. If the argument is null it returns at once and does not call
            /// Reset, so every property keeps its type default: null strings, zero ports, and null
            /// nested settings.
            /// </summary>
            public RtspServerSettings(RtspServerSettings settings)
            {
                if (null == settings)
                    return;
                RtspServerName = settings.RtspServerName;
                URL = settings.URL;
                State = settings.State;
                BasePort = settings.BasePort;
                RtspPort = settings.RtspPort;
                Suffix = settings.Suffix;
                RoutingScheme = settings.RoutingScheme;
                MulticastAddress = settings.MulticastAddress;
                TimeToLive = settings.TimeToLive;
                // Builds new nested objects from the source's nested settings, so the copy and the
                // original do not hold the same EncoderSettings or AudioEncoderSettings instance.
                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
                AudioEncoderSettings = new AudioEncoderSettings(settings.AudioEncoderSettings);
            }
            public string RtspServerName
            {
                get;
                set;
            }
            public string URL
            {
                get;
                set;
            }
            public RtspServerState State
            {
                get;
                set;
            }
            public int BasePort
            {
                get;
                set;
            }
            public int RtspPort
            {
                get;
                set;
            }
            public string Suffix
            {
                get;
                set;
            }
            public RtspRoutingScheme RoutingScheme
            {
                get;
                set;
            }
            public string MulticastAddress
            {
                get;
                set;
            }
            public int TimeToLive
            {
                get;
                set;
            }
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }
            public AudioEncoderSettings AudioEncoderSettings
            {
                get;
                set;
            }
            /// <summary>
            /// Removes the "Rtsp_" prefix from the member name, so Rtsp_Multicast gives
            /// "Multicast". This is the inverse of ConvertLabelStringToRoutingScheme.
            /// </summary>
            public static string ConvertRoutingSchemeToLabelString(RtspRoutingScheme routingScheme)
            {
                string routingSchemeToLabelString = string.Empty;

                switch (routingScheme)
                {
                    case RtspRoutingScheme.Rtsp_Multicast:
                    case RtspRoutingScheme.Rtsp_Unicast:
                        routingSchemeToLabelString = routingScheme.ToString().Substring("Rtsp_".Length);
                        break;
                    // Reached only by a value cast from an int outside the declared members, such
                    // as (RtspRoutingScheme)7, which is labelled "Unicast".
                    default:
                        routingSchemeToLabelString = "Unicast";
                        break;

                }
                return routingSchemeToLabelString;

            }
            /// <summary>
            /// Adds "Rtsp_" to "Unicast" or "Multicast" and parses the result. Every other label,
            /// including different casing, falls back to Rtsp_Unicast, the same default Reset uses.
            /// </summary>
            public static RtspRoutingScheme ConvertLabelStringToRoutingScheme(string labelString)
            {
                RtspRoutingScheme routingScheme = RtspRoutingScheme.Rtsp_Unicast;

                switch (labelString)
                {
                    case "Unicast":
                        routingScheme = EnumTryParse<RtspRoutingScheme>("Rtsp_" + labelString, RtspRoutingScheme.Rtsp_Unicast);
                        break;
                    case "Multicast":
                        routingScheme = EnumTryParse<RtspRoutingScheme>("Rtsp_" + labelString, RtspRoutingScheme.Rtsp_Unicast);
                        break;
                    default:
                        routingScheme = RtspRoutingScheme.Rtsp_Unicast;
                        break;
                }
                return routingScheme;
            }
            /// <summary>
            /// Prefix stripping as in ConvertRoutingSchemeToLabelString: Rtsp_Active gives
            /// "Active", and an out-of-range value gives "Inactive".
            /// </summary>
            public static string ConvertStateToLabelString(RtspServerState state)
            {
                string stateToLabelString = string.Empty;

                switch (state)
                {
                    case RtspServerState.Rtsp_Inactive:
                    case RtspServerState.Rtsp_Active:
                        stateToLabelString = state.ToString().Substring("Rtsp_".Length);
                        break;
                    default:
                        stateToLabelString = "Inactive";
                        break;
                }

                return stateToLabelString;
            }
            /// <summary>
            /// Inverse of ConvertStateToLabelString. Only the exact labels "Inactive" and "Active"
            /// are recognized, and anything else reads as Rtsp_Inactive.
            /// </summary>
            public static RtspServerState ConvertLabelStringToState(string labelString)
            {
                RtspServerState state = RtspServerState.Rtsp_Inactive;

                switch (labelString)
                {
                    case "Inactive":
                        state = EnumTryParse<RtspServerState>("Rtsp_" + labelString, RtspServerState.Rtsp_Inactive);
                        break;
                    case "Active":
                        state = EnumTryParse<RtspServerState>("Rtsp_" + labelString, RtspServerState.Rtsp_Inactive);
                        break;
                    default:
                        state = RtspServerState.Rtsp_Inactive;
                        break;
                }

                return state;
            }
            /// <summary>
            /// Compares every scalar field, then calls the nested objects' own Equals. This
            /// instance's EncoderSettings and AudioEncoderSettings must not be null, which holds
            /// after the default constructor or Reset but not after copying from a null argument.
            /// </summary>
            public bool Equals(RtspServerSettings other)
            {
                bool isEqualedSettings = RtspServerName == other.RtspServerName &&
                                         URL == other.URL &&
                                         State == other.State &&
                                         BasePort == other.BasePort &&
                                         RtspPort == other.RtspPort &&
                                         Suffix == other.Suffix &&
                                         RoutingScheme == other.RoutingScheme &&
                                         MulticastAddress == other.MulticastAddress &&
                                         TimeToLive == other.TimeToLive &&
                                         EncoderSettings.Equals(other.EncoderSettings) &&
                                         AudioEncoderSettings.Equals(other.AudioEncoderSettings);
                return isEqualedSettings;
            }
            /// <summary>
            /// Restores the defaults and replaces both nested objects with new instances, so any
            /// references held elsewhere to the old nested settings no longer track this object.
            /// </summary>
            public void Reset()
            {
                RtspServerName = string.Empty;
                URL = string.Empty;
                State = RtspServerState.Rtsp_Inactive;
                // Fixed default ports: BasePort 8646 and RtspPort 3049. TimeToLive starts at -1.
                BasePort = 8646;  
                RtspPort = 3049;
                Suffix = string.Empty;
                RoutingScheme = RtspRoutingScheme.Rtsp_Unicast;
                MulticastAddress = string.Empty;
                TimeToLive = -1;
                EncoderSettings = new EncoderSettings();
                AudioEncoderSettings = new AudioEncoderSettings();
            }
        }
        /// <summary>
        /// Holds one streaming server's settings together with its video encoder settings. BasePort
        /// and Latency are strings so they can hold the literal "Default" that Reset puts in them.
        /// </summary>
        public class StreamingServerSettings : IEquatable<StreamingServerSettings>
        {
            public const int LengthOfStreamingServerSuffix = 7;
            /// <summary>
            /// Only SRT exists, so every conversion below resolves to Stream_SRT whatever label it
            /// gets.
            /// </summary>
            public enum StreamingServerType
            {
                Stream_SRT,
            }
            /// <summary>
            /// Member names are "Stream_" followed by the key-length label.
            /// ConvertKeyLengthToEncryptionString maps 0, 16, 24 and 32 to "Unencrypted",
            /// "AES-128", "AES-192" and "AES-256".
            /// </summary>
            public enum StreamingServerKeyLength
            {
                Stream_Default,
                Stream_0,
                Stream_16,
                Stream_24,
                Stream_32,
            }
            public enum StreamingServerState
            {
                Stream_Inactive,
                Stream_Active,
            }
            /// <summary>
            /// Calls Reset so EncoderSettings exists and BasePort and Latency start as "Default".
            /// </summary>
            public StreamingServerSettings()
            {
                Reset();
            }
            /// <summary>
            /// Same null behaviour as the other copy constructors: a null argument leaves every
            /// property at its type default, including a null EncoderSettings.
            /// </summary>
            public StreamingServerSettings(StreamingServerSettings settings)
            {
                if (null == settings)
                    return;
                StreamingServerName = settings.StreamingServerName;
                Type = settings.Type;
                URL = settings.URL;
                BasePort = settings.BasePort;
                DestinationAddress = settings.DestinationAddress;
                Latency = settings.Latency;
                KeyLength = settings.KeyLength;
                // Both passphrases are copied, although only NewPassphrase takes part in either
                // Equals overload.
                CurrentPassphrase = settings.CurrentPassphrase;
                NewPassphrase = settings.NewPassphrase;
                State = settings.State;
                // A new EncoderSettings is built from the source's, so the two objects do not
                // share one nested instance.
                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }
            public string StreamingServerName
            {
                get;
                set;
            }
            public StreamingServerType Type
            {
                get;
                set;
            }
            public string URL
            {
                get;
                set;
            }
            public string BasePort
            {
                get;
                set;
            }
            public string DestinationAddress
            {
                get;
                set;
            }
            public string Latency
            {
                get;
                set;
            }
            public StreamingServerKeyLength KeyLength
            {
                get;
                set;
            }
            public string CurrentPassphrase
            {
                get;
                set;
            }
            public string NewPassphrase
            {
                get;
                set;
            }
            public StreamingServerState State
            {
                get;
                set;
            }
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }
            /// <summary>
            /// Removes "Stream_" from the member name, giving "SRT".
            /// </summary>
            public static string ConvertTypeToLabelString(StreamingServerType type)
            {
                string typeToLabelString = string.Empty;

                switch (type)
                {
                    case StreamingServerType.Stream_SRT:
                        typeToLabelString = type.ToString().Substring("Stream_".Length);
                        break;
                    // Only a value cast from an undeclared int gets here, and it is still labelled
                    // "SRT".
                    default: typeToLabelString = "SRT";
                        break;

                }
                return typeToLabelString;
            }
            /// <summary>
            /// Every label, recognized or not, ends up as Stream_SRT. The "SRT" case only takes the
            /// longer route through EnumTryParse.
            /// </summary>
            public static StreamingServerType ConvertLabelStringToType(string labelString)
            {
                StreamingServerType type = StreamingServerType.Stream_SRT;

                switch (labelString)
                {
                    case "SRT":
                        type = EnumTryParse<StreamingServerType>("Stream_" + labelString, StreamingServerType.Stream_SRT);
                        break;
                    default:
                        type = StreamingServerType.Stream_SRT;
                        break;
                }
                return type;
            }
            /// <summary>
            /// Stream_Active gives "Active". A value outside the enum gives "Inactive".
            /// </summary>
            public static string ConvertStateToLabelString(StreamingServerState state)
            {
                string stateToLabelString = string.Empty;

                switch (state)
                {
                    case StreamingServerState.Stream_Inactive:
                    case StreamingServerState.Stream_Active:
                        stateToLabelString = state.ToString().Substring("Stream_".Length);
                        break;
                    default:
                        stateToLabelString = "Inactive";
                        break;
                }

                return stateToLabelString;
            }
            /// <summary>
            /// Exact "Inactive" or "Active" is prefixed with "Stream_" and parsed. Anything else
            /// reads as Stream_Inactive.
            /// </summary>
            public static StreamingServerState ConvertLabelStringToState(string labelString)
            {
                StreamingServerState state = StreamingServerState.Stream_Inactive;

                switch (labelString)
                {
                    case "Inactive":
                        state = EnumTryParse<StreamingServerState>("Stream_" + labelString, StreamingServerState.Stream_Inactive);
                        break;
                    case "Active":
                        state = EnumTryParse<StreamingServerState>("Stream_" + labelString, StreamingServerState.Stream_Inactive);
                        break;
                    default:
                        state = StreamingServerState.Stream_Inactive;
                        break;
                }

                return state;
            }
            /// <summary>
            /// Removes "Stream_" to give the numeric label, e.g. Stream_24 gives "24" and
            /// Stream_Default gives "Default". This is the counterpart of
            /// ConvertLabelStringToKeyLength, not of the encryption-string converters.
            /// </summary>
            public static string ConvertKeyLengthToLabelString(StreamingServerKeyLength keyLength)
            {
                string keyLengthToLabelString = string.Empty;

                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_Default:
                    case StreamingServerKeyLength.Stream_0:
                    case StreamingServerKeyLength.Stream_16:
                    case StreamingServerKeyLength.Stream_24:
                    case StreamingServerKeyLength.Stream_32:
                        keyLengthToLabelString = keyLength.ToString().Substring("Stream_".Length);
                        break;
                    default:
                        keyLengthToLabelString = "Default";
                        break;

                }
                return keyLengthToLabelString;
            }
            /// <summary>
            /// Gives the human-readable cipher name for a key length. Stream_Default and any
            /// undeclared value give "Default". ConvertEncryptionStringToKeyLength is its inverse.
            /// </summary>
            public static string ConvertKeyLengthToEncryptionString(StreamingServerKeyLength keyLength)
            {
                string keyLengthToEncryptionString = string.Empty;

                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_0:
                        keyLengthToEncryptionString = "Unencrypted";
                        break;
                    case StreamingServerKeyLength.Stream_16:
                        keyLengthToEncryptionString = "AES-128";
                        break;
                    case StreamingServerKeyLength.Stream_24:
                        keyLengthToEncryptionString = "AES-192";
                        break;
                    case StreamingServerKeyLength.Stream_32:
                        keyLengthToEncryptionString = "AES-256";
                        break;
                    // Stream_Default shares its branch with the default case, so it needs no
                    // separate handling.
                    case StreamingServerKeyLength.Stream_Default:
                    default:
                        keyLengthToEncryptionString = "Default";
                        break;

                }
                return keyLengthToEncryptionString;

            }
            /// <summary>
            /// The labels "0", "16", "24" and "32" each become a member name by adding the prefix,
            /// e.g. "16" becomes "Stream_16". Other numbers such as "8" give Stream_Default.
            /// </summary>
            public static StreamingServerKeyLength ConvertLabelStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength keyLength = StreamingServerKeyLength.Stream_Default;

                switch (labelString)
                {
                    case "Default":
                    case "0":
                    case "16":
                    case "24":
                    case "32":
                        keyLength = EnumTryParse<StreamingServerKeyLength>("Stream_" + labelString, StreamingServerKeyLength.Stream_Default);
                        break;
                    default:
                        keyLength = StreamingServerKeyLength.Stream_Default;
                        break;
                }
                return keyLength;
            }
            /// <summary>
            /// Reverses ConvertKeyLengthToEncryptionString by exact string match, so "AES-192"
            /// gives Stream_24, while "aes-192" or an unknown cipher gives Stream_Default.
            /// </summary>
            public static StreamingServerKeyLength ConvertEncryptionStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength keyLength = StreamingServerKeyLength.Stream_Default;

                switch (labelString)
                {
                    case "Default":
                        keyLength = StreamingServerKeyLength.Stream_Default;
                        break;
                    case "Unencrypted":
                        keyLength = StreamingServerKeyLength.Stream_0;
                        break;
                    case "AES-128":
                        keyLength = StreamingServerKeyLength.Stream_16;
                        break;
                    case "AES-192":
                        keyLength = StreamingServerKeyLength.Stream_24;
                        break;
                    case "AES-256":
                        keyLength = StreamingServerKeyLength.Stream_32;
                        break;
                    default:
                        keyLength = StreamingServerKeyLength.Stream_Default;
                        break;
                }
                return keyLength;
            }
            /// <summary>
            /// Implements IEquatable and is the overload a one-argument call resolves to. It leaves
            /// out URL, State and CurrentPassphrase, so two servers that differ only in run state
            /// or URL compare equal.
            /// </summary>
            public bool Equals(StreamingServerSettings other)
            {
                bool isEqualedSettings = StreamingServerName == other.StreamingServerName &&
                                         Type == other.Type &&
                                         BasePort == other.BasePort &&
                                         DestinationAddress == other.DestinationAddress &&
                                         Latency == other.Latency &&
                                         KeyLength == other.KeyLength &&
                                         NewPassphrase == other.NewPassphrase &&
                                         EncoderSettings.Equals(other.EncoderSettings);
                return isEqualedSettings;
            }
            /// <summary>
            /// The flag adds State and URL to the comparison. A call that leaves the flag out still
            /// binds to the one-parameter overload above, so this overload runs only when the bool
            /// is given explicitly.
            /// </summary>
            public bool Equals(StreamingServerSettings other, bool withStateAndUrlCompare = false)
            {
                bool isEqualedSettings = StreamingServerName == other.StreamingServerName &&
                                         Type == other.Type &&
                                         BasePort == other.BasePort &&
                                         DestinationAddress == other.DestinationAddress &&
                                         Latency == other.Latency &&
                                         KeyLength == other.KeyLength &&
                                         NewPassphrase == other.NewPassphrase &&
                                         EncoderSettings.Equals(other.EncoderSettings);
                // URL and State are checked only after every configuration field has matched,
                // because && short-circuits.
                if (withStateAndUrlCompare)
                {
                    isEqualedSettings = isEqualedSettings && State == other.State && URL == other.URL;
                }

                return isEqualedSettings;
            }

            /// <summary>
            /// Sets the defaults, puts the "Default" sentinel into both string-typed numeric
            /// fields, and replaces EncoderSettings with a new instance.
            /// </summary>
            public void Reset()
            {
                StreamingServerName = string.Empty;
                Type = StreamingServerType.Stream_SRT;
                URL = string.Empty;
                BasePort = "Default";
                DestinationAddress = string.Empty;
                Latency = "Default";
                KeyLength = StreamingServerKeyLength.Stream_Default;
                CurrentPassphrase = string.Empty;
                NewPassphrase = string.Empty;
                State = StreamingServerState.Stream_Inactive;
                EncoderSettings = new EncoderSettings();
            }
        }
        /// <summary>
        /// Holds one recording's target path, file name, split length, credentials and run state,
        /// with the video encoder settings it records from.
        /// </summary>
        public class RecordingSettings : IEquatable<RecordingSettings>
        {
            public enum RecordingState
            {
                Rec_Inactive,
                Rec_Active,
            }
            /// <summary>
            /// Calls Reset so EncoderSettings exists before any Equals call.
            /// </summary>
            public RecordingSettings()
            {
                Reset();
            }
            /// <summary>
            /// As with the other settings classes, a null argument leaves all properties at their
            /// type defaults rather than the Reset values.
            /// </summary>
            public RecordingSettings(RecordingSettings settings)
            {
                if (null == settings)
                    return;
                RecordingName = settings.RecordingName;
                FilePath = settings.FilePath;
                FileName = settings.FileName;
                FileSplitLengthTime = settings.FileSplitLengthTime;
                Username = settings.Username;
                Password = settings.Password;
                State = settings.State;
                // The nested encoder settings are rebuilt rather than shared with the source.
                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }
            public string RecordingName
            {
                get;
                set;
            }
            public string FilePath
            {
                get;
                set;
            }
            public string FileName
            {
                get;
                set;
            }
            public int FileSplitLengthTime
            {
                get;
                set;
            }
            public string Username
            {
                get;
                set;
            }
            public string Password
            {
                get;
                set;
            }
            public RecordingState State
            {
                get;
                set;
            }
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }
            /// <summary>
            /// Removes the "Rec_" prefix: Rec_Active gives "Active". A value outside the enum gives
            /// "Inactive".
            /// </summary>
            public static string ConvertStateToLabelString(RecordingState state)
            {
                string stateToLabelString = string.Empty;

                switch (state)
                {
                    case RecordingState.Rec_Inactive:
                    case RecordingState.Rec_Active:
                        stateToLabelString = state.ToString().Substring("Rec_".Length);
                        break;
                    default:
                        stateToLabelString = "Inactive";
                        break;
                }

                return stateToLabelString;
            }
            /// <summary>
            /// Exact "Inactive" or "Active" gets "Rec_" added and is parsed. Every other label
            /// reads as Rec_Inactive.
            /// </summary>
            public static RecordingState ConvertLabelStringToState(string labelString)
            {
                RecordingState state = RecordingState.Rec_Inactive;

                switch (labelString)
                {
                    case "Inactive":
                        state = EnumTryParse<RecordingState>("Rec_" + labelString, RecordingState.Rec_Inactive);
                        break;
                    case "Active":
                        state = EnumTryParse<RecordingState>("Rec_" + labelString, RecordingState.Rec_Inactive);
                        break;
                    default:
                        state = RecordingState.Rec_Inactive;
                        break;
                }

                return state;
            }
            /// <summary>
            /// Compares configuration only, credentials included, but not State, so a running and a
            /// stopped recording with the same setup compare equal.
            /// </summary>
            public bool Equals(RecordingSettings other)
            {
                bool isEqualedSettings = RecordingName == other.RecordingName &&
                                         FilePath == other.FilePath &&
                                         FileName == other.FileName &&
                                         FileSplitLengthTime == other.FileSplitLengthTime &&
                                         Username == other.Username &&
                                         Password == other.Password &&
                                         EncoderSettings.Equals(other.EncoderSettings);
                return isEqualedSettings;
            }
            /// <summary>
            /// With the flag set to true, State must match as well. A call without the flag binds
            /// to the one-parameter overload instead.
            /// </summary>
            public bool Equals(RecordingSettings other, bool withStateCompare = false)
            {
                bool isEqualedSettings = RecordingName == other.RecordingName &&
                                         FilePath == other.FilePath &&
                                         FileName == other.FileName &&
                                         FileSplitLengthTime == other.FileSplitLengthTime &&
                                         Username == other.Username &&
                                         Password == other.Password &&
                                         EncoderSettings.Equals(other.EncoderSettings);
                if(withStateCompare)
                {
                    isEqualedSettings = isEqualedSettings && State == other.State ;
                }
                return isEqualedSettings;
            }
            /// <summary>
            /// FileSplitLengthTime resets to 0 and State to Rec_Inactive. EncoderSettings is
            /// replaced with a new instance.
            /// </summary>
            public void Reset()
            {
                RecordingName = string.Empty;
                FilePath = string.Empty;
                FileName = string.Empty;
                FileSplitLengthTime = 0;
                Username = string.Empty;
                Password = string.Empty;
                State = RecordingState.Rec_Inactive;
                EncoderSettings = new EncoderSettings();
            }
        }
        /// <summary>
        /// Holds one audio track's name, source, volume, mute and active flags. It has no nested
        /// objects, so Equals needs nothing beyond the fields.
        /// </summary>
        public class AudioTrackSettings : IEquatable<AudioTrackSettings>
        {
            public AudioTrackSettings()
            {
                Reset();
            }
            /// <summary>
            /// Copies all five fields. A null argument returns at once, leaving null strings, zero
            /// volume and both flags false.
            /// </summary>
            public AudioTrackSettings(AudioTrackSettings settings)
            {
                if (null == settings)
                    return;
                AudioTrackName = settings.AudioTrackName;
                SourceName = settings.SourceName;
                Volume = settings.Volume;
                Muted = settings.Muted;
                Active = settings.Active;
            }
            public string AudioTrackName
            {
                get;
                set;
            }
            public string SourceName
            {
                get;
                set;
            }
            public int Volume
            {
                get;
                set;
            }
            public bool Muted
            {
                get;
                set;
            }
            public bool Active
            {
                get;
                set;
            }
            /// <summary>
            /// Every field must match, so tracks that differ only in Muted or Active are not equal.
            /// </summary>
            public bool Equals(AudioTrackSettings other)
            {
                bool isEqualedSettings = AudioTrackName == other.AudioTrackName &&
                                         SourceName == other.SourceName &&
                                         Volume == other.Volume &&
                                         Muted == other.Muted &&
                                         Active == other.Active;

                return isEqualedSettings;
            }
            /// <summary>
            /// A reset track starts muted with zero volume and inactive, not unmuted.
            /// </summary>
            public void Reset()
            {
                AudioTrackName = string.Empty;
                Active = false;
                SourceName = string.Empty;
                Volume = 0;
                Muted = true;
            }
        }
        public partial class Source
        {
            /// <summary>
            /// The appliance that SendCommand goes through. It is set only by the constructor.
            /// </summary>
            Appliance appliance;
            /// <summary>
            /// Binds a source name to its appliance. Name cannot change later, and every query
            /// below sends it quoted inside the command.
            /// </summary>
            public Source(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }
            public string Name { get; private set; }

            /// <summary>
            /// For example, a flag of 6 and a value of 2 give 6 &amp; 2 = 2, so the result is true,
            /// and a flag of 0 never matches anything.
            /// </summary>
            static public bool HasFlag(SourceSettings.DetectionFilterType flag, SourceSettings.DetectionFilterType enumValue)
            {
                // Both values are cast to int and tested with a bitwise AND, so the result is true
                // when the two flag sets share any bit, not only when all bits of one are set.
                int filterValue = (int)flag;
                int detectTypeValue = (int)enumValue;

                return ((filterValue & detectTypeValue) != 0);
            }
            /// <summary>
            /// Queries the source with the command Source "&lt;Name&gt;", checks the type in the
            /// first field, then reads the Width and Height fields into size. size is an empty Size
            /// on every failure path.
            /// </summary>
            public CommandStatus GetSize(out Size size)
            {
                size = new Size();

                // Send command
                string response = appliance.SendCommand($"Source \"{Name}\"");

                // Get status
                CommandStatus status = ErrorFromResult(response);
                // Parsing continues only when ErrorFromResult reports UnknownError. Any other
                // status, including success codes, is handed back at once without reading fields.
                if (status != CommandStatus.UnknownError)
                {
                    return status;
                }

                // Get fields
                string[,] fields = GetFields(response);

                // Check type
                SourceSettings.SourceType type;
                // The type text in the first row and column is parsed ignoring case, so "input"
                // and "Input" both give SourceType.Input. Unparseable text or a type outside the
                // supported list ends with UnknownError.
                if (Enum.TryParse(fields[0, 0], true, out type))
                {
                    switch (type)
                    {
                        case SourceSettings.SourceType.Input:
                        case SourceSettings.SourceType.EdgeDevice:
                        case SourceSettings.SourceType.VLC:
                        case SourceSettings.SourceType.Image:
                        case SourceSettings.SourceType.HTML:
                        case SourceSettings.SourceType.IPSource:
                            // These are the supported types
                            break;
                        case SourceSettings.SourceType.RTSP:
                        case SourceSettings.SourceType.Application:
                        case SourceSettings.SourceType.SourceTouring:
                        default:
                            // Unknown type
                            return CommandStatus.UnknownError;
                    }
                }
                else
                {
                    // Invalid type
                    return CommandStatus.UnknownError;
                }

                // A missing Width or Height row leaves that dimension at 0 while the call still
                // returns OK.
                int width = 0;
                int height = 0;
                // Starts at row 1 because row 0 holds the type. Rows with other names are skipped,
                // and a repeated Width or Height row overwrites the earlier value.
                for (int i = 1; i < fields.GetLength(0); ++i)
                {
                    try
                    {
                        switch (fields[i, 0])
                        {
                            case "Width":
                                width = Convert.ToInt32(fields[i, 1]);
                                break;
                            case "Height":
                                height = Convert.ToInt32(fields[i, 1]);
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                        // A Width or Height value that Convert.ToInt32 rejects stops the scan and
                        // returns InternalError, and size stays empty.
                        return CommandStatus.InternalError;
                    }
                }

                size.Width = width;
                size.Height = height;

                return CommandStatus.OK;
            }
            /// <summary>
            /// Convenience overload that returns only the image and position and throws the
            /// blending details away.
            /// </summary>
            public CommandStatus GetImageOverlay(out string image, out Point location)
            {
                BlendingType blendingType;
                string sourceColorKey;
                string destinationColorKey;
                int alpha;
                return GetImageOverlay(out image, out location, out blendingType, out sourceColorKey, out destinationColorKey, out alpha);
            }
            /// <summary>
            /// Reads the OverlayImage field of the Source reply, a comma-separated list of x, y,
            /// quoted image name and optional blending type, alpha, source key and destination key.
            /// It returns OK without looking at the reply's error status.
            /// </summary>
            public CommandStatus GetImageOverlay(out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                // The defaults apply to any part the reply leaves out: no image at (0,0), Default
                // blending, alpha 255 and both colour keys "0x00000000". They match what
                // SetSourceImageOverlay sends when given only an image and location.
                image = string.Empty;
                location = new Point(0, 0);
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;
                string response = appliance.SendCommand($"Source \"{Name}\"");
                string overlayImage = GetField(response, "OverlayImage");
                // Empty entries are removed, so a trailing or doubled comma does not shift the
                // positions used below. An image name that contains a comma would still be split
                // into two entries.
                string[] subStrings = overlayImage.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (subStrings.Length >= 3)
                {
                    // For "10,20,\"logo.png\"" this gives location (10,20) and image logo.png.
                    // Coordinates that are not numbers make int.Parse throw, and nothing here
                    // catches it.
                    location = new Point(int.Parse(subStrings[0]), int.Parse(subStrings[1]));
                    image = subStrings[2].Replace("\"", string.Empty);
                }
                if (subStrings.Length >= 6) // Blending data is optional
                {
                    // With six or more entries, entry 3 is the blending type (Default if it does
                    // not parse), entry 4 is alpha, and entry 5 is the source colour key, kept as
                    // its raw text. Five entries are treated like three, and the blending defaults
                    // stay.
                    blendingType = EnumTryParse<BlendingType>(subStrings[3], BlendingType.Default);
                    alpha = Convert.ToInt32(subStrings[4]);
                    sourceColorKey = subStrings[5];
                    if (subStrings.Length >= 7) // Destination color key is optional
                    {
                        destinationColorKey = subStrings[6];
                    }
                }

                return CommandStatus.OK;
            }
            /// <summary>
            /// Sets an overlay with only image and position, passing the same blending defaults
            /// that GetImageOverlay reports when the reply has no blending data.
            /// </summary>
            public CommandStatus SetSourceImageOverlay(string image, Point location)
            {
                return SetSourceImageOverlay(image, location, BlendingType.Default, "0x00000000", "0x00000000", 255);
            }
        }
    }
}
