/*
 * Runs one fixed session against an appliance: connect, list its boards, create a recording named
 * "Example", then read that recording's settings back, printing each command's status. Only a
 * missing host or a failed connect ends the run early.
 */
using System;
using NetworkAPI;
using static NetworkAPI.Appliance;

namespace NetworkAPIExample
{
    /// <summary>
    /// Connects to the appliance named on the command line, lists its boards, then creates a
    /// recording and reads its settings back.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: NetworkAPIExample.exe <host> [port]");
                // Exit code 2 means bad usage, 1 a failed connect, and 0 that the session ran,
                // whatever statuses the later commands printed.
                return 2;
            }
            // A port that is not a whole number makes int.Parse throw before any connection is
            // tried.
            Appliance appliance = new Appliance(args[0], args.Length > 1 ? int.Parse(args[1]) : DefaultPort);
            CommandStatus status = appliance.Connect();
            Console.WriteLine("Connect: " + status);
            if (status != CommandStatus.OK)
                return 1;

            SELRAFENInfo[] boards;
            Console.WriteLine("Boards: " + appliance.GetSELRAFENBoards(out boards));
            // If the call leaves the array null, the loop runs over an empty array and prints no
            // boards.
            foreach (SELRAFENInfo board in boards ?? new SELRAFENInfo[0])
                Console.WriteLine("  " + board.SerialNumber + " " + board.ProductName + " " + board.IPv4IPAddress + (board.UseDHCP ? " (DHCP)" : string.Empty));

            Console.WriteLine("Create recording: " + appliance.CreateRecording("Example", "Encoder 1", "/media", "example.ts"));
            RecordingSettings settings;
            Console.WriteLine("Recording settings: " + appliance.GetRecordingSettings("Example", out settings));
            if (settings != null)
                Console.WriteLine("  " + settings.FilePath + "/" + settings.FileName + " from " + settings.EncoderSettings.EncoderName + ", " + RecordingSettings.ConvertStateToLabelString(settings.State));
            appliance.Disconnect();
            return 0;
        }
    }
}
