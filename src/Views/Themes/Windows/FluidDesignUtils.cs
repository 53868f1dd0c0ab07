/*
 * Builds and holds one static set of theme brushes and colors, and tints a logo image to match.
 * The static constructor creates the cControlStyle instance that the ControlStyle property
 * returns, sets the logo path and calls SetControlsStyle, which fills a large set of brush, color,
 * opacity and thickness properties on that instance with fixed values. A few of those values are
 * picked from the window-active and dark-theme flags on the same instance. ImageColorChange loads
 * an image, paints it in the current AccentBkgColor through ChangeToColor while keeping each
 * pixel's alpha, and stores the result in ControlStyle.ImageColour. The user-preference handler
 * re-runs style setup, then retinting, in that order.
 */
namespace TALREVIK.Views.Themes.Windows
{
    using TALREVIK.Common;
    using TALREVIK.ViewModel.FRMS;
    using TALREVIK.Views.Themes.Windows.Controls;
    using BelbeRio.Base;
    using Microsoft.Win32;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Web;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Brush = System.Windows.Media.Brush;
    using Color = System.Windows.Media.Color;
    using ColorConverter = System.Windows.Media.ColorConverter;


    /// <summary>
    /// All theme state lives in static members, so every instance and every caller of ControlStyle
    /// sees the same cControlStyle object and the same brushes.
    /// </summary>
    public class FluidDesignUtils : NotifyPropertyChange
    {
        private DependencyObject dbObject;
        /// <summary>
        /// Public and reassignable; because the ControlStyle getter reads this field on every call,
        /// a replacement object is seen by all later callers.
        /// </summary>
        public static cControlStyle _cControlStyle;
        public static String sManufacturerLogo = String.Empty;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FluidDesignUtils()
        {
            // Each instance gets its own DependencyObject; nothing in the static theme code reads
            // it.
            this.dbObject = new DependencyObject();
        }

        /// <summary>
        /// Imported by ordinal rather than by exported name, so the ordinal must match the
        /// dwmapi.dll export, and the struct passed by ref must match the layout that export fills
        /// in.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "#127")]
        internal static extern void DwmGetColorizationParameters(ref DWMCOLORIZATIONcolors colors);

        /// <summary>
        /// Releases the GDI bitmap handle created by Bitmap.GetHbitmap in ImageColorChange; without
        /// it each retint would leave one GDI object behind.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FluidDesignUtils()
        {
            // The static constructor runs once, before the first use of any static member or the
            // first instance. Its catch logs and swallows errors, so a failure here does not turn
            // every later use of the type into a TypeInitializationException.
            try
            {
                // Must come before SetControlsStyle: every ControlStyle.X assignment goes through
                // this field, and while it is null they would all throw NullReferenceException.
                _cControlStyle = new cControlStyle();
                // The null-or-empty test is made on a null literal, so it is always true and the
                // path always ends in manufacturer_logo.png.
                ControlStyle.MoneyBackLogo = String.Format("/TALREVIK;component/Views/Themes/Images/OEM/{0}.png", (String.IsNullOrEmpty(null) ? "manufacturer_logo" : String.Empty));
                // Fills the brushes once at startup, so bindings that read ControlStyle find
                // values on first use.
                SetControlsStyle();
            }
            catch (Exception ex)
            {
                // Only this method's own failures reach here, such as the cControlStyle
                // constructor throwing; SetControlsStyle catches and logs its own.
                GlobalObjects.AppLogger.LogException("FluidDesignUtils Static Constructor", ex);
            }
        }

        /// <summary>
        /// Handles a system user-preference change by rebuilding the styles, asking the main
        /// window's view model to refresh the vendor logo, and retinting the logo image. Any
        /// exception, including a failed cast when App.oMainWindowReference or its DataContext is
        /// not of the expected type, is discarded without being logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            try
            {
                // Runs before ImageColorChange so that the retint reads the AccentBkgColor just
                // assigned here, not the previous one.
                SetControlsStyle();
                ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).UpdateVendorLogo();
                ImageColorChange(FluidDesignUtils.ControlStyle.MoneyBackLogo);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetControlsStyle(bool bTheme = true)
        {
            try
            {
                // The assignments below run in order and several properties are set twice, so the
                // last assignment wins. DriverResultTextColor ends as DimGray, textFontColor as
                // the white brush from the second of its two assignments, OverView_textFontColor
                // as a newer white brush, and labelTabPartican as the flag-dependent brush further
                // down.
                ControlStyle.bCustomTheme = true;
                ControlStyle.bCustomTheme_HightContrast = false;
                ControlStyle.bSearchButton = false;

                // Set before the flag-based choices near the end of this method, so those choices
                // read false for bDarkTheme unless the property does otherwise.
                ControlStyle.bDarkTheme = false;
                ControlStyle.TreeViewSelectedBg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#eeeeee"));
                ControlStyle.ToggleButtonSelectedBkgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f"));
                // A chained assignment puts one SolidColorBrush instance into both properties. A
                // frozen copy is not made, so changing Color through one property changes what the
                // other shows.
                ControlStyle.CheckboxBkgColor = ControlStyle.CheckboxBkgColorI = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f"));
                // AccentBkgColor is the color ImageColorChange later uses to paint the logo, so
                // changing it here changes the tinted image on the next retint.
                ControlStyle.AccentBkgColor = ControlStyle.AccentImageColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f"));
                ControlStyle.Close_ButtonBkg_MouseOver = new SolidColorBrush(System.Windows.Media.Colors.Red);
                ControlStyle.RightTickBkg = ControlStyle.CrossTickBKg = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.CloseButtonBkg = ControlStyle.SearchTextCurshorColor = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                ControlStyle.CheckboxTickColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.PrograssBarForGround = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.MainBorderBrushColor_Nag = ControlStyle.ActionBgColorMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.MainBorderBrushColor = ControlStyle.OverViewHoverIcon_textFontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.MainBorderBrushColor_Commoun = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.SettingDriverProBg = ControlStyle.BorderColorSettingTab_Selected = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f"));
                // DriverResultTextColor is replaced by the DimGray assignment further down; only
                // DriverResultIconColor keeps this gray.
                ControlStyle.DriverResultTextColor = ControlStyle.DriverResultIconColor = new SolidColorBrush(Color.FromRgb(145, 145, 145));
                ControlStyle.IsTheamShowDarkLight = false;
                ControlStyle.IssuesCountForGround = new SolidColorBrush(Color.FromRgb(255, 92, 92));
                ControlStyle.CrossTickForground = new SolidColorBrush(Color.FromRgb(242, 140, 131));
                ControlStyle.RightTickForground = new SolidColorBrush(Color.FromRgb(174, 226, 167));
                ControlStyle.WarningTickForground = new SolidColorBrush(System.Windows.Media.Colors.Orange);
                ControlStyle.GridBackColorII = ControlStyle.WarningTick_BorBgColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.GridBackColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#424242"));
                ControlStyle.ToggleButtonBkgColor = ControlStyle.LightDarkModeBKg = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.LightDarkModeColor = System.Windows.Media.Colors.Black;
                ControlStyle.labelTabPartican = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                SolidColorBrush solidColorBrush;
                // The local solidColorBrush carries the same white brush instance across several
                // chained assignments, so the properties that receive it share one object.
                ControlStyle.OverView_textFontColor = ControlStyle.textFontColor = solidColorBrush = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.OverViewHoverMan_textFontColor = ControlStyle.OverViewHover_textFontColor = solidColorBrush;
                ControlStyle.HeaderTitleArroBgColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                // solidColorBrush is now reassigned to a new white brush, so the properties from
                // here on no longer share the instance from the line before.
                ControlStyle.SearchTextFocusBkgColor = ControlStyle.textBackGroundColorGen = ControlStyle.textBackGroundColor = solidColorBrush = new SolidColorBrush(System.Windows.Media.Colors.White);
                // After this line solidColorBrush holds a third white brush; the toggle-button
                // properties on the next line and the checkbox and radio-button properties further
                // down all receive this same instance.
                ControlStyle.RadioBtnNormalBorderColor = ControlStyle.textFontColor = solidColorBrush = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.ToggleButtonTextColor = ControlStyle.ToggleButtonThumbColor = ControlStyle.IsUnChecked_ToggleButtonBorderColor   
                    = ControlStyle.IsChecked_ToggleButtonThumbCenterColor = solidColorBrush;
                ControlStyle.SearchText_grd_BG_Opacity = 0.6;
                ControlStyle.SearchTextBkgColor = ControlStyle.SearchTextFocusBkgColor_IsMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EBEBEB"));
                ControlStyle.textFontColorGen = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.LightDarkColor = (Color)ColorConverter.ConvertFromString("#AEE2A7");
                ControlStyle.textFontColorI = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.textFontColor_Activation = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.HeaderArroForground = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.ActivationButton_TextMouseOver = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.SystemDevice_TextMouseOver = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.textFontColorSettingTab_Selected = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.TabItemSelectedBackground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.TabItemHoverBackground = new SolidColorBrush(Color.FromRgb(32, 22, 30));
                ControlStyle.TabItemNormalHoverForeground = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.TabItem_HoverFocusRect = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF383838"));
                ControlStyle.ButtonSearchNormalBkgColor = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                ControlStyle.OverViewButton_BorderColor = new SolidColorBrush(Color.FromRgb(32, 22, 30));
                ControlStyle.ButtonNormalBkgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D1D9DE"));
                ControlStyle.ButtonHoverBkgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.ButtonHoverForgrndColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.WaterMarkForground = ControlStyle.ButtonBorderColor =new SolidColorBrush((Color)ColorConverter.ConvertFromString("#8A8A8A"));
                ControlStyle.ButtonForgroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.Button_BorderThickness = new Thickness(0.0);
                // Overrides the gray DriverResultTextColor assigned earlier in this method.
                ControlStyle.DriverResultTextColor = ControlStyle.OverViewHoverDesc_textFontColor = new SolidColorBrush(System.Windows.Media.Colors.DimGray);
                ControlStyle.DesableForgBorderCol = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464646"));
                ControlStyle.CloseButton_WhiteColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.ButtonNormalBkgColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.ButtonPressBkgColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                ControlStyle.ButtonHoverBkgColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BDE8B0"));
                ControlStyle.ButtonForgrndColorBlue = ControlStyle.ButtonHoverForgrndColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.ButtonBorderColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333"));
                // Hover border for the blue-named buttons, derived at run time from the accent
                // green by ControlPaint.Light with a coefficient of 0.9 rather than written as a
                // fixed value.
                ControlStyle.ButtonBorderColorHoverBlue = new SolidColorBrush(FluidDesignUtils.ChangeLightness((Color)ColorConverter.ConvertFromString("#AEE2A7"), 0.9f));
                ControlStyle.ButtonForgroundColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.Button_BorderThicknessBlue = new Thickness(0.0);
                ControlStyle.DesableForgBorderColBlue = new SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                ControlStyle.ButtonPressForgrndColorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.CheckBoxForegroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.CheckboxBkgCheckHoverColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                ControlStyle.OverViewButton_Press = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.ButtonPressBkgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.ComboNormalBkgColor = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                ControlStyle.ComboHoverBkgColor = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                ControlStyle.ComboBoxItemBackColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                ControlStyle.ComboBoxBorderColor = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                ControlStyle.ComboBoxBorderColorMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.ComboBoxItemHoverColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#808080"));
                ControlStyle.ComboBoxItemSelectedColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
                ControlStyle.TabButtonMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                // solidColorBrush still holds the white brush from the textFontColor line, so
                // these three properties share that instance with the toggle-button properties.
                ControlStyle.CheckboxForegroundColor = ControlStyle.RadioBtnInnerCircleColor = ControlStyle.RadioBtnTextColor = solidColorBrush;
                ControlStyle.ListViewAlterNetRowBg = ControlStyle.ListViewSelectionRowBg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E6E6FFFF"));
                ControlStyle.OverView_ChartGridBg = ControlStyle.OverViewButton = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.BorderColorSettingTab_Bootom = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#262626"));
                ControlStyle.ListViewHeadeBg = new SolidColorBrush(Color.FromRgb(78, 62, 79));
                ControlStyle.textFontReadOnlyColor = new SolidColorBrush(System.Windows.Media.Colors.DimGray);
                ControlStyle.RadioBtnBkgColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.RadioBtnSelBorderColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.IsCheckMouseOver_RadioBtnBkgColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.IsCheckMouseOver_RadioBtnSelBorderColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.IsCheckMouseOver_RadioBtnInnerCircleColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.IsCheckMouseOverFalse_RadioBtnSelBorderColor = new SolidColorBrush(Colors.White);
                ControlStyle.CheckboxTickColor_MouseOverFalse = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.Scan_Backup_Restore_ForGroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCC"));
                ControlStyle.textBorderKeyFocusGen = ControlStyle.HyperlinkForGroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));
                ControlStyle.HyperlinkMouseOverColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#999999"));
                ControlStyle.HyperlinkPressColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#777777"));
                ControlStyle.Vertical_ScrollBarThumbBkg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#686868"));
                ControlStyle.textBorderNormalGen = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#8A8A8A"));
                ControlStyle.textBorderHoverGen = new SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                ControlStyle.SliderRightBgColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                ControlStyle.SliderButton_HoverBgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#888888"));
                ControlStyle.SliderButton_ForgroundColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.SliderButton_HoverForgroundColor = new SolidColorBrush(System.Windows.Media.Colors.White);

                // On Windows 10 the main grid is made fully transparent and TransBackColor is set
                // to a dark color whose alpha byte is CC (204 of 255, about 80 percent opaque). On
                // other systems the grid gets the same dark color at full opacity, and
                // TransBackColor is left with whatever value it already had.
                if (GlobalObjects.bIsWin10OperatingSys)
                {
                    ControlStyle.TransBackColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CC1c1c1c"));
                    ControlStyle.MainGridTransparentColor = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    ControlStyle.MainGridTransparentColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1c1c1c"));
                }
                // The hover glow uses 80 percent opacity and a radius of 100.
                ControlStyle.GlowTabMouseHoverOpacity = 0.8;
                ControlStyle.GlowTabMouseHoverRadius = 100;
                ControlStyle.TabItemHoverBorder = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AEE2A7"));

                // This line and the flag-based lines below make the same three-way choice: first
                // bIswindowActive, then bDarkTheme. For example, with an active window
                // labelTabPartican is Transparent, and with an inactive window and bDarkTheme
                // false it is White. bIswindowActive is only read here, so the method has to be
                // called again after that flag changes for these brushes to follow it.
                ControlStyle.labelTabPartican = (ControlStyle.bIswindowActive ? new SolidColorBrush(System.Windows.Media.Colors.Transparent) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.Black) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.HeaderBack_ButtonTextNormal = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.ActiveTitleBkgColor = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.Black) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.ActiveTitleBkgColor_Nag = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#808080"));
                ControlStyle.HeaderButtonBkg = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#232a2f")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.Black) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.HeaderTitleForground = ControlStyle.Min_ButtonTextMouseOver = ControlStyle.Min_ButtonTextMouseOverFalse = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.HeaderTitleForground_Nag = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.White)));
                ControlStyle.HeaderButtonTextNormal = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.Black)));
                // A fixed light gray passed through ChangeLightness with a coefficient of 0.2;
                // this one does not depend on the window-active flag.
                ControlStyle.HeaderButtonHoverBkg = new SolidColorBrush(FluidDesignUtils.ChangeLightness((Color)ColorConverter.ConvertFromString("#e6e6e6"), 0.2f));
                ControlStyle.HeaderButtonTextHover = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.HeaderBack_ButtonBkg = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#363636")) : (ControlStyle.bDarkTheme ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#303030")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2b2"))));
                // Every branch passes 0.0 to ChangeDarkness, so the shade comes from
                // ControlPaint.Dark at that coefficient, not from the hex value alone.
                ControlStyle.HeaderBack_ButtonHoverBkg = (ControlStyle.bIswindowActive ? new SolidColorBrush(FluidDesignUtils.ChangeDarkness((Color)ColorConverter.ConvertFromString("#3a3a3a"), 0.0f)) : (ControlStyle.bDarkTheme ? new SolidColorBrush(FluidDesignUtils.ChangeDarkness((Color)ColorConverter.ConvertFromString("#616161"), 0.0f)) : new SolidColorBrush(FluidDesignUtils.ChangeDarkness((Color)ColorConverter.ConvertFromString("#616161"), 0.0f))));
                // Replaces the brush that OverView_textFontColor shared with textFontColor
                // earlier, so the two no longer share an instance.
                ControlStyle.OverView_textFontColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                ControlStyle.Min_ButtonHoverBkg = (ControlStyle.bIswindowActive ? new SolidColorBrush(FluidDesignUtils.ChangeDarkness((Color)ColorConverter.ConvertFromString("#232a2f"), 0.1f)) : (ControlStyle.bDarkTheme ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#111111")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#999a9c"))));
                ControlStyle.HeaderBack_ButtonTextMouseOver = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.Black)));
                ControlStyle.bIswindowActiveBorderColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#aaaaaa"));
                ControlStyle.TabcontrolBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1D1D1D"));
                ControlStyle.Close_ButtonTextMouseOver = (ControlStyle.bIswindowActive ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333")) : (ControlStyle.bDarkTheme ? new SolidColorBrush(System.Windows.Media.Colors.White) : new SolidColorBrush(System.Windows.Media.Colors.Black)));
            }
            catch (Exception ex)
            {
                // An exception stops the remaining assignments, so the properties after the
                // failing line keep their earlier values.
                GlobalObjects.AppLogger.LogException("SetControlsStyle", ex);
            }
        }

        /// <summary>
        /// Reads the desktop window manager's colorization parameters and turns
        /// ColorizationAfterglow into a WPF color. The value is read as packed ARGB with alpha in
        /// the top byte, and opaque replaces that alpha with 255. For example, 0xC4804020 gives
        /// A=0xC4 (or 0xFF when opaque), R=0x80, G=0x40 and B=0x20.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Color GetWindowColorizationColor(bool opaque)
        {
            System.Windows.Media.Color color = new System.Windows.Media.Color();
            FluidDesignUtils.DWMCOLORIZATIONcolors colors = new FluidDesignUtils.DWMCOLORIZATIONcolors();
            // Fills the struct in place; the struct starts zeroed, so a call that writes nothing
            // yields all-zero channels, which the near-black rule below then replaces.
            FluidDesignUtils.DwmGetColorizationParameters(ref colors);
            // Each shift moves one byte down and the byte cast keeps only the low eight bits, so
            // the sign of the int shift has no effect on the channel values.
            color = System.Windows.Media.Color.FromArgb(opaque ? (byte)byte.MaxValue : (byte)((int)colors.ColorizationAfterglow >> 24), (byte)((int)colors.ColorizationAfterglow >> 16), (byte)((int)colors.ColorizationAfterglow >> 8), (byte)((int)colors.ColorizationAfterglow >> 0));
            // Near-white (every channel 250 or above) and near-black (every channel 30 or below)
            // colors are replaced by fixed fallbacks. Those hex strings carry no alpha, so the
            // result is fully opaque whatever opaque was.
            if ((int)color.R >= 250 && (int)color.G >= 250 && (int)color.B >= 250)
                color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#E0E8ED");
            else if ((int)color.R <= 30 && (int)color.G <= 30 && (int)color.B <= 30)
                color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#31353C");
            return color;
        }

        /// <summary>
        /// Converts the WPF color to a System.Drawing color, lightens it with ControlPaint.Light
        /// using coef as the percentage, and converts the channels back one by one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Color ChangeLightness(System.Windows.Media.Color color, float coef)
        {
            System.Drawing.Color light = System.Windows.Forms.ControlPaint.Light(System.Drawing.Color.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B), coef);
            return System.Windows.Media.Color.FromArgb(light.A, light.R, light.G, light.B);
        }

        /// <summary>
        /// The same round trip as ChangeLightness, but through ControlPaint.Dark.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Color ChangeDarkness(System.Windows.Media.Color color, float coef)
        {
            System.Drawing.Color dark = System.Windows.Forms.ControlPaint.Dark(System.Drawing.Color.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B), coef);
            return System.Windows.Media.Color.FromArgb(dark.A, dark.R, dark.G, dark.B);
        }

        /// <summary>
        /// Returns a new bitmap of the same size in which every pixel takes the RGB of c and keeps
        /// its own alpha, so a logo's shape is kept and only its color changes. The alpha of c is
        /// ignored, and the input bitmap is neither changed nor disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap ChangeToColor(Bitmap bmp, System.Drawing.Color c)
        {
            // A new bitmap built from width and height alone is 32bpp ARGB and starts fully
            // transparent, so areas the draw leaves alone stay clear.
            Bitmap bmap = new Bitmap(bmp.Width, bmp.Height);
            using (Graphics gfx = Graphics.FromImage(bmap))
            {
                //create a color matrix object  
                float rate = c.R / 255f;
                float rateG = c.G / 255f;
                float rateB = c.B / 255f;
                // The first three rows are zero, so the source red, green and blue add nothing.
                // The fourth row copies alpha through, and the last row adds the fixed color. For
                // example, c = #232a2f gives offsets 35/255, 42/255 and 47/255, so a pixel with
                // alpha 128 becomes (35, 42, 47) at alpha 128.
                ColorMatrix matrix = new ColorMatrix(new float[][] { new float[5] , new float[5], new float[5], new float[] {0f, 0f, 0f, 1f, 0f },
                new float[] { rate, rateG, rateB,  0f, 1f } });
                ImageAttributes attributes = new ImageAttributes();
                attributes.SetColorMatrix(matrix);
                //draw the original image on the new image  
                //using the color matrix  
                gfx.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width,
               bmp.Height, GraphicsUnit.Pixel, attributes);
            }
            return bmap;
        }

        /// <summary>
        /// Encodes the WPF image as a BMP into memory and builds a GDI+ bitmap from it. The final
        /// copy is needed because a GDI+ bitmap made from a stream still reads from that stream,
        /// and the stream is disposed when the using block ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // The copy stands alone once the stream is disposed; the intermediate bitmap is
                // not disposed here.
                return new System.Drawing.Bitmap(bitmap);
            }
        }
        /// <summary>
        /// Paints the image at the given absolute URI in the current AccentBkgColor and publishes
        /// it as ControlStyle.ImageColour. Any failure, such as a URI that cannot be parsed or
        /// loaded, is logged and ImageColour keeps its previous value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ImageColorChange(string ImageLogeo)
        {
            try
            {
                
                // The string must be an absolute URI, because UriKind.Absolute rejects relative
                // forms.
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageLogeo, UriKind.Absolute));

                // The stride assumes four bytes per pixel, which matches the 32bpp ARGB bitmap the
                // bytes are copied into below. The array holds exactly one such row for each pixel
                // row.
                int strid = bitmapImage.PixelWidth * 4;
                byte[] img = new byte[strid * bitmapImage.PixelHeight];
                bitmapImage.CopyPixels(img, strid, 0); // Copy the image to array

                // For 32bpp the GDI+ row stride equals width times 4, so the flat copy into Scan0
                // lines the rows up with no padding between them.
                Bitmap bmp = new Bitmap(bitmapImage.PixelWidth, bitmapImage.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
                // The bits have to be unlocked before the bitmap is used again; UnlockBits right
                // after this copy does that.
                System.Runtime.InteropServices.Marshal.Copy(img, 0, bmpData.Scan0, img.Length); // Copy the image from the array to Bitmap Data

                bmp.UnlockBits(bmpData);
                // Reads AccentBkgColor as set by SetControlsStyle; its alpha is passed along, but
                // ChangeToColor uses only the red, green and blue channels.
                System.Drawing.Color c = System.Drawing.Color.FromArgb(ControlStyle.AccentBkgColor.Color.A, ControlStyle.AccentBkgColor.Color.R, ControlStyle.AccentBkgColor.Color.G, ControlStyle.AccentBkgColor.Color.B); // RGB Color that you want
                bmp = ChangeToColor(bmp, c);
                MemoryStream ms_ = new MemoryStream();
                bmp.Save(ms_, System.Drawing.Imaging.ImageFormat.Bmp);
                ms_.Position = 0;
                // GetHbitmap creates a new GDI bitmap handle that the caller owns; the finally
                // block below releases it.
                IntPtr hBitmap = bmp.GetHbitmap();
                try
                {
                    // An empty Int32Rect means the whole bitmap. The resulting BitmapSource holds
                    // its own copy of the pixels, so the GDI handle can be deleted right after.
                    ControlStyle.ImageColour = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                         IntPtr.Zero,
                         Int32Rect.Empty,
                         System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    // Runs whether or not the conversion throws, so the handle is released on both
                    // paths.
                    DeleteObject(hBitmap);
                }
                 
            }
            catch (Exception ex)
            {
                // Failures are logged under this method's name and not rethrown, so callers such
                // as the preference handler go on.
                GlobalObjects.AppLogger.LogException("ImageColorChange", ex);
            }
        }
        #region structures
        /// <summary>
        /// Receives the values filled in by the dwmapi import. Its seven uint fields are laid out
        /// in declared order, so their order and count must not change.
        /// </summary>
        public struct DWMCOLORIZATIONcolors
        {
            public uint ColorizationColor;
            public uint ColorizationAfterglow;
            public uint ColorizationColorBalance;
            public uint ColorizationAfterglowBalance;
            public uint ColorizationBlurBalance;
            public uint ColorizationGlassReflectionIntensity;
            public uint ColorizationOpaqueBlend;
        }
        #endregion

        /// <summary>
        /// The single access point the theme code uses for shared style state. It returns the
        /// static field directly, so it is null only if creating cControlStyle in the static
        /// constructor failed.
        /// </summary>
        public static cControlStyle ControlStyle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return FluidDesignUtils._cControlStyle;
            }
        }
    }
}
