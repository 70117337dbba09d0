namespace PMCubeExplorer.Diff.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("Better Snapshot")]
        public string DefaultDiffPlugin {
            get {
                return ((string)(this["DefaultDiffPlugin"]));
            }
            set {
                this["DefaultDiffPlugin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ChangeDiffEdges {
            get {
                return ((bool)(this["ChangeDiffEdges"]));
            }
            set {
                this["ChangeDiffEdges"] = value;
            }
        }
    }
}
