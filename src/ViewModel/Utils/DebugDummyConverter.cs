/*
 * Pass-through converter that stops in the debugger on every conversion in either direction, so a
 * binding's values can be inspected; values are returned unchanged.
 */
using System;
using System.Diagnostics;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
    public class DebugDummyConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Debugger.Break();
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Debugger.Break();
            return value;
        }

        #endregion
    }
}
