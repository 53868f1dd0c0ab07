/*
 * Formats a bound DateTime as short date and short time for display, and gives an empty string
 * when nothing is bound.
 */
using System;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ToString("g") uses the current thread culture, not the culture argument passed to
            // Convert.
            if (value != null)
                return ((DateTime)value).ToString("g"); //Short date and short time
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
