/*
 * Looks up the converter parameter as a key in a bound Dictionary<string, string> and returns the
 * matching value for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
    public class DictionaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dictionary = value as Dictionary<string, string>;

            // Any other bound type, including other dictionary types, or a non-string parameter
            // yields null.
            if (dictionary == null || !(parameter is string))
                return null;

            string returnValue;
            // The TryGetValue result is ignored because a missing key leaves returnValue null,
            // which is then returned.
            dictionary.TryGetValue((string)parameter, out returnValue);
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
