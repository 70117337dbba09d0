/*
 * Turns FilterOperator values into the comparison symbols shown in WPF bindings and parses those
 * symbols back. The two switches are inverses for the six listed operators; for example,
 * GreaterThanOrEqualTo becomes ">=" and ">=" becomes GreaterThanOrEqualTo again.
 */
using System;
using System.Windows.Data;
using PMCubeExplorer.DataSelection.Filter;

namespace PMCubeExplorer.MainV3.Converters
{
    [ValueConversion(typeof(FilterOperator), typeof(string))]
    public class FilterOperatorConverters : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direct cast throws when value is null or not a FilterOperator. Any unlisted
            // operator falls to the empty string, which ConvertBack does not map back to an
            // operator.
            switch ((FilterOperator)value)
            {
                case FilterOperator.EqualTo:
                    return "=";
                case FilterOperator.GreaterThanOrEqualTo:
                    return ">=";
                case FilterOperator.GreaterThan:
                    return ">";
                case FilterOperator.LessThanOrEqualTo:
                    return "<=";
                case FilterOperator.LessThan:
                    return "<";
                case FilterOperator.NotEqualTo:
                    return "!=";
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast accepts null but throws on a non-string. Any unmatched text, including
            // null, an empty string or a padded symbol such as " = ", returns null rather than a
            // default operator.
            var stringValue = (string)value;
            switch (stringValue)
            {
                case "=":
                    return FilterOperator.EqualTo;
                case ">=":
                    return FilterOperator.GreaterThanOrEqualTo;
                case ">":
                    return FilterOperator.GreaterThan;
                case "<=":
                    return FilterOperator.LessThanOrEqualTo;
                case "<":
                    return FilterOperator.LessThan;
                case "!=":
                    return FilterOperator.NotEqualTo;
                default:
                    return null;
            }
        }
    }
}
