/*
 * Maps a bound value to Visibility so that an element shows only while the value is null and
 * collapses otherwise; conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace PMCubeExplorer.MainV3.Converters
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    class VisibleOnNullConverter : IValueConverter
    {
        /// <summary>
        /// A null source yields Visible, and any non-null object, even a zero or false, yields
        /// Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            return value == null ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
