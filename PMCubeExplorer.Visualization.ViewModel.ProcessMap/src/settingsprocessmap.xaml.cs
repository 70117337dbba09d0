/*
 * Hosts the process-map settings editor, whose reset button restores the ProcessMap settings to
 * their defaults. Also holds a one-way converter that turns a double into an integer as value * 10
 * + 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    /// <summary>
    /// Interaction logic for settingsprocessmap.xaml
    /// </summary>
    public partial class settingsProcessMap : UserControl
    {
        public settingsProcessMap()
        {
            this.InitializeComponent();
        }

        private void ResetToDefaultClick(object sender, RoutedEventArgs e)
        {
            Properties.ProcessMap.Default.Reset();
        }
    }
    internal class ThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast truncates: 0.5 gives 6, 0.25 gives 3 (from 3.5), and 0 gives 1.
            return (int)(((double)value) * 10 + 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
