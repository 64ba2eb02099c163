using System.Reflection;
using static NetworkAPI.Appliance;

namespace SELRAFEN_Utility
{
    /// <summary>
    /// A board as the form shows it: the appliance's board information and whether the user has
    /// edited it since it was read.
    /// </summary>
    public class SELRAFENBoardInformation : SELRAFENInfo
    {
        public SELRAFENBoardInformation()
        {
        }

        public SELRAFENBoardInformation(SELRAFENInfo board)
        {
            foreach (PropertyInfo property in typeof(SELRAFENInfo).GetProperties())
                property.SetValue(this, property.GetValue(board));
        }

        public bool IsChanged { get; set; }
    }
}
