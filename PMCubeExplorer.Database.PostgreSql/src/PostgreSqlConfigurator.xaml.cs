/*
 * Editor control for PostgreSQL connection settings. It holds one PostgreSqlSettings object and
 * makes it the DataContext of the database, server, port and user name text boxes. The password is
 * not bound this way, so it is copied by hand between the password box and the object.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Database.PostgreSql;

namespace PMCubeExplorer.Database.PostgreSql
{
    /// <summary>
    /// Interaction logic for PostgreSqlConfigurator.xaml
    /// </summary>
    public partial class PostgreSqlConfigurator : UserControl , IConnectionConfigurator
    {
        public PostgreSqlConfigurator()
        {
            InitializeComponent();
            PostgreSqlSettings = new PostgreSqlSettings();
            // This must run after the settings object is created, or the text boxes get a null
            // DataContext.
            InitBinding();
        }

        void InitBinding()
        {
            DatabaseNameTextBox.DataContext = PostgreSqlSettings;
            ServerNameTextBox.DataContext = PostgreSqlSettings;
            PortTextBox.DataContext = PostgreSqlSettings;
            UserNameTextBox.DataContext = PostgreSqlSettings;
        }

        PostgreSqlSettings PostgreSqlSettings { get; set; }

        public IDatabaseSettings Settings
        {
            get { return PostgreSqlSettings; }
            set 
            {
                this.PostgreSqlSettings = value as PostgreSqlSettings;
                // Rebinding is needed because the text boxes still point at the previous settings
                // object.
                InitBinding();

                DatabasePasswordBox.Password = this.PostgreSqlSettings.Password;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Each edit in the password box is written straight into the current settings object.
            PostgreSqlSettings.Password = DatabasePasswordBox.Password;
        }

        public void NewSettings()
        {
            this.Settings = new PostgreSqlSettings();
        }
    }
}
