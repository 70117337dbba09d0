namespace PMCubeExplorer.Visualization.ViewModel.CausalNet.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class CausalNet : global::System.Configuration.ApplicationSettingsBase {
        
        private static CausalNet defaultInstance = ((CausalNet)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new CausalNet())));
        
        public static CausalNet Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int LayoutMarginX {
            get {
                return ((int)(this["LayoutMarginX"]));
            }
            set {
                this["LayoutMarginX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int LayoutMarginY {
            get {
                return ((int)(this["LayoutMarginY"]));
            }
            set {
                this["LayoutMarginY"] = value;
            }
        }
    }
}
