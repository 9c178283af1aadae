using WELNOVEL.GreatFreeLoveTooCore.Properties;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Impl
{
    /// <summary>
    /// Hands the services the core's own settings, so every service passes the ball after the same time.
    /// </summary>
    public class SettingsConfiguration : IConfiguration
    {
        public int PassGreatFreeLoveToTimeAllowed_Hours
        {
            get { return Settings.Default.PassGreatFreeLoveToTimeAllowed_Hours; }
        }
    }
}
