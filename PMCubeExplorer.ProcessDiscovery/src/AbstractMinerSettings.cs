using System.ComponentModel;

namespace PMCubeExplorer.ProcessDiscovery
{
    /// <summary>
    /// Settings of one miner, edited by its configurator and saved with the DataContractSerializer
    /// (public read/write properties of a subclass with a parameterless constructor).
    /// </summary>
    public abstract class AbstractMinerSettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Throws when a value is out of range.
        /// </summary>
        public abstract void Validate();

        public abstract AbstractMinerSettings Clone();
    }
}
