/*
 * A value converter that binds a bool to Visibility: true gives Visible, while false, null or any
 * non-bool gives Hidden, which keeps the element's layout space, unlike Collapsed. Converting back
 * is not supported and throws.
 */
using System;
using System.Windows.Data;
using System.Windows;


namespace PMCubeExplorer.ETL.UI.Windows
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class HideOnFalseConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool) {
                bool val = (bool)value;
                return val ? Visibility.Visible : Visibility.Hidden;
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
