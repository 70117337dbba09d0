namespace PMCubeExplorer.ProcessDiscovery.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class ProcessModelQuality : global::System.Configuration.ApplicationSettingsBase {
        
        private static ProcessModelQuality defaultInstance = ((ProcessModelQuality)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ProcessModelQuality())));
        
        public static ProcessModelQuality Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int MinNumberOfCasesRepresentativeThreshold {
            get {
                return ((int)(this["MinNumberOfCasesRepresentativeThreshold"]));
            }
            set {
                this["MinNumberOfCasesRepresentativeThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MinNumberOfCasesPossiblyBiasedThreshold {
            get {
                return ((int)(this["MinNumberOfCasesPossiblyBiasedThreshold"]));
            }
            set {
                this["MinNumberOfCasesPossiblyBiasedThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public double MinUsedEventsRatio {
            get {
                return ((double)(this["MinUsedEventsRatio"]));
            }
            set {
                this["MinUsedEventsRatio"] = value;
            }
        }
    }
}
