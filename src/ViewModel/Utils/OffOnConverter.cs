/*
 * Chooses a ToggleSwitch's off or on label for display. The switch itself must be passed as the
 * converter parameter, and the bound value is never read.
 */
using TALREVIK.Views.Controls;
using System;
using System.Windows;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
    public class OffOnConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
        {
            var oSwitch = (ToggleSwitch)parameter;

            // Anything other than true, including a null IsChecked, selects OffLabel.
            if (oSwitch.IsChecked != true)
                return oSwitch.OffLabel;
            else
             return oSwitch.OnLabel;
        }

        public object ConvertBack(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
