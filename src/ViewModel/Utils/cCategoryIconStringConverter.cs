/*
 * Maps a category name to an icon path by asking the driver scanner reached through the main
 * window's view model. A fixed default SVG path is returned whenever the value is not a string or
 * the lookup fails.
 */
using System;
using System.Windows.Data;
using System.Web;
using TALREVIK.ViewModel.FRMS;

namespace TALREVIK.ViewModel.Utils
{
    public class cCategoryIconStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The is check already rules out null, so the null test only restates it.
            if (value != null && value is string)
            {
                try
                {
                    // A null window reference, a DataContext that is not a MainWindowViewModel, or
                    // a null scanner throws here and ends in the catch below, which returns the
                    // default icon.
                    return ((MainWindowViewModel)((System.Windows.FrameworkElement)App.oMainWindowReference).DataContext)
                        .oMainScanner.oDriverScanner.GetCategoryIconString(value.ToString());
                }
                catch (Exception)
                {
                    return "media/svg/bitlogo.svg";
                }

            }
            else
                return "media/svg/bitlogo.svg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
