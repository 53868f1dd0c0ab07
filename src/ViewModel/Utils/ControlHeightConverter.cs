/*
 * Works out the height left for a sub-control. When a total height is passed as the converter
 * parameter, the bound height is subtracted from it; otherwise the bound height is returned
 * unchanged. Only the one-way conversion does anything.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.ViewModel.Utils
{
    public class ControlHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double controlHeight = Double.NaN;
            double subControlHeight = Double.NaN;


            if (value != null)
            {
                controlHeight = System.Convert.ToDouble(value);
                if (parameter != null)
                {
                    // Example: parameter 400 and bound value 120 give 280. A bound value larger
                    // than the parameter gives a negative height.
                    subControlHeight = System.Convert.ToDouble(parameter) - controlHeight;
                }
                else
                {
                    subControlHeight = controlHeight;
                }
            }
            else
            {
                subControlHeight = System.Convert.ToDouble(parameter);
            }

            return subControlHeight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
