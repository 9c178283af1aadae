namespace WELNOVEL.BelroVex.Service.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=BelroVex;Persist Secu" +
            "rity Info=True;Binary As Guid=False")]
        public string BelroVexConnectionStringLocal {
            get {
                return ((string)(this["BelroVexConnectionStringLocal"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=BelroVex;Persist Secu" +
            "rity Info=True;Binary As Guid=False")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BelroVexConnectionStringDevelopment {
            get {
                return ((string)(this["BelroVexConnectionStringDevelopment"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("User Id=root;Password=<password>;Host=localhost;Database=BelroVex;Persist Secu" +
            "rity Info=True;Binary As Guid=False")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BelroVexConnectionStringProduction {
            get {
                return ((string)(this["BelroVexConnectionStringProduction"]));
            }
        }
    }
}
