/*
 * Describes one database column by name, type text, primary-key flag and auto-id flag, and raises
 * PropertyChanged with the property's name after each setter stores its value, so bound views can
 * refresh.
 */
namespace PMCubeExplorer.ETL
{
    public class DatabaseAttribute : System.ComponentModel.INotifyPropertyChanged
    {
      

        private string _Name;
        public string Name
        {
            get { return _Name; }
            // The event fires on every assignment, even when the new value equals the old one.
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _Type;
        public string Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                OnPropertyChanged("Type");
            }
        }

        private bool _IsPrimaryKey;
        public bool IsPrimaryKey
        {
            get { return _IsPrimaryKey; }
            set
            {
                _IsPrimaryKey = value;
                OnPropertyChanged("IsPrimaryKey");
            }
        }

        private bool _IsAutoId;
        public bool IsAutoId
        {
            get { return _IsAutoId; }
            set
            {
                _IsAutoId = value;
                OnPropertyChanged("IsAutoId");
            }
        }



        /// <summary>
        /// Assignments go through the properties, so each raises PropertyChanged, but no handler
        /// can be attached yet; isAutoId defaults to false.
        /// </summary>
        public DatabaseAttribute(string name, string type, bool isPrimaryKey, bool isAutoId = false)
        {
           
            Name = name;
            Type = type;
            IsPrimaryKey = isPrimaryKey;
            IsAutoId = isAutoId;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
