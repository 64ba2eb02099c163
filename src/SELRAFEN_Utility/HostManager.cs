using System.Collections.Specialized;
using SELRAFEN_Utility.Properties;

namespace SELRAFEN_Utility
{
    /// <summary>
    /// The hosts the user has typed, kept across runs in the user's settings.
    /// </summary>
    public class HostManager
    {
        public HostManager()
        {
            if (Settings.Default.Hosts == null)
                Settings.Default.Hosts = new StringCollection();
        }

        public StringCollection Hosts
        {
            get { return Settings.Default.Hosts; }
        }

        public bool AddHost(string host)
        {
            if (Hosts.Contains(host))
                return false;
            Hosts.Add(host);
            Settings.Default.Save();
            return true;
        }

        public void ClearHosts()
        {
            // A new collection, not Clear: the host box's CurrencyManager for the old one keeps its
            // old position, which is out of range once a host is added again.
            Settings.Default.Hosts = new StringCollection();
            Settings.Default.Save();
        }
    }
}
