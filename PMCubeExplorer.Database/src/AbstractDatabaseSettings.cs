using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Database
{
    /// <summary>
    /// Base of every plug-in's connection settings; DBService keeps them with the XmlSerializer,
    /// which needs the parameterless constructor and the public read/write properties.
    /// </summary>
    [Serializable]
    public abstract class AbstractDatabaseSettings : IDatabaseSettings, INotifyPropertyChanged
    {
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public abstract Type PluginType { get; }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", Name);
        }

        public abstract void ClearContent();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
