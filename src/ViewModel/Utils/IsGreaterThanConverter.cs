/*
 * Reports whether a bound int is greater than a limit passed as the converter parameter.
 */
using System;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
 public class IsGreaterThanConverter : IValueConverter
 {
  #region IValueConverter Members

  public object Convert(object value, Type targetType,
   object parameter, System.Globalization.CultureInfo culture)
  {
   var number = (int)(value);
   // Both value and parameter must be boxed ints; a string parameter, as plain markup text gives,
   // makes this cast throw.
   var limit = (int)(parameter);
   return number > limit;
  }

  public object ConvertBack(object value, Type targetType,
   object parameter, System.Globalization.CultureInfo culture)
  {
   return null;
  }

  #endregion
 }
}
