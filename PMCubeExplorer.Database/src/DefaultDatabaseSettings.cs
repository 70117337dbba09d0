/*
 * Base class for plugin settings that use server, port, database name, user name and password.
 * Each setter stores the value and then raises OnPropertyChanged with the property's name, so
 * bound editors refresh. GetObjectData adds these five fields after the base class's entries,
 * ToString builds a display label, and ClearContent empties the fields.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace PMCubeExplorer.Database
{
    public abstract class DefaultDatabaseSettings: AbstractDatabaseSettings
    {
        private string _Server;
        public string Server { 
            get 
            { 
                return _Server;
            }
           set
            {
                _Server = value;
                // The string passed must match the property name exactly, or listeners bound to
                // Server miss the change.
                OnPropertyChanged("Server");
            } 
        }

        private string _Port;
        /// <summary>
        /// Kept as a string with no checks, so any text, including an empty one, is accepted.
        /// </summary>
        public string Port
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
                OnPropertyChanged("Port");
            }
        }

        private string _DatabaseName;
        public string DatabaseName
        {
            get
            {
                return _DatabaseName;
            }
            set
            {
                _DatabaseName = value;
                OnPropertyChanged("DatabaseName");
            }
        }

        private string _UserName;
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string _Password;
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
                OnPropertyChanged("Password");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base entries are written first so they are kept alongside the fields added here.
            base.GetObjectData(info, context);
            info.AddValue("Server", Server);
            info.AddValue("Port", Port);
            info.AddValue("DatabaseName", DatabaseName);
            info.AddValue("UserName", UserName);
            info.AddValue("Password", Password);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // With Name "Prod", UserName "sa", Server "db1", Port "1433" and DatabaseName "Cube"
            // the label is "Prod (sa@db1:1433/Cube)"; a null field appends nothing, and the
            // password never appears.
            sb.Append(Name).Append(" (").Append(UserName).Append("@").Append(Server).Append(":").Append(Port).Append("/")
                .Append(DatabaseName).Append(")");
            return sb.ToString();
        }

        public override void ClearContent()
        {
            // Every assignment raises its own change notification, so clearing raises five events;
            // Name is left unchanged.
            Server = string.Empty;
            Port = string.Empty;
            DatabaseName = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
        }
    }
}
