/*
 * Turns a bound path string into a BitmapImage loaded from a relative URI, so image sources can be
 * bound to path strings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Converter to pass from a String which contain the path to an ImageSource object
    /// </summary>
    public class PathToImageSourceConverter : IValueConverter
    {

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                string path = value as string;
                // The path is always read as relative, so an absolute path such as C:\x.png makes
                // the Uri constructor throw; a non-string value becomes a null path, which also
                // throws.
                return new BitmapImage(new Uri(string.Format(@"{0}", path), UriKind.Relative));
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
