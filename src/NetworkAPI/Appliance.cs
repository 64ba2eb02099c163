/*
 * Reads and manages video encoders, audio encoders and RTSP servers on an appliance through text
 * commands. Every method first asks capabilities whether the feature is supported, then builds a
 * command with quoted names, sends it with SendCommand and maps the reply with ErrorFromResult.
 * Readers treat an UnknownError result as a data reply. Name lists are split and sorted, and
 * settings replies are turned by GetFields into name/value rows that a switch copies into settings
 * objects. The bulk readers depend on row order, since each record-name row must come before the
 * rows that belong to it. Lookup methods search the sorted name list case-insensitively before
 * building a wrapper object.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;

namespace NetworkAPI
{
	public partial class Appliance
	{
		/// <summary>
		/// Builds one EncoderSettings per encoder from a single "Encoder /All" reply, keyed by
		/// encoder name. The dictionary is created before any check, so the out value is never
		/// null. It is empty when the capability check or the command fails, and may hold partly
		/// filled entries when InternalError is returned.
		/// </summary>
		public CommandStatus GetAllEncodersSettings(out Dictionary<string, EncoderSettings> allEncodersSettings)
		{
			allEncodersSettings = new Dictionary<string, EncoderSettings>();
			// Any non-OK status from the capability check is returned before anything is sent to
			// the appliance.
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Encoder);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string result = SendCommand("Encoder /All");
			// UnknownError here means the reply did not map to a known status, so it is treated as
			// the data to parse. Every other status, OK included, is handed back unchanged with
			// the dictionary still empty.
			commandStatus = ErrorFromResult(result);
			if (commandStatus != CommandStatus.UnknownError)
				return commandStatus;

			// Each row is one field: column 0 holds the field name and column 1 its value.
			string[,] encodersFields = GetFields(result);
			// Fields go to the encoder whose EncoderName row came most recently. A field seen
			// before any name row looks up the empty-string key, which is absent, so the indexer
			// throws and the row counts as an internal error.
			string lastEncoderName = string.Empty;
			// A failing row sets this flag but does not stop the loop. Later rows are still
			// parsed, and InternalError is reported only after all rows are done.
			bool internalError = false;
			for (int i = 0; i < encodersFields.GetLength(0); i++)
			{
				// A value equal to the text of one of these three statuses means the appliance
				// could not report that field. The row is skipped and the setting keeps its
				// default.
				if ((encodersFields[i, 1] == CommandStatus.Unsupported.ToString()) ||
					(encodersFields[i, 1] == CommandStatus.NotSupported.ToString()) ||
					(encodersFields[i, 1] == CommandStatus.InvalidParameters.ToString()))
					continue;
				try
				{
					switch (encodersFields[i, 0])
					{
						case "EncoderName":
							// Starts a new record. A name already in the dictionary makes Add
							// throw, which sets internalError, and the following rows then update
							// the earlier entry of that name.
							lastEncoderName = encodersFields[i, 1];
							allEncodersSettings.Add(lastEncoderName, new EncoderSettings());
							allEncodersSettings[lastEncoderName].EncoderName = lastEncoderName;
							break;
						case "Source":
							allEncodersSettings[lastEncoderName].SourceName = encodersFields[i, 1];
							break;
						case "Region":
							// Region needs either the single word Default or at least four
							// comma-separated parts, passed to EncoderRegion in reply order. Empty
							// parts are dropped, so "0,,0" counts as two parts. With fewer than
							// four parts the indexing throws and the row becomes an internal
							// error.
							string[] region = encodersFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((region.Length == 1) && (region[0] == "Default"))
								allEncodersSettings[lastEncoderName].Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
							else
								allEncodersSettings[lastEncoderName].Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
							break;
						case "FrameSize":
							// For example, "1920,1080" gives FrameWidth "1920" and FrameHeight
							// "1080"; the values stay strings and are not checked as numbers. A
							// lone "Default" sets both to "Default".
							string[] size = encodersFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((size.Length == 1) && (size[0] == "Default"))
							{
								allEncodersSettings[lastEncoderName].FrameWidth = "Default";
								allEncodersSettings[lastEncoderName].FrameHeight = "Default";
							}
							else
							{
								allEncodersSettings[lastEncoderName].FrameWidth = size[0];
								allEncodersSettings[lastEncoderName].FrameHeight = size[1];
							}
							break;
						case "RateControlMode":
							// The label converters belong to EncoderSettings; an exception they
							// throw is caught below like any other row failure.
							allEncodersSettings[lastEncoderName].RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(encodersFields[i, 1]);
							break;
						case "TargetBitRate":
							allEncodersSettings[lastEncoderName].TargetBitRate = encodersFields[i, 1];
							break;
						case "MaxBitRate":
							allEncodersSettings[lastEncoderName].MaxBitRate = encodersFields[i, 1];
							break;
						case "Quantization":
							// Same two-part rule as FrameSize: "10,40" gives QpMin "10" and QpMax
							// "40". A single value other than Default throws on quantization[1].
							string[] quantization = encodersFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((quantization.Length == 1) && (quantization[0] == "Default"))
							{
								allEncodersSettings[lastEncoderName].QpMin = "Default";
								allEncodersSettings[lastEncoderName].QpMax = "Default";
							}
							else
							{
								allEncodersSettings[lastEncoderName].QpMin = quantization[0];
								allEncodersSettings[lastEncoderName].QpMax = quantization[1];
							}
							break;
						case "Profile":
							allEncodersSettings[lastEncoderName].H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(encodersFields[i, 1]);
							break;
						case "GOP":
							// "30,3" gives IPeriod "30" and PPeriod "3", and a lone "Default" sets
							// both to "Default".
							string[] gop = encodersFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((gop.Length == 1) && (gop[0] == "Default"))
							{
								allEncodersSettings[lastEncoderName].IPeriod = "Default";
								allEncodersSettings[lastEncoderName].PPeriod = "Default";
							}
							else
							{
								allEncodersSettings[lastEncoderName].IPeriod = gop[0];
								allEncodersSettings[lastEncoderName].PPeriod = gop[1];
							}
							break;
						case "BitDepth":
							allEncodersSettings[lastEncoderName].BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(encodersFields[i, 1]);
							break;
						case "Chroma":
							allEncodersSettings[lastEncoderName].Chroma = EncoderSettings.ConvertLabelStringToChroma(encodersFields[i, 1]);
							break;
						case "FrameRate":
							allEncodersSettings[lastEncoderName].FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(encodersFields[i, 1]);
							break;
						case "ShowCursor":
							// The comparison is exact and case-sensitive, so only "On" yields
							// true; "on", "Off" or any other text yields false.
							allEncodersSettings[lastEncoderName].ShowCursor = encodersFields[i, 1].Equals("On");
							break;
						case "EncoderState":
							allEncodersSettings[lastEncoderName].State = EncoderSettings.ConvertLabelStringToEncodingState(encodersFields[i, 1]);
							break;
						case "EncodingMode":
							allEncodersSettings[lastEncoderName].Mode = EncoderSettings.ConvertLabelStringToEncodingMode(encodersFields[i, 1]);
							break;
						// Unrecognised field names are ignored, so extra fields in the reply do
						// not cause errors.
						default:
							break;
					}
				}
				catch
				{
					// Catches any exception from the row, including a missing key, a short split
					// or a failing converter.
					internalError = true;
				}
			}
			// The dictionary keeps whatever rows did parse even when InternalError is returned.
			if (internalError == true)
				return CommandStatus.InternalError;
			commandStatus = CommandStatus.OK;

			return commandStatus;
		}

		/// <summary>
		/// Reads one named encoder with the "Encoder" command. If the capability check fails,
		/// settings stays null. Once the check passes, settings is non-null even when the command
		/// fails, because it is assigned before the reply is checked.
		/// </summary>
		public CommandStatus GetEncoderSettings(string encoderName, out EncoderSettings settings)
		{
			settings = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Encoder);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			settings = new EncoderSettings();
			// The name is sent inside double quotes so it reaches the appliance as one argument
			// even when it contains spaces.
			string command = "Encoder \"" + encoderName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);

			if (commandStatus == CommandStatus.UnknownError)
			{
				settings = new EncoderSettings();
				string[,] encoderFields = GetFields(result);
				// The reply carries no name row here, so the name is taken from the argument as
				// given.
				settings.EncoderName = encoderName;
				bool internalError = false;
				// Length counts all cells of the two-column array, so halving it gives the row
				// count: 12 fields give Length 24 and 12 iterations.
				for (int i = 0; i < (encoderFields.Length / 2); i++)
				{
					if ((encoderFields[i, 1] == CommandStatus.Unsupported.ToString()) ||
						(encoderFields[i, 1] == CommandStatus.NotSupported.ToString()) ||
						(encoderFields[i, 1] == CommandStatus.InvalidParameters.ToString()))
						continue;
					try
					{
						// Same field handling as in GetAllEncodersSettings without the EncoderName
						// row, all written to the single settings object.
						switch (encoderFields[i, 0])
						{
							case "Source":
								settings.SourceName = encoderFields[i, 1];
								break;
							case "Region":
								string[] region = encoderFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if ((region.Length == 1) && (region[0] == "Default"))
									settings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
								else
									settings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
								break;
							case "FrameSize":
								string[] size = encoderFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if ((size.Length == 1) && (size[0] == "Default"))
								{
									settings.FrameWidth = "Default";
									settings.FrameHeight = "Default";
								}
								else
								{
									settings.FrameWidth = size[0];
									settings.FrameHeight = size[1];
								}
								break;
							case "RateControlMode":
								settings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(encoderFields[i, 1]);
								break;
							case "TargetBitRate":
								settings.TargetBitRate = encoderFields[i, 1];
								break;
							case "MaxBitRate":
								settings.MaxBitRate = encoderFields[i, 1];
								break;
							case "Quantization":
								string[] quantization = encoderFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if ((quantization.Length == 1) && (quantization[0] == "Default"))
								{
									settings.QpMin = "Default";
									settings.QpMax = "Default";
								}
								else
								{
									settings.QpMin = quantization[0];
									settings.QpMax = quantization[1];
								}
								break;
							case "Profile":
								settings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(encoderFields[i, 1]);
								break;
							case "GOP":
								string[] gop = encoderFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								if ((gop.Length == 1) && (gop[0] == "Default"))
								{
									settings.IPeriod = "Default";
									settings.PPeriod = "Default";
								}
								else
								{
									settings.IPeriod = gop[0];
									settings.PPeriod = gop[1];
								}
								break;
							case "BitDepth":
								settings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(encoderFields[i, 1]);
								break;
							case "Chroma":
								settings.Chroma = EncoderSettings.ConvertLabelStringToChroma(encoderFields[i, 1]);
								break;
							case "FrameRate":
								settings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(encoderFields[i, 1]);
								break;
							case "ShowCursor":
								settings.ShowCursor = encoderFields[i, 1].Equals("On");
								break;
							case "EncoderState":
								settings.State = EncoderSettings.ConvertLabelStringToEncodingState(encoderFields[i, 1]);
								break;
							case "EncodingMode":
								settings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(encoderFields[i, 1]);
								break;
							default:
								break;
						}
					}
					catch
					{
						internalError = true;
					}
				}
				if (internalError == true)
					return CommandStatus.InternalError;

				// UnknownError is replaced by OK only when no row threw.
				commandStatus = CommandStatus.OK;
			}

			return commandStatus;
		}

		/// <summary>
		/// Sends one command and returns the status ErrorFromResult maps from the reply, like the
		/// other create, rename and delete methods here. No reply data is parsed.
		/// </summary>
		public CommandStatus CreateAudioEncoder(string audioEncoderName, string sourceName)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			// For example, "Mic" and "Line In" give: CreateAudioEncoder "Mic" /S:"Line In".
			string command = "CreateAudioEncoder \"" + audioEncoderName + "\" /S:\"" + sourceName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);
			return commandStatus;
		}

		public CommandStatus RenameAudioEncoder(string originalAudioEncoderName, string newAudioEncoderName)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string command = "RenameAudioEncoder \"" + originalAudioEncoderName + "\" \"" + newAudioEncoderName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);
			return commandStatus;
		}

		public CommandStatus DeleteAudioEncoder(string audioEncoderName)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string command = "DeleteAudioEncoder \"" + audioEncoderName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);
			return commandStatus;
		}

		/// <summary>
		/// Lists audio encoder names, sorted so that GetAudioEncoder can binary-search them.
		/// audioEncoderNames stays null unless the reply is treated as data.
		/// </summary>
		public CommandStatus GetAudioEncoderNames(out string[] audioEncoderNames)
		{
			audioEncoderNames = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string result = SendCommand("AudioEncoder");
			commandStatus = ErrorFromResult(result);

			if (commandStatus == CommandStatus.UnknownError)
			{
				// Splitting on carriage returns, line feeds and double quotes strips both the line
				// breaks and the quotes around each name, and the empty pieces between them are
				// dropped. A reply "\"A\"\r\n\"B\"\r\n" yields A and B.
				audioEncoderNames = result.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
				Array.Sort(audioEncoderNames);
				commandStatus = CommandStatus.OK;
			}

			return commandStatus;
		}

		/// <summary>
		/// Returns NotFound when the name list cannot be read or the name is not in it. When the
		/// name is found, the returned status is that of the settings query, and audioEncoder is
		/// set even if that query fails.
		/// </summary>
		public CommandStatus GetAudioEncoder(string audioEncoderName, out AudioEncoder audioEncoder)
		{
			audioEncoder = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			commandStatus = CommandStatus.NotFound;

			string[] audioEncoderNames;
			if (GetAudioEncoderNames(out audioEncoderNames) == CommandStatus.OK)
			{
				// The search ignores case under the current culture, so "mic" finds an encoder
				// listed as "Mic". The wrapper is still built with the caller's spelling.
				CaseInsensitiveComparer comp = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
				if (Array.BinarySearch(audioEncoderNames, audioEncoderName, comp) >= 0)
				{
					audioEncoder = new AudioEncoder(this, audioEncoderName);
					AudioEncoderSettings settings = null;
					// The settings read here are discarded; only the status of the query is
					// returned.
					commandStatus = audioEncoder.GetSettings(out settings);
				}
			}

			return commandStatus;
		}

		/// <summary>
		/// Audio counterpart of GetAllEncodersSettings. It reads "AudioEncoder /All", and each
		/// EncoderNameAudio row starts a record. The same rules for skipped values, attribution to
		/// the last name and the InternalError flag apply.
		/// </summary>
		public CommandStatus GetAllAudioEncodersSettings(out Dictionary<string, AudioEncoderSettings> allAudioEncodersSettings)
		{
			allAudioEncodersSettings = new Dictionary<string, AudioEncoderSettings>();
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string result = SendCommand("AudioEncoder /All");
			commandStatus = ErrorFromResult(result);
			if (commandStatus != CommandStatus.UnknownError)
				return commandStatus;

			string[,] encodersFields = GetFields(result);
			string lastEncoderName = string.Empty;
			bool internalError = false;
			for (int i = 0; i < encodersFields.GetLength(0); i++)
			{
				if ((encodersFields[i, 1] == CommandStatus.Unsupported.ToString()) ||
					(encodersFields[i, 1] == CommandStatus.NotSupported.ToString()) ||
					(encodersFields[i, 1] == CommandStatus.InvalidParameters.ToString()))
					continue;
				try
				{
					switch (encodersFields[i, 0])
					{
						// Only this row creates a record. Rows before the first one throw on the
						// empty-string key and count as internal errors.
						case "EncoderNameAudio":
							lastEncoderName = encodersFields[i, 1];
							allAudioEncodersSettings.Add(lastEncoderName, new AudioEncoderSettings());
							allAudioEncodersSettings[lastEncoderName].AudioEncoderName = lastEncoderName;
							break;
						case "Source":
							allAudioEncodersSettings[lastEncoderName].SourceName = encodersFields[i, 1];
							break;
						case "AudioBitRate":
							allAudioEncodersSettings[lastEncoderName].BitRate = encodersFields[i, 1];
							break;
						case "AudioStreamFormat":
							allAudioEncodersSettings[lastEncoderName].StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(encodersFields[i, 1]);
							break;
						case "AudioProfile":
							allAudioEncodersSettings[lastEncoderName].Profile = AudioEncoderSettings.ConvertLabelStringToProfile(encodersFields[i, 1]);
							break;
						case "AudioQualityLevel":
							allAudioEncodersSettings[lastEncoderName].QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(encodersFields[i, 1]);
							break;
						case "AudioTNS":
							allAudioEncodersSettings[lastEncoderName].Tns = AudioEncoderSettings.ConvertLabelStringToTns(encodersFields[i, 1]);
							break;
						case "AudioMaxLatency":
							// Bit rate and maximum latency are kept as the raw reply text, without
							// conversion.
							allAudioEncodersSettings[lastEncoderName].MaxLatency = encodersFields[i, 1];
							break;
						case "EncoderStateAudio":
							allAudioEncodersSettings[lastEncoderName].State = AudioEncoderSettings.ConvertLabelStringToState(encodersFields[i, 1]);
							break;

						default:
							break;
					}
				}
				catch
				{
					internalError = true;
				}
			}
			if (internalError == true)
				return CommandStatus.InternalError;
			commandStatus = CommandStatus.OK;

			return commandStatus;
		}

		/// <summary>
		/// Works like GetEncoderSettings. settings is null only on a capability failure, an empty
		/// object if the command fails, and filled from the reply when the reply is treated as
		/// data.
		/// </summary>
		public CommandStatus GetAudioEncoderSettings(string audioEncoderName, out AudioEncoderSettings settings)
		{
			settings = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.Audio);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			settings = new AudioEncoderSettings();
			string command = "AudioEncoder \"" + audioEncoderName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);

			if (commandStatus == CommandStatus.UnknownError)
			{
				settings = new AudioEncoderSettings();
				string[,] audioEncoderFields = GetFields(result);
				settings.AudioEncoderName = audioEncoderName;
				bool internalError = false;
				// Half of Length is the row count of the two-column field array.
				for (int i = 0; i < (audioEncoderFields.Length / 2); i++)
				{
					if ((audioEncoderFields[i, 1] == CommandStatus.Unsupported.ToString()) ||
						(audioEncoderFields[i, 1] == CommandStatus.NotSupported.ToString()) ||
						(audioEncoderFields[i, 1] == CommandStatus.InvalidParameters.ToString()))
						continue;
					try
					{
						switch (audioEncoderFields[i, 0])
						{
							case "Source":
								settings.SourceName = audioEncoderFields[i, 1];
								break;
							case "AudioBitRate":
								settings.BitRate = audioEncoderFields[i, 1];
								break;
							case "AudioStreamFormat":
								settings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(audioEncoderFields[i, 1]);
								break;
							case "AudioProfile":
								settings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(audioEncoderFields[i, 1]);
								break;
							case "AudioQualityLevel":
								settings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(audioEncoderFields[i, 1]);
								break;
							case "AudioTNS":
								settings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(audioEncoderFields[i, 1]);
								break;
							case "AudioMaxLatency":
								settings.MaxLatency = audioEncoderFields[i, 1];
								break;
							case "EncoderStateAudio":
								settings.State = AudioEncoderSettings.ConvertLabelStringToState(audioEncoderFields[i, 1]);
								break;
							default:
								break;
						}
					}
					catch
					{
						internalError = true;
					}
				}
				if (internalError == true)
					return CommandStatus.InternalError;

				commandStatus = CommandStatus.OK;
			}

			return commandStatus;
		}

		/// <summary>
		/// The audio encoder argument is appended only when one is given; passing null creates the
		/// server with the video encoder alone.
		/// </summary>
		public CommandStatus CreateRtspServer(string rtspServerName, string encoderName, string audioEncoderName = null)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			// For example, "Srv", "Enc1" and "Aud1" give: CreateRtspServer "Srv" "Enc1" "Aud1".
			string command = "CreateRtspServer \"" + rtspServerName + "\" \"" + encoderName + "\"";
			if (audioEncoderName != null)
				command += " \"" + audioEncoderName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);
			return commandStatus;
		}

		public CommandStatus RenameRtspServer(string originalRtspServerName, string newRtspServerName)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string command = "RenameRtspServer \"" + originalRtspServerName + "\" \"" + newRtspServerName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);
			return commandStatus;
		}

		public CommandStatus DeleteRtspServer(string rtspServerName)
		{
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string command = "DeleteRtspServer \"" + rtspServerName + "\"";
			string result = SendCommand(command);
			commandStatus = ErrorFromResult(result);

			return commandStatus;
		}

		/// <summary>
		/// Same parsing and sorting as GetAudioEncoderNames, applied to the "RtspServer" reply.
		/// </summary>
		public CommandStatus GetRtspServerNames(out string[] rtspServerNames)
		{
			rtspServerNames = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string result = SendCommand("RtspServer");
			commandStatus = ErrorFromResult(result);

			if (commandStatus == CommandStatus.UnknownError)
			{
				rtspServerNames = result.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
				Array.Sort(rtspServerNames);
				commandStatus = CommandStatus.OK;
			}

			return commandStatus;
		}

		/// <summary>
		/// Only checks that the name turns up in a case-insensitive search of the sorted list.
		/// Unlike GetAudioEncoder, no settings are read, so a found server yields OK.
		/// </summary>
		public CommandStatus GetRtspServer(string rtspServerName, out RtspServer rtspServer)
		{
			rtspServer = null;
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			commandStatus = CommandStatus.NotFound;

			string[] rtspServerNames;
			if (GetRtspServerNames(out rtspServerNames) == CommandStatus.OK)
			{
				CaseInsensitiveComparer comp = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
				if (Array.BinarySearch(rtspServerNames, rtspServerName, comp) >= 0)
				{
					rtspServer = new RtspServer(this, rtspServerName);
					commandStatus = CommandStatus.OK;
				}
			}

			return commandStatus;
		}

		/// <summary>
		/// Reads every RTSP server from "RtspServer /All". Each RTSPServerName row starts a record,
		/// and the rows after it fill that server's own fields or its nested video and audio
		/// encoder settings.
		/// </summary>
		public CommandStatus GetAllRtspServersSettings(out Dictionary<string, RtspServerSettings> allRtspServersSettings)
		{
			allRtspServersSettings = new Dictionary<string, RtspServerSettings>();
			CommandStatus commandStatus = capabilities.IsSupported(Capability.RTSPServer);
			if (commandStatus != CommandStatus.OK)
				return commandStatus;
			string result = SendCommand("RtspServer /All");
			commandStatus = ErrorFromResult(result);
			if (commandStatus != CommandStatus.UnknownError)
				return commandStatus;

			string[,] serversFields = GetFields(result);
			string lastRtspServerName = string.Empty;
			bool internalError = false;
			for (int i = 0; i < serversFields.GetLength(0); i++)
			{
				if ((serversFields[i, 1] == CommandStatus.Unsupported.ToString()) ||
					(serversFields[i, 1] == CommandStatus.NotSupported.ToString()) ||
					(serversFields[i, 1] == CommandStatus.InvalidParameters.ToString()))
					continue;
				try
				{
					switch (serversFields[i, 0])
					{
						case "RTSPServerName":
							lastRtspServerName = serversFields[i, 1];
							allRtspServersSettings.Add(lastRtspServerName, new RtspServerSettings());
							allRtspServersSettings[lastRtspServerName].RtspServerName = lastRtspServerName;
							break;
						case "URL":
							allRtspServersSettings[lastRtspServerName].URL = serversFields[i, 1];
							break;
						case "RTSPState":
							allRtspServersSettings[lastRtspServerName].State = RtspServerSettings.ConvertLabelStringToState(serversFields[i, 1]);
							break;
						case "BasePort":
							// Convert.ToInt32 throws on text that is not an integer or falls
							// outside the Int32 range, and the catch turns that into
							// InternalError. The same applies to Port and MCTTL.
							allRtspServersSettings[lastRtspServerName].BasePort = Convert.ToInt32(serversFields[i, 1]);
							break;
						case "Port":
							allRtspServersSettings[lastRtspServerName].RtspPort = Convert.ToInt32(serversFields[i, 1]);
							break;
						case "Suffix":
							allRtspServersSettings[lastRtspServerName].Suffix = serversFields[i, 1];
							break;
						case "RoutingScheme":
							allRtspServersSettings[lastRtspServerName].RoutingScheme = RtspServerSettings.ConvertLabelStringToRoutingScheme(serversFields[i, 1]);
							break;
						case "EncoderName":
							// Unlike in GetAllEncodersSettings, EncoderName does not start a
							// record here; it names the video encoder of the current server.
							allRtspServersSettings[lastRtspServerName].EncoderSettings.EncoderName = serversFields[i, 1];
							break;
						case "MulticastAddress":
							allRtspServersSettings[lastRtspServerName].MulticastAddress = serversFields[i, 1];
							break;
						case "MCTTL":
							allRtspServersSettings[lastRtspServerName].TimeToLive = Convert.ToInt32(serversFields[i, 1]);
							break;
						case "Source":
							// Plain Source belongs to the video encoder; the audio source comes in
							// the separate SourceAudio row.
							allRtspServersSettings[lastRtspServerName].EncoderSettings.SourceName = serversFields[i, 1];
							break;
						case "Region":
							// Region, FrameSize, Quantization and GOP follow the same
							// Default-or-list rules as in GetAllEncodersSettings.
							string[] region = serversFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((region.Length == 1) && (region[0] == "Default"))
								allRtspServersSettings[lastRtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion("Default", "Default", "Default", "Default");
							else
								allRtspServersSettings[lastRtspServerName].EncoderSettings.Region = new EncoderSettings.EncoderRegion(region[0], region[1], region[2], region[3]);
							break;
						case "FrameSize":
							string[] size = serversFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((size.Length == 1) && (size[0] == "Default"))
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.FrameWidth = "Default";
								allRtspServersSettings[lastRtspServerName].EncoderSettings.FrameHeight = "Default";
							}
							else
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.FrameWidth = size[0];
								allRtspServersSettings[lastRtspServerName].EncoderSettings.FrameHeight = size[1];
							}
							break;
						case "RateControlMode":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.RateControlMode = EncoderSettings.ConvertLabelStringToRateControlMode(serversFields[i, 1]);
							break;
						case "TargetBitRate":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.TargetBitRate = serversFields[i, 1];
							break;
						case "MaxBitRate":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.MaxBitRate = serversFields[i, 1];
							break;
						case "Quantization":
							string[] quantization = serversFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((quantization.Length == 1) && (quantization[0] == "Default"))
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.QpMin = "Default";
								allRtspServersSettings[lastRtspServerName].EncoderSettings.QpMax = "Default";
							}
							else
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.QpMin = quantization[0];
								allRtspServersSettings[lastRtspServerName].EncoderSettings.QpMax = quantization[1];
							}
							break;
						case "Profile":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.H264Profile = EncoderSettings.ConvertLabelStringToH264Profile(serversFields[i, 1]);
							break;
						case "GOP":
							string[] gop = serversFields[i, 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							if ((gop.Length == 1) && (gop[0] == "Default"))
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.IPeriod = "Default";
								allRtspServersSettings[lastRtspServerName].EncoderSettings.PPeriod = "Default";
							}
							else
							{
								allRtspServersSettings[lastRtspServerName].EncoderSettings.IPeriod = gop[0];
								allRtspServersSettings[lastRtspServerName].EncoderSettings.PPeriod = gop[1];
							}
							break;
						case "BitDepth":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.BitDepth = EncoderSettings.ConvertLabelStringToBitDepth(serversFields[i, 1]);
							break;
						case "Chroma":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.Chroma = EncoderSettings.ConvertLabelStringToChroma(serversFields[i, 1]);
							break;
						case "FrameRate":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.FrameRate = EncoderSettings.ConvertLabelStringToFrameRate(serversFields[i, 1]);
							break;
						case "ShowCursor":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.ShowCursor = serversFields[i, 1].Equals("On");
							break;
						case "EncoderState":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.State = EncoderSettings.ConvertLabelStringToEncodingState(serversFields[i, 1]);
							break;
						case "EncodingMode":
							allRtspServersSettings[lastRtspServerName].EncoderSettings.Mode = EncoderSettings.ConvertLabelStringToEncodingMode(serversFields[i, 1]);
							break;
						case "EncoderNameAudio":
							// Audio fields are written into the server's AudioEncoderSettings
							// under the same names used in GetAllAudioEncodersSettings, except for
							// the source row.
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.AudioEncoderName = serversFields[i, 1];
							break;
						case "SourceAudio":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.SourceName = serversFields[i, 1];
							break;
						case "AudioBitRate":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.BitRate = serversFields[i, 1];
							break;
						case "AudioStreamFormat":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.StreamFormat = AudioEncoderSettings.ConvertLabelStringToStreamFormat(serversFields[i, 1]);
							break;
						case "AudioProfile":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.Profile = AudioEncoderSettings.ConvertLabelStringToProfile(serversFields[i, 1]);
							break;
						case "AudioQualityLevel":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.QualityLevel = AudioEncoderSettings.ConvertLabelStringToQualityLevel(serversFields[i, 1]);
							break;
						case "AudioTNS":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.Tns = AudioEncoderSettings.ConvertLabelStringToTns(serversFields[i, 1]);
							break;
						case "AudioMaxLatency":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.MaxLatency = serversFields[i, 1];
							break;
						case "EncoderStateAudio":
							allRtspServersSettings[lastRtspServerName].AudioEncoderSettings.State = AudioEncoderSettings.ConvertLabelStringToState(serversFields[i, 1]);
							break;
						default:
							break;
					}
				}
				catch
				{
					internalError = true;
				}
			}
			if (internalError == true)
				return CommandStatus.InternalError;
			// OK is reported only after a loop in which no row threw.
			commandStatus = CommandStatus.OK;

			return commandStatus;
		}
	}
}
