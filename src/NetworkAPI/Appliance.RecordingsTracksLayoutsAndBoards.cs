/*
 * Wraps the appliance's text command protocol for recordings, audio tracks, layouts, network
 * boards and the scheduler. Most methods first ask the shared capabilities object whether the
 * feature is available, then send a command string through SendCommand and map the reply with
 * ErrorFromResult. A reply of UnknownError from ErrorFromResult is taken to mean the reply carries
 * data rather than a status keyword; the data is then split into key/value rows with GetFields or
 * into a name list. Getters that hand back Recording, AudioTrack or Layout objects first fetch the
 * name list and confirm the requested name is present. Setters build one quoted command from
 * whichever settings are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using System.Globalization;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Returns a Recording handle only when the name appears in the appliance's recording list,
        /// matched without regard to case; otherwise NotFound.
        /// </summary>
        public CommandStatus GetRecording(string recordingName, out Recording recording)
        {
            recording = null;
            // Capability gate used throughout this file: any status other than OK is passed
            // straight back, and no command is sent.
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // NotFound stays the result both when the name is absent and when the name list itself
            // could not be fetched.
            ret = CommandStatus.NotFound;
            string[] recordingNames;
            if (GetRecordingNames(out recordingNames) == CommandStatus.OK)
            {
                // Array.BinarySearch is only reliable on a list sorted in the same order as this
                // comparer, so this relies on GetRecordingNames returning its names in that order.
                CaseInsensitiveComparer comp = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                if (Array.BinarySearch(recordingNames, recordingName, comp) >= 0)
                {
                    // The handle is built from the caller's spelling of the name, not the spelling
                    // stored in the list.
                    recording = new Recording(this, recordingName);
                    ret = CommandStatus.OK;
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads the settings of every recording in one "Recording /All" request, keyed by
        /// recording name, from a flat list of rows in which each RecordingName row begins a new
        /// entry.
        /// </summary>
        public CommandStatus GetAllRecordingsSettings(out Dictionary<string, RecordingSettings> allRecordingsSettings)
        {
            // The dictionary is created before any check, so the out value is never null; on
            // InternalError it keeps the entries parsed before and after the failing rows.
            allRecordingsSettings = new Dictionary<string, RecordingSettings>();
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string result = SendCommand("Recording /All");
            ret = ErrorFromResult(result);
            // UnknownError here means the reply holds field rows; any real status, such as
            // NotFound, is returned with an empty dictionary.
            if (ret == CommandStatus.UnknownError)
            {
                string[,] fields = GetFields(result);
                bool parseErrorOccurred = false;
                string currentRecordingName = string.Empty;
                // Each row of fields is one key in column 0 and its value in column 1; rows are
                // applied in reply order.
                for (int i = 0; i < fields.GetLength(0); i++)
                {
                    // Rows whose value is the name of one of these three statuses are skipped, so
                    // that setting keeps its default instead of holding the status text.
                    if (fields[i, 1] == CommandStatus.Unsupported.ToString() ||
                        fields[i, 1] == CommandStatus.NotSupported.ToString() ||
                        fields[i, 1] == CommandStatus.InvalidParameters.ToString())
                    {
                        continue;
                    }
                    try
                    {
                        switch (fields[i, 0])
                        {
                            // Later rows are stored under currentRecordingName until the next
                            // RecordingName row; a repeated name makes Add throw, and the catch
                            // below marks a parse error.
                            case "RecordingName":
                                {
                                    currentRecordingName = fields[i, 1];
                                    allRecordingsSettings.Add(currentRecordingName, new RecordingSettings());
                                    allRecordingsSettings[currentRecordingName].RecordingName = currentRecordingName;
                                    break;
                                }
                            case "FilePath":
                                {
                                    // A data row before any RecordingName row looks up the
                                    // empty-string key, which is absent, so the lookup throws and
                                    // counts as a parse error.
                                    allRecordingsSettings[currentRecordingName].FilePath = fields[i, 1];
                                    break;
                                }
                            case "FileName":
                                {
                                    allRecordingsSettings[currentRecordingName].FileName = fields[i, 1];
                                    break;
                                }
                            case "FileSplitLengthTime":
                                {
                                    // A value that is not a whole number makes Convert.ToInt32
                                    // throw, which is caught below and flagged.
                                    allRecordingsSettings[currentRecordingName].FileSplitLengthTime = Convert.ToInt32(fields[i, 1]);
                                    break;
                                }
                            case "Username":
                                {
                                    allRecordingsSettings[currentRecordingName].Username = fields[i, 1];
                                    break;
                                }
                            case "Password":
                                {
                                    allRecordingsSettings[currentRecordingName].Password = fields[i, 1];
                                    break;
                                }
                            case "RecordingState":
                                {
                                    allRecordingsSettings[currentRecordingName].State = RecordingSettings.ConvertLabelStringToState(fields[i, 1]);
                                    break;
                                }
                            case "EncoderName":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.EncoderName = fields[i, 1];
                                    break;
                                }
                            case "Source":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.SourceName = fields[i, 1];
                                    break;
                                }
                            case "Region":
                                {
                                    // The value is comma-separated with empty parts dropped; the
                                    // single word Default fills all four region parts with
                                    // "Default".
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                            "Default",
                                            "Default",
                                            "Default",
                                            "Default");
                                    }
                                    else
                                    {
                                        // Otherwise the first four values are used in order, e.g.
                                        // "0,0,1920,1080" gives "0", "0", "1920", "1080"; fewer
                                        // than four values throws and is flagged as a parse error.
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(
                                            fieldValues[0],
                                            fieldValues[1],
                                            fieldValues[2],
                                            fieldValues[3]);
                                    }
                                    break;
                                }
                            case "FrameSize":
                                {
                                    // E.g. "1920,1080" sets FrameWidth "1920" and FrameHeight
                                    // "1080"; a single value other than Default throws on index 1
                                    // and is flagged.
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.FrameWidth = "Default";
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.FrameHeight = "Default";
                                    }
                                    else
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.FrameWidth = fieldValues[0];
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.FrameHeight = fieldValues[1];
                                    }
                                    break;
                                }
                            case "RateControlMode":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                                    break;
                                }
                            case "TargetBitRate":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.TargetBitRate = fields[i, 1];
                                    break;
                                }
                            case "MaxBitRate":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.MaxBitRate = fields[i, 1];
                                    break;
                                }
                            case "Quantization":
                                {
                                    // Two values, minimum then maximum, or Default for both, as
                                    // with FrameSize.
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.QpMin = "Default";
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.QpMax = "Default";
                                    }
                                    else
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.QpMin = fieldValues[0];
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.QpMax = fieldValues[1];
                                    }
                                    break;
                                }
                            case "Profile":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                                    break;
                                }
                            case "GOP":
                                {
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.IPeriod = "Default";
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.PPeriod = "Default";
                                    }
                                    else
                                    {
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.IPeriod = fieldValues[0];
                                        allRecordingsSettings[currentRecordingName].EncoderSettings.PPeriod = fieldValues[1];
                                    }
                                    break;
                                }
                            case "BitDepth":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                                    break;
                                }
                            case "Chroma":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                                    break;
                                }
                            case "FrameRate":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                                    break;
                                }
                            case "ShowCursor":
                                {
                                    // Only the exact, case-sensitive text On turns the cursor on;
                                    // any other value turns it off.
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                                    break;
                                }
                            case "EncoderState":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                                    break;
                                }
                            case "EncodingMode":
                                {
                                    allRecordingsSettings[currentRecordingName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                                    break;
                                }
                            // Keys not listed here are ignored, so new fields in the reply do not
                            // break parsing.
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    catch
                    {
                        // A failing row is recorded but the loop goes on, so the remaining rows
                        // are still applied.
                        parseErrorOccurred = true;
                    }
                }
                if (parseErrorOccurred)
                {
                    // Any row that failed turns the whole call into InternalError, though the
                    // dictionary keeps what was parsed.
                    return CommandStatus.InternalError;
                }
                ret = CommandStatus.OK;
            }
            return ret;
        }
        /// <summary>
        /// Reads one recording's settings with the same row parsing as GetAllRecordingsSettings,
        /// but for a single named recording and without RecordingName rows.
        /// </summary>
        public CommandStatus GetRecordingSettings(string recordingName, out RecordingSettings settings)
        {
            settings = null;
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // Settings are created only after the capability check passes, so an unsupported
            // device leaves the out value null.
            settings = new RecordingSettings();
            // The name is sent inside double quotes so names with spaces stay one argument.
            string cmd = "Recording \"" + recordingName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            if (ret == CommandStatus.UnknownError)
            {
                string[,] fields = GetFields(result);
                // The recording name is taken from the argument rather than from the reply.
                settings.RecordingName = recordingName;
                bool parseErrorOccurred = false;
                // fields.Length / 2 is the row count of a two-column table, e.g. 20 cells give 10
                // rows.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                    if (fields[i, 1] == CommandStatus.Unsupported.ToString() ||
                        fields[i, 1] == CommandStatus.NotSupported.ToString() ||
                        fields[i, 1] == CommandStatus.InvalidParameters.ToString())
                    {
                        continue;
                    }
                    try
                    {
                        switch (fields[i, 0])
                        {
                            case "FilePath":
                                {
                                    settings.FilePath = fields[i, 1];
                                    break;
                                }
                            case "FileName":
                                {
                                    settings.FileName = fields[i, 1];
                                    break;
                                }
                            case "FileSplitLengthTime":
                                {
                                    settings.FileSplitLengthTime = Convert.ToInt32(fields[i, 1]);
                                    break;
                                }
                            case "Username":
                                {
                                    settings.Username = fields[i, 1];
                                    break;
                                }
                            case "Password":
                                {
                                    settings.Password = fields[i, 1];
                                    break;
                                }
                            case "RecordingState":
                                {
                                    settings.State = RecordingSettings.ConvertLabelStringToState(fields[i, 1]);
                                    break;
                                }
                            case "EncoderName":
                                {
                                    settings.EncoderSettings.EncoderName = fields[i, 1];
                                    break;
                                }
                            case "Source":
                                {
                                    settings.EncoderSettings.SourceName = fields[i, 1];
                                    break;
                                }
                            case "Region":
                                {
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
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
                                            fieldValues[0],
                                            fieldValues[1],
                                            fieldValues[2],
                                            fieldValues[3]);
                                    }
                                    break;
                                }
                            case "FrameSize":
                                {
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        settings.EncoderSettings.FrameWidth = "Default";
                                        settings.EncoderSettings.FrameHeight = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.FrameWidth = fieldValues[0];
                                        settings.EncoderSettings.FrameHeight = fieldValues[1];
                                    }
                                    break;
                                }
                            case "RateControlMode":
                                {
                                    settings.EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(fields[i, 1]);
                                    break;
                                }
                            case "TargetBitRate":
                                {
                                    settings.EncoderSettings.TargetBitRate = fields[i, 1];
                                    break;
                                }
                            case "MaxBitRate":
                                {
                                    settings.EncoderSettings.MaxBitRate = fields[i, 1];
                                    break;
                                }
                            case "Quantization":
                                {
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        settings.EncoderSettings.QpMin = "Default";
                                        settings.EncoderSettings.QpMax = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.QpMin = fieldValues[0];
                                        settings.EncoderSettings.QpMax = fieldValues[1];
                                    }
                                    break;
                                }
                            case "Profile":
                                {
                                    settings.EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(fields[i, 1]);
                                    break;
                                }
                            case "GOP":
                                {
                                    string[] fieldValues = fields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (fieldValues.Length == 1 && fieldValues[0] == "Default")
                                    {
                                        settings.EncoderSettings.IPeriod = "Default";
                                        settings.EncoderSettings.PPeriod = "Default";
                                    }
                                    else
                                    {
                                        settings.EncoderSettings.IPeriod = fieldValues[0];
                                        settings.EncoderSettings.PPeriod = fieldValues[1];
                                    }
                                    break;
                                }
                            case "BitDepth":
                                {
                                    settings.EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(fields[i, 1]);
                                    break;
                                }
                            case "Chroma":
                                {
                                    settings.EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(fields[i, 1]);
                                    break;
                                }
                            case "FrameRate":
                                {
                                    settings.EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(fields[i, 1]);
                                    break;
                                }
                            case "ShowCursor":
                                {
                                    settings.EncoderSettings.ShowCursor = fields[i, 1].Equals("On");
                                    break;
                                }
                            case "EncoderState":
                                {
                                    settings.EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(fields[i, 1]);
                                    break;
                                }
                            case "EncodingMode":
                                {
                                    settings.EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(fields[i, 1]);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    catch
                    {
                        // As in GetAllRecordingsSettings, one bad row flags the call but parsing
                        // continues.
                        parseErrorOccurred = true;
                    }
                }
                if (parseErrorOccurred)
                {
                    return CommandStatus.InternalError;
                }
                // Only a reply with data and no failing rows reaches OK; a status reply is
                // returned as is, with default-filled settings.
                ret = CommandStatus.OK;
            }
            return ret;
        }
        /// <summary>
        /// Asks the appliance to start the named recording and returns the mapped reply status.
        /// </summary>
        public CommandStatus StartRecording(string recordingName)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string cmd = "StartRecording  \"" + recordingName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            return ret;
        }
        /// <summary>
        /// Asks the appliance to stop the named recording and returns the mapped reply status.
        /// </summary>
        public CommandStatus StopRecording(string recordingName)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string cmd = "StopRecording \"" + recordingName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            return ret;
        }
        /// <summary>
        /// Sends one SetRecording command carrying the encoder name, file path, file name, split
        /// length, user name and password; the recording state and other encoder fields are not
        /// sent.
        /// </summary>
        public CommandStatus SetRecordingSettings(string recordingName, ref RecordingSettings settings)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Recording);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // Unsupported is the result only if no switch were built and nothing was sent.
            ret = CommandStatus.Unsupported;
            StringBuilder cmdParams = new StringBuilder();
            StringBuilder setCmdParams = new StringBuilder();
            // The prefix ends in a space and each switch begins with one, e.g. SetRecording "Rec1"
            // /E:"Enc1" /TL:60.
            cmdParams.Append("SetRecording \"" + recordingName + "\" ");
            // A null EncoderSettings or null encoder name leaves the /E switch out; each null
            // string setting below is likewise left out.
            if (settings.EncoderSettings != null && settings.EncoderSettings.EncoderName != null)
            {
                setCmdParams.Append(" /E:\"" + settings.EncoderSettings.EncoderName + "\"");
            }
            if (settings.FilePath != null)
            {
                setCmdParams.Append(" /FilePath:\"" + settings.FilePath + "\"");
            }
            if (settings.FileName != null)
            {
                setCmdParams.Append(" /FileName:\"" + settings.FileName + "\"");
            }
            // The split length is appended on every call, including when it is zero.
            setCmdParams.Append(" /TL:" + settings.FileSplitLengthTime.ToString());
            if (settings.Username != null)
            {
                setCmdParams.Append(" /Username:\"" + settings.Username + "\"");
            }
            if (settings.Password != null)
            {
                setCmdParams.Append(" /Password:\"" + settings.Password + "\"");
            }
            // setCmdParams is joined to the prefix and sent as a single line.
            if (setCmdParams.ToString().Length > 0)
            {
                cmdParams.Append(setCmdParams.ToString());
                string result = SendCommand(cmdParams.ToString());
                ret = ErrorFromResult(result);
            }
            return ret;
        }
        /// <summary>
        /// Lists audio track names in sorted order, which GetAudioTrack's binary search depends on.
        /// </summary>
        public CommandStatus GetAudioTrackNames(out string[] audioTrackNames)
        {
            audioTrackNames = null;
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string result = SendCommand("AudioTrack");
            ret = ErrorFromResult(result);
            if (ret == CommandStatus.UnknownError)
            {
                // The reply is split on CR, LF and double quotes with empty parts dropped, e.g.
                // "\"Mix\"\r\n\"Mic 1\"\r\n" gives Mix and Mic 1; spaces inside names are kept.
                audioTrackNames = result.Split(new char[] {'\r', '\n', '"'}, StringSplitOptions.RemoveEmptyEntries);
                // Sorting uses the default string order, not the case-insensitive comparer
                // GetAudioTrack searches with.
                Array.Sort(audioTrackNames);
                ret = CommandStatus.OK;
            }
            return ret;
        }
        /// <summary>
        /// Returns an AudioTrack handle when the name is found in the sorted track list, ignoring
        /// case; otherwise NotFound.
        /// </summary>
        public CommandStatus GetAudioTrack(string audioTrackName, out AudioTrack audioTrack)
        {
            audioTrack = null;
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            ret = CommandStatus.NotFound;
            string[] audioTrackNames;
            if (GetAudioTrackNames(out audioTrackNames) == CommandStatus.OK)
            {
                CaseInsensitiveComparer comp = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
                // Any failure of GetAudioTrackNames, including a capability failure, also ends as
                // NotFound.
                if (Array.BinarySearch(audioTrackNames, audioTrackName, comp) >= 0)
                {
                    audioTrack = new AudioTrack(this, audioTrackName);
                    ret = CommandStatus.OK;
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads one audio track's source, volume, mute state and active status from the key/value
        /// rows of its reply.
        /// </summary>
        public CommandStatus GetAudioTrackSettings(string audioTrackName, out AudioTrackSettings settings)
        {
            settings = null;
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            settings = new AudioTrackSettings();
            string cmd = "AudioTrack \"" + audioTrackName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            if (ret == CommandStatus.UnknownError)
            {
                string[,] fields = GetFields(result);
                settings.AudioTrackName = audioTrackName;
                // Unlike the recording parsers there is no try/catch here, so an exception from a
                // row reaches the caller.
                for (int i = 0; i < fields.Length / 2; i++)
                {
                    if (fields[i, 1] == CommandStatus.Unsupported.ToString() ||
                        fields[i, 1] == CommandStatus.NotSupported.ToString() ||
                        fields[i, 1] == CommandStatus.InvalidParameters.ToString())
                    {
                        continue;
                    }
                    switch (fields[i, 0])
                    {
                        case "Source":
                            {
                                settings.SourceName = fields[i, 1];
                                break;
                            }
                        case "Volume":
                            {
                                // A Volume value that is not a whole number makes Convert.ToInt32
                                // throw out of this method.
                                settings.Volume = Convert.ToInt32(fields[i, 1]);
                                break;
                            }
                        case "Mute":
                            {
                                // Muted is true when the value equals the same Muted text
                                // SetAudioTrackSettings sends, compared without regard to case.
                                settings.Muted = fields[i, 1].Equals(Muted, StringComparison.InvariantCultureIgnoreCase);
                                break;
                            }
                        case "Status":
                            {
                                // Any status other than Active, in any case, reads as inactive.
                                settings.Active = fields[i, 1].Equals("Active", StringComparison.InvariantCultureIgnoreCase);
                                break;
                            }
                        default:
                            break;
                    }
                }
                // OK follows any reply that carried data, even when none of the keys matched.
                ret = CommandStatus.OK;
            }
            return ret;
        }
        /// <summary>
        /// Sends one SetAudioTrack command; the source switch is optional, while volume and mute
        /// are always sent.
        /// </summary>
        public CommandStatus SetAudioTrackSettings(string audioTrackName, ref AudioTrackSettings settings)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // Unsupported is the result only if no switch were built and nothing was sent.
            ret = CommandStatus.Unsupported;
            StringBuilder cmdParams = new StringBuilder();
            StringBuilder setCmdParams = new StringBuilder();
            cmdParams.Append("SetAudioTrack \"" + audioTrackName + "\" ");
            // A null, empty or whitespace source name leaves /S out, so only volume and mute are
            // sent.
            if (!String.IsNullOrWhiteSpace(settings.SourceName))
            {
                setCmdParams.Append(" /S:\"" + settings.SourceName + "\"");
            }
            setCmdParams.Append(" /V:" + settings.Volume.ToString());
            // Mute is written as the Muted or Unmuted text, the same text GetAudioTrackSettings
            // compares against.
            setCmdParams.Append(" /Mute:" + (settings.Muted ? Muted : Unmuted));
            if (setCmdParams.ToString().Length > 0)
            {
                cmdParams.Append(setCmdParams.ToString());
                string result = SendCommand(cmdParams.ToString());
                ret = ErrorFromResult(result);
            }
            return ret;
        }
        /// <summary>
        /// Selects the background audio track through the /A switch; needs the BackgroundAudio
        /// capability.
        /// </summary>
        public CommandStatus SetBackgroundAudio(string audioTrackName)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.BackgroundAudio);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string cmd = "SetBackgroundAudio  /A:\"" + audioTrackName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            return ret;
        }
        /// <summary>
        /// Creates an audio track, optionally bound to a source; gated on AudioTracks_Single_Output
        /// rather than Audio_Core.
        /// </summary>
        public CommandStatus CreateAudioTrack(string audioTrackName, string sourceName = null)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // A blank source adds nothing, e.g. ("Mix", "Mic 1") sends CreateAudioTrack "Mix" "Mic
            // 1" and ("Mix") sends CreateAudioTrack "Mix".
            string sourcePart = (String.IsNullOrWhiteSpace(sourceName) ? string.Empty : (" \"" + sourceName + "\""));
            string cmd = "CreateAudioTrack \"" + audioTrackName + "\"" + sourcePart;
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            return ret;
        }
        /// <summary>
        /// Deletes the named audio track; gated on the same capability as CreateAudioTrack.
        /// </summary>
        public CommandStatus DeleteAudioTrack(string audioTrackName)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            string cmd = "DeleteAudioTrack \"" + audioTrackName + "\"";
            string result = SendCommand(cmd);
            ret = ErrorFromResult(result);
            return ret;
        }

        /// <summary>
        /// Lists layout names; there is no capability check and, unlike the audio track list, the
        /// names are not sorted.
        /// </summary>
        public CommandStatus GetLayouts(out string[] layouts)
        {
            var result = SendCommand("Layout");
            var ret = ErrorFromResult(result);
            if (CommandStatus.UnknownError != ret)
            {
                // Any real status from the reply is returned with a null list.
                layouts = null;
                return ret;
            }

            // Same split as GetAudioTrackNames: CR, LF and double quotes separate the names, empty
            // parts are dropped.
            layouts = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return CommandStatus.OK;
        }
        /// <summary>
        /// Returns a Layout handle when the name appears in the layout list, ignoring case;
        /// otherwise NotFound.
        /// </summary>
        public CommandStatus GetLayout(string layoutName, out Layout layout)
        {
            string[] layouts;
            if (GetLayouts(out layouts) == CommandStatus.OK)
            {
                // A linear scan with a case-insensitive comparison, so the list order does not
                // matter.
                if (Array.Exists( layouts, element => string.Compare(element, layoutName, true) == 0))
                {
                    layout = new Layout(this, layoutName);
                    return CommandStatus.OK;
                }
            }
            // Failure to fetch the list also ends as NotFound.
            layout = null;
            return CommandStatus.NotFound;
        }
        /// <summary>
        /// Fetches a layout and its streaming windows with one "Layout ... /W" request, falling
        /// back to GetLayoutAndWindowsLegacy when the device rejects that form.
        /// </summary>
        public CommandStatus GetLayoutAndWindows(string layoutName, out Layout layout, out List<StreamingWindow> windowsList)
        {
            // Both out values are set before the request, so callers get a Layout and an empty
            // list even on failure.
            layout = new Layout(this, layoutName);
            windowsList = new List<StreamingWindow>();

            var result = SendCommand("Layout \"" + layoutName + "\" /W");
            var ret = ErrorFromResult(result);
            if (ret == CommandStatus.NotFound)
            {
                return CommandStatus.NotFound;
            }
            if (ret == CommandStatus.InvalidParameters)
            {
                // InvalidParameters is taken as the device not accepting /W, so the legacy call
                // supplies both out values.
                return GetLayoutAndWindowsLegacy(layoutName, out layout, out windowsList);
            }
            // Any other status, such as InvalidCredential or InternalError, is a failure: a reply
            // with window data gives UnknownError.
            if (ret != CommandStatus.UnknownError)
            {
                return ret;
            }

            // The reply holds blocks headed "Window 0\r\n", "Window 1\r\n" and so on; the loop
            // stops at the first number not found, so numbering must run without gaps.
            var i = 0;
            var delim = "Window 0\r\n";
            while (result.Contains(delim))
            {
                // Each block starts right after its header, found by its first occurrence in the
                // reply.
                int nextStart = result.IndexOf(delim) + delim.Length;

                // The next header both ends the current block and becomes the header searched for
                // on the next pass.
                delim = "Window " + (i + 1) + "\r\n";
                String windowResultText;
                if (result.Contains(delim))
                {
                    int length = result.IndexOf(delim) - nextStart;
                    // E.g. "Window 0\r\nA\r\nWindow 1\r\nB\r\n" gives block 0 "A\r\n"; on the next
                    // pass, with no "Window 2", block 1 runs to the end as "B\r\n".
                    windowResultText = result.Substring(nextStart, length);
                }
                else
                {
                    windowResultText = result.Substring(nextStart);
                }

                StreamingWindow window;
                // The window index passed in is the block number i.
                CommandStatus err = StreamingWindow.FromResult(i, windowResultText, out window);

                if (err != CommandStatus.OK)
                {
                    // The first window that fails to parse ends the call with its status;
                    // windowsList keeps the windows parsed before it.
                    return err;
                }

                windowsList.Add(window);
                i++;
            }

            return CommandStatus.OK;
        }
        /// <summary>
        /// Reads the current layout name from the CurrentLayout field of the Status reply, provided
        /// the connection is ready.
        /// </summary>
        public CommandStatus GetCurrentLayout(out string layoutName)
        {
            layoutName = string.Empty;
            if (IsReady)
            {
                var result = SendCommand("Status");
                // The reply is not passed through ErrorFromResult, so OK is returned with whatever
                // GetField finds.
                layoutName = GetField(result, "CurrentLayout");
                return CommandStatus.OK;
            }
            else
            {
                // A connection that is not ready reports InvalidCredential and leaves the name
                // empty.
                return CommandStatus.InvalidCredential;
            }
        }
        /// <summary>
        /// Reads the AudioTrack field of the Status reply; readiness is checked before the
        /// Audio_Core capability.
        /// </summary>
        public CommandStatus GetBackgroundAudioTrack(out string audioTrackName)
        {
            audioTrackName = string.Empty;
            if (IsReady)
            {
                CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
                if (ret != CommandStatus.OK)
                {
                    return ret;
                }
                var result = SendCommand("Status");
                // As in GetCurrentLayout, the Status reply itself is not checked for an error.
                audioTrackName = GetField(result, "AudioTrack");

                return CommandStatus.OK;
            }
            else
            {
                return CommandStatus.InvalidCredential;
            }
        }
        /// <summary>
        /// Creates a layout; no capability check, and the reply status is returned as is.
        /// </summary>
        public CommandStatus CreateLayout(string layoutName)
        {
            var result = SendCommand("CreateLayout \"" + layoutName + "\"");
            return ErrorFromResult(result);
        }
        /// <summary>
        /// Deletes a layout; no capability check, and the reply status is returned as is.
        /// </summary>
        public CommandStatus DeleteLayout(string layoutName)
        {
            var result = SendCommand("DeleteLayout \"" + layoutName + "\"");
            return ErrorFromResult(result);
        }
        /// <summary>
        /// Applies a layout by name; no capability check, and the reply status is returned as is.
        /// </summary>
        public CommandStatus ApplyLayout(string layoutName)
        {
            var result = SendCommand("ApplyLayout \"" + layoutName + "\"");
            return ErrorFromResult(result);
        }
        /// <summary>
        /// Assigns one audio track to a layout through the /A switch.
        /// </summary>
        public CommandStatus SetLayoutAudioTrack(string layoutName, string audioTrackName)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            var result = SendCommand("SetLayout \"" + layoutName + "\" /A:\"" + audioTrackName + "\"");
            return ErrorFromResult(result);
        }
        /// <summary>
        /// Assigns several audio tracks to a layout as one comma-separated /A value.
        /// </summary>
        public CommandStatus SetLayoutAudioTracks(string layoutName, List<string> audioTrackNames)
        {
            CommandStatus ret = capabilities.IsSupported(Capability.Audio_Core);
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            // More than one track needs AudioTracks_Single_Output as well as Audio_Core; a null
            // list throws here.
            if (audioTrackNames.Count > 1)
            {
                ret = capabilities.IsSupported(Capability.AudioTracks_Single_Output);
                if (ret != CommandStatus.OK)
                {
                    return ret;
                }
            }
            // E.g. layout "L1" with ["Mix", "Mic"] sends SetLayout "L1" /A:"Mix,Mic"; an empty
            // list sends /A:"".
            string cmd = "SetLayout \"" + layoutName + "\" /A:\"";
            for (int i = 0; i < audioTrackNames.Count; i++)
            {
                cmd += audioTrackNames[i];
                if (i < audioTrackNames.Count - 1)
                {
                    cmd += ",";
                }
            }
            cmd += "\"";
            var result = SendCommand(cmd);
            return ErrorFromResult(result);
        }
        /// <summary>
        /// Sends the network settings of one board, found by serial number, as a SetIPDevice
        /// command, then disconnects if the device reports that the address may have changed.
        /// </summary>
        public CommandStatus SetSELRAFENBoards(SELRAFENInfo ipinfo)
        {
            StringBuilder cmd = new StringBuilder();
            // The format string holds {0} and {1} only for non-blank servers, so a blank
            // NameServer still lets {1} pick TimeServer, e.g. TimeServer "ts1" alone gives
            // /TimeServer:"ts1".
            cmd.Append("SetIPDevice \"" + ipinfo.SerialNumber + "\"" +
                string.Format((!String.IsNullOrWhiteSpace(ipinfo.NameServer) ? " /NameServer:\"{0}\"" : string.Empty) +
                (!String.IsNullOrWhiteSpace(ipinfo.TimeServer) ? " /TimeServer:\"{1}\"" : string.Empty),
                ipinfo.NameServer, ipinfo.TimeServer));
            if (ipinfo.UseDHCP)
            {
                // With DHCP on, only /DHCP is sent and all static address fields are left out.
                cmd.Append(" /DHCP");
            }
            else
            {
                // Static mode always sends the IPv4 address, mask and gateway and the IPv6 address
                // and prefix, even when blank; the IPv6 gateway is added only when set.
                cmd.Append(string.Format(" /IPv4:{0} /IPv4Mask:{1} /IPv4Gateway:{2} /Ipv6:{3} /IPv6Prefix:{4}" + (!String.IsNullOrWhiteSpace(ipinfo.IPv6Gateway) ? " /IPv6Gateway:{5}" : string.Empty),
                    ipinfo.IPv4IPAddress,
                    ipinfo.IPv4SubnetMask,
                    ipinfo.IPv4Gateway,
                    ipinfo.IPv6IPAddress,
                    ipinfo.IPv6PrefixLength,
                    ipinfo.IPv6Gateway));
            }
            var ret = ErrorFromResult(SendCommand(cmd.ToString()));
            // On IPPossiblyChanged the connection is closed; that status is still returned to the
            // caller.
            if (CommandStatus.IPPossiblyChanged == ret)
            {
                Disconnect();
            }
            return ret;
        }
        /// <summary>
        /// Lists every board reported by "ipxdevice /all", one SELRAFENInfo per block of the reply.
        /// </summary>
        public CommandStatus GetSELRAFENBoards(out SELRAFENInfo[] ipinfo)
        {
            ipinfo = null;

            var result = SendCommand("ipxdevice /all");
            var ret = ErrorFromResult(result);
            var serialNumPattern = "HostBoardS/N:";
            if (ret == CommandStatus.NotFound)
            {
                // NotFound gives an empty array rather than null, with NotFound returned.
                ipinfo = new SELRAFENInfo[0];
                return CommandStatus.NotFound;
            }
            else if (!result.StartsWith(serialNumPattern))
            {
                // A reply that does not begin with the serial marker is not board data; its status
                // is returned and the out value stays null.
                return ret;
            }
            // Splitting on the marker removes it, so each part is one board's block starting with
            // its serial number.
            var outputs = result.Split(new string[] { serialNumPattern }, StringSplitOptions.RemoveEmptyEntries);
            List<SELRAFENInfo> itemList = new List<SELRAFENInfo>();
            foreach (var output in outputs)
            {
                var item = new SELRAFENInfo();

                var splitResult = GetFields(output);

                // The first row of each block is the serial number, held in the key cell rather
                // than as a key/value pair.
                item.SerialNumber = splitResult[0, 0];

                // Rows from 1 on are key/value pairs; unknown keys are ignored.
                for (int i = 1; i < splitResult.Length / 2; ++i)
                {
                    switch (splitResult[i, 0])
                    {
                        case "MacAddress":
                            item.MacAddress = splitResult[i, 1];
                            break;
                        case "DHCP":
                            // DHCP is on only for the exact, upper-case text ON.
                            item.UseDHCP = splitResult[i, 1].Equals("ON");
                            break;
                        case "IPv4":
                            item.IPv4IPAddress = splitResult[i, 1];
                            break;
                        case "IPv4SubnetMask":
                            item.IPv4SubnetMask = splitResult[i, 1];
                            break;
                        case "IPv4Gateway":
                            item.IPv4Gateway = splitResult[i, 1];
                            break;
                        case "IPv6":
                            item.IPv6IPAddress = splitResult[i, 1];
                            break;
                        case "IPv6PrefixLength":
                            item.IPv6PrefixLength = splitResult[i, 1];
                            break;
                        case "IPv6Gateway":
                            item.IPv6Gateway = splitResult[i, 1];
                            break;
                        case "Firmware":
                            item.FirmwareRevision = splitResult[i, 1];
                            break;
                        case "ProductName":
                            item.ProductName = splitResult[i, 1];
                            break;
                        case "Board Temperature":
                            item.Temperature = splitResult[i, 1];
                            break;
                        case "NameServer":
                            item.NameServer = splitResult[i, 1];
                            break;
                        case "TimeServer":
                            // Commas are removed from the time server value, e.g. "a,b" becomes
                            // "ab".
                            item.TimeServer = splitResult[i, 1].Replace(",", "");
                            break;
                        case "CPUUsage":
                            item.CPUUsage = splitResult[i, 1];
                            break;
                        case "MemoryUsage":
                            item.MemoryUsage = splitResult[i, 1];
                            break;
                        case "VideoCodecUsage":
                            item.VideoCodecUsage = splitResult[i, 1];
                            break;
                    }
                }

                itemList.Add(item);
            }

            ipinfo = itemList.ToArray();
            return CommandStatus.OK;
        }
        /// <summary>
        /// Starts with both flags of the three-argument overload set to false.
        /// </summary>
        public CommandStatus Start()
        {
            return Start(false, false);
        }
        /// <summary>
        /// Starts with the given withoutBackground flag; the second flag stays false.
        /// </summary>
        public CommandStatus Start(bool withoutBackground)
        {
            return Start(withoutBackground, false);
        }
        /// <summary>
        /// Starts the scheduler; gated by the IsSupported_Base_Scheduler property rather than a
        /// Capability value.
        /// </summary>
        public CommandStatus StartScheduler()
        {
            CommandStatus ret = capabilities.IsSupported_Base_Scheduler;
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            var result = SendCommand("StartScheduler");
            ret = ErrorFromResult(result);
            return ret;
        }
        /// <summary>
        /// Stops the scheduler, with the same gate as StartScheduler.
        /// </summary>
        public CommandStatus StopScheduler()
        {
            CommandStatus ret = capabilities.IsSupported_Base_Scheduler;
            if (ret != CommandStatus.OK)
            {
                return ret;
            }
            var result = SendCommand("StopScheduler");
            ret = ErrorFromResult(result);
            return ret;
        }
    }
}
