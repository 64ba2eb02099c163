using System.Collections.Generic;
using System.Linq;
using NetworkAPI;
using static NetworkAPI.Appliance;

namespace SELRAFEN_Utility
{
    /// <summary>
    /// The one appliance host the program is connected to, on Appliance.DefaultPort.
    /// </summary>
    public static class ApplianceController
    {
        private static Appliance appliance;

        public static bool Connect(string host)
        {
            Appliance connecting = new Appliance(host, Appliance.DefaultPort);
            appliance = connecting;
            return connecting.Connect() == CommandStatus.OK;
        }

        /// <summary>
        /// Closes the connection being made, so that a Connect waiting on the host returns false.
        /// </summary>
        public static void CancelConnect()
        {
            Disconnect();
        }

        public static bool IsConnected()
        {
            return appliance != null && appliance.IsReady;
        }

        public static void Disconnect()
        {
            if (appliance != null)
                appliance.Disconnect();
        }

        public static List<SELRAFENBoardInformation> GetBoards()
        {
            SELRAFENInfo[] boards;
            appliance.GetSELRAFENBoards(out boards);
            return (boards ?? new SELRAFENInfo[0]).Select(b => new SELRAFENBoardInformation(b)).ToList();
        }

        /// <summary>
        /// Sends the network settings of each changed board and returns the first failure.
        /// </summary>
        public static CommandStatus SetBoards(List<SELRAFENBoardInformation> boards)
        {
            foreach (SELRAFENBoardInformation board in boards.Where(b => b.IsChanged))
            {
                CommandStatus status = appliance.SetSELRAFENBoards(board);
                if (status != CommandStatus.OK)
                    return status;
            }
            return CommandStatus.OK;
        }
    }
}
