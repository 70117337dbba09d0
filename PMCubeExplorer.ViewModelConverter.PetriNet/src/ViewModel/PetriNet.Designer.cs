namespace PMCubeExplorer.Visualization.ViewModel.PetriNet.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class PetriNet : global::System.Configuration.ApplicationSettingsBase {
        
        private static PetriNet defaultInstance = ((PetriNet)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PetriNet())));
        
        public static PetriNet Default {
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
