namespace NetworkAPI
{
    using System;
    using System.Text;

    /// <summary>
    /// The Appliance Class will provide methods to manage Encoders and Recordings.
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// Create a Recording with the specified name.
        /// </summary>
        /// <param name="recordingName">The name of the Recording.</param>
        /// <param name="filePath">The path of the Recording.</param>
        /// <param name="fileName">The filename of the Recording.</param>
        /// <param name="encoderName">The name of Hardware or Software Encoder to stream.</param>
        /// <param name="username">UNC server authentication username. Optional</param>
        /// <param name="password">UNC server authentication password. Optional</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus CreateRecording(string recordingName, string encoderName, string filePath, string fileName, string username = null, string password = null)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            // Argument order is name, encoder, path, then file name, which differs from the order
            // of this method's parameters. Each value is quoted.
            string command = "CreateRecording \"" + recordingName + "\" \"" + encoderName + "\" \"" + filePath + "\" \"" + fileName + "\"";
            // Username and password are each optional and appended on their own, so one can be
            // sent without the other. Null leaves the switch out, while an empty string sends an
            // empty quoted value.
            if (username != null)
            {
                command = command + " /Username:\"" + username + "\"";
            }

            if (password != null)
            {
                command = command + " /Password:\"" + password + "\"";
            }

            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Rename a Recording with the specified name to new name.
        /// </summary>
        /// <param name="originalRecordingName">The original name of the Recording.</param>
        /// <param name="newRecordingName">new name of the Recording.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus RenameRecording(string originalRecordingName, string newRecordingName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "RenameRecording \"" + originalRecordingName + "\" \"" + newRecordingName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// Delete a Recording with the specified name.
        /// </summary>
        /// <param name="recordingName">The name of the Recording.</param>
        /// <returns>StatusCode - The command status code.</returns>
        public CommandStatus DeleteRecording(string recordingName)
        {
            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "DeleteRecording \"" + recordingName + "\"";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);

            return status;
        }

        /// <summary>
        /// This method will retrieve the Recording names.
        /// </summary>
        /// <param name="recordingNames">
        /// [output] List of Recording names.
        /// Note that if the method fails, this parameter will always be null.
        /// </param>
        /// <returns>
        /// StatusCode - The command status code.
        /// </returns>
        public CommandStatus GetRecordingNames(out string[] recordingNames)
        {
            recordingNames = null;

            CommandStatus status = this.capabilities.IsSupported(Capability.Recording);
            if (status != CommandStatus.OK)
            {
                return status;
            }

            string command = "Recording";
            string result = this.SendCommand(command);

            status = this.ErrorFromResult(result);
            if (status == CommandStatus.UnknownError)
            {
                // Same parsing as GetStreamingServerNames: one quoted name per line, sorted so the
                // list can be binary searched.
                recordingNames = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

                Array.Sort(recordingNames);

                status = CommandStatus.OK;
            }

            return status;
        }
    }
}
