/*
 * WPF binding converter that upper-cases string values using the binding's culture.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Gui
{
    public class CaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strValue = value as string;
            if (strValue != null)
            {
                return strValue.ToUpper(culture);
            }
            // Null and any non-string value are passed through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is returned as given, so the original casing is not restored.
            return value;
        }
    }
}
