/*
 * Manages SRT streaming servers on the appliance by building text commands with quoted names,
 * sending them with SendCommand and mapping the reply through ErrorFromResult. Every method gates
 * on the StreamingServer_SRT capability, and create and set also refuse any type other than
 * Stream_SRT with Unsupported. The name listing is split and sorted so GetStreamingServer can find
 * a name by case-insensitive binary search. Both settings readers treat an UnknownError reply as
 * data, split it into label and value rows with GetFields, and fill StreamingServerSettings
 * objects. The /All reader keeps one object per server, starting a new one at each StreamingServer
 * row.
 */
namespace NetworkAPI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// The Appliance Class will provide methods to manage Encoders and Streaming Servers.
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Create a Streaming server with the specified name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <param name="encoderName">The name of Hardware or Software Encoder to stream.</param>
        /// <param name="type">The streaming server type.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus CreateStreamingServer(string streamingServerName, string encoderName, StreamingServerSettings.StreamingServerType type)
        {
            // Unsupported is the default result. Only the Stream_SRT type leads to a capability
            // check, so any other type returns Unsupported without contacting the appliance.
            CommandStatus status = CommandStatus.Unsupported;

            if (type == StreamingServerSettings.StreamingServerType.Stream_SRT)
            {
                status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            }

            // For the SRT type, a capability status other than OK is passed back unchanged.
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // On the wire the quoted server name comes first, then the unquoted type label from
            // ConvertTypeToLabelString, then the quoted encoder name. This differs from the
            // parameter order, where encoderName comes before type.
            string command = "CreateStreamingServer \"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(type) + " \"" + encoderName + "\"";
            string result = this.SendCommand(command);

            // The result is the status that ErrorFromResult reads from the reply.
            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Rename a Streaming server with the specified name to new name.
        /// </summary>
        /// <param name="originalStreamingServerName">The Original name of the Streaming server.</param>
        /// <param name="newStreamingServerName">New name of the Streaming server.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus RenameStreamingServer(string originalStreamingServerName, string newStreamingServerName)
        {
            // Rename, delete, list, read, start and stop all gate on the SRT streaming capability,
            // whatever the server's own type.
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Both names are quoted, and the current name goes first.
            string command = "RenameStreamingServer \"" + originalStreamingServerName + "\" \"" + newStreamingServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Delete a Streaming server with the specified name.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus DeleteStreamingServer(string streamingServerName)
        {
            // This uses the same capability gate, and no command is sent when it fails.
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Only the quoted name follows the command word.
            string command = "DeleteStreamingServer \"" + streamingServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will retrieve the Streaming server names.
        /// </summary>
        /// <param name="streamingServerNames">
        /// [output] List of Streaming server names.
        /// Note that if the method fails, this parameter will always be null.
        /// </param>
        /// <returns>
        /// StatusCode - The command status code.
        /// </returns>
        public CommandStatus GetStreamingServerNames(out string[] streamingServerNames)
        {
            // The out array stays null unless the listing is parsed, so callers can test it for
            // null after any failure.
            streamingServerNames = null;

            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // The bare StreamingServer command lists names. With a quoted name, as in
            // GetStreamingServerSettings, or with /All, the same command word asks for settings
            // instead.
            string command = "StreamingServer";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);
            // Here UnknownError signals a name listing rather than a status word, and any other
            // status is returned with the array still null.
            if (status == CommandStatus.UnknownError)
            {
                // The reply is split on CR, LF and double quote, with empty pieces removed. A
                // reply with the quoted names A and "B C" on separate lines gives the two names A
                // and B C. Spaces are not separators, so they stay inside a name.
                streamingServerNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

                // This sort is what lets GetStreamingServer look a name up with
                // Array.BinarySearch.
                Array.Sort(streamingServerNames);

                // The data reply is reported to the caller as OK.
                status = CommandStatus.OK;
            }

            return status;
        }

        /// <summary>
        /// This method will retrieve the Streaming server with the specified name.
        /// </summary>
        /// <param name="streamingServerName">The Streaming server name.</param>
        /// <param name="streamingServer">
        /// [output] The Streaming server of the same name.
        /// Note that if the command fails, this parameter will always be null.
        /// </param>
        /// <returns>
        /// CommandStatus.OK if the command completes successfully.
        /// Otherwise, CommandStatus.NotFound is returned.
        /// </returns>
        public CommandStatus GetStreamingServer(string streamingServerName, out StreamingServer streamingServer)
        {
            // The out value stays null unless a matching name is found.
            streamingServer = null;

            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // From here any failure, including a failed name listing, is reported as NotFound
            // rather than as the listing's own status.
            status = CommandStatus.NotFound;
            string[] streamingServerNames;

            // GetStreamingServerNames repeats the capability check and returns the names already
            // sorted, which BinarySearch needs.
            if (this.GetStreamingServerNames(out streamingServerNames) == CommandStatus.OK)
            {
                // The lookup ignores case under the current culture, so asking for "srt1" finds a
                // server listed as "SRT1".
                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // BinarySearch returns a non-negative index only on a match, and a negative value
                // means the name is absent.
                if (Array.BinarySearch(streamingServerNames, streamingServerName, comparer) >= 0)
                {
                    // The StreamingServer is built with this appliance and the caller's spelling
                    // of the name, not the spelling in the listing.
                    streamingServer = new StreamingServer(this, streamingServerName);

                    status = CommandStatus.OK;
                }
            }

            return status;
        }

        /// <summary>
        /// This method will retrieve the settings of all Streaming servers.
        /// </summary>
        /// <param name="allStreamingServersSettings">
        /// [output] Dictionary of StreamingServerSettings structures populated with Streaming server settings, keyed by Streaming server name.
        /// </param>
        /// <returns>
        /// StatusCode - The command status code.
        /// </returns>
        public CommandStatus GetAllStreamingServersSettings(out Dictionary<string, StreamingServerSettings> allStreamingServersSettings)
        {
            // The dictionary is created before any check. Callers therefore always receive a
            // non-null dictionary, and it is empty when the capability check or the command fails.
            allStreamingServersSettings = new Dictionary<string, StreamingServerSettings>();

            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // /All asks for every server's settings in one reply. In that reply each server's
            // block begins with a StreamingServer row.
            string command = "StreamingServer /All";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);
            // A recognised status returns early here, and only the UnknownError data reply goes on
            // to be parsed.
            if (status != CommandStatus.UnknownError)
            {
                return status;
            }

            string[,] fields = this.GetFields(result);

            // This key receives every following row until the next StreamingServer row. It starts
            // empty, so a settings row before any StreamingServer row fails the dictionary lookup;
            // the failure is caught and the call returns InternalError.
            string lastKnownServerName = string.Empty;

            bool error = false;
            // GetLength(0) gives the row count directly.
            for (int j = 0; j < fields.GetLength(0); j++)
            {
                // Values that are status words are skipped. A StreamingServer row with such a
                // value therefore starts no entry, and its rows go to the previous server.
                if ((fields[j, 1] != CommandStatus.Unsupported.ToString())
                   && (fields[j, 1] != CommandStatus.NotSupported.ToString())
                   && (fields[j, 1] != CommandStatus.InvalidParameters.ToString())
                  )
                {
                    // Each row has its own catch, which sets the error flag and lets the loop go
                    // on to the next row.
                    try
                    {
                        switch (fields[j, 0])
                        {
                            case "StreamingServer":
                                // The name is recorded before Add. If a name repeats, Add throws
                                // and the catch flags the error, and later rows then update the
                                // entry already stored under that name.
                                lastKnownServerName = fields[j, 1];
                                allStreamingServersSettings.Add(lastKnownServerName, new StreamingServerSettings());

                                allStreamingServersSettings[lastKnownServerName].StreamingServerName = lastKnownServerName;

                                StreamingServerSettings.StreamingServerType streamingServerType;
                                // The row after a StreamingServer row carries the type in its
                                // label column. That label is prefixed with "Stream_" and parsed
                                // ignoring case, so "srt" becomes Stream_SRT. ++j consumes that
                                // row so it is not read as a setting. A label that names no type
                                // ends the call at once with UnknownError, with earlier entries
                                // left in place, and a missing next row throws and is caught.
                                if (!Enum.TryParse<StreamingServerSettings.StreamingServerType>("Stream_" + fields[++j, 0], true, out streamingServerType))
                                    return CommandStatus.UnknownError;

                                allStreamingServersSettings[lastKnownServerName].Type = streamingServerType;

                                break;
                            case "URL":
                                // URL rows are stored as given.
                                allStreamingServersSettings[lastKnownServerName].URL = fields[j, 1];
                                break;

                            case "BasePort":
                                // BasePort is a string in StreamingServerSettings, unlike the int
                                // ports of RtspServerSettings, so no number parse happens here.
                                allStreamingServersSettings[lastKnownServerName].BasePort = fields[j, 1];
                                break;

                            case "DestinationAddress":
                                allStreamingServersSettings[lastKnownServerName].DestinationAddress = fields[j, 1];
                                break;

                            case "Latency":
                                allStreamingServersSettings[lastKnownServerName].Latency = fields[j, 1];
                                break;

                            case "KeyLength":
                                // The key length goes through its label converter, and an
                                // exception from it is caught like any other.
                                allStreamingServersSettings[lastKnownServerName].KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[j, 1]);
                                break;

                            case "Passphrase":
                                // The passphrase read back is stored as NewPassphrase. Passing
                                // these settings to SetStreamingServerSettings therefore sends it
                                // again as /NewPassphrase.
                                allStreamingServersSettings[lastKnownServerName].NewPassphrase = fields[j, 1];
                                break;

                            case "State":
                                // State belongs to the streaming server itself, while EncoderState
                                // below belongs to its encoder.
                                allStreamingServersSettings[lastKnownServerName].State = StreamingServerSettings.ConvertLabelStringToState(fields[j, 1]);
                                break;

                            case "EncoderName":
                                // Encoder rows write into the EncoderSettings of the current
                                // server's entry. The audio labels read for RTSP servers have no
                                // case here and are ignored.
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.EncoderName = fields[j, 1];
                                break;

                            case "Source":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.SourceName = fields[j, 1];
                                break;

                            case "Region":
                                // The Region rule is the same as in the RTSP reader: "Default"
                                // alone fills all four parts, and otherwise four comma-separated
                                // values are required.
                                string[] rowCol = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                if ((rowCol.Length == 1) && rowCol[0] == "Default")
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                                                                                                                                      "Default",
                                                                                                                                                      "Default",
                                                                                                                                                      "Default",
                                                                                                                                                      "Default");
                                }
                                else
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                                                                                                                                      rowCol[0],
                                                                                                                                                      rowCol[1],
                                                                                                                                                      rowCol[2],
                                                                                                                                                      rowCol[3]);
                                }

                                break;

                            case "FrameSize":
                                // "1280,720" gives FrameWidth "1280" and FrameHeight "720", and
                                // "Default" alone sets both to "Default".
                                string[] frameSize = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                if ((frameSize.Length == 1) && frameSize[0] == "Default")
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.FrameWidth = "Default";
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.FrameHeight = "Default";
                                }
                                else
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.FrameWidth = frameSize[0];
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.FrameHeight = frameSize[1];
                                }

                                break;

                            case "RateControlMode":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[j, 1]);
                                break;

                            case "TargetBitRate":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.TargetBitRate = fields[j, 1];
                                break;

                            case "MaxBitRate":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.MaxBitRate = fields[j, 1];
                                break;

                            case "Quantization":
                                // The quantization pair is taken in order, so "10,40" gives QpMin
                                // "10" and QpMax "40".
                                string[] qPRange = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                if ((qPRange.Length == 1) && qPRange[0] == "Default")
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.QpMin = "Default";
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.QpMax = "Default";
                                }
                                else
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.QpMin = qPRange[0];
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.QpMax = qPRange[1];
                                }

                                break;

                            case "Profile":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[j, 1]);
                                break;

                            case "GOP":
                                // The first GOP value becomes IPeriod and the second PPeriod.
                                string[] closedGop = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                if ((closedGop.Length == 1) && closedGop[0] == "Default")
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.IPeriod = "Default";
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.PPeriod = "Default";
                                }
                                else
                                {
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.IPeriod = closedGop[0];
                                    allStreamingServersSettings[lastKnownServerName].EncoderSettings.PPeriod = closedGop[1];
                                }

                                break;

                            case "BitDepth":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[j, 1]);
                                break;

                            case "Chroma":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[j, 1]);
                                break;

                            case "FrameRate":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[j, 1]);
                                break;

                            case "ShowCursor":
                                // Only the exact text "On" turns ShowCursor on.
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.ShowCursor = fields[j, 1].Equals("On");
                                break;

                            case "EncoderState":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[j, 1]);
                                break;

                            case "EncodingMode":
                                allStreamingServersSettings[lastKnownServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[j, 1]);
                                break;
                        }
                    }
                    catch
                    {
                        error = true;
                    }
                }
            }

            // One failing row makes the whole call report InternalError. The dictionary still
            // holds every entry and field that parsed.
            if (error)
            {
                return CommandStatus.InternalError;
            }

            // OK is returned only when no row raised an exception.
            status = CommandStatus.OK;

            return status;
        }

        /// <summary>
        /// This method will retrieve the settings of a Streaming server.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <param name="settings">
        /// [output] StreamingServerSettings structure populated with Streaming server settings.
        /// </param>
        /// <returns>
        /// StatusCode - The command status code.
        /// </returns>
        public CommandStatus GetStreamingServerSettings(string streamingServerName, out StreamingServerSettings settings)
        {
            // The out value stays null only if the capability check fails, and after that it is a
            // fresh object.
            settings = null;

            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            settings = new StreamingServerSettings();

            // Adding a quoted name to the listing command asks for that one server's settings.
            string command = "StreamingServer \"" + streamingServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);
            // The UnknownError data reply is parsed. Any other status is returned at the end, with
            // settings holding only defaults.
            if (status == CommandStatus.UnknownError)
            {
                // The reply becomes label and value rows, as in the other readers.
                string[,] fields = this.GetFields(result);

                // The name comes from the argument. No case below sets Type, so it keeps whatever
                // StreamingServerSettings gives it on construction.
                settings.StreamingServerName = streamingServerName;

                bool error = false;
                // Halving the Length of the two-column array gives the row count, so 6 rows give
                // 12 elements and 6 iterations.
                for (int j = 0; j < fields.Length / 2; j++)
                {
                    // A field holding a status word is skipped, and that property keeps its
                    // default.
                    if ((fields[j, 1] != CommandStatus.Unsupported.ToString())
                       && (fields[j, 1] != CommandStatus.NotSupported.ToString())
                       && (fields[j, 1] != CommandStatus.InvalidParameters.ToString())
                      )
                    {
                        // A conversion or index exception is caught for that field, and the loop
                        // continues.
                        try
                        {
                            // Labels with no case, a StreamingServer row among them, are ignored.
                            switch (fields[j, 0])
                            {
                                case "URL":
                                    settings.URL = fields[j, 1];
                                    break;

                                case "BasePort":
                                    // BasePort is kept as text, with no number parse.
                                    settings.BasePort = fields[j, 1];
                                    break;

                                case "DestinationAddress":
                                    settings.DestinationAddress = fields[j, 1];
                                    break;

                                case "Latency":
                                    settings.Latency = fields[j, 1];
                                    break;

                                case "KeyLength":
                                    settings.KeyLength = StreamingServerSettings.ConvertLabelStringToKeyLength(fields[j, 1]);
                                    break;

                                case "Passphrase":
                                    // The reported passphrase goes into NewPassphrase, as in the
                                    // /All reader.
                                    settings.NewPassphrase = fields[j, 1];
                                    break;

                                case "State":
                                    settings.State = StreamingServerSettings.ConvertLabelStringToState(fields[j, 1]);
                                    break;

                                case "EncoderName":
                                    settings.EncoderSettings.EncoderName = fields[j, 1];
                                    break;

                                case "Source":
                                    settings.EncoderSettings.SourceName = fields[j, 1];
                                    break;

                                case "Region":
                                    // "Default" alone sets all four region parts, and otherwise
                                    // four values are required or the read becomes InternalError.
                                    string[] rowCol = fields[j, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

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
                                    // The first value becomes the width and the second the height.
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
                                    // The first value becomes QpMin and the second QpMax.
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
                                    // The first value becomes IPeriod and the second PPeriod.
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
                                    // ShowCursor is true only for the case-sensitive text "On".
                                    settings.EncoderSettings.ShowCursor = fields[j, 1].Equals("On");
                                    break;

                                case "EncoderState":
                                    settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[j, 1]);
                                    break;

                                case "EncodingMode":
                                    settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[j, 1]);
                                    break;
                            }
                        }
                        catch
                        {
                            error = true;
                        }
                    }
                }

                // A single failed field makes the call report InternalError, although the parsed
                // fields remain in settings.
                if (error)
                {
                    return CommandStatus.InternalError;
                }
                else
                {
                    return CommandStatus.OK;
                }
            }

            // This line is reached for a status other than UnknownError.
            return status;
        }

        /// <summary>
        /// This method will start the Streaming server.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus StartStreamingServer(string streamingServerName)
        {
            // The same SRT capability gate applies.
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Only the quoted name is sent after the command word.
            string command = "StartStreamingServer  \"" + streamingServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will stop the Streaming server.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus StopStreamingServer(string streamingServerName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // This mirrors StartStreamingServer, using the stop command.
            string command = "StopStreamingServer \"" + streamingServerName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will set the settings of the Streaming server.
        /// </summary>
        /// <param name="streamingServerName">The name of the Streaming server.</param>
        /// <param name="settings">StreamingServerSettings structure populated with Streaming server settings.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus SetStreamingServerSettings(string streamingServerName, ref StreamingServerSettings settings)
        {
            // Unsupported is the default result, and only Stream_SRT settings go on to the
            // capability check.
            CommandStatus status = CommandStatus.Unsupported;

            if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
            {
                status = this.capabilities.IsSupported(Capability.StreamingServer_SRT);
            }

            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Unsupported is reset as the result that would remain if no command were sent.
            status = CommandStatus.Unsupported;

            StringBuilder commandLine = new StringBuilder();
            StringBuilder commandLineValue = new StringBuilder();

            // The head is the command word, the quoted name and the unquoted type label, with the
            // switches added after it.
            commandLine.Append("SetStreamingServer \"" + streamingServerName + "\" " + StreamingServerSettings.ConvertTypeToLabelString(settings.Type) + " ");

            // /E is written only when both the encoder settings and their name are non-null.
            if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null)
            {
                commandLineValue.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }

            // BasePort is written only when it is non-null, and its text is sent unquoted, so
            // "5000" gives " /BP:5000".
            if (settings.BasePort != null)
            {
                commandLineValue.Append(" /BP:" + settings.BasePort);
            }

            // These are the SRT switches. Only SRT settings pass the gate above, so this block
            // runs on every call that reaches it.
            if (settings.Type == StreamingServerSettings.StreamingServerType.Stream_SRT)
            {
                // The destination address is quoted.
                if (settings.DestinationAddress != null)
                {
                    commandLineValue.Append(" /DA:\"" + settings.DestinationAddress + "\"");
                }

                // Latency is sent unquoted as text, so "120" gives " /L:120".
                if (settings.Latency != null)
                {
                    commandLineValue.Append(" /L:" + settings.Latency);
                }

                // The key length is written on every call, using the label from
                // ConvertKeyLengthToLabelString.
                commandLineValue.Append(" /KL:" + StreamingServerSettings.ConvertKeyLengthToLabelString(settings.KeyLength));

                // The passphrase switches are sent only when NewPassphrase is non-null. The
                // current passphrase is placed before it only when non-empty, and neither is
                // quoted.
                if (settings.NewPassphrase != null)
                {
                    if (!string.IsNullOrEmpty(settings.CurrentPassphrase))
                    {
                        commandLineValue.Append(" /CurrentPassphrase:" + settings.CurrentPassphrase);
                    }

                    commandLineValue.Append(" /NewPassphrase:" + settings.NewPassphrase);
                }
            }

            // /KL is always appended on the SRT path, so the switch text is not empty here and the
            // command is sent.
            if (commandLineValue.ToString().Length > 0)
            {
                commandLine.Append(commandLineValue.ToString());
                string command = commandLine.ToString();

                string result = this.SendCommand(command);

                // The status comes from the appliance's reply through ErrorFromResult.
                status = this.ErrorFromResult(result);
            }

            return status;
        }
    }
}
