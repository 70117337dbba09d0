namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap.Properties
{
    


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    public sealed partial class ProcessMap : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static ProcessMap defaultInstance = ((ProcessMap)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ProcessMap())));
        
        public static ProcessMap Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int NodeWidth
        {
            get
            {
                return ((int)(this["NodeWidth"]));
            }
            set
            {
                this["NodeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("36")]
        public int NodeHeight
        {
            get
            {
                return ((int)(this["NodeHeight"]));
            }
            set
            {
                this["NodeHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int BorderThickness
        {
            get
            {
                return ((int)(this["BorderThickness"]));
            }
            set
            {
                this["BorderThickness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("14")]
        public int FontSize
        {
            get
            {
                return ((int)(this["FontSize"]));
            }
            set
            {
                this["FontSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("52")]
        public int ClusterHeight
        {
            get
            {
                return ((int)(this["ClusterHeight"]));
            }
            set
            {
                this["ClusterHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("24")]
        public int MarkerSize
        {
            get
            {
                return ((int)(this["MarkerSize"]));
            }
            set
            {
                this["MarkerSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsShowEdgeLabel
        {
            get
            {
                return ((bool)(this["IsShowEdgeLabel"]));
            }
            set
            {
                this["IsShowEdgeLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int LayoutMarginX
        {
            get
            {
                return ((int)(this["LayoutMarginX"]));
            }
            set
            {
                this["LayoutMarginX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int LayoutMarginY
        {
            get
            {
                return ((int)(this["LayoutMarginY"]));
            }
            set
            {
                this["LayoutMarginY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDrawCurvedArcs
        {
            get
            {
                return ((bool)(this["IsDrawCurvedArcs"]));
            }
            set
            {
                this["IsDrawCurvedArcs"] = value;
            }
        }
    }
}
