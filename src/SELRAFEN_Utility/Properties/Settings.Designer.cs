namespace SELRAFEN_Utility.Properties
{
    /// <summary>
    /// The user's settings, saved per user across runs.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        public global::System.Collections.Specialized.StringCollection Hosts
        {
            get { return (global::System.Collections.Specialized.StringCollection)this["Hosts"]; }
            set { this["Hosts"] = value; }
        }
    }
}
