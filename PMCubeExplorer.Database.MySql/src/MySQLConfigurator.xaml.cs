/*
 * Lets the user edit a MySqlSettings object in a WPF control. The four text boxes get it as
 * DataContext, and the password is copied by hand on each change. Assigning Settings swaps the
 * object and rebinds.
 */
using System.Windows.Controls;

namespace PMCubeExplorer.Database.MySql
{
    public partial class MySqlConfigurator : UserControl, IConnectionConfigurator
    {
        private MySqlSettings MySqlSettings { get; set; }

        public MySqlConfigurator()
        {
            InitializeComponent();
            MySqlSettings = new MySqlSettings();
            InitBinding();
        }

        private void InitBinding()
        {
            // Rerun by the Settings setter so the boxes follow a replaced object rather than the
            // old one.
            DatabaseNameTextBox.DataContext = MySqlSettings;
            ServerNameTextBox.DataContext = MySqlSettings;
            PortTextBox.DataContext = MySqlSettings;
            UserNameTextBox.DataContext = MySqlSettings;
        }

        public IDatabaseSettings Settings
        {
            get { return MySqlSettings; }
            set
            {
                // The value must be a MySqlSettings: "as" gives null otherwise, and the password
                // line below then throws.
                MySqlSettings = value as MySqlSettings;
                InitBinding();
                DatabasePasswordBox.Password = MySqlSettings.Password;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs on each password edit and keeps the settings object in step with the box.
            MySqlSettings.Password = DatabasePasswordBox.Password;
        }

        public void NewSettings()
        {
            // Goes through the setter, so the boxes rebind and the password box is cleared to the
            // new object's password.
            Settings = new MySqlSettings();
        }
    }
}
