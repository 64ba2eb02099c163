/*
 * Reads, starts, stops and configures RTSP servers on the appliance. Each method builds a text
 * command with the server name in double quotes, sends it through SendCommand and turns the reply
 * into a CommandStatus with ErrorFromResult. Each method first checks the RTSPServer capability
 * and returns that status without sending anything when it is not OK. GetRtspServerSettings treats
 * an UnknownError reply as a settings listing, splits it with GetFields into label and value rows,
 * and copies each known label into an RtspServerSettings and its video and audio encoder parts.
 * SetRtspServerSettings goes the other way, writing the settings as /Switch:value options after
 * the name.
 */
namespace NetworkAPI
{
    using System;
    using System.Text;

    /// <summary>
    /// The Appliance Class will provide methods to manage Encoders and RTSP Servers.
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// This method will retrieve the settings of a RTSP Server.
        /// </summary>
        /// <param name="rtspServerName">The name of the RTSP Server.</param>
        /// <param name="settings">
        /// [output] RtspServerSettings structure populated with RTSP Server settings.
        /// </param>
        /// <returns>
        /// StatusCode - The command status code.
        /// </returns>
        public CommandStatus GetRtspServerSettings(string rtspServerName, out RtspServerSettings settings)
        {
            // The out value stays null only when the capability check below fails. From then on it
            // is a fresh RtspServerSettings, so a command that fails still hands back an object
            // whose fields hold their defaults.
            settings = null;

            // This is the capability gate used by every method in this file. A status other than
            // OK is returned unchanged and no command reaches the appliance.
            CommandStatus status = this.capabilities.IsSupported(Capability.RTSPServer);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            settings = new RtspServerSettings();

            // The server name is wrapped in double quotes so that a name containing spaces travels
            // as one argument.
            string command = "RtspServer \"" + rtspServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);
            // When ErrorFromResult gives UnknownError, the reply did not match a known status, and
            // this method takes it as the settings listing. Any other status, OK included, skips
            // parsing and is returned at the end as it is.
            if (status == CommandStatus.UnknownError)
            {
                // GetFields turns the reply into rows of label and value. Column 0 holds the label
                // that the switch below matches and column 1 the value text that gets converted.
                string[,] fields = this.GetFields(result);

                // The name comes from the argument, not from the reply.
                settings.RtspServerName = rtspServerName;

                // This flag records that at least one field failed to convert. The loop does not
                // stop on it, so later fields are still filled in.
                bool error = false;
                // The Length of a two-column array is twice its row count, so halving it gives the
                // number of rows. For example, 5 rows hold 10 elements and the loop runs with j
                // from 0 to 4.
                for (int j = 0; j < fields.Length / 2; j++)
                {
                    // A field whose value is the text of Unsupported, NotSupported or
                    // InvalidParameters is skipped. That property keeps its default instead of the
                    // status word being handed to a converter or an int parse.
                    if ((fields[j, 1] != CommandStatus.Unsupported.ToString())
                       && (fields[j, 1] != CommandStatus.NotSupported.ToString())
                       && (fields[j, 1] != CommandStatus.InvalidParameters.ToString())
                      )
                    {
                        // An exception from a label converter, Convert.ToInt32 or an array index
                        // below is caught for that field alone. It is folded into the
                        // InternalError result at the end.
                        try
                        {
                            // A label with no case here is ignored without setting the error flag.
                            switch (fields[j, 0])
                            {
                                case "URL":
                                    settings.URL = fields[j, 1];
                                    break;

                                case "RTSPState":
                                    // RTSPState and EncoderState are separate labels. This one
                                    // sets the server's own State, while EncoderState further down
                                    // sets the video encoder's State.
                                    settings.State = RtspServerSettings.ConvertLabelStringToState(fields[j, 1]);
                                    break;

                                case "BasePort":
                                    // A value that is not a whole number makes Convert.ToInt32
                                    // throw, and the catch turns that into InternalError. BasePort
                                    // and Port fill two different properties.
                                    settings.BasePort = Convert.ToInt32(fields[j, 1]);
                                    break;

                                case "Port":
                                    settings.RtspPort = Convert.ToInt32(fields[j, 1]);
                                    break;

                                case "Suffix":
                                    settings.Suffix = fields[j, 1];
                                    break;

                                case "RoutingScheme":
                                    settings.RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(fields[j, 1]);
                                    break;

                                case "EncoderName":
                                    settings.EncoderSettings.EncoderName = fields[j, 1];
                                    break;

                                case "MulticastAddress":
                                    settings.MulticastAddress = fields[j, 1];
                                    break;

                                case "MCTTL":
                                    // MCTTL is the label that feeds TimeToLive, and like the ports
                                    // it must parse as an int.
                                    settings.TimeToLive = Convert.ToInt32(fields[j, 1]);
                                    break;

                                case "Source":
                                    settings.EncoderSettings.SourceName = fields[j, 1];
                                    break;

                                case "Region":
                                    // RemoveEmptyEntries drops empty pieces, so "0,,0" yields two
                                    // items rather than three, and the branches below decide by
                                    // that count.
                                    string[] rowCol = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    // A lone "Default" fills all four region parts with "Default".
                                    // Otherwise four comma-separated values are taken in order, so
                                    // "0,0,1,1" gives the parts "0", "0", "1" and "1". Fewer than
                                    // four makes an index throw, and the read then ends as
                                    // InternalError.
                                    if ((rowCol.Length == 1) && rowCol[0] == "Default")
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                                                                                             "Default",
                                                                                                             "Default",
                                                                                                             "Default",
                                                                                                             "Default");
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                                                                                             rowCol[0],
                                                                                                             rowCol[1],
                                                                                                             rowCol[2],
                                                                                                             rowCol[3]);
                                    }

                                    break;

                                case "FrameSize":
                                    // Frame size follows the same pattern with two values.
                                    // "1920,1080" gives FrameWidth "1920" and FrameHeight "1080",
                                    // while a single value other than "Default" throws on index 1.
                                    string[] frameSize = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    if ((frameSize.Length == 1) && frameSize[0] == "Default")
                                    {
                                        settings.EncoderSettings.FrameWidth = "Default";
                                        settings.EncoderSettings.FrameHeight = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.FrameWidth = frameSize[0];
                                        settings.EncoderSettings.FrameHeight = frameSize[1];
                                    }

                                    break;

                                case "RateControlMode":
                                    settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[j, 1]);
                                    break;

                                case "TargetBitRate":
                                    settings.EncoderSettings.TargetBitRate = fields[j, 1];
                                    break;

                                case "MaxBitRate":
                                    settings.EncoderSettings.MaxBitRate = fields[j, 1];
                                    break;

                                case "Quantization":
                                    // The quantization range comes as min then max. "10,40" sets
                                    // QpMin to "10" and QpMax to "40", and both stay strings.
                                    string[] qPRange = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    if ((qPRange.Length == 1) && qPRange[0] == "Default")
                                    {
                                        settings.EncoderSettings.QpMin = "Default";
                                        settings.EncoderSettings.QpMax = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.QpMin = qPRange[0];
                                        settings.EncoderSettings.QpMax = qPRange[1];
                                    }

                                    break;

                                case "Profile":
                                    settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[j, 1]);
                                    break;

                                case "GOP":
                                    // GOP gives IPeriod first and PPeriod second, with the same
                                    // "Default" rule and two-item rule as FrameSize.
                                    string[] closedGop = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    if ((closedGop.Length == 1) && closedGop[0] == "Default")
                                    {
                                        settings.EncoderSettings.IPeriod = "Default";
                                        settings.EncoderSettings.PPeriod = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.IPeriod = closedGop[0];
                                        settings.EncoderSettings.PPeriod = closedGop[1];
                                    }

                                    break;

                                case "BitDepth":
                                    settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[j, 1]);
                                    break;

                                case "Chroma":
                                    settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[j, 1]);
                                    break;

                                case "FrameRate":
                                    settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[j, 1]);
                                    break;

                                case "ShowCursor":
                                    // Only the exact, case-sensitive text "On" sets ShowCursor.
                                    // "on", "Off" or any other text leaves it false.
                                    settings.EncoderSettings.ShowCursor = fields[j, 1].Equals("On");
                                    break;

                                case "EncoderState":
                                    settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[j, 1]);
                                    break;

                                case "EncodingMode":
                                    settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[j, 1]);
                                    break;

                                case "EncoderNameAudio":
                                    // The audio labels fill AudioEncoderSettings, which is kept
                                    // apart from the video EncoderSettings filled above.
                                    settings.AudioEncoderSettings.AudioEncoderName = fields[j, 1];
                                    break;

                                case "SourceAudio":
                                    settings.AudioEncoderSettings.SourceName = fields[j, 1];
                                    break;

                                case "AudioBitRate":
                                    settings.AudioEncoderSettings.BitRate = fields[j, 1];
                                    break;

                                case "AudioStreamFormat":
                                    settings.AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(fields[j, 1]);
                                    break;

                                case "AudioProfile":
                                    settings.AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(fields[j, 1]);
                                    break;

                                case "AudioQualityLevel":
                                    settings.AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(fields[j, 1]);
                                    break;

                                case "AudioTNS":
                                    settings.AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(fields[j, 1]);
                                    break;

                                case "AudioMaxLatency":
                                    settings.AudioEncoderSettings.MaxLatency = fields[j, 1];
                                    break;

                                case "EncoderStateAudio":
                                    settings.AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(fields[j, 1]);
                                    break;
                            }
                        }
                        catch
                        {
                            error = true;
                        }
                    }
                }

                // A single failed field makes the whole call report InternalError. The out
                // settings still hold every field that did parse.
                if (error)
                {
                    return CommandStatus.InternalError;
                }
                else
                {
                    return CommandStatus.OK;
                }
            }

            // This line is reached when ErrorFromResult gave a status other than UnknownError. The
            // out settings then hold only defaults.
            return status;
        }

        /// <summary>
        /// This method will start a RTSP Server.
        /// </summary>
        /// <param name="rtspServerName">The name of the RTSP Server.</param>
        /// <returns>"OK" - The command status code.</returns>
        public CommandStatus StartRtspServer(string rtspServerName)
        {
            // This uses the same capability gate as the other RTSP methods.
            CommandStatus status = this.capabilities.IsSupported(Capability.RTSPServer);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Only the quoted name is sent, and the status of the reply is the result.
            string command = "StartRtspServer  \"" + rtspServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will stop a RTSP Server.
        /// </summary>
        /// <param name="rtspServerName">The name of the RTSP Server.</param>
        /// <returns>
        /// "OK" - The command status code.
        /// </returns>
        public CommandStatus StopRtspServer(string rtspServerName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.RTSPServer);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // This mirrors StartRtspServer, using the stop command.
            string command = "StopRtspServer \"" + rtspServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will set the settings on a RTSP Server.
        /// </summary>
        /// <param name="rtspServerName">The name of the RTSP Server.</param>
        /// <param name="settings">RtspServerSettings structure populated with RTSP Server settings.</param>
        /// <returns>
        /// "OK" - The command status code.
        /// </returns>
        public CommandStatus SetRtspServerSettings(string rtspServerName, ref RtspServerSettings settings)
        {
            // The settings are taken by ref but are only read in this method.
            CommandStatus status = this.capabilities.IsSupported(Capability.RTSPServer);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Unsupported is the result left in place if no command is sent.
            status = CommandStatus.Unsupported;

            // commandLine holds the command word and the quoted name. commandLineValue collects
            // the switches, and each switch starts with its own leading space.
            StringBuilder commandLine = new StringBuilder();
            StringBuilder commandLineValue = new StringBuilder();

            commandLine.Append("SetRtspServer \"" + rtspServerName + "\" ");

            // The encoder name and audio encoder name are added only when both the settings object
            // and its name are non-null. A null at either level leaves out the /E: or /A: switch.
            if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null)
            {
                commandLineValue.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }

            if (settings.AudioEncoderSettings != null && settings.AudioEncoderSettings.AudioEncoderName != null)
            {
                commandLineValue.Append(" /A:\"" + settings.AudioEncoderSettings.AudioEncoderName + "\"");
            }

            // Both ports are written on every call with whatever their ints hold. For example, a
            // BasePort of 5004 gives " /BP:5004".
            commandLineValue.Append(" /BP:" + settings.BasePort.ToString());
            commandLineValue.Append(" /Port:" + settings.RtspPort.ToString());

            if (settings.Suffix != null)
            {
                commandLineValue.Append(" /Suffix:\"" + settings.Suffix + "\"");
            }

            // Routing is always sent, as the label from ConvertRoutingSchemeToLabelString in
            // quotes.
            commandLineValue.Append(" /Routing:\"" + RtspServerSettings.ConvertRoutingSchemeToLabelString(settings.RoutingScheme) + "\"");

            ////TTL Appears only under multicast
            if (settings.RoutingScheme == RtspServerSettings.RtspRoutingScheme.Rtsp_Multicast)
            {
                // The multicast switches are written only under Rtsp_Multicast and are left out
                // for other schemes even when set. /MC is skipped when the address is null, while
                // /MCTTL is always written, so a TimeToLive of 16 gives " /MCTTL:16".
                if (settings.MulticastAddress != null)
                {
                    commandLineValue.Append(" /MC:\"" + settings.MulticastAddress + "\"");
                }

                commandLineValue.Append(" /MCTTL:" + settings.TimeToLive.ToString());
            }

            // BP, Port and Routing are appended on every path, so the switch text is not empty
            // here and the command is sent.
            if (commandLineValue.ToString().Length > 0)
            {
                // The final line is the command with the quoted name, followed by the switches in
                // the order appended: /E, /A, /BP, /Port, /Suffix, /Routing, /MC and /MCTTL.
                commandLine.Append(commandLineValue.ToString());
                string command = commandLine.ToString();

                string result = this.SendCommand(command);

                // The returned status is whatever ErrorFromResult makes of the appliance's reply.
                status = this.ErrorFromResult(result);
            }

            return status;
        }
    }
}
