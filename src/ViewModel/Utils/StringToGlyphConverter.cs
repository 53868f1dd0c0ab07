/*
 * Turns an escaped code-point string into the single character it names, so glyph codes can be
 * bound as text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TALREVIK.ViewModel.Utils
{
    public class StringToGlyphConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(string))
                return null;

            // Characters 3 to 6 are read as four hex digits, so "&#xE10F;" gives U+E10F; a string
            // shorter than seven characters throws.
            return (Char)(int.Parse((value as string).Substring(3, 4), NumberStyles.HexNumber));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
