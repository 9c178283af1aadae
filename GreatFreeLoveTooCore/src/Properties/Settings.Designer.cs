namespace WELNOVEL.GreatFreeLoveTooCore.Properties {
    
    
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int TickPassGreatFreeLoveToTimer_Seconds {
            get {
                return ((int)(this["TickPassGreatFreeLoveToTimer_Seconds"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("48")]
        public int PassGreatFreeLoveToTimeAllowed_Hours {
            get {
                return ((int)(this["PassGreatFreeLoveToTimeAllowed_Hours"]));
            }
        }
    }
}
