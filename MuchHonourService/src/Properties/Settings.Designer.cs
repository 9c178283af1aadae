namespace WELNOVEL.MuchHonourService.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=MuchHonour;Persist Secur" +
            "ity Info=True;Binary As Guid=False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string MuchHonourConnectionStringLocal {
            get {
                return ((string)(this["MuchHonourConnectionStringLocal"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=MuchHonour;Persist Secu" +
            "rity Info=True;Binary As Guid=False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string MuchHonourConnectionStringDevelopment {
            get {
                return ((string)(this["MuchHonourConnectionStringDevelopment"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=MuchHonour;Persist Secur" +
            "ity Info=True;Binary As Guid=False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string MuchHonourConnectionStringProduction {
            get {
                return ((string)(this["MuchHonourConnectionStringProduction"]));
            }
        }
    }
}
