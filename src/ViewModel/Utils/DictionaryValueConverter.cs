/*
 * Maps a bound value to an entry of the Values dictionary filled on the converter instance,
 * converting integers to enum members first when the keys are enums.
 */
using System.Windows.Data;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace TALREVIK.ViewModel.Utils
{
    public class DictionaryValueConverter : IValueConverter
    {
        public DictionaryValueConverter()
        {
            Values = new Dictionary<object, object>();
        }

        public Type KeyType { get; set; }
        public Dictionary<object, object> Values { get; set; }


        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {

            // KeyType is inferred from the first key only once and then kept for later calls; with
            // Values empty, First() throws.
            if (KeyType == null)
            {
                // Take the type of the first item key.
                KeyType = Values.Keys.First().GetType();
            }

            // Enum.ToObject turns an underlying integer such as 2 into the matching member of
            // KeyType, so it equals the enum keys stored in Values.
            if (KeyType.IsEnum)
            {
                // get the enum instance using the enum's type
                value = Enum.ToObject(KeyType, value);
            }

            if (Values.ContainsKey(value))
                return Values[value];

            // UnsetValue makes the binding use its FallbackValue or the target property's default.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
