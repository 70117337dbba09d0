/*
 * A WPF control that edits an OracleSettings object. The text boxes take that object as their data
 * context. The password box is copied by hand in both directions. Assigning Settings rebinds the
 * text boxes and fills the box with the stored password, and typing in the box writes back through
 * PasswordChanged.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Database;
using Microsoft.Win32;

namespace PMCubeExplorer.Database.Oracle
{
    public partial class OracleConfigurator : UserControl, IConnectionConfigurator
    {
        public OracleConfigurator()
        {
            InitializeComponent();
            // The settings object has to exist before InitBinding runs, because InitBinding hands
            // it to each text box as its data context.
            OracleSettings = new OracleSettings();
            InitBinding();
        }

        /// <summary>
        /// Sets the data context of each control to be set with only 
        /// the OracleSettings
        /// </summary>
        private void InitBinding()
        {
            // Only the text boxes are bound here; the password box gets its value from the
            // Settings setter instead.
            DatabaseNameTextBox.DataContext = OracleSettings;
            ServerNameTextBox.DataContext = OracleSettings;
            PortTextBox.DataContext = OracleSettings;
            UserNameTextBox.DataContext = OracleSettings;
        }

        private OracleSettings OracleSettings { get; set; }

        public IDatabaseSettings Settings
        {
            get { return OracleSettings; }
            set
            {
                OracleSettings = value as OracleSettings;
                InitBinding();
                //Update PasswordBox password
                DatabasePasswordBox.Password = OracleSettings.Password;
            }
        }

        /// <summary>
        /// Bind PasswordBox to OracleSettings password
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            OracleSettings.Password = ((PasswordBox)sender).Password;
        }

        public void NewSettings()
        {
            // This goes through the Settings setter rather than the property, so the text boxes
            // rebind to the new object and the password box is refilled from its password.
            Settings = new OracleSettings();
        }
    }

}
