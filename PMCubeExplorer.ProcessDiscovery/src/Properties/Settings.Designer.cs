namespace PMCubeExplorer.ProcessDiscovery.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProcessDiscoveryPlugin {
            get {
                return ((string)(this["DefaultProcessDiscoveryPlugin"]));
            }
            set {
                this["DefaultProcessDiscoveryPlugin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultMinerSettingsFileName {
            get {
                return ((string)(this["DefaultMinerSettingsFileName"]));
            }
            set {
                this["DefaultMinerSettingsFileName"] = value;
            }
        }
    }
}
