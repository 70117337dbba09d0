namespace PMCubeExplorer.MainV3.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("Log4Net.config")]
        public string LogConfigPath {
            get {
                return ((string)(this["LogConfigPath"]));
            }
            set {
                this["LogConfigPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedConnectionName {
            get {
                return ((string)(this["LastUsedConnectionName"]));
            }
            set {
                this["LastUsedConnectionName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedMetadataFile {
            get {
                return ((string)(this["LastUsedMetadataFile"]));
            }
            set {
                this["LastUsedMetadataFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultExportPath {
            get {
                return ((string)(this["DefaultExportPath"]));
            }
            set {
                this["DefaultExportPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsUseNewVisualization {
            get {
                return ((bool)(this["IsUseNewVisualization"]));
            }
            set {
                this["IsUseNewVisualization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int NumberOfUniqueLabelsWarningThreshold {
            get {
                return ((int)(this["NumberOfUniqueLabelsWarningThreshold"]));
            }
            set {
                this["NumberOfUniqueLabelsWarningThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("256")]
        public int XmlDictionaryReaderQuotasMaxDepth {
            get {
                return ((int)(this["XmlDictionaryReaderQuotasMaxDepth"]));
            }
            set {
                this["XmlDictionaryReaderQuotasMaxDepth"] = value;
            }
        }
    }
}
