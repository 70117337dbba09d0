using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace PMCubeExplorer.Commons.Enumerations
{
    /// <summary>
    /// WPF converter that shows enum members by their Description text and maps that text back to
    /// the member. T is expected to be an enum type.
    /// </summary>
    public abstract class AbstractEnumValueConverter<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // we need to check if our object is the same type as our generic object.
            if (value is T)
            {
                // we have an object of type T, lets see if it is in our enum.
                FieldInfo fieldInfo = typeof(T).GetField(value.ToString());
                // GetField returns null when the value has no named member, such as an undefined
                // number. In that case the plain ToString text is shown.
                if (fieldInfo != null)
                {
                    // we found it within our enum, lets see if it has a Description, if it does return the desription value, otherwise return the ToString() value.
                    string description = GetDescription(fieldInfo);

                    return description ?? value.ToString();
                }
            }
            // Values that are not of type T are shown by their own ToString.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Array values = Enum.GetValues(typeof(T));

            foreach (object o in values)
            {
                FieldInfo fieldInfo = typeof(T).GetField(o.ToString());
                if (fieldInfo == null)
                    continue;
                string description = GetDescription(fieldInfo);
                if (description == null)
                    continue;
                // The match is exact and case-sensitive. If two members share a description, the
                // first in Enum.GetValues order wins.
                if (description == value.ToString())
                {
                    return o;
                }
            }
            // Members without a Description can never be converted back. Unmatched text yields
            // null.
            return null;
        }

        private string GetDescription(FieldInfo fieldInfo)
        {
            // Only the first Description is read, because the attribute cannot be applied more
            // than once.
            Description[] descriptions = fieldInfo.GetCustomAttributes(typeof(Description), true) as Description[];
            if (descriptions.Length > 0)
            {
                return descriptions[0].FieldDescription;
            }

            return null;
        }
    }
}
