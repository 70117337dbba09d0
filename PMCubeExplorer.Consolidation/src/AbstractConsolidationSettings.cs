using System.ComponentModel;

namespace PMCubeExplorer.Consolidation
{
    /// <summary>
    /// Base of the settings that a consolidation plug-in's configurator edits (bound TwoWay) and
    /// that DefaultConsolidationOperation hands to the plug-in's consolidator.
    /// </summary>
    public abstract class AbstractConsolidationSettings : INotifyPropertyChanged
    {
        public abstract bool IsValid();

        public abstract AbstractConsolidationSettings Clone();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
