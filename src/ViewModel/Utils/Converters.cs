/*
 * Turns bound values into display text and color strings for WPF bindings. cStringConverter and
 * cEnumStringConverter fetch text through StringLoader, keyed either by the binding parameter or
 * by enum metadata from EnumHelper. cEnumValueConverter moves values between an enum and its
 * underlying integer in both directions. cColorSetter picks one of the cUIConverters color strings
 * from the bound value and an eColorType parameter. The converters keep no state, and most
 * failures become marker strings instead of exceptions.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Colors are held as hex or named strings. Several names share one value: the error image and
    /// error text constants are both "#F76132", so editing one leaves the other unchanged.
    /// </summary>
    public class cUIConverters
    {
        public const string ERRORIMG_COLOR = "#F76132";//Red
        public const string SAFEIMG_COLOR = "#00CC6A";//Green
        public const string ERROR_MODERATE_IMG_COLOR = "#FFC02D";//Yellow
        public const string NOTSTARTEDTXT1_COLOR = "Grey";
        public const string ERRORTXT1_COLOR = "#F76132";
        public const string SAFETXT1_COLOR = "#00CC6A";//Green
        /// <summary>
        /// This is static rather than const because a Color struct cannot be a C# constant. It is
        /// the only member here that holds a Color instead of a string.
        /// </summary>
        public static Color SAFETXT1_COL_COLOR = Color.FromRgb((byte)13, (byte)244, (byte)169);
        public const string SAFETXT2_COLOR = "#00CC6A";
        public const string SAFETXT_GRAY_COLOR = "#6C6C6C";
        public const string SAFETXT_BLACK_COLOR = "#000";
        public const string EXCEPTION_COLOR = "Red";

        public const string HEADING_GRAY_COLOR = "#6C6C6C";
        public const string HEADING_MODERATE_COLOR = "#F76132";
        public const string HEADING_LOW_COLOR = "#008706";
        /// <summary>
        /// cColorSetter's Level case returns this when the bound value is null or not an
        /// eScanStatus.
        /// </summary>
        public const string STARTUP_INVALID_COLOR = "#7f7f7f";
    }

    /// <summary>
    /// Treats the binding parameter as a resource key, optionally formatted with the bound value.
    /// </summary>
    public class cStringConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string parameter always wins, even when the value is an enum. The enum title path
            // below runs only when no parameter is given.
            if (parameter != null && parameter is string)
            {
                try
                {
                    // Example: int 5 with key "X" uses GetString("X") as a format string with "5"
                    // as {0}. A long is first passed through NativeWin32Calls.GetFormattedSize,
                    // and an enum supplies its numeric value. Any other value, including null,
                    // returns the looked-up string unformatted.
                    if (value is int || value is long)
                        return string.Format(StringLoader.GetString(parameter.ToString()), ((value is long) ? NativeWin32Calls.GetFormattedSize((long)value) : value.ToString()));
                    else if (value is Enum)
                        return string.Format(StringLoader.GetString(parameter.ToString()), (int)value);
                    else
                        return StringLoader.GetString(parameter.ToString());
                }
                catch (Exception)
                {
                    // Any exception from lookup or formatting ends here, for example a looked-up
                    // string containing {1} when only one argument is given. The result is "Err:"
                    // followed by the key.
                    return "Err:" + parameter;
                }
            }
            else if (parameter == null && value != null && value is Enum)
            {
                return StringLoader.GetString(EnumHelper.TitleOf((Enum)value));
            }
            // Reached for a non-string parameter, or for no parameter with a null or non-enum
            // value.
            return "No string found";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: writing back to the source yields null.
            return null;
        }
    }

    /// <summary>
    /// A numeric parameter chooses which piece of enum metadata to show.
    /// </summary>
    public class cEnumStringConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum)
            {
                try
                {
                    if (parameter != null)
                    {
                        // int.TryParse writes 0 on failure, so the initial 1 does not survive a
                        // bad parse. Parameter "abc" gives lType 0 and the default "No string
                        // found", while a missing parameter skips this block and takes the title
                        // lookup below.
                        int lType = 1;
                        int.TryParse(parameter.ToString(), out lType);
                        switch (lType)
                        {
                            case 1: return StringLoader.GetString(EnumHelper.TitleOf((Enum)value));
                            case 2: return StringLoader.GetString(EnumHelper.DescriptionOf((Enum)value));
                            // Case 3 returns the description directly, without passing it through
                            // StringLoader as cases 1, 2 and 4 do.
                            case 3: return EnumHelper.DescriptionOf((Enum)value);
                            case 4: return StringLoader.GetString(EnumHelper.GeneralOf((Enum)value));
                            default: return "No string found";
                        }
                    }
                    return StringLoader.GetString(EnumHelper.TitleOf((Enum)value));
                }
                catch (Exception)
                {
                    // Any failure in the lookups above yields "Err".
                    return "Err";
                }
            }
            else if (value != null && value is int)
            {
                try
                {
                    // A plain int is read as eScanCompletedlevel. The cast accepts any int, so 42
                    // still reaches TitleOf even with no member of that value, and any exception
                    // there gives "Inv-Val".
                    return StringLoader.GetString(EnumHelper.TitleOf((cUIEnum.eScanCompletedlevel)(int)value));
                }
                catch (Exception)
                {
                    return "Inv-Val";
                }
            }
            return "No string found";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way, like cStringConverter.
            return null;
        }

    }

    /// <summary>
    /// Moves values between an enum and its underlying integer, in whichever direction the target
    /// type asks for.
    /// </summary>
    public class cEnumValueConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // For an enum target, Enum.ToObject builds the member from an integer or enum value; 2
            // becomes the target enum's member valued 2. A non-integral value such as a string
            // makes Enum.ToObject throw ArgumentException, which is not caught here.
            if (targetType.IsEnum)
                return Enum.ToObject(targetType, value);

            // For a non-enum target with an enum value, the result is the underlying number
            // whatever targetType is. An int-backed member becomes its int.
            if (value.GetType().IsEnum)
                return System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));

            // A non-enum value bound to a non-enum target gives null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack reuses Convert, so one binding gets the integer forward and the enum
            // back under the same rules.
            return Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>
    /// Maps a bound value plus an eColorType parameter to a cUIConverters color string. An empty
    /// string means no color was chosen.
    /// </summary>
    public class cColorSetter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int lValue = 0;
            string lRetVal = string.Empty;
            try
            {
                // Only int values fill lValue. Enums and other values leave it 0, so the
                // count-style rules give green for them.
                if (value is int)
                    lValue = (int)value;
                // Without an eColorType parameter, the plain int rule in the else branch applies.
                if (parameter != null && parameter is eColorType)
                {
                    switch ((eColorType)parameter)
                    {
                        // CleanPercent leaves lRetVal empty.
                        case eColorType.CleanPercent:
                            break;
                        case eColorType.Image:
                            // Image, Count, Content, the default and the no-parameter path share
                            // one rule: a positive int gives error red, zero or negative gives
                            // safe green. So 3 gives "#F76132" and 0 gives "#00CC6A".
                            lRetVal = (lValue > 0) ? cUIConverters.ERRORIMG_COLOR : cUIConverters.SAFEIMG_COLOR;
                            break;
                        case eColorType.Count:
                            lRetVal = (lValue > 0) ? cUIConverters.ERRORIMG_COLOR : cUIConverters.SAFEIMG_COLOR;
                            break;
                        case eColorType.Content:
                            lRetVal = (lValue > 0) ? cUIConverters.ERRORIMG_COLOR : cUIConverters.SAFEIMG_COLOR;
                            break;
                        case eColorType.Level:
                            // Level reads the value as eScanStatus. NotStarted and the three
                            // *Started states map to grey, ScanCompletedFound maps to the error
                            // color, and any other status gives an empty string.
                            lRetVal = (value != null && value is cUIEnum.eScanStatus) ?
                                        ((cUIEnum.eScanStatus)value) ==
                                        cUIEnum.eScanStatus.NotStarted ? cUIConverters.NOTSTARTEDTXT1_COLOR :
                                        (((cUIEnum.eScanStatus)value) == cUIEnum.eScanStatus.ScanStarted ||
                                        ((cUIEnum.eScanStatus)value) == cUIEnum.eScanStatus.CleanStarted ||
                                        ((cUIEnum.eScanStatus)value) == cUIEnum.eScanStatus.DriverInstallStarted) ? cUIConverters.NOTSTARTEDTXT1_COLOR :
                                        ((cUIEnum.eScanStatus)value) == cUIEnum.eScanStatus.ScanCompletedFound ? cUIConverters.ERRORIMG_COLOR :
                                        string.Empty
                                        : cUIConverters.STARTUP_INVALID_COLOR;
                            break;
                        case eColorType.Percent:
                            // A plain int also enters here and is read as eScanCompletedlevel.
                            // None maps to grey, Low to green, Moderate to yellow, High and Severe
                            // to red, and unknown values to empty.
                            if (value != null && (value is cUIEnum.eScanCompletedlevel || value is int))
                            {
                                lRetVal = (cUIEnum.eScanCompletedlevel)value == cUIEnum.eScanCompletedlevel.None ? cUIConverters.NOTSTARTEDTXT1_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Low ? cUIConverters.SAFEIMG_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Moderate ? cUIConverters.ERROR_MODERATE_IMG_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.High ? cUIConverters.ERRORIMG_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Severe ? cUIConverters.ERRORIMG_COLOR :
                                        string.Empty;
                            }
                            else if (value != null && (value is cUIEnum.eDriverScanCompletedlevel || value is int))
                            {
                                // An int is always taken by the branch above, so this branch is
                                // reached only by eDriverScanCompletedlevel values.
                                lRetVal = (cUIEnum.eDriverScanCompletedlevel)value == cUIEnum.eDriverScanCompletedlevel.None ? cUIConverters.NOTSTARTEDTXT1_COLOR :
                                        ((cUIEnum.eDriverScanCompletedlevel)value) == cUIEnum.eDriverScanCompletedlevel.UptoDate ? cUIConverters.SAFEIMG_COLOR :
                                        ((cUIEnum.eDriverScanCompletedlevel)value) == cUIEnum.eDriverScanCompletedlevel.Ignored ? cUIConverters.ERROR_MODERATE_IMG_COLOR :
                                        ((cUIEnum.eDriverScanCompletedlevel)value) == cUIEnum.eDriverScanCompletedlevel.Ancient ? cUIConverters.ERRORIMG_COLOR :
                                        ((cUIEnum.eDriverScanCompletedlevel)value) == cUIEnum.eDriverScanCompletedlevel.Severe ? cUIConverters.ERRORIMG_COLOR :
                                        string.Empty;
                            }
                            break;
                        case eColorType.HeadingPercent:
                            if (value != null && (value is cUIEnum.eScanCompletedlevel || value is int))
                            {
                                // Headings differ from Percent: None maps to the error color
                                // instead of grey, and Low uses HEADING_LOW_COLOR.
                                lRetVal = (cUIEnum.eScanCompletedlevel)value == cUIEnum.eScanCompletedlevel.None ? cUIConverters.ERRORIMG_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Low ? cUIConverters.HEADING_LOW_COLOR :
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Moderate ||
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.High ||
                                        ((cUIEnum.eScanCompletedlevel)value) == cUIEnum.eScanCompletedlevel.Severe ? cUIConverters.ERRORIMG_COLOR :
                                        string.Empty;
                            }
                            break;
                        default:
                            lRetVal = (lValue > 0) ? cUIConverters.ERRORIMG_COLOR : cUIConverters.SAFEIMG_COLOR;
                            break;
                    }
                }
                else
                {
                    lRetVal = (lValue > 0) ? cUIConverters.ERRORIMG_COLOR : cUIConverters.SAFEIMG_COLOR;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a failing cast, returns the named color "Red" and is
                // logged through GlobalObjects.AppLogger with "cColorSetter" as its source.
                lRetVal = cUIConverters.EXCEPTION_COLOR;
                GlobalObjects.AppLogger.LogException("cColorSetter", ex);
            }
            return lRetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way; writing back yields null.
            return null;
        }

    }
}
