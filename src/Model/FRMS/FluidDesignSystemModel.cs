/*
 * Builds a complete WPF color palette for the application's controls from the current Windows
 * personalization settings and publishes it through bindable properties. SetControlsStyle reads
 * three per-user registry values through IsUserPredefinedTheme, IsDarkTheme and IsTitleBarEnable,
 * and reads the DWM colorization color through GetWindowColorizationColor. It then assigns the
 * brush, color, thickness and opacity properties, and each setter stores the value and raises a
 * change notification so bound controls repaint. When the theme registry value allows it, a dark
 * or light palette is built around the accent color, with title-bar and header brushes chosen by
 * window activity; otherwise the palette is taken from SystemColors. The constructor runs this
 * once, and setting bIswindowActive runs it again, so every run overwrites the one shared set of
 * fields.
 */
using System;
using System.Data;
using TALREVIK.ViewModel.Utils;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using BelbeRio.Base;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TALREVIK.Model.FRMS
{
    /// <summary>
    /// View model whose properties are binding targets for control styles; it gets
    /// OnPropertyChanged from BaseNotifyViewModel, and every setter below except bIswindowActive
    /// calls it with its own property name.
    /// </summary>
    public class FluidDesignSystemModel : BaseNotifyViewModel
    {

        #region Private Data Members

        /// <summary>
        /// Holds the IsDarkTheme result from the latest run of the accent branch of
        /// SetControlsStyle. The SystemColors branch never updates it, so there it keeps its last
        /// value. The title-bar code reads it to choose black or white colors for an inactive
        /// window.
        /// </summary>
        private bool bDarkTheme = false;
        private eThemType _ThemeType;
        private SolidColorBrush _CrossTickBKg;
        private SolidColorBrush _CrossTickForground;

        private SolidColorBrush _RightTickBkg;
        private SolidColorBrush _RightTickForground;

        private SolidColorBrush _WarningTickForground;
        private SolidColorBrush _WarningTick_BorBgColor;

        private SolidColorBrush _IssuesCountForGround;

        /// <summary>
        /// Set true when SetControlsStyle builds the accent-based palette and false when it builds
        /// the SystemColors palette, so bindings can tell which palette is live.
        /// </summary>
        bool _bCustomTheme = false;
        /// <summary>
        /// Starts true, so the constructor's first SetControlsStyle run picks the active-window
        /// title and header colors; the bIswindowActive setter changes it and then rebuilds the
        /// palette.
        /// </summary>
        bool _bIswindowActive = true;
        /// <summary>
        /// True in the light accent palette and false in the dark one; the SystemColors branch
        /// leaves it unchanged.
        /// </summary>
        private bool _IsTheamShowDarkLight = false;

        private SolidColorBrush _AccentBkgColor;
        private SolidColorBrush _GridBackColor;
        /// <summary>
        /// Both start transparent. In the accent palettes each is replaced only on the
        /// operating-system path that assigns it, and the SystemColors branch sets both to the
        /// window brush, so a later accent run can inherit that brush for TransBackColor.
        /// </summary>
        private SolidColorBrush _TransBackColor = Brushes.Transparent;
        private SolidColorBrush _MainGridTransparentColor = Brushes.Transparent;
        private SolidColorBrush _OverView_ChartGridBg;


        /// <summary>
        /// Typed as Brush because the accent palette fills it from BrushConverter, whose result is
        /// cast to Brush rather than to SolidColorBrush.
        /// </summary>
        private Brush _MainBorderBrushColor;

        /// <summary>
        /// Starts as a white brush until SetControlsStyle picks the title background for the
        /// current activity state.
        /// </summary>
        private SolidColorBrush _ActiveTitleBkgColor = Brushes.White;


        private SolidColorBrush _TabcontrolBackground = Brushes.Transparent;
        private SolidColorBrush _TabItemHoverBorder;
        private SolidColorBrush _TabItemSelectedBackground;
        private SolidColorBrush _TabItemHoverBackground;
        private SolidColorBrush _TabItemNormalHoverForeground;
        private SolidColorBrush _TabItemNormalForeground;
        /// <summary>
        /// Starting hover-glow opacity. The accent palettes overwrite it with 0.8 for dark or 1.0
        /// for light, while the SystemColors branch never touches it, so it stays 0.50 there unless
        /// an accent run happened earlier.
        /// </summary>
        private double _GlowTabMouseHoverOpacity = 0.50;
        /// <summary>
        /// Starting glow radius; the dark accent palette raises it to 100, the light one sets 70
        /// again, and the SystemColors branch leaves it alone.
        /// </summary>
        private int _GlowTabMouseHoverRadius = 70;
        private int _xMousePos;
        private int _xMouseMovePos;
        private Color _TabButtonDownColorEffect1;
        private Color _TabButtonDownColorEffect2;
        private SolidColorBrush _TabButtonMouseOver;


        /// <summary>
        /// Header brushes start white so bindings have a value before the first palette run. Every
        /// completed run of SetControlsStyle replaces them on each of its paths.
        /// </summary>
        private SolidColorBrush _HeaderButtonBkg = new SolidColorBrush(Colors.White);
        private SolidColorBrush _HeaderBack_ButtonBkg = new SolidColorBrush(Colors.White);
        private SolidColorBrush _HeaderButtonHoverBkg;
        private SolidColorBrush _HeaderBack_ButtonHoverBkg;
        private SolidColorBrush _HeaderCloseButtonHoverBkg;
        private SolidColorBrush _HeaderButtonTextNormal = new SolidColorBrush(Colors.White);
        private SolidColorBrush _HeaderButtonTextHover;


        private SolidColorBrush _OverViewButton;


        private Brush _HyperlinkForGroundColor;
        private SolidColorBrush _HyperlinkMouseOverColor;
        private SolidColorBrush _HyperlinkPressColor;

        /// <summary>
        /// Button border thickness: the accent palettes set 0 and the SystemColors palette sets 2.
        /// The press thickness is assigned only in the SystemColors branch (0.5), so until that
        /// branch runs it is the default zero Thickness.
        /// </summary>
        private Thickness _Button_BorderThickness;
        private Thickness _Button_BorderPressThickness;
        private Brush _Scan_Backup_Restore_ForGroundColor;


        private SolidColorBrush _textFontReadOnlyColor;
        private SolidColorBrush _textFontColor;
        private SolidColorBrush _textFontColorGen;

        private SolidColorBrush _OverView_textFontColor;
        private SolidColorBrush _OverViewHover_textFontColor;

        private SolidColorBrush _textBackGroundColor;
        private SolidColorBrush _textBackGroundColorGen;



        private SolidColorBrush _textBorderNormalGen;
        private SolidColorBrush _textBorderHoverGen;
        private SolidColorBrush _textBorderReadOnlyGen;
        private Brush _textBorderKeyFocusGen;

        private SolidColorBrush _labelTabPartican;
        private SolidColorBrush _SearchTextBkgColor;
        /// <summary>
        /// Starts at 0.60. Both accent palettes set 0.60 again, and the SystemColors branch sets 1
        /// so the search backdrop is fully opaque.
        /// </summary>
        private double _SearchText_grd_BG_Opacity = 0.60;
        private SolidColorBrush _SearchTextFocusBkgColor;
        private SolidColorBrush _WaterMarkForground;

        private SolidColorBrush _CheckboxBkgColor;
        private SolidColorBrush _CheckboxBkgColorI;
        private SolidColorBrush _CheckBoxForegroundColor;
        private SolidColorBrush _CheckboxBkgCheckHoverColor;
        private SolidColorBrush _CheckboxTickColor;
        private SolidColorBrush _CheckboxForegroundColor;
        private SolidColorBrush _Checkbox_Border;

        private SolidColorBrush _RadioBtnSelBorderColor;
        private SolidColorBrush _RadioBtnNormalBorderColor;
        private SolidColorBrush _RadioBtnInnerCircleColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnSelBorderColor;
        private SolidColorBrush _IsCheckMouseOverFalse_RadioBtnSelBorderColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnInnerCircleColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnBkgColor;
        private SolidColorBrush _RadioBtnBkgColor;
        private SolidColorBrush _RadioBtnTextColor;

        private SolidColorBrush _ListViewHeadeBg;
        private SolidColorBrush _ListViewAlterNetRowBg;
        private SolidColorBrush _ListViewSelectionRowBg;


        private SolidColorBrush _ComboHoverBkgColor;
        private SolidColorBrush _ComboNormalBkgColor;
        private SolidColorBrush _ComboBoxBorderColor;
        private SolidColorBrush _ComboBoxBorderColorMouseOver;
        private SolidColorBrush _ComboBoxItemBackColor;
        private SolidColorBrush _ComboBoxItemHoverColor;
        private Brush _ComboBoxItemSelectedColor;


        private SolidColorBrush _LightDarkModeBKg;
        /// <summary>
        /// Plain Color values rather than brushes. The accent palette sets them to black or white
        /// by mode, and the SystemColors branch assigns only LightDarkColor, to the system window
        /// color.
        /// </summary>
        private Color _LightDarkModeColor;
        private Color _LightDarkColor;


        private SolidColorBrush _Vertical_ScrollBarThumbBkg;
        private SolidColorBrush _Horizontal_ScrollBarThumbBkg;


        private SolidColorBrush _ToggleButtonBkgColor;
        private SolidColorBrush _ToggleButtonSelectedBkgColor;
        private SolidColorBrush _ToggleButtonThumbColor;
        private SolidColorBrush _ToggleButtonTextColor;
        private SolidColorBrush _IsChecked_ToggleButtonThumbCenterColor;
        private SolidColorBrush _IsUnChecked_ToggleButtonBorderColor;

        private SolidColorBrush _ButtonNormalBkgColor;
        private SolidColorBrush _ButtonSearchNormalBkgColor;
        private SolidColorBrush _ButtonHoverBkgColor;
        private SolidColorBrush _ButtonHoverForgrndColor;
        private SolidColorBrush _DesableForgBorderCol;
        private SolidColorBrush _ButtonForgroundColor;
        private SolidColorBrush _ButtonPressBkgColor;
        private SolidColorBrush _ButtonBorderColor;
        private SolidColorBrush _ButtonBorderPressColor;
        private SolidColorBrush _ButtonBorderColorHover;

        private SolidColorBrush _ButtonNormalBkgColorBlue;
        private SolidColorBrush _ButtonForgrndColorBlue;
        private SolidColorBrush _ButtonHoverForgrndColorBlue;
        private SolidColorBrush _ButtonHoverBkgColorBlue;
        private SolidColorBrush _ButtonBorderColorBlue;
        private SolidColorBrush _ButtonBorderColorHoverBlue;
        private SolidColorBrush _ButtonForgroundColorBlue;
        private SolidColorBrush _ButtonPressBkgColorBlue;
        private Thickness _Button_BorderThicknessBlue;
        private SolidColorBrush _ButtonBorderPressColorBlue;
        private SolidColorBrush _DesableForgBorderColBlue;
        private SolidColorBrush _ButtonPressForgrndColorBlue;

        private SolidColorBrush _SliderRightBgColor;
        private SolidColorBrush _SliderButton_HoverBgColor;
        private SolidColorBrush _SliderButton_ForgroundColor;
        private SolidColorBrush _SliderButton_HoverForgroundColor;

        private DependencyObject dbObject = new DependencyObject();

        #endregion

        #region Props

        /// <summary>
        /// Imports the dwmapi export by ordinal 127 rather than by name; the call fills the struct
        /// passed by reference.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "#127")]
        internal static extern void DwmGetColorizationParameters(ref DWMCOLORIZATIONcolors colors);

        /// <summary>
        /// Receives the colorization parameters. The seven uint fields must keep this order and
        /// type because the native call writes them by position into the struct's sequential
        /// layout. This class reads only ColorizationAfterglow, which it treats as four packed
        /// bytes with alpha in the top byte.
        /// </summary>
        public struct DWMCOLORIZATIONcolors
        {
            public uint ColorizationColor,
                        ColorizationAfterglow,
                        ColorizationColorBalance,
                        ColorizationAfterglowBalance,
                        ColorizationBlurBalance,
                        ColorizationGlassReflectionIntensity,
                        ColorizationOpaqueBlend;
        }

        public eThemType ThemeType { get { return _ThemeType; } set { _ThemeType = value; OnPropertyChanged("ThemeType"); } }

        /// <summary>
        /// Every property below follows one pattern: the getter returns the backing field, and the
        /// setter stores the value and then calls OnPropertyChanged with a string that must equal
        /// the property's own name, or bound controls will not refresh. Setters do not compare old
        /// and new values, so each assignment in SetControlsStyle raises a notification even when
        /// the color has not changed.
        /// </summary>
        public SolidColorBrush CrossTickBKg { get { return _CrossTickBKg; } set { _CrossTickBKg = value; OnPropertyChanged("CrossTickBKg"); } }
        public SolidColorBrush CrossTickForground { get { return _CrossTickForground; } set { _CrossTickForground = value; OnPropertyChanged("CrossTickForground"); } }
        public SolidColorBrush RightTickBkg { get { return _RightTickBkg; } set { _RightTickBkg = value; OnPropertyChanged("RightTickBkg"); } }
        public SolidColorBrush RightTickForground { get { return _RightTickForground; } set { _RightTickForground = value; OnPropertyChanged("RightTickForground"); } }

        public SolidColorBrush WarningTickForground { get { return _WarningTickForground; } set { _WarningTickForground = value; OnPropertyChanged("WarningTickForground"); } }

        public SolidColorBrush WarningTick_BorBgColor { get { return _WarningTick_BorBgColor; } set { _WarningTick_BorBgColor = value; OnPropertyChanged("WarningTick_BorBgColor"); } }

        public SolidColorBrush IssuesCountForGround { get { return _IssuesCountForGround; } set { _IssuesCountForGround = value; OnPropertyChanged("IssuesCountForGround"); } }


        public bool bCustomTheme { get { return _bCustomTheme; } set { _bCustomTheme = value; OnPropertyChanged("bCustomTheme"); } }
        /// <summary>
        /// Unlike the other setters, this one raises no notification for itself. It stores the flag
        /// and reruns SetControlsStyle, which picks title, header and tab brushes for the new state
        /// and reassigns every other brush too. A focus change therefore costs a full palette
        /// rebuild, including the registry and DWM reads.
        /// </summary>
        public bool bIswindowActive { get { return _bIswindowActive; } set { _bIswindowActive = value; SetControlsStyle(true); } }

        public bool IsTheamShowDarkLight { get { return _IsTheamShowDarkLight; } set { _IsTheamShowDarkLight = value; OnPropertyChanged("IsTheamShowDarkLight"); } }
        /// <summary>
        /// In the accent palette this holds the DWM accent color; in the SystemColors palette it
        /// holds the highlight-text brush.
        /// </summary>
        public SolidColorBrush AccentBkgColor { get { return _AccentBkgColor; } set { _AccentBkgColor = value; OnPropertyChanged("AccentBkgColor"); } }

        public SolidColorBrush GridBackColor { get { return _GridBackColor; } set { _GridBackColor = value; OnPropertyChanged("GridBackColor"); } }

        public SolidColorBrush TransBackColor { get { return _TransBackColor; } set { _TransBackColor = value; OnPropertyChanged("TransBackColor"); } }

        public SolidColorBrush MainGridTransparentColor { get { return _MainGridTransparentColor; } set { _MainGridTransparentColor = value; OnPropertyChanged("MainGridTransparentColor"); } }

        public SolidColorBrush OverView_ChartGridBg { get { return _OverView_ChartGridBg; } set { _OverView_ChartGridBg = value; OnPropertyChanged("OverView_ChartGridBg"); } }

        public Brush MainBorderBrushColor { get { return _MainBorderBrushColor; } set { _MainBorderBrushColor = value; OnPropertyChanged("MainBorderBrushColor"); } }

        public SolidColorBrush ActiveTitleBkgColor { get { return _ActiveTitleBkgColor; } set { _ActiveTitleBkgColor = value; OnPropertyChanged("ActiveTitleBkgColor"); } }

        public SolidColorBrush TabcontrolBackground { get { return _TabcontrolBackground; } set { _TabcontrolBackground = value; OnPropertyChanged("TabcontrolBackground"); } }

        public SolidColorBrush TabItemHoverBorder { get { return _TabItemHoverBorder; } set { _TabItemHoverBorder = value; OnPropertyChanged("TabItemHoverBorder"); } }
        public SolidColorBrush TabItemSelectedBackground { get { return _TabItemSelectedBackground; } set { _TabItemSelectedBackground = value; OnPropertyChanged("TabItemSelectedBackground"); } }
        public SolidColorBrush TabItemHoverBackground { get { return _TabItemHoverBackground; } set { _TabItemHoverBackground = value; OnPropertyChanged("TabItemHoverBackground"); } }
        public SolidColorBrush TabItemNormalHoverForeground { get { return _TabItemNormalHoverForeground; } set { _TabItemNormalHoverForeground = value; OnPropertyChanged("TabItemNormalHoverForeground"); } }
        public SolidColorBrush TabItemNormalForeground { get { return _TabItemNormalForeground; } set { _TabItemNormalForeground = value; OnPropertyChanged("TabItemNormalForeground"); } }
        public double GlowTabMouseHoverOpacity { get { return _GlowTabMouseHoverOpacity; } set { _GlowTabMouseHoverOpacity = value; OnPropertyChanged("GlowTabMouseHoverOpacity"); } }
        public int GlowTabMouseHoverRadius { get { return _GlowTabMouseHoverRadius; } set { _GlowTabMouseHoverRadius = value; OnPropertyChanged("GlowTabMouseHoverRadius"); } }
        public int xMousePos { get { return _xMousePos; } set { _xMousePos = value; OnPropertyChanged("xMousePos"); } }
        public int xMouseMovePos { get { return _xMouseMovePos; } set { _xMouseMovePos = value; OnPropertyChanged("xMouseMovePos"); } }
        public Color TabButtonDownColorEffect1 { get { return _TabButtonDownColorEffect1; } set { _TabButtonDownColorEffect1 = value; OnPropertyChanged("TabButtonDownColorEffect1"); } }
        public Color TabButtonDownColorEffect2 { get { return _TabButtonDownColorEffect2; } set { _TabButtonDownColorEffect2 = value; OnPropertyChanged("TabButtonDownColorEffect2"); } }

        public SolidColorBrush TabButtonMouseOver { get { return _TabButtonMouseOver; } set { _TabButtonMouseOver = value; OnPropertyChanged("TabButtonMouseOver"); } }

        public SolidColorBrush HeaderButtonBkg { get { return _HeaderButtonBkg; } set { _HeaderButtonBkg = value; OnPropertyChanged("HeaderButtonBkg"); } }

        public SolidColorBrush HeaderBack_ButtonBkg { get { return _HeaderBack_ButtonBkg; } set { _HeaderBack_ButtonBkg = value; OnPropertyChanged("HeaderBack_ButtonBkg"); } }
        public SolidColorBrush HeaderButtonHoverBkg { get { return _HeaderButtonHoverBkg; } set { _HeaderButtonHoverBkg = value; OnPropertyChanged("HeaderButtonHoverBkg"); } }

        public SolidColorBrush HeaderBack_ButtonHoverBkg { get { return _HeaderBack_ButtonHoverBkg; } set { _HeaderBack_ButtonHoverBkg = value; OnPropertyChanged("HeaderBack_ButtonHoverBkg"); } }
        public SolidColorBrush HeaderCloseButtonHoverBkg { get { return _HeaderCloseButtonHoverBkg; } set { _HeaderCloseButtonHoverBkg = value; OnPropertyChanged("HeaderCloseButtonHoverBkg"); } }
        public SolidColorBrush HeaderButtonTextNormal { get { return _HeaderButtonTextNormal; } set { _HeaderButtonTextNormal = value; OnPropertyChanged("HeaderButtonTextNormal"); } }
        public SolidColorBrush HeaderButtonTextHover { get { return _HeaderButtonTextHover; } set { _HeaderButtonTextHover = value; OnPropertyChanged("HeaderButtonTextHover"); } }

        public SolidColorBrush OverViewButton { get { return _OverViewButton; } set { _OverViewButton = value; OnPropertyChanged("OverViewButton"); } }

        public Brush HyperlinkForGroundColor { get { return _HyperlinkForGroundColor; } set { _HyperlinkForGroundColor = value; OnPropertyChanged("HyperlinkForGroundColor"); } }

        public SolidColorBrush HyperlinkMouseOverColor { get { return _HyperlinkMouseOverColor; } set { _HyperlinkMouseOverColor = value; OnPropertyChanged("HyperlinkMouseOverColor"); } }
        public SolidColorBrush HyperlinkPressColor { get { return _HyperlinkPressColor; } set { _HyperlinkPressColor = value; OnPropertyChanged("HyperlinkPressColor"); } }

        public Thickness Button_BorderThickness { get { return _Button_BorderThickness; } set { _Button_BorderThickness = value; OnPropertyChanged("Button_BorderThickness"); } }
        public Thickness Button_BorderPressThickness { get { return _Button_BorderPressThickness; } set { _Button_BorderPressThickness = value; OnPropertyChanged("Button_BorderPressThickness"); } }

        public Brush Scan_Backup_Restore_ForGroundColor { get { return _Scan_Backup_Restore_ForGroundColor; } set { _Scan_Backup_Restore_ForGroundColor = value; OnPropertyChanged("Scan_Backup_Restore_ForGroundColor"); } }

        #region Text ForeBackGrid Color

        /// <summary>
        /// Text colors: in the dark accent palette textFontColor is white while textFontColorGen
        /// stays black, and in the SystemColors palette they come from window text and control
        /// text.
        /// </summary>
        public SolidColorBrush textFontReadOnlyColor { get { return _textFontReadOnlyColor; } set { _textFontReadOnlyColor = value; OnPropertyChanged("textFontReadOnlyColor"); } }

        public SolidColorBrush textFontColor { get { return _textFontColor; } set { _textFontColor = value; OnPropertyChanged("textFontColor"); } }

        public SolidColorBrush textFontColorGen { get { return _textFontColorGen; } set { _textFontColorGen = value; OnPropertyChanged("textFontColorGen"); } }


        public SolidColorBrush OverView_textFontColor { get { return _OverView_textFontColor; } set { _OverView_textFontColor = value; OnPropertyChanged("OverView_textFontColor"); } }
        public SolidColorBrush OverViewHover_textFontColor { get { return _OverViewHover_textFontColor; } set { _OverViewHover_textFontColor = value; OnPropertyChanged("OverViewHover_textFontColor"); } }

        public SolidColorBrush textBackGroundColor { get { return _textBackGroundColor; } set { _textBackGroundColor = value; OnPropertyChanged("textBackGroundColor"); } }

        public SolidColorBrush textBackGroundColorGen { get { return _textBackGroundColorGen; } set { _textBackGroundColorGen = value; OnPropertyChanged("textBackGroundColorGen"); } }




        public SolidColorBrush textBorderNormalGen { get { return _textBorderNormalGen; } set { _textBorderNormalGen = value; OnPropertyChanged("textBorderNormalGen"); } }
        public SolidColorBrush textBorderHoverGen { get { return _textBorderHoverGen; } set { _textBorderHoverGen = value; OnPropertyChanged("textBorderHoverGen"); } }

        public SolidColorBrush textBorderReadOnlyGen { get { return _textBorderHoverGen; } set { _textBorderReadOnlyGen = value; OnPropertyChanged("textBorderReadOnlyGen"); } }
        public Brush textBorderKeyFocusGen { get { return _textBorderKeyFocusGen; } set { _textBorderKeyFocusGen = value; OnPropertyChanged("textBorderKeyFocusGen"); } }

        public SolidColorBrush labelTabPartican { get { return _labelTabPartican; } set { _labelTabPartican = value; OnPropertyChanged("labelTabPartican"); } }
        public SolidColorBrush SearchTextBkgColor { get { return _SearchTextBkgColor; } set { _SearchTextBkgColor = value; OnPropertyChanged("SearchTextBkgColor"); } }
        public double SearchText_grd_BG_Opacity { get { return _SearchText_grd_BG_Opacity; } set { _SearchText_grd_BG_Opacity = value; OnPropertyChanged("SearchText_grd_BG_Opacity"); } }


        public SolidColorBrush SearchTextFocusBkgColor { get { return _SearchTextFocusBkgColor; } set { _SearchTextFocusBkgColor = value; OnPropertyChanged("SearchTextFocusBkgColor"); } }

        public SolidColorBrush WaterMarkForground { get { return _WaterMarkForground; } set { _WaterMarkForground = value; OnPropertyChanged("WaterMarkForground"); } }

        #endregion

        #region Check Box Data

        /// <summary>
        /// In the accent palettes CheckboxBkgColor and CheckboxBkgColorI share one accent brush; in
        /// the SystemColors palette they differ, using the highlight color and the control face.
        /// </summary>
        public SolidColorBrush CheckboxBkgColor { get { return _CheckboxBkgColor; } set { _CheckboxBkgColor = value; OnPropertyChanged("CheckboxBkgColor"); } }
        public SolidColorBrush CheckboxBkgColorI { get { return _CheckboxBkgColorI; } set { _CheckboxBkgColorI = value; OnPropertyChanged("CheckboxBkgColorI"); } }

        public SolidColorBrush CheckBoxForegroundColor { get { return _CheckBoxForegroundColor; } set { _CheckBoxForegroundColor = value; OnPropertyChanged("CheckBoxForegroundColor"); } }
        public SolidColorBrush CheckboxBkgCheckHoverColor { get { return _CheckboxBkgCheckHoverColor; } set { _CheckboxBkgCheckHoverColor = value; OnPropertyChanged("CheckboxBkgCheckHoverColor"); } }
        public SolidColorBrush CheckboxTickColor { get { return _CheckboxTickColor; } set { _CheckboxTickColor = value; OnPropertyChanged("CheckboxTickColor"); } }
        public SolidColorBrush CheckboxForegroundColor { get { return _CheckboxForegroundColor; } set { _CheckboxForegroundColor = value; OnPropertyChanged("CheckboxForegroundColor"); } }
        public SolidColorBrush Checkbox_Border { get { return _Checkbox_Border; } set { _Checkbox_Border = value; OnPropertyChanged("Checkbox_Border"); } }
        #endregion

        #region Radio Button
        public SolidColorBrush RadioBtnSelBorderColor { get { return _RadioBtnSelBorderColor; } set { _RadioBtnSelBorderColor = value; OnPropertyChanged("RadioBtnSelBorderColor"); } }

        public SolidColorBrush RadioBtnNormalBorderColor { get { return _RadioBtnNormalBorderColor; } set { _RadioBtnNormalBorderColor = value; OnPropertyChanged("RadioBtnNormalBorderColor"); } }
        public SolidColorBrush RadioBtnInnerCircleColor { get { return _RadioBtnInnerCircleColor; } set { _RadioBtnInnerCircleColor = value; OnPropertyChanged("RadioBtnInnerCircleColor"); } }

        public SolidColorBrush IsCheckMouseOver_RadioBtnSelBorderColor { get { return _IsCheckMouseOver_RadioBtnSelBorderColor; } set { _IsCheckMouseOver_RadioBtnSelBorderColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnSelBorderColor"); } }

        public SolidColorBrush IsCheckMouseOverFalse_RadioBtnSelBorderColor { get { return _IsCheckMouseOverFalse_RadioBtnSelBorderColor; } set { _IsCheckMouseOverFalse_RadioBtnSelBorderColor = value; OnPropertyChanged("IsCheckMouseOverFalse_RadioBtnSelBorderColor"); } }

        public SolidColorBrush IsCheckMouseOver_RadioBtnInnerCircleColor { get { return _IsCheckMouseOver_RadioBtnInnerCircleColor; } set { _IsCheckMouseOver_RadioBtnInnerCircleColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnInnerCircleColor"); } }

        public SolidColorBrush IsCheckMouseOver_RadioBtnBkgColor { get { return _IsCheckMouseOver_RadioBtnBkgColor; } set { _IsCheckMouseOver_RadioBtnBkgColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnBkgColor"); } }

        public SolidColorBrush RadioBtnBkgColor { get { return _RadioBtnBkgColor; } set { _RadioBtnBkgColor = value; OnPropertyChanged("RadioBtnBkgColor"); } }
        public SolidColorBrush RadioBtnTextColor { get { return _RadioBtnTextColor; } set { _RadioBtnTextColor = value; OnPropertyChanged("RadioBtnTextColor"); } }

        #endregion

        #region ListView

        public SolidColorBrush ListViewHeadeBg { get { return _ListViewHeadeBg; } set { _ListViewHeadeBg = value; OnPropertyChanged("ListViewHeadeBg"); } }
        public SolidColorBrush ListViewAlterNetRowBg { get { return _ListViewAlterNetRowBg; } set { _ListViewAlterNetRowBg = value; OnPropertyChanged("ListViewAlterNetRowBg"); } }
        public SolidColorBrush ListViewSelectionRowBg { get { return _ListViewSelectionRowBg; } set { _ListViewSelectionRowBg = value; OnPropertyChanged("ListViewSelectionRowBg"); } }

        #endregion

        #region Combo Box
        public SolidColorBrush ComboHoverBkgColor { get { return _ComboHoverBkgColor; } set { _ComboHoverBkgColor = value; OnPropertyChanged("ComboHoverBkgColor"); } }

        public SolidColorBrush ComboNormalBkgColor { get { return _ComboNormalBkgColor; } set { _ComboNormalBkgColor = value; OnPropertyChanged("ComboNormalBkgColor"); } }

        public SolidColorBrush ComboBoxBorderColor { get { return _ComboBoxBorderColor; } set { _ComboBoxBorderColor = value; OnPropertyChanged("ComboBoxBorderColor"); } }

        public SolidColorBrush ComboBoxBorderColorMouseOver { get { return _ComboBoxBorderColorMouseOver; } set { _ComboBoxBorderColorMouseOver = value; OnPropertyChanged("ComboBoxBorderColorMouseOver"); } }

        public SolidColorBrush ComboBoxItemBackColor { get { return _ComboBoxItemBackColor; } set { _ComboBoxItemBackColor = value; OnPropertyChanged("ComboBoxItemBackColor"); } }
        public SolidColorBrush ComboBoxItemHoverColor { get { return _ComboBoxItemHoverColor; } set { _ComboBoxItemHoverColor = value; OnPropertyChanged("ComboBoxItemHoverColor"); } }
        public Brush ComboBoxItemSelectedColor { get { return _ComboBoxItemSelectedColor; } set { _ComboBoxItemSelectedColor = value; OnPropertyChanged("ComboBoxItemSelectedColor"); } }
        #endregion

        #region Common Control


        /// <summary>
        /// LightDarkModeBKg and LightDarkModeColor express the same black-or-white choice as a
        /// brush and as a Color; the SystemColors branch assigns neither, so they keep the last
        /// accent values.
        /// </summary>
        public SolidColorBrush LightDarkModeBKg { get { return _LightDarkModeBKg; } set { _LightDarkModeBKg = value; OnPropertyChanged("LightDarkModeBKg"); } }

        public Color LightDarkModeColor { get { return _LightDarkModeColor; } set { _LightDarkModeColor = value; OnPropertyChanged("LightDarkModeColor"); } }

        public Color LightDarkColor { get { return _LightDarkColor; } set { _LightDarkColor = value; OnPropertyChanged("LightDarkColor"); } }

        public SolidColorBrush Vertical_ScrollBarThumbBkg { get { return _Vertical_ScrollBarThumbBkg; } set { _Vertical_ScrollBarThumbBkg = value; OnPropertyChanged("Vertical_ScrollBarThumbBkg"); } }

        public SolidColorBrush Horizontal_ScrollBarThumbBkg { get { return _Horizontal_ScrollBarThumbBkg; } set { _Horizontal_ScrollBarThumbBkg = value; OnPropertyChanged("Horizontal_ScrollBarThumbBkg"); } }


        public SolidColorBrush ToggleButtonBkgColor { get { return _ToggleButtonBkgColor; } set { _ToggleButtonBkgColor = value; OnPropertyChanged("ToggleButtonBkgColor"); } }

        public SolidColorBrush ToggleButtonSelectedBkgColor { get { return _ToggleButtonSelectedBkgColor; } set { _ToggleButtonSelectedBkgColor = value; OnPropertyChanged("ToggleButtonSelectedBkgColor"); } }
        public SolidColorBrush ToggleButtonThumbColor { get { return _ToggleButtonThumbColor; } set { _ToggleButtonThumbColor = value; OnPropertyChanged("ToggleButtonThumbColor"); } }
        public SolidColorBrush ToggleButtonTextColor { get { return _ToggleButtonTextColor; } set { _ToggleButtonTextColor = value; OnPropertyChanged("ToggleButtonTextColor"); } }
        public SolidColorBrush IsChecked_ToggleButtonThumbCenterColor { get { return _IsChecked_ToggleButtonThumbCenterColor; } set { _IsChecked_ToggleButtonThumbCenterColor = value; OnPropertyChanged("IsChecked_ToggleButtonThumbCenterColor"); } }
        public SolidColorBrush IsUnChecked_ToggleButtonBorderColor { get { return _IsUnChecked_ToggleButtonBorderColor; } set { _IsUnChecked_ToggleButtonBorderColor = value; OnPropertyChanged("IsUnChecked_ToggleButtonBorderColor"); } }

        #endregion

        #region Button

        public SolidColorBrush ButtonNormalBkgColor { get { return _ButtonNormalBkgColor; } set { _ButtonNormalBkgColor = value; OnPropertyChanged("ButtonNormalBkgColor"); } }
        public SolidColorBrush ButtonSearchNormalBkgColor { get { return _ButtonSearchNormalBkgColor; } set { _ButtonSearchNormalBkgColor = value; OnPropertyChanged("ButtonSearchNormalBkgColor"); } }
        public SolidColorBrush ButtonHoverBkgColor { get { return _ButtonHoverBkgColor; } set { _ButtonHoverBkgColor = value; OnPropertyChanged("ButtonHoverBkgColor"); } }
        public SolidColorBrush ButtonHoverForgrndColor { get { return _ButtonHoverForgrndColor; } set { _ButtonHoverForgrndColor = value; OnPropertyChanged("ButtonHoverForgrndColor"); } }
        public SolidColorBrush DesableForgBorderCol { get { return _DesableForgBorderCol; } set { _DesableForgBorderCol = value; OnPropertyChanged("DesableForgBorderCol"); } }
        public SolidColorBrush ButtonForgroundColor { get { return _ButtonForgroundColor; } set { _ButtonForgroundColor = value; OnPropertyChanged("ButtonForgroundColor"); } }
        public SolidColorBrush ButtonPressBkgColor { get { return _ButtonPressBkgColor; } set { _ButtonPressBkgColor = value; OnPropertyChanged("ButtonPressBkgColor"); } }
        public SolidColorBrush ButtonBorderColor { get { return _ButtonBorderColor; } set { _ButtonBorderColor = value; OnPropertyChanged("ButtonBorderColor"); } }
        public SolidColorBrush ButtonBorderPressColor { get { return _ButtonBorderPressColor; } set { _ButtonBorderPressColor = value; OnPropertyChanged("ButtonBorderPressColor"); } }
        public SolidColorBrush ButtonBorderColorHover { get { return _ButtonBorderColorHover; } set { _ButtonBorderColorHover = value; OnPropertyChanged("ButtonBorderColorHover"); } }

        /// <summary>
        /// The Blue set styles a second button variant. Its normal background is the accent color
        /// in both accent palettes and the control-text brush in the SystemColors palette.
        /// </summary>
        public SolidColorBrush ButtonNormalBkgColorBlue { get { return _ButtonNormalBkgColorBlue; } set { _ButtonNormalBkgColorBlue = value; OnPropertyChanged("ButtonNormalBkgColorBlue"); } }
        public SolidColorBrush ButtonForgrndColorBlue { get { return _ButtonForgrndColorBlue; } set { _ButtonForgrndColorBlue = value; OnPropertyChanged("ButtonForgrndColorBlue"); } }
        public SolidColorBrush ButtonHoverForgrndColorBlue { get { return _ButtonHoverForgrndColorBlue; } set { _ButtonHoverForgrndColorBlue = value; OnPropertyChanged("ButtonHoverForgrndColorBlue"); } }
        public SolidColorBrush ButtonHoverBkgColorBlue { get { return _ButtonHoverBkgColorBlue; } set { _ButtonHoverBkgColorBlue = value; OnPropertyChanged("ButtonHoverBkgColorBlue"); } }
        public SolidColorBrush ButtonBorderColorBlue { get { return _ButtonBorderColorBlue; } set { _ButtonBorderColorBlue = value; OnPropertyChanged("ButtonBorderColorBlue"); } }
        public SolidColorBrush ButtonBorderColorHoverBlue { get { return _ButtonBorderColorHoverBlue; } set { _ButtonBorderColorHoverBlue = value; OnPropertyChanged("ButtonBorderColorHoverBlue"); } }
        public SolidColorBrush ButtonForgroundColorBlue { get { return _ButtonForgroundColorBlue; } set { _ButtonForgroundColorBlue = value; OnPropertyChanged("ButtonForgroundColorBlue"); } }
        public SolidColorBrush ButtonPressBkgColorBlue { get { return _ButtonPressBkgColorBlue; } set { _ButtonPressBkgColorBlue = value; OnPropertyChanged("ButtonPressBkgColorBlue"); } }
        public Thickness Button_BorderThicknessBlue { get { return _Button_BorderThicknessBlue; } set { _Button_BorderThicknessBlue = value; OnPropertyChanged("Button_BorderThicknessBlue"); } }
        public SolidColorBrush ButtonBorderPressColorBlue { get { return _ButtonBorderPressColorBlue; } set { _ButtonBorderPressColorBlue = value; OnPropertyChanged("ButtonBorderPressColorBlue"); } }
        public SolidColorBrush DesableForgBorderColBlue { get { return _DesableForgBorderColBlue; } set { _DesableForgBorderColBlue = value; OnPropertyChanged("DesableForgBorderColBlue"); } }
        public SolidColorBrush ButtonPressForgrndColorBlue { get { return _ButtonPressForgrndColorBlue; } set { _ButtonPressForgrndColorBlue = value; OnPropertyChanged("ButtonPressForgrndColorBlue"); } }

        #endregion

        #region Slider
        public SolidColorBrush SliderRightBgColor { get { return _SliderRightBgColor; } set { _SliderRightBgColor = value; OnPropertyChanged("SliderRightBgColor"); } }
        public SolidColorBrush SliderButton_HoverBgColor { get { return _SliderButton_HoverBgColor; } set { _SliderButton_HoverBgColor = value; OnPropertyChanged("SliderButton_HoverBgColor"); } }
        public SolidColorBrush SliderButton_ForgroundColor { get { return _SliderButton_ForgroundColor; } set { _SliderButton_ForgroundColor = value; OnPropertyChanged("SliderButton_ForgroundColor"); } }
        public SolidColorBrush SliderButton_HoverForgroundColor { get { return _SliderButton_HoverForgroundColor; } set { _SliderButton_HoverForgroundColor = value; OnPropertyChanged("SliderButton_HoverForgroundColor"); } }

        #endregion


        /// <summary>
        /// Theme kinds numbered from 1 to 4. No member has the value 0, which is the default of an
        /// unassigned field such as _ThemeType.
        /// </summary>
        public enum eThemType
        {
            LightTheme = 1,
            DarkTheme = 2,
            HighContrastTheme = 3,
            PersonalizeTheme = 4,
        }

        #endregion

        #region Contructor And Methods
        /// <summary>
        /// Builds the initial palette as soon as the model exists. _bIswindowActive is already
        /// true, so the active-window colors are chosen. An exception that reaches this catch is
        /// logged instead of thrown, and unassigned properties stay at their initializers or null.
        /// </summary>
        public FluidDesignSystemModel()
        {
            try
            {
                SetControlsStyle(true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in set Style of Controls", ex);
            }
        }

        /// <summary>
        /// Returns true only when the per-user Personalize key exists and its AppsUseLightTheme
        /// value is the integer 0, the setting Windows uses for dark app mode. A missing key or
        /// value gives false. A value stored as something other than an int makes the cast throw,
        /// and the catch returns false. The key is closed on the success path; setting localKey to
        /// null in finally only drops the reference.
        /// </summary>
        bool IsDarkTheme()
        {
            bool bRetVal = false;
            RegistryKey localKey = null;
            try
            {
                localKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize");
                if (localKey != null)
                {
                    object bol = localKey.GetValue("AppsUseLightTheme");
                    if (bol != null && ((int)bol) == 0) { bRetVal = true; }
                    localKey.Close();
                }
                return bRetVal;
            }
            catch (Exception Ex)
            {
                return bRetVal;
            }
            finally { localKey = null; }
        }

        /// <summary>
        /// Decides which palette SetControlsStyle builds. It returns true when the Themes key
        /// exists and ThemeChangesDesktopIcons is absent or the integer 0, and false for any other
        /// integer or when the key cannot be opened. Example: a value of 1 gives false and the
        /// SystemColors palette, and no value at all gives true and the accent palette. A non-int
        /// value throws on the cast and yields false.
        /// </summary>
        public bool IsUserPredefinedTheme()
        {
            bool bRetVal = false;
            RegistryKey localKey = null;
            try
            {
                localKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Themes");
                if (localKey != null)
                {
                    object bol = localKey.GetValue("ThemeChangesDesktopIcons");
                    // The null test stands on its own because a missing value must count as true,
                    // and the cast on the left runs only when a value exists.
                    if ((bol != null && ((int)bol) == 0) || bol == null) { bRetVal = true; }
                    localKey.Close();
                }
                return bRetVal;
            }
            catch (Exception Ex)
            {
                return bRetVal;
            }
            finally { localKey = null; }
        }

        /// <summary>
        /// True only when Personalize/ColorPrevalence is the integer 1, the per-user switch that
        /// puts the accent color on title bars. Any other value, a missing value or key, or a
        /// non-int value gives false. SetControlsStyle uses it to choose between accent-styled
        /// header brushes and plain black or white ones.
        /// </summary>
        public bool IsTitleBarEnable()
        {
            bool bRetVal = false;
            RegistryKey localKey = null;
            try
            {
                localKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize");
                if (localKey != null)
                {
                    object bol = localKey.GetValue("ColorPrevalence");
                    if (bol != null && ((int)bol) == 1) { bRetVal = true; }
                    localKey.Close();
                }
                return bRetVal;
            }
            catch (Exception Ex)
            {
                return bRetVal;
            }
            finally { localKey = null; }
        }


        /// <summary>
        /// Rebuilds the whole palette in stages. It asks IsUserPredefinedTheme which family to use.
        /// For the accent family it reads dark mode and the DWM color, fills the dark or light set,
        /// and then sets title and header brushes from IsTitleBarEnable and bIswindowActive.
        /// Otherwise it fills the SystemColors family. The stages must stay in this order, because
        /// the title-bar stage overrides some brushes the dark and light blocks set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetControlsStyle(bool bTheme = true)
        {
            try
            {
                // One BrushConverter is reused for every string-to-brush conversion below. It
                // parses the "#AARRGGBB" text that Color.ToString() produces into a new
                // SolidColorBrush.
                BrushConverter bc = new BrushConverter();
                if (IsUserPredefinedTheme())
                {
                    // Marks the accent-based palette as live before any brushes change.
                    bCustomTheme = true;

                    // Read once per run and reused both to choose the dark or light block and in
                    // the title-bar stage below.
                    bDarkTheme = IsDarkTheme();
                    AccentBkgColor = new SolidColorBrush(GetWindowColorizationColor(true));

                    #region CheckBox
                    // A chained assignment evaluates right to left and passes the same new brush
                    // to each setter. AccentBkgColor, CheckboxBkgColor and CheckboxBkgColorI
                    // therefore share one instance, and ToggleButtonSelectedBkgColor shares it too
                    // through the CheckboxBkgColor getter.
                    CheckboxBkgColorI = CheckboxBkgColor = AccentBkgColor = new SolidColorBrush(GetWindowColorizationColor(true));
                    ToggleButtonSelectedBkgColor = CheckboxBkgColor;

                    // Tick and checkbox tick backgrounds are white in both accent palettes, so
                    // they are set once before the dark/light split.
                    CheckboxTickColor = CrossTickBKg = RightTickBkg = new SolidColorBrush(Colors.White);

                    #endregion

                    // The accent reaches MainBorderBrushColor through a string round trip: the
                    // opaque Color is formatted as "#FFRRGGBB", and BrushConverter parses it back
                    // into a brush of the same color.
                    MainBorderBrushColor = (Brush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString());

                    // The dark and light blocks assign largely the same properties with different
                    // values. A property that one block omits keeps whatever the previous run set,
                    // so additions normally belong in both blocks.
                    if (bDarkTheme)
                    {
                        #region DarkTheme Woking
                        // GetWindowColorizationColor queries DWM on every call, so one run makes
                        // many separate reads. They agree unless the accent changes during the
                        // run; this local copy feeds the derived hover border below.
                        Color accentColor = GetWindowColorizationColor(true);

                        #region CheckBox Tick

                        // False marks the dark accent palette; the light block sets it true.
                        IsTheamShowDarkLight = false;
                        // IssuesCountForGround and the cross, right and warning tick foregrounds
                        // are identical in both accent palettes. Only WarningTick_BorBgColor
                        // flips: white here and black in light mode.
                        IssuesCountForGround = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00A1FF"));

                        CrossTickForground = new SolidColorBrush(Colors.Crimson);
                        RightTickForground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00DC00"));
                        WarningTickForground = new SolidColorBrush(Colors.Orange);
                        WarningTick_BorBgColor = new SolidColorBrush(Colors.White);
                        #endregion

                        GridBackColor = new SolidColorBrush(Colors.Black);
                        // The chained assignment replaces the black brush from the line above, so
                        // GridBackColor, LightDarkModeBKg and ToggleButtonBkgColor end up sharing
                        // one black brush.
                        GridBackColor = LightDarkModeBKg = ToggleButtonBkgColor = new SolidColorBrush(Colors.Black);
                        LightDarkModeColor = Colors.Black;

                        labelTabPartican = new SolidColorBrush(Colors.Transparent);
                        SearchTextBkgColor = new SolidColorBrush(Colors.Black);

                        // These three share one white brush. textFontColor is replaced four lines
                        // later, so the two overview text properties keep this instance while
                        // later copies of textFontColor use the new one.
                        textFontColor = OverView_textFontColor = OverViewHover_textFontColor = new SolidColorBrush(Colors.White);

                        // Text backgrounds are white in the dark palette, whereas the light
                        // palette makes them transparent.
                        textBackGroundColor = SearchTextFocusBkgColor = textBackGroundColorGen = new SolidColorBrush(Colors.White);

                        // textFontColor becomes a new white brush shared with
                        // RadioBtnNormalBorderColor. The next two lines copy it through the
                        // getters into toggle text, thumb, checked thumb center and unchecked
                        // border, so six properties point at one brush.
                        RadioBtnNormalBorderColor = textFontColor = new SolidColorBrush(Colors.White);
                        ToggleButtonTextColor = ToggleButtonThumbColor = RadioBtnNormalBorderColor;
                        IsChecked_ToggleButtonThumbCenterColor = IsUnChecked_ToggleButtonBorderColor = ToggleButtonTextColor;

                        SearchText_grd_BG_Opacity = 0.60;
                        // textFontColorGen stays black in both accent palettes, even here where
                        // textFontColor is white.
                        textFontColorGen = new SolidColorBrush(Colors.Black);

                        LightDarkColor = Colors.Black;

                        TabItemSelectedBackground = new SolidColorBrush(Colors.Black);
                        // The hover background is a fixed RGB triple; Color.FromRgb sets alpha to
                        // 255.
                        TabItemHoverBackground = new SolidColorBrush(Color.FromRgb(32, 22, 30));
                        TabItemNormalHoverForeground = new SolidColorBrush(Colors.White);



                        ButtonSearchNormalBkgColor = new SolidColorBrush(Colors.Transparent);
                        // The dark normal button background is RGB(51, 51, 51), and the same
                        // triple is reused below for checkbox hover, combo items and the list
                        // header.
                        ButtonNormalBkgColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));

                        // From here most dark button colors are SystemColors brushes, so they
                        // follow the Windows system palette rather than the accent.
                        ButtonPressBkgColor = SystemColors.GrayTextBrush;
                        ButtonHoverBkgColor = SystemColors.HighlightBrush;
                        ButtonHoverForgrndColor = SystemColors.HighlightTextBrush;
                        ButtonBorderColor = WaterMarkForground = SystemColors.GrayTextBrush;
                        ButtonForgroundColor = SystemColors.HighlightTextBrush;
                        Button_BorderThickness = new Thickness(0);
                        DesableForgBorderCol = new SolidColorBrush(Colors.DimGray);

                        // The Blue button's normal background is the accent, parsed by
                        // BrushConverter and cast to SolidColorBrush, which is what BrushConverter
                        // returns for a color string.
                        ButtonNormalBkgColorBlue = (SolidColorBrush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString()); ;
                        ButtonPressBkgColorBlue = SystemColors.GrayTextBrush;
                        ButtonHoverBkgColorBlue = SystemColors.HighlightBrush;
                        ButtonHoverForgrndColorBlue = ButtonForgrndColorBlue = SystemColors.HighlightTextBrush;
                        ButtonBorderColorBlue = SystemColors.GradientActiveCaptionBrush;
                        // The Blue hover border is the accent lightened by ChangeLightness with
                        // coefficient 0.9, so it follows whatever accent DWM reports; the light
                        // palette darkens with 0.3 instead.
                        ButtonBorderColorHoverBlue = new SolidColorBrush(ChangeLightness(accentColor, 0.9f));
                        ButtonForgroundColorBlue = SystemColors.HighlightTextBrush;
                        Button_BorderThicknessBlue = new Thickness(0);
                        DesableForgBorderColBlue = new SolidColorBrush(Colors.DimGray);
                        ButtonPressForgrndColorBlue = SystemColors.HighlightTextBrush;


                        #region Combo Box
                        // Combo backgrounds are transparent in both states, and the selected item
                        // below uses the accent like the Blue button.
                        CheckBoxForegroundColor = SystemColors.HighlightTextBrush;
                        CheckboxBkgCheckHoverColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                        ComboNormalBkgColor = new SolidColorBrush(Colors.Transparent);
                        ComboHoverBkgColor = new SolidColorBrush(Colors.Transparent);
                        ComboBoxItemBackColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));

                        ComboBoxBorderColor = new SolidColorBrush(Colors.Gray);
                        ComboBoxBorderColorMouseOver = SystemColors.WindowBrush;
                        ComboBoxItemHoverColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#787878"));
                        ComboBoxItemSelectedColor = (Brush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString()); ;
                        #endregion

                        // TabButtonMouseOver and ComboBoxItemHoverColor are built from the same
                        // fixed hex string. OverView_ChartGridBg and OverViewButton share one
                        // brush that the list rows below reuse.
                        TabButtonMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#787878"));
                        OverView_ChartGridBg = OverViewButton = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#909090"));


                        ListViewHeadeBg = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                        // Both list row brushes are read back from OverViewButton, so
                        // OverViewButton has to be assigned first for them to share its brush.
                        ListViewAlterNetRowBg = ListViewSelectionRowBg = OverViewButton;

                        textFontReadOnlyColor = new SolidColorBrush(Colors.DimGray);

                        RadioBtnBkgColor = new SolidColorBrush(Colors.Black);
                        RadioBtnSelBorderColor = new SolidColorBrush(GetWindowColorizationColor(true));
                        // textFontColor is still the brush from the chained white assignment
                        // above, so CheckboxForegroundColor, RadioBtnTextColor and
                        // RadioBtnInnerCircleColor join the six properties already sharing it.
                        CheckboxForegroundColor = RadioBtnTextColor = RadioBtnInnerCircleColor = textFontColor;
                        IsCheckMouseOver_RadioBtnBkgColor = new SolidColorBrush(Colors.Black);
                        // Each GetWindowColorizationColor call produces a separate brush here, so
                        // the selected border and its mouse-over counterpart have equal colors but
                        // are distinct instances.
                        IsCheckMouseOver_RadioBtnSelBorderColor = new SolidColorBrush(GetWindowColorizationColor(true));
                        IsCheckMouseOver_RadioBtnInnerCircleColor = new SolidColorBrush(Colors.White);
                        IsCheckMouseOverFalse_RadioBtnSelBorderColor = new SolidColorBrush(Colors.White);

                        // Wraps the system hot-track Color in a new brush, the same as the light
                        // palette does.
                        Scan_Backup_Restore_ForGroundColor = new SolidColorBrush(SystemColors.HotTrackColor);

                        // One accent brush serves both the keyboard-focus text border and the
                        // hyperlink text.
                        textBorderKeyFocusGen = HyperlinkForGroundColor = (Brush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString());

                        HyperlinkMouseOverColor = new SolidColorBrush(Colors.DarkGray);
                        HyperlinkPressColor = new SolidColorBrush(Colors.Gray);

                        Vertical_ScrollBarThumbBkg = SystemColors.ControlDarkDarkBrush;


                        // Text box borders in dark mode: the gray-text system brush normally and
                        // dark gray on hover.
                        textBorderNormalGen = SystemColors.GrayTextBrush;
                        textBorderHoverGen = new SolidColorBrush(Colors.DarkGray);

                        SliderRightBgColor = new SolidColorBrush(Colors.Black);
                        SliderButton_HoverBgColor = new SolidColorBrush(Color.FromRgb(46, 46, 46));
                        SliderButton_ForgroundColor = new SolidColorBrush(Colors.White);
                        SliderButton_HoverForgroundColor = new SolidColorBrush(Colors.White);

                        // The window background depends on the global bIsWin10OperatingSys flag.
                        // When it is set, TransBackColor gets a fixed hex color and the main grid
                        // becomes transparent. Otherwise only MainGridTransparentColor gets a hex
                        // color, and TransBackColor keeps its previous value: the initial
                        // transparent brush on a first run, or the window brush if the
                        // SystemColors branch ran before.
                        if (GlobalObjects.bIsWin10OperatingSys)
                        {
                            TransBackColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#320000"));
                            MainGridTransparentColor = Brushes.Transparent;
                        }
                        else
                        {
                            MainGridTransparentColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#190000"));
                        }

                        // A stronger glow for dark mode: opacity 0.8 and radius 100, against 1.0
                        // and 70 in the light palette.
                        GlowTabMouseHoverOpacity = 0.8;
                        GlowTabMouseHoverRadius = 100;

                        TabItemHoverBorder = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#404040"));

                        #endregion
                    }
                    else
                    {
                        #region Light Theam Work
                        // The light accent palette mirrors the dark block, with black and white
                        // swapped and its own fixed grays.
                        Color accentColor = GetWindowColorizationColor(true);

                        #region CheckBox Tick

                        IsTheamShowDarkLight = true;
                        IssuesCountForGround = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00A1FF"));

                        CrossTickForground = new SolidColorBrush(Colors.Crimson);
                        RightTickForground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00DC00"));
                        WarningTickForground = new SolidColorBrush(Colors.Orange);
                        WarningTick_BorBgColor = new SolidColorBrush(Colors.Black);
                        #endregion

                        GridBackColor = new SolidColorBrush(Colors.White);
                        textFontColorGen = new SolidColorBrush(Colors.Black);
                        LightDarkColor = Colors.White;

                        // GridBackColor from the line a few above is replaced by this chained
                        // white brush, which it shares with LightDarkModeBKg, ToggleButtonBkgColor
                        // and SearchTextFocusBkgColor.
                        LightDarkModeBKg = GridBackColor = ToggleButtonBkgColor = SearchTextFocusBkgColor = new SolidColorBrush(Colors.White);
                        LightDarkModeColor = Colors.White;

                        // The overview text brushes keep this black instance. textFontColor is
                        // reassigned below to a new black brush shared with ToggleButtonThumbColor
                        // and RadioBtnNormalBorderColor.
                        textFontColor = OverView_textFontColor = OverViewHover_textFontColor = new SolidColorBrush(Colors.Black);
                        textBackGroundColor = textBackGroundColorGen = new SolidColorBrush(Colors.Transparent);
                        SearchTextBkgColor = new SolidColorBrush(Colors.White);

                        textFontColor = ToggleButtonThumbColor = RadioBtnNormalBorderColor = new SolidColorBrush(Colors.Black);
                        // Toggle text and unchecked border copy textFontColor, and the checked
                        // thumb center is the only white part of the toggle.
                        ToggleButtonTextColor = IsUnChecked_ToggleButtonBorderColor = textFontColor;
                        IsChecked_ToggleButtonThumbCenterColor = new SolidColorBrush(Colors.White);

                        SearchText_grd_BG_Opacity = 0.60;

                        TabItemSelectedBackground = new SolidColorBrush(Colors.White);
                        TabItemHoverBackground = new SolidColorBrush(Color.FromRgb(215, 215, 215));
                        TabItemNormalHoverForeground = new SolidColorBrush(Colors.Black);


                        ButtonSearchNormalBkgColor = new SolidColorBrush(Colors.Transparent);
                        // Light buttons take their colors mostly from SystemColors. Their hover
                        // foreground is control text, while the dark palette uses highlight text.
                        ButtonNormalBkgColor = SystemColors.ActiveBorderBrush;
                        ButtonPressBkgColor = SystemColors.ControlDarkBrush;
                        ButtonHoverBkgColor = SystemColors.HighlightBrush;
                        ButtonHoverForgrndColor = SystemColors.ControlTextBrush;
                        ButtonBorderColor = WaterMarkForground = SystemColors.ControlDarkBrush;
                        ButtonForgroundColor = SystemColors.ControlTextBrush;
                        Button_BorderThickness = new Thickness(0);
                        DesableForgBorderCol = SystemColors.ControlDarkDarkBrush;

                        ButtonNormalBkgColorBlue = (SolidColorBrush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString()); ;
                        ButtonPressBkgColorBlue = SystemColors.GrayTextBrush;
                        ButtonHoverBkgColorBlue = SystemColors.HighlightBrush;
                        ButtonHoverForgrndColorBlue = ButtonForgrndColorBlue = SystemColors.HighlightTextBrush;
                        ButtonBorderColorBlue = SystemColors.GradientActiveCaptionBrush;
                        // The Blue hover border is the accent darkened by ChangeDarkness with
                        // coefficient 0.3, the counterpart of the 0.9 lightening in dark mode.
                        ButtonBorderColorHoverBlue = new SolidColorBrush(ChangeDarkness(accentColor, 0.3f));
                        ButtonForgroundColorBlue = SystemColors.HighlightTextBrush;
                        Button_BorderThicknessBlue = new Thickness(0);
                        DesableForgBorderColBlue = new SolidColorBrush(Colors.DimGray);
                        // Pressed Blue button text is black here, while the dark palette uses the
                        // highlight-text brush.
                        ButtonPressForgrndColorBlue = new SolidColorBrush(Colors.Black);

                        #region Combo Box
                        CheckBoxForegroundColor = SystemColors.ControlTextBrush;
                        CheckboxBkgCheckHoverColor = SystemColors.ActiveBorderBrush;
                        ComboNormalBkgColor = new SolidColorBrush(Colors.Transparent);
                        ComboHoverBkgColor = new SolidColorBrush(Colors.Transparent);

                        ComboBoxBorderColor = new SolidColorBrush(Colors.DarkGray);
                        ComboBoxBorderColorMouseOver = new SolidColorBrush(Colors.DimGray);
                        ComboBoxItemBackColor = new SolidColorBrush(Colors.WhiteSmoke);
                        ComboBoxItemHoverColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BFBFBF"));
                        ComboBoxItemSelectedColor = (Brush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString());

                        #endregion

                        // Text box borders use the system control-dark shades in light mode.
                        textBorderNormalGen = SystemColors.ControlDarkBrush;
                        textBorderHoverGen = SystemColors.ControlDarkDarkBrush;


                        TabButtonMouseOver = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D8D8D8"));
                        // OverViewButton, OverView_ChartGridBg and ListViewSelectionRowBg share
                        // one brush. Alternate rows use the same hex string as TabButtonMouseOver,
                        // as separate brushes.
                        OverViewButton = OverView_ChartGridBg = ListViewSelectionRowBg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E6E6E6"));
                        ListViewAlterNetRowBg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D8D8D8"));


                        ListViewHeadeBg = new SolidColorBrush(Colors.WhiteSmoke);


                        Scan_Backup_Restore_ForGroundColor = new SolidColorBrush(SystemColors.HotTrackColor);

                        textBorderKeyFocusGen = HyperlinkForGroundColor = (Brush)bc.ConvertFromString(GetWindowColorizationColor(true).ToString());

                        HyperlinkMouseOverColor = new SolidColorBrush(Colors.DarkGray);
                        HyperlinkPressColor = new SolidColorBrush(Colors.Gray);

                        Vertical_ScrollBarThumbBkg = SystemColors.ControlDarkDarkBrush;


                        // textFontColor here is the black brush from the chained assignment above,
                        // so radio text and checkbox foreground share it.
                        RadioBtnTextColor = CheckboxForegroundColor = textFontColor;
                        RadioBtnBkgColor = new SolidColorBrush(Colors.White);
                        RadioBtnSelBorderColor = new SolidColorBrush(GetWindowColorizationColor(true));
                        RadioBtnInnerCircleColor = new SolidColorBrush(Colors.Black);
                        IsCheckMouseOver_RadioBtnBkgColor = new SolidColorBrush(Colors.White);
                        IsCheckMouseOver_RadioBtnSelBorderColor = new SolidColorBrush(GetWindowColorizationColor(true));
                        IsCheckMouseOver_RadioBtnInnerCircleColor = new SolidColorBrush(Colors.Black);
                        IsCheckMouseOverFalse_RadioBtnSelBorderColor = new SolidColorBrush(Colors.Black);

                        SliderRightBgColor = new SolidColorBrush(Colors.WhiteSmoke);
                        SliderButton_HoverBgColor = new SolidColorBrush(Color.FromRgb(218, 218, 218));
                        SliderButton_ForgroundColor = new SolidColorBrush(Colors.Black);
                        SliderButton_HoverForgroundColor = new SolidColorBrush(Colors.Black);

                        // This follows the same rule as the dark block, but both paths use one hex
                        // string, so only the property that receives it differs.
                        if (GlobalObjects.bIsWin10OperatingSys)
                        {
                            TransBackColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFF0F0"));
                            MainGridTransparentColor = Brushes.Transparent;
                        }
                        else
                        {
                            MainGridTransparentColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFF0F0"));
                        }

                        // Full-opacity glow at radius 70, equal to the field initializer for the
                        // radius.
                        GlowTabMouseHoverOpacity = 1.0;
                        GlowTabMouseHoverRadius = 70;
                        TabItemHoverBorder = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BCBCBC"));

                        #endregion
                    }

                    // The title-bar stage runs after the dark or light block in either mode. With
                    // accent title bars on, header and tab brushes follow bIswindowActive;
                    // otherwise they follow bDarkTheme alone.
                    if (IsTitleBarEnable())
                    {
                        Color accentBkgColor = GetWindowColorizationColor(true);

                        // Each ternary picks the accent-styled value for an active window, and
                        // otherwise black in dark mode or white in light mode. Example: an
                        // inactive window in dark mode gets a transparent-free black
                        // labelTabPartican, a black title background, black header buttons and
                        // white header text.
                        labelTabPartican = bIswindowActive ? new SolidColorBrush(Colors.Transparent) : bDarkTheme ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.White);


                        ActiveTitleBkgColor = bIswindowActive ? (SolidColorBrush)bc.ConvertFromString(accentBkgColor.ToString()) : bDarkTheme ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.White);
                        HeaderButtonBkg = bIswindowActive ? new SolidColorBrush(accentBkgColor) : bDarkTheme ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.White);

                        // Active header text uses SystemColors.ControlBrush, the system
                        // control-face color, rather than a fixed white.
                        HeaderButtonTextNormal = bIswindowActive ? SystemColors.ControlBrush : bDarkTheme ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.Black);

                        // Header hover is always the accent lightened by ChangeLightness with 0.2,
                        // whether or not the window is active, and header hover text is always
                        // white.
                        HeaderButtonHoverBkg = new SolidColorBrush(ChangeLightness(accentBkgColor, 0.2f));
                        HeaderButtonTextHover = new SolidColorBrush(Colors.White);

                        // Order matters here. For an active window, TabcontrolBackground is
                        // rebuilt from the string form of labelTabPartican, so labelTabPartican
                        // must be set first; from the transparent brush chosen above this yields a
                        // new transparent brush. For an inactive window it is a fixed hex color
                        // that differs between dark and light mode.
                        TabcontrolBackground = bIswindowActive ? (SolidColorBrush)bc.ConvertFromString(labelTabPartican.ToString()) : bDarkTheme ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#909090")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D8D8D8"));
                        // Inactive windows reuse the TabcontrolBackground instance just assigned,
                        // in either mode; active windows get the accent darkened with coefficient
                        // 0.1.
                        HeaderBack_ButtonBkg = bIswindowActive ? new SolidColorBrush(ChangeDarkness(accentBkgColor, 0.1f)) : bDarkTheme ? TabcontrolBackground : TabcontrolBackground;
                        // All three arms compute ChangeDarkness of the accent with coefficient 0,
                        // so the back-button hover color does not depend on activity or mode.
                        HeaderBack_ButtonHoverBkg = bIswindowActive ? new SolidColorBrush(ChangeDarkness(accentBkgColor, 0f)) : bDarkTheme ? new SolidColorBrush(ChangeDarkness(accentBkgColor, 0f)) : new SolidColorBrush(ChangeDarkness(accentBkgColor, 0f));

                    }
                    else
                    {
                        // Without accent title bars the header colors follow dark or light mode
                        // only. bIswindowActive does not affect this path, so an activation change
                        // still rebuilds the palette but yields the same header colors.
                        Color accentBkgColor = GetWindowColorizationColor(true);

                        if (bDarkTheme)
                        {
                            ActiveTitleBkgColor = HeaderButtonBkg = new SolidColorBrush(Colors.Black);
                            HeaderButtonTextNormal = HeaderButtonTextHover = new SolidColorBrush(Colors.White);
                            HeaderButtonHoverBkg = SystemColors.ControlDarkDarkBrush;
                            OverView_textFontColor = new SolidColorBrush(Colors.White);
                            // This stage also overrides brushes from the dark block:
                            // OverView_textFontColor gets a new white brush, and both search
                            // backgrounds become white instead of black.
                            SearchTextFocusBkgColor = SearchTextBkgColor = new SolidColorBrush(Colors.White);

                            // The back button keeps accent-derived colors even without accent
                            // title bars: darkened by 0.1, with hover darkened by 0.
                            HeaderBack_ButtonBkg = new SolidColorBrush(ChangeDarkness(accentBkgColor, 0.1f));
                            HeaderBack_ButtonHoverBkg = new SolidColorBrush(ChangeDarkness(accentBkgColor, 0f));

                        }
                        else
                        {
                            ActiveTitleBkgColor = HeaderButtonBkg = new SolidColorBrush(Colors.White);
                            HeaderButtonTextNormal = HeaderButtonTextHover = new SolidColorBrush(Colors.Black);
                            HeaderButtonHoverBkg = SystemColors.ControlLightBrush;

                            OverView_textFontColor = new SolidColorBrush(Colors.Black);
                            // In light mode both search backgrounds become black here, replacing
                            // the white set by the light block.
                            SearchTextFocusBkgColor = SearchTextBkgColor = new SolidColorBrush(Colors.Black);

                            HeaderBack_ButtonBkg = new SolidColorBrush(ChangeDarkness(accentBkgColor, 0.1f));
                            HeaderBack_ButtonHoverBkg = new SolidColorBrush(ChangeDarkness(accentBkgColor, 0f));
                        }
                    }


                }
                else
                {
                    // Non-accent path: each brush comes from SystemColors or a fixed color, and
                    // bDarkTheme and IsTheamShowDarkLight keep the values they had.
                    bCustomTheme = false;
                    GridBackColor = SystemColors.WindowBrush;

                    TransBackColor = MainGridTransparentColor = SystemColors.WindowBrush;
                    // Title and border follow window activity through the system active and
                    // inactive caption brushes; on this path they are the only values that depend
                    // on activity.
                    MainBorderBrushColor = bIswindowActive ? SystemColors.ActiveCaptionBrush : SystemColors.InactiveCaptionBrush;
                    ActiveTitleBkgColor = bIswindowActive ? SystemColors.ActiveCaptionBrush : SystemColors.InactiveCaptionBrush;

                    HeaderButtonBkg = SystemColors.WindowBrush;
                    HeaderButtonHoverBkg = SystemColors.HighlightBrush;
                    HeaderButtonTextNormal = SystemColors.ControlTextBrush;
                    HeaderButtonTextHover = SystemColors.HighlightTextBrush;

                    textFontColor = labelTabPartican = WaterMarkForground = SystemColors.WindowTextBrush;
                    // textBackGroundColor receives the same window-text brush as textFontColor.
                    textBackGroundColor = SystemColors.WindowTextBrush;
                    textFontColorGen = SystemColors.ControlTextBrush;
                    textBackGroundColorGen = new SolidColorBrush(Colors.Transparent);

                    LightDarkColor = SystemColors.WindowColor;

                    TabItemSelectedBackground = TabcontrolBackground = SystemColors.WindowBrush;
                    AccentBkgColor = SystemColors.HighlightTextBrush;
                    TabItemHoverBackground = new SolidColorBrush(SystemColors.HighlightColor);
                    TabItemNormalForeground = SystemColors.ControlTextBrush;

                    #region CheckBox
                    // Some colors are built with new SolidColorBrush(SystemColors.HighlightColor)
                    // instead of HighlightBrush. Both give the highlight color, but these are
                    // separate brush instances.
                    CheckboxBkgColor = new SolidColorBrush(SystemColors.HighlightColor);
                    CheckboxBkgColorI = SystemColors.ControlBrush;
                    CheckboxBkgCheckHoverColor = SystemColors.ControlBrush;
                    CheckboxTickColor = SystemColors.ControlTextBrush;
                    CheckboxForegroundColor = SystemColors.HighlightTextBrush;
                    textFontReadOnlyColor = SystemColors.GrayTextBrush;
                    CheckBoxForegroundColor = SystemColors.ControlTextBrush;
                    #endregion


                    #region Radio Button

                    // Radio buttons use highlight text for the normal border, text and background,
                    // and the highlight color for the selected border and inner circle.
                    RadioBtnNormalBorderColor = SystemColors.HighlightTextBrush;
                    RadioBtnSelBorderColor = new SolidColorBrush(SystemColors.HighlightColor);
                    RadioBtnTextColor = SystemColors.HighlightTextBrush;
                    RadioBtnBkgColor = SystemColors.HighlightTextBrush;
                    RadioBtnInnerCircleColor = new SolidColorBrush(SystemColors.HighlightColor);
                    IsCheckMouseOver_RadioBtnBkgColor = SystemColors.HighlightBrush;
                    IsCheckMouseOver_RadioBtnSelBorderColor = IsCheckMouseOverFalse_RadioBtnSelBorderColor = SystemColors.HighlightBrush;
                    IsCheckMouseOver_RadioBtnInnerCircleColor = SystemColors.HighlightTextBrush;

                    ToggleButtonTextColor = SystemColors.HighlightTextBrush;
                    ToggleButtonThumbColor = SystemColors.HighlightTextBrush;
                    ToggleButtonBkgColor = SystemColors.WindowBrush;
                    ToggleButtonSelectedBkgColor = new SolidColorBrush(SystemColors.HighlightColor);
                    IsChecked_ToggleButtonThumbCenterColor = SystemColors.HighlightTextBrush;
                    IsUnChecked_ToggleButtonBorderColor = SystemColors.ControlTextBrush;



                    #endregion

                    // Scan_Backup_Restore_ForGroundColor and HyperlinkForGroundColor share the
                    // hot-track brush.
                    Scan_Backup_Restore_ForGroundColor = HyperlinkForGroundColor = SystemColors.HotTrackBrush;

                    HyperlinkMouseOverColor = SystemColors.WindowTextBrush;
                    HyperlinkPressColor = SystemColors.HighlightBrush;

                    ListViewHeadeBg = new SolidColorBrush(Colors.DarkGray);

                    // OverViewButton and both list row backgrounds share the highlight brush, and
                    // the overview labels use highlight text.
                    OverViewButton = ListViewSelectionRowBg = ListViewAlterNetRowBg = SystemColors.HighlightBrush;

                    OverView_textFontColor = SystemColors.HighlightTextBrush;
                    OverViewHover_textFontColor = SystemColors.ControlTextBrush;

                    // The only assignment of Button_BorderPressThickness in this class; the accent
                    // palettes leave its current value.
                    Button_BorderPressThickness = new Thickness(0.5);

                    ButtonSearchNormalBkgColor = SystemColors.ControlBrush;

                    SearchText_grd_BG_Opacity = 1;
                    ButtonNormalBkgColor = SearchTextBkgColor = SearchTextFocusBkgColor = SystemColors.ControlBrush;
                    ButtonPressBkgColor = SystemColors.WindowBrush;
                    ButtonHoverBkgColor = SystemColors.HighlightBrush;
                    // ButtonHoverForgrndColorBlue is assigned again in the Blue group below, so it
                    // ends as the control brush.
                    ButtonHoverForgrndColor = ButtonHoverForgrndColorBlue = SystemColors.HighlightTextBrush;
                    ButtonBorderColor = SystemColors.ControlTextBrush;
                    ButtonForgroundColor = SystemColors.ControlDarkDarkBrush;
                    // Normal buttons get 2-unit borders here, while the Blue variant below keeps
                    // 0.
                    Button_BorderThickness = new Thickness(2);
                    ButtonBorderPressColor = SystemColors.HighlightBrush;
                    DesableForgBorderCol = SystemColors.GrayTextBrush;

                    ButtonNormalBkgColorBlue = SystemColors.ControlTextBrush;
                    ButtonPressBkgColorBlue = SystemColors.ControlBrush;
                    ButtonHoverBkgColorBlue = SystemColors.HighlightBrush;
                    ButtonForgrndColorBlue = SystemColors.ControlBrush;
                    ButtonHoverForgrndColorBlue = SystemColors.ControlBrush;
                    ButtonPressForgrndColorBlue = SystemColors.HighlightBrush;
                    ButtonBorderColorBlue = SystemColors.ControlTextBrush;
                    ButtonForgroundColorBlue = SystemColors.ControlBrush;
                    Button_BorderThicknessBlue = new Thickness(0);
                    ButtonBorderPressColorBlue = SystemColors.HighlightBrush;
                    DesableForgBorderColBlue = SystemColors.GrayTextBrush;
                    ButtonBorderColorHoverBlue = SystemColors.HighlightBrush;


                    HeaderBack_ButtonBkg = SystemColors.WindowBrush;
                    HeaderBack_ButtonHoverBkg = SystemColors.HighlightBrush;

                    OverView_ChartGridBg = SystemColors.WindowBrush;
                    Vertical_ScrollBarThumbBkg = SystemColors.HighlightBrush;

                    textBorderNormalGen = SystemColors.ControlDarkDarkBrush;
                    // One highlight brush covers keyboard-focus, hover and read-only text borders.
                    textBorderKeyFocusGen = textBorderHoverGen = textBorderReadOnlyGen = SystemColors.HighlightBrush;

                    #region Combo Box
                    ComboBoxBorderColor = SystemColors.ControlTextBrush;
                    ComboBoxBorderColorMouseOver = SystemColors.HighlightBrush;
                    ComboNormalBkgColor = SystemColors.ControlBrush;
                    ComboHoverBkgColor = SystemColors.WindowBrush;
                    ComboBoxItemBackColor = SystemColors.ControlBrush;
                    ComboBoxItemHoverColor = SystemColors.HighlightBrush;
                    ComboBoxItemSelectedColor = SystemColors.HighlightBrush;
                    #endregion

                    #region Slider
                    // Tick marks lose their separate colors here: all three foregrounds use
                    // control text and all tick backgrounds use the window brush.
                    // IssuesCountForGround keeps the same hex string as the accent palettes.
                    RightTickForground = CrossTickForground = WarningTickForground = SystemColors.ControlTextBrush;
                    CrossTickBKg = CheckboxTickColor = RightTickBkg = WarningTick_BorBgColor = SystemColors.WindowBrush;

                    IssuesCountForGround = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00A1FF"));

                    SliderRightBgColor = SystemColors.WindowBrush;
                    SliderButton_HoverBgColor = new SolidColorBrush(SystemColors.HighlightColor);
                    SliderButton_ForgroundColor = SystemColors.ControlTextBrush;
                    SliderButton_HoverForgroundColor = SystemColors.HighlightTextBrush;

                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Any exception from the registry, DWM or brush conversions ends the run here.
                // Properties already assigned keep their new values and the rest keep their old
                // ones, so a failed run can leave a mix of two palettes.
                GlobalObjects.AppLogger.LogException("Error in GetaccentColor", ex);
            }
        }

        /// <summary>
        /// Reads the DWM colorization parameters and builds a Color from the bytes of
        /// ColorizationAfterglow: bits 16-23 give red, 8-15 green and 0-7 blue. Alpha comes from
        /// bits 24-31 unless opaque forces 255. Example: packed bytes 80, 11, 22, 33 (hex) with
        /// opaque true give A=255, R=0x11, G=0x22, B=0x33. The byte casts keep only the low eight
        /// bits of each shift. Every caller in this class passes true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Color GetWindowColorizationColor(bool opaque)
        {
            DWMCOLORIZATIONcolors col = new DWMCOLORIZATIONcolors();
            DwmGetColorizationParameters(ref col);
            return Color.FromArgb((byte)(opaque ? 255 : (col.ColorizationAfterglow >> 24))
                                                    , (byte)(col.ColorizationAfterglow >> 16), (byte)(col.ColorizationAfterglow >> 8), (byte)col.ColorizationAfterglow);
        }

        /// <summary>
        /// Converts between WPF and Windows Forms colors: the four channels are copied into a
        /// System.Drawing.Color, ControlPaint.Light lightens it by the given coefficient, and the
        /// channels are copied back into a WPF Color. Alpha is carried in both directions, so an
        /// opaque accent stays opaque. Callers pass 0.9 for the dark Blue hover border and 0.2 for
        /// the header hover background.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color ChangeLightness(Color color, float coef)
        {
            System.Drawing.Color lightnerColor = System.Windows.Forms.ControlPaint.Light(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), coef);
            return Color.FromArgb(lightnerColor.A, lightnerColor.R, lightnerColor.G, lightnerColor.B);
        }

        /// <summary>
        /// Uses the same channel round trip as ChangeLightness but goes through ControlPaint.Dark.
        /// Callers pass 0.3 for the light Blue hover border, 0.1 for the back-button background and
        /// 0 for its hover color. The local named lightnerColor holds the darkened result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color ChangeDarkness(Color color, float coef)
        {
            System.Drawing.Color lightnerColor = System.Windows.Forms.ControlPaint.Dark(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), coef);
            return Color.FromArgb(lightnerColor.A, lightnerColor.R, lightnerColor.G, lightnerColor.B);
        }


        #endregion
    }
}
