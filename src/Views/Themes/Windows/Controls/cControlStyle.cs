/*
 * Holds the theme values that other code reads and replaces: brushes, colors, thicknesses,
 * opacities, flags, a bitmap and a string, all in one object derived from NotifyPropertyChange.
 * Each value lives in a backing field and is exposed by a property. Every setter except
 * bIswindowActive stores the new value and then calls OnPropertyChanged with that property's name,
 * so setting a property is how listeners learn of a change. The constructor gives only a few
 * members starting values, and every other brush stays null until assigned. The bIswindowActive
 * setter calls FluidDesignUtils.SetControlsStyle(true) instead of raising a notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TALREVIK.Common;
using TALREVIK.Views.Themes;
using System.Resources;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.Themes.Windows.Controls
{
    /// <summary>
    /// OnPropertyChanged comes from the NotifyPropertyChange base. Each setter below except
    /// bIswindowActive passes its own property name as a string literal, and the compiler does not
    /// check that literal against the property name. A rename must change the property and the
    /// string together.
    /// </summary>
    public class cControlStyle : NotifyPropertyChange
    {
        #region Private Filed

        #region Tick&Check box&slide private filed
        /// <summary>
        /// Backing fields are written by their matching setter, and a few also by the constructor.
        /// A field the constructor leaves alone starts null, so this one returns null from
        /// CrossTickBKg until some code assigns a brush.
        /// </summary>
        private SolidColorBrush _CrossTickBKg;
        private SolidColorBrush _CrossTickForground;

        /// <summary>
        /// The right-tick pair is independent of the cross-tick pair; neither field is derived from
        /// the other, and both start null.
        /// </summary>
        private SolidColorBrush _RightTickBkg;
        private SolidColorBrush _RightTickForground;

        /// <summary>
        /// The warning-tick foreground and its border or background brush are set separately, and
        /// both start null.
        /// </summary>
        private SolidColorBrush _WarningTickForground;
        private SolidColorBrush _WarningTick_BorBgColor;

        /// <summary>
        /// Null until IssuesCountForGround is set; the constructor gives it no starting brush.
        /// </summary>
        private SolidColorBrush _IssuesCountForGround;
        #endregion
        #region Visibility

        /// <summary>
        /// These flags are public fields as well as property backers. Assigning _bCustomTheme
        /// directly changes what the bCustomTheme getter returns but skips the OnPropertyChanged
        /// call that the setter makes.
        /// </summary>
        public bool _bCustomTheme; 
        /// <summary>
        /// Same as _bCustomTheme: a direct write to this public field bypasses the notification
        /// raised by the bCustomTheme_HightContrast setter.
        /// </summary>
        public bool _bCustomTheme_HightContrast;
        /// <summary>
        /// Starts true because the constructor writes this field rather than the property, so
        /// FluidDesignUtils.SetControlsStyle is not called while the object is being built. A
        /// direct write here later also skips that call.
        /// </summary>
        public bool _bIswindowActive; 
        /// <summary>
        /// Backs IsTheamShowDarkLight; false until set, since the constructor leaves it alone.
        /// </summary>
        public bool _IsTheamShowDarkLight; 
        /// <summary>
        /// A public field with no property wrapper in this class. Nothing here raises a change
        /// notification when it is written, so code that needs the current value has to read the
        /// field again.
        /// </summary>
        public bool bDarkTheme; 
        /// <summary>
        /// Backs bSearchButton; writing the field directly skips the setter's notification.
        /// </summary>
        public bool _bSearchButton; 

        #endregion


        #region Color Brush

        /// <summary>
        /// Null until AccentBkgColor is set. The constructor gives no starting value to the accent,
        /// image, grid or chart brushes in this group.
        /// </summary>
        private SolidColorBrush _AccentBkgColor;
        private SolidColorBrush _AccentImageColor;
        private SolidColorBrush _GridBackColor;
        private SolidColorBrush _GridBackColorII;
        /// <summary>
        /// Starts as Brushes.Transparent, a frozen brush in WPF, so its Color cannot be changed; a
        /// different colour needs a new brush assigned through TransBackColor.
        /// </summary>
        private SolidColorBrush _TransBackColor;
        /// <summary>
        /// Also starts as Brushes.Transparent, set separately from _TransBackColor; replacing one
        /// property does not replace the other.
        /// </summary>
        private SolidColorBrush _MainGridTransparentColor;
        private SolidColorBrush _OverView_ChartGridBg;

        #endregion

        #region Brush

        /// <summary>
        /// Typed as Brush rather than SolidColorBrush, so a gradient or any other Brush subclass
        /// can be assigned. Code that needs a Color from it must check for SolidColorBrush first.
        /// Starts null.
        /// </summary>
        private Brush _MainBorderBrushColor;
        /// <summary>
        /// Same Brush typing as _MainBorderBrushColor and likewise left null by the constructor.
        /// </summary>
        private Brush _MainBorderBrushColor_Nag; 
        /// <summary>
        /// Unlike its two neighbours this one is typed SolidColorBrush, so only a solid brush can
        /// be stored.
        /// </summary>
        private SolidColorBrush _MainBorderBrushColor_Commoun; 
        /// <summary>
        /// Brush-typed, so it accepts non-solid brushes; null until PrograssBarForGround is set.
        /// </summary>
        private Brush _PrograssBarForGround; 
        /// <summary>
        /// Brush-typed hover background; null until ActionBgColorMouseOver is set.
        /// </summary>
        private Brush _ActionBgColorMouseOver;

        /// <summary>
        /// Backs the bIswindowActiveBorderColor property, which is separate from the
        /// bIswindowActive flag. Setting this brush raises an ordinary notification and does not
        /// call FluidDesignUtils.
        /// </summary>
        private SolidColorBrush _bIswindowActiveBorderColor;
        /// <summary>
        /// Set to Brushes.White by the constructor. Because that brush is frozen, changing the
        /// colour means assigning a new brush.
        /// </summary>
        private SolidColorBrush _ActiveTitleBkgColor; 
        /// <summary>
        /// Also starts as Brushes.White, assigned on its own line, so changing ActiveTitleBkgColor
        /// leaves this value as it was.
        /// </summary>
        private SolidColorBrush _ActiveTitleBkgColor_Nag; 
        private SolidColorBrush _SettingDriverProBg; 

        #endregion

        #region Tab control

        /// <summary>
        /// The constructor sets this to Brushes.Transparent; every other brush in the tab group
        /// starts null.
        /// </summary>
        private SolidColorBrush _TabcontrolBackground;
        private SolidColorBrush _TabItemHoverBorder; 
        private SolidColorBrush _TabItemSelectedBackground;
        private SolidColorBrush _TabItemHoverBackground;
        private SolidColorBrush _TreeViewSelectedBg;
        private SolidColorBrush _TabItemNormalHoverForeground;
        private SolidColorBrush _TabItemNormalForeground;
        private SolidColorBrush _TabItem_HoverFocusRect;
        /// <summary>
        /// Starts at 0.5 from the constructor. The setter stores any double unchecked, including
        /// values outside the 0 to 1 span that WPF opacity uses.
        /// </summary>
        private double _GlowTabMouseHoverOpacity;
        /// <summary>
        /// Starts at 70 from the constructor; the setter accepts any int without a range check.
        /// </summary>
        private int _GlowTabMouseHoverRadius;
        /// <summary>
        /// Both mouse positions are whole numbers that start at 0, and their setters neither clamp
        /// nor validate them.
        /// </summary>
        private int _xMousePos;
        private int _xMouseMovePos;
        /// <summary>
        /// Color is a struct, so the getter hands out a copy and editing that copy changes nothing
        /// here. A new colour must be assigned whole through the property. The constructor leaves
        /// it at default(Color).
        /// </summary>
        private Color _TabButtonDownColorEffect1;
        /// <summary>
        /// An independent second colour with the same value semantics as
        /// _TabButtonDownColorEffect1.
        /// </summary>
        private Color _TabButtonDownColorEffect2;
        /// <summary>
        /// Null until TabButtonMouseOver is set.
        /// </summary>
        private SolidColorBrush _TabButtonMouseOver;

        #endregion

        #region Main window button header

        /// <summary>
        /// The constructor creates a new SolidColorBrush for each header brush it fills, instead of
        /// using the shared Brushes values. These start unfrozen, and changing one brush's Color
        /// does not touch the others.
        /// </summary>
        private SolidColorBrush _HeaderBack_ButtonTextNormal; 
        private SolidColorBrush _HeaderButtonBkg; 
        private SolidColorBrush _CloseButtonBkg; 
        private SolidColorBrush _HeaderBack_ButtonBkg;
        /// <summary>
        /// The header, back and close hover backgrounds get no starting brush and stay null until
        /// set, while the normal-state brushes around them start white.
        /// </summary>
        private SolidColorBrush _HeaderButtonHoverBkg; 
        private SolidColorBrush _HeaderBack_ButtonHoverBkg; 
        private SolidColorBrush _HeaderCloseButtonHoverBkg; 
        private SolidColorBrush _HeaderButtonTextNormal; 
        /// <summary>
        /// Left null by the constructor, unlike _HeaderButtonTextNormal just above it.
        /// </summary>
        private SolidColorBrush _HeaderButtonTextHover; 
        private SolidColorBrush _Min_ButtonTextMouseOver; 
        private SolidColorBrush _Close_ButtonTextMouseOver; 
        private SolidColorBrush _Min_ButtonTextMouseOverFalse; 
        private SolidColorBrush _HeaderTitleForground; 
        private SolidColorBrush _HeaderTitleForground_Nag; 
        private SolidColorBrush _HeaderTitleArroBgColor;
        /// <summary>
        /// Not set by the constructor; _Close_ButtonBkg_MouseOver just below it starts red.
        /// </summary>
        private SolidColorBrush _Min_ButtonHoverBkg; 
        /// <summary>
        /// The only header brush the constructor starts as red; all the other brushes it fills in
        /// this group are white.
        /// </summary>
        private SolidColorBrush _Close_ButtonBkg_MouseOver; 
        /// <summary>
        /// Null until CloseButton_WhiteColor is set; the constructor does not assign it.
        /// </summary>
        private SolidColorBrush _CloseButton_WhiteColor; 
        private SolidColorBrush _HeaderBack_ButtonTextMouseOver;

        #endregion

        #region Button

        /// <summary>
        /// Every button brush in this group starts null, and the two Thickness fields start with
        /// all four sides at zero.
        /// </summary>
        private SolidColorBrush _OverViewButton; 
        private SolidColorBrush _HyperlinkForGroundColor;
        private SolidColorBrush _HyperlinkMouseOverColor; 
        private SolidColorBrush _HyperlinkPressColor;

        /// <summary>
        /// Thickness is a struct. Changing one side means reading a copy, editing it and assigning
        /// the whole value back through Button_BorderThickness, which is also what raises the
        /// notification.
        /// </summary>
        private Thickness _Button_BorderThickness;
        /// <summary>
        /// A separate pressed-state thickness, set independently of _Button_BorderThickness.
        /// </summary>
        private Thickness _Button_BorderPressThickness;

        #endregion

        #region Brush Prograss&Status Bar

        /// <summary>
        /// Brush-typed, so any Brush subclass is accepted; null until set.
        /// </summary>
        private Brush _Scan_Backup_Restore_ForGroundColor;

        #endregion

        #region Visibility for Left/Right panel 

        /// <summary>
        /// Starts at 0. PanelIndex stores any int, negative or large, and no code in this class
        /// maps the number to anything.
        /// </summary>
        private int _PanelIndex;
        #endregion

        #region Header bar arro colors

        /// <summary>
        /// Null until HeaderArroForground is set.
        /// </summary>
        private SolidColorBrush _HeaderArroForground;

        #endregion

        #region ActivationTab

        /// <summary>
        /// Null until ActivationButton_TextMouseOver is set.
        /// </summary>
        private SolidColorBrush _ActivationButton_TextMouseOver;
        #endregion

        #region SystemDevice

        /// <summary>
        /// Null until SystemDevice_TextMouseOver is set.
        /// </summary>
        private SolidColorBrush _SystemDevice_TextMouseOver;
        #endregion

        #region TextBox

        /// <summary>
        /// The constructor sets none of the TextBox brushes, so each starts null.
        /// </summary>
        private SolidColorBrush _textFontReadOnlyColor; 
        private SolidColorBrush _textFontColor; 
        private SolidColorBrush _textFontColorGen;
        private SolidColorBrush _textFontColorI;
        private SolidColorBrush _textFontColorSettingTab_Selected;
        private SolidColorBrush _BorderColorSettingTab_Selected;
        private SolidColorBrush _BorderColorSettingTab_Bootom;
        private SolidColorBrush _textFontColor_Activation;
        private SolidColorBrush _OverView_textFontColor;
        private SolidColorBrush _OverViewHover_textFontColor;
        private SolidColorBrush _OverViewHoverMan_textFontColor; 
        private SolidColorBrush _OverViewHoverDesc_textFontColor;
        /// <summary>
        /// The only Brush-typed member among the overview text colours, so it can hold a non-solid
        /// brush; readers should not assume SolidColorBrush.
        /// </summary>
        private Brush _OverViewHoverIcon_textFontColor;
        private SolidColorBrush _textBackGroundColor; 
        private SolidColorBrush _textBackGroundColorGen;

        private SolidColorBrush _textBorderNormalGen;
        private SolidColorBrush _textBorderHoverGen;
        private SolidColorBrush _textBorderReadOnlyGen;
        /// <summary>
        /// Brush-typed, unlike the other Gen border brushes, which are SolidColorBrush.
        /// </summary>
        private Brush _textBorderKeyFocusGen;
        #endregion

        #region TabPrtitiontBrush
        /// <summary>
        /// Null until labelTabPartican is set.
        /// </summary>
        private SolidColorBrush _labelTabPartican; 

        #endregion

        #region Search Value

        /// <summary>
        /// Null until set. Its opacity companion below is the only search value the constructor
        /// fills.
        /// </summary>
        private SolidColorBrush _SearchTextBkgColor;
        /// <summary>
        /// Starts at 0.6 from the constructor and is stored as given with no range check.
        /// </summary>
        private double _SearchText_grd_BG_Opacity;
        private SolidColorBrush _SearchTextFocusBkgColor;
        private SolidColorBrush _SearchTextFocusBkgColor_IsMouseOver;
        /// <summary>
        /// Null until WaterMarkForground is set.
        /// </summary>
        private SolidColorBrush _WaterMarkForground; 
        private SolidColorBrush _SearchTextCurshorColor; 

        #endregion

        #region Driver

        /// <summary>
        /// Both driver result brushes start null and are set independently.
        /// </summary>
        private SolidColorBrush _DriverResultIconColor;
        private SolidColorBrush _DriverResultTextColor;

        #endregion

        #region Checkbox

        /// <summary>
        /// No checkbox brush is set by the constructor, so every one starts null.
        /// </summary>
        private SolidColorBrush _CheckboxTickColor_MouseOverFalse;
        private SolidColorBrush _CheckboxBkgColor;
        private SolidColorBrush _CheckboxBkgColorI;
        private SolidColorBrush _CheckBoxForegroundColor;
        private SolidColorBrush _CheckboxBkgCheckHoverColor;
        private SolidColorBrush _CheckboxTickColor;
        private SolidColorBrush _CheckboxForegroundColor;
        private SolidColorBrush _Checkbox_Border; 

        #endregion

        #region RadioBtn

        /// <summary>
        /// The radio button brushes all start null; the normal, mouse-over and mouse-over-false
        /// variants are separate fields.
        /// </summary>
        private SolidColorBrush _RadioBtnSelBorderColor;
        private SolidColorBrush _RadioBtnNormalBorderColor;
        private SolidColorBrush _RadioBtnInnerCircleColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnSelBorderColor;
        private SolidColorBrush _IsCheckMouseOverFalse_RadioBtnSelBorderColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnInnerCircleColor;
        private SolidColorBrush _IsCheckMouseOver_RadioBtnBkgColor;
        private SolidColorBrush _RadioBtnBkgColor;
        private SolidColorBrush _RadioBtnTextColor; 

        #endregion

        #region ListView

        /// <summary>
        /// The list view header, alternate row and selection brushes start null.
        /// </summary>
        private SolidColorBrush _ListViewHeadeBg;
        private SolidColorBrush _ListViewAlterNetRowBg;
        private SolidColorBrush _ListViewSelectionRowBg;

        #endregion

        #region ComboBox

        /// <summary>
        /// The combo box and combo item brushes all start null.
        /// </summary>
        private SolidColorBrush _ComboHoverBkgColor;
        private SolidColorBrush _ComboNormalBkgColor;
        private SolidColorBrush _ComboBoxBorderColor;
        private SolidColorBrush _ComboBoxBorderColorMouseOver;

        private SolidColorBrush _ComboBoxItemBackColor;
        private SolidColorBrush _ComboBoxItemHoverColor;
        private SolidColorBrush _ComboBoxItemSelectedColor;

        #endregion

        #region Light and Dark Mode

        /// <summary>
        /// The brush starts null. The two Color fields stay at default(Color) because the
        /// constructor leaves them alone.
        /// </summary>
        private SolidColorBrush _LightDarkModeBKg;
        /// <summary>
        /// Color struct: a read returns a copy, so a new value must be assigned whole.
        /// </summary>
        private Color _LightDarkModeColor;
        private Color _LightDarkColor;

        #endregion

        #region ScroolBar

        /// <summary>
        /// Vertical and horizontal thumb brushes are separate and both start null.
        /// </summary>
        private SolidColorBrush _Vertical_ScrollBarThumbBkg;
        private SolidColorBrush _Horizontal_ScrollBarThumbBkg;

        #endregion

        #region Toggle Button

        /// <summary>
        /// Every toggle button brush starts null.
        /// </summary>
        private SolidColorBrush _ToggleButtonBkgColor;
        private SolidColorBrush _ToggleButtonSelectedBkgColor;
        private SolidColorBrush _ToggleButtonThumbColor;
        private SolidColorBrush _ToggleButtonTextColor;
        private SolidColorBrush _IsChecked_ToggleButtonThumbCenterColor;
        private SolidColorBrush _IsUnChecked_ToggleButtonBorderColor; 

        #endregion

        #region Button New Colour

        /// <summary>
        /// The constructor sets none of the Button New Colour brushes, so every one starts null.
        /// </summary>
        private SolidColorBrush _ButtonNormalBkgColor;
        private SolidColorBrush _OverViewButton_BorderColor;
        private SolidColorBrush _ButtonSearchNormalBkgColor;
        private SolidColorBrush _ButtonHoverBkgColor;
        private SolidColorBrush _ButtonHoverForgrndColor;
        private SolidColorBrush _DesableForgBorderCol;
        private SolidColorBrush _ButtonForgroundColor;
        private SolidColorBrush _ButtonPressBkgColor;
        private SolidColorBrush _ButtonBorderColor;
        private SolidColorBrush _ButtonBorderPressColor;
        private SolidColorBrush _ButtonBorderColorHover;

        /// <summary>
        /// No Blue value is derived from its plain counterpart. Each is a separate field set on its
        /// own, so changing the plain set leaves the Blue set unchanged.
        /// </summary>
        private SolidColorBrush _ButtonNormalBkgColorBlue;
        private SolidColorBrush _ButtonForgrndColorBlue;
        private SolidColorBrush _ButtonHoverForgrndColorBlue;
        private SolidColorBrush _ButtonHoverBkgColorBlue;
        private SolidColorBrush _ButtonBorderColorBlue;
        private SolidColorBrush _ButtonBorderColorHoverBlue;
        private SolidColorBrush _ButtonForgroundColorBlue;
        private SolidColorBrush _ButtonPressBkgColorBlue;
        /// <summary>
        /// A Thickness struct starting at zero on all sides, separate from _Button_BorderThickness.
        /// </summary>
        private Thickness _Button_BorderThicknessBlue;
        private SolidColorBrush _ButtonBorderPressColorBlue;
        private SolidColorBrush _DesableForgBorderColBlue;
        private SolidColorBrush _ButtonPressForgrndColorBlue;

        /// <summary>
        /// Null until OverViewButton_Press is set.
        /// </summary>
        private SolidColorBrush _OverViewButton_Press; 

        #endregion

        #region Slide CheckBox Banner

        /// <summary>
        /// All four slider brushes start null.
        /// </summary>
        private SolidColorBrush _SliderRightBgColor;
        private SolidColorBrush _SliderButton_HoverBgColor;
        private SolidColorBrush _SliderButton_ForgroundColor;
        private SolidColorBrush _SliderButton_HoverForgroundColor;

        #endregion

        #region ImageColour
        /// <summary>
        /// Null until ImageColour is set. The field holds whatever BitmapSource reference is
        /// assigned.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource _ImageColour;
        /// <summary>
        /// Null until MoneyBackLogo is set. The setter stores any string, including an empty one,
        /// without checks.
        /// </summary>
        private String _MoneyBackLogo;
        #endregion

        #endregion

        #region Public Filed

        #region Tick&right box

        /// <summary>
        /// Every property here uses the same order: the setter assigns the backing field first and
        /// calls OnPropertyChanged second. A listener that reads the getter during the notification
        /// therefore already sees the new brush.
        /// </summary>
        public SolidColorBrush CrossTickBKg
        {
            get { return _CrossTickBKg; }
            set { _CrossTickBKg = value; OnPropertyChanged("CrossTickBKg"); }
        }

        /// <summary>
        /// The setter has no equality check, so it raises the notification even when the assigned
        /// brush is the same object already held.
        /// </summary>
        public SolidColorBrush CrossTickForground
        {
            get { return _CrossTickForground; }
            set { _CrossTickForground = value; OnPropertyChanged("CrossTickForground"); }
        }

        /// <summary>
        /// Assigning null is allowed; the field becomes null and listeners are told RightTickBkg
        /// changed.
        /// </summary>
        public SolidColorBrush RightTickBkg
        {
            get { return _RightTickBkg; }
            set { _RightTickBkg = value; OnPropertyChanged("RightTickBkg"); }
        }

        public SolidColorBrush RightTickForground
        {
            get { return _RightTickForground; }
            set { _RightTickForground = value; OnPropertyChanged("RightTickForground"); }
        }

        /// <summary>
        /// Independent of WarningTick_BorBgColor; setting one leaves the other as it was.
        /// </summary>
        public SolidColorBrush WarningTickForground
        {
            get { return _WarningTickForground; }
            set { _WarningTickForground = value; OnPropertyChanged("WarningTickForground"); }
        }

        public SolidColorBrush WarningTick_BorBgColor
        {
            get { return _WarningTick_BorBgColor; }
            set { _WarningTick_BorBgColor = value; OnPropertyChanged("WarningTick_BorBgColor"); }
        }

        /// <summary>
        /// Null until set; the getter returns exactly the stored reference.
        /// </summary>
        public SolidColorBrush IssuesCountForGround
        {
            get { return _IssuesCountForGround; }
            set { _IssuesCountForGround = value; OnPropertyChanged("IssuesCountForGround"); }
        }

        #endregion

        #region Visibility

        /// <summary>
        /// Setting the property raises a notification named bCustomTheme, while a direct write to
        /// the public _bCustomTheme field changes the same value silently.
        /// </summary>
        public bool bCustomTheme
        {
            get { return _bCustomTheme; }
            set { _bCustomTheme = value; OnPropertyChanged("bCustomTheme"); }
        }

        /// <summary>
        /// The notification name matches the property's own spelling, bCustomTheme_HightContrast,
        /// so listeners must use that exact name.
        /// </summary>
        public bool bCustomTheme_HightContrast
        {
            get { return _bCustomTheme_HightContrast; }
            set { _bCustomTheme_HightContrast = value; OnPropertyChanged("bCustomTheme_HightContrast"); }
        }

        /// <summary>
        /// The setter stores the flag and then calls FluidDesignUtils.SetControlsStyle(true)
        /// instead of OnPropertyChanged, so this class raises no notification named
        /// bIswindowActive. The call runs on every set, even when the value is unchanged. Because
        /// the field is written first, SetControlsStyle sees the new value if it reads this
        /// property.
        /// </summary>
        public bool bIswindowActive
        {
            get { return _bIswindowActive; }
            set { _bIswindowActive = value; FluidDesignUtils.SetControlsStyle(true); }
        }

        /// <summary>
        /// A plain bool property; the notification string repeats its spelling,
        /// IsTheamShowDarkLight.
        /// </summary>
        public bool IsTheamShowDarkLight
        {
            get { return _IsTheamShowDarkLight; }
            set { _IsTheamShowDarkLight = value; OnPropertyChanged("IsTheamShowDarkLight"); }
        }

        /// <summary>
        /// A direct write to the public _bSearchButton field bypasses this setter and its
        /// notification.
        /// </summary>
        public bool bSearchButton
        {
            get { return _bSearchButton; }
            set { _bSearchButton = value; OnPropertyChanged("bSearchButton"); }
        }

        #endregion

        #region Color Brush

        /// <summary>
        /// A null value is stored as is, and listeners are still notified.
        /// </summary>
        public SolidColorBrush AccentBkgColor
        {
            get { return _AccentBkgColor; }
            set { _AccentBkgColor = value; OnPropertyChanged("AccentBkgColor"); }
        }

        public SolidColorBrush AccentImageColor
        {
            get { return _AccentImageColor; }
            set { _AccentImageColor = value; OnPropertyChanged("AccentImageColor"); }
        }

        /// <summary>
        /// GridBackColor and GridBackColorII are independent; neither is computed from the other.
        /// </summary>
        public SolidColorBrush GridBackColor
        {
            get { return _GridBackColor; }
            set { _GridBackColor = value; OnPropertyChanged("GridBackColor"); }
        }

        public SolidColorBrush GridBackColorII
        {
            get { return _GridBackColorII; }
            set { _GridBackColorII = value; OnPropertyChanged("GridBackColorII"); }
        }


        /// <summary>
        /// Returns Brushes.Transparent until replaced. That brush is frozen, so callers must assign
        /// a new brush rather than edit the Color of the one returned.
        /// </summary>
        public SolidColorBrush TransBackColor
        {
            get { return _TransBackColor; }
            set { _TransBackColor = value; OnPropertyChanged("TransBackColor"); }
        }

        /// <summary>
        /// Also starts transparent, but is replaced separately from TransBackColor.
        /// </summary>
        public SolidColorBrush MainGridTransparentColor
        {
            get { return _MainGridTransparentColor; }
            set { _MainGridTransparentColor = value; OnPropertyChanged("MainGridTransparentColor"); }
        }

        /// <summary>
        /// Null until OverView_ChartGridBg is set.
        /// </summary>
        public SolidColorBrush OverView_ChartGridBg
        {
            get { return _OverView_ChartGridBg; }
            set { _OverView_ChartGridBg = value; OnPropertyChanged("OverView_ChartGridBg"); }
        }

        #endregion

        #region Brush

        /// <summary>
        /// Declared as Brush, so code that needs a Color must check for SolidColorBrush before
        /// casting.
        /// </summary>
        public Brush MainBorderBrushColor
        {
            get { return _MainBorderBrushColor; }
            set { _MainBorderBrushColor = value; OnPropertyChanged("MainBorderBrushColor"); }
        }

        /// <summary>
        /// Brush-typed and null until set, like MainBorderBrushColor, and set independently of it.
        /// </summary>
        public Brush MainBorderBrushColor_Nag
        {
            get { return _MainBorderBrushColor_Nag; }
            set { _MainBorderBrushColor_Nag = value; OnPropertyChanged("MainBorderBrushColor_Nag"); }
        }

        /// <summary>
        /// The only SolidColorBrush-typed member among the main border brushes.
        /// </summary>
        public SolidColorBrush MainBorderBrushColor_Commoun
        {
            get { return _MainBorderBrushColor_Commoun; }
            set { _MainBorderBrushColor_Commoun = value; OnPropertyChanged("MainBorderBrushColor_Commoun"); }
        }

        /// <summary>
        /// Brush-typed, so a gradient brush is accepted as readily as a solid one.
        /// </summary>
        public Brush PrograssBarForGround
        {
            get { return _PrograssBarForGround; }
            set { _PrograssBarForGround = value; OnPropertyChanged("PrograssBarForGround"); }
        }

        /// <summary>
        /// Brush-typed hover background with the usual assign-then-notify setter.
        /// </summary>
        public Brush ActionBgColorMouseOver
        {
            get { return _ActionBgColorMouseOver; }
            set { _ActionBgColorMouseOver = value; OnPropertyChanged("ActionBgColorMouseOver"); }
        }

        /// <summary>
        /// Despite its bIswindowActive prefix, this is an ordinary notifying setter and does not
        /// call FluidDesignUtils.
        /// </summary>
        public SolidColorBrush bIswindowActiveBorderColor
        {
            get { return _bIswindowActiveBorderColor; }
            set { _bIswindowActiveBorderColor = value; OnPropertyChanged("bIswindowActiveBorderColor"); }
        }

        /// <summary>
        /// Starts as the frozen Brushes.White; assign a new brush to change the colour.
        /// </summary>
        public SolidColorBrush ActiveTitleBkgColor
        {
            get { return _ActiveTitleBkgColor; }
            set { _ActiveTitleBkgColor = value; OnPropertyChanged("ActiveTitleBkgColor"); }
        }

        /// <summary>
        /// Starts white on its own, independent of ActiveTitleBkgColor.
        /// </summary>
        public SolidColorBrush ActiveTitleBkgColor_Nag
        {
            get { return _ActiveTitleBkgColor_Nag; }
            set { _ActiveTitleBkgColor_Nag = value; OnPropertyChanged("ActiveTitleBkgColor_Nag"); }
        }

        /// <summary>
        /// Null until SettingDriverProBg is set.
        /// </summary>
        public SolidColorBrush SettingDriverProBg
        {
            get { return _SettingDriverProBg; }
            set { _SettingDriverProBg = value; OnPropertyChanged("SettingDriverProBg"); }
        }

        #endregion

        #region Tab control

        /// <summary>
        /// Transparent until set; the only tab brush with a starting value.
        /// </summary>
        public SolidColorBrush TabcontrolBackground
        {
            get { return _TabcontrolBackground; }
            set { _TabcontrolBackground = value; OnPropertyChanged("TabcontrolBackground"); }
        }

        public SolidColorBrush TabItemHoverBorder
        {
            get { return _TabItemHoverBorder; }
            set { _TabItemHoverBorder = value; OnPropertyChanged("TabItemHoverBorder"); }
        }

        /// <summary>
        /// The selected and hover tab backgrounds are separate brushes, both null at start.
        /// </summary>
        public SolidColorBrush TabItemSelectedBackground
        {
            get { return _TabItemSelectedBackground; }
            set { _TabItemSelectedBackground = value; OnPropertyChanged("TabItemSelectedBackground"); }
        }

        public SolidColorBrush TabItemHoverBackground
        {
            get { return _TabItemHoverBackground; }
            set { _TabItemHoverBackground = value; OnPropertyChanged("TabItemHoverBackground"); }
        }

        public SolidColorBrush TreeViewSelectedBg
        {
            get { return _TreeViewSelectedBg; }
            set { _TreeViewSelectedBg = value; OnPropertyChanged("TreeViewSelectedBg"); }
        }

        /// <summary>
        /// The hover and normal tab foregrounds are independent, and both start null.
        /// </summary>
        public SolidColorBrush TabItemNormalHoverForeground
        {
            get { return _TabItemNormalHoverForeground; }
            set { _TabItemNormalHoverForeground = value; OnPropertyChanged("TabItemNormalHoverForeground"); }
        }

        public SolidColorBrush TabItemNormalForeground
        {
            get { return _TabItemNormalForeground; }
            set { _TabItemNormalForeground = value; OnPropertyChanged("TabItemNormalForeground"); }
        }

        /// <summary>
        /// Null until TabItem_HoverFocusRect is set.
        /// </summary>
        public SolidColorBrush TabItem_HoverFocusRect
        {
            get { return _TabItem_HoverFocusRect; }
            set { _TabItem_HoverFocusRect = value; OnPropertyChanged("TabItem_HoverFocusRect"); }
        }


        /// <summary>
        /// Starts at 0.5. The setter passes any double through, so keeping it within the 0 to 1
        /// opacity range is left to the caller.
        /// </summary>
        public double GlowTabMouseHoverOpacity
        {
            get { return _GlowTabMouseHoverOpacity; }
            set { _GlowTabMouseHoverOpacity = value; OnPropertyChanged("GlowTabMouseHoverOpacity"); }
        }

        /// <summary>
        /// Starts at 70 and takes any int, including zero or negative values.
        /// </summary>
        public int GlowTabMouseHoverRadius
        {
            get { return _GlowTabMouseHoverRadius; }
            set { _GlowTabMouseHoverRadius = value; OnPropertyChanged("GlowTabMouseHoverRadius"); }
        }

        /// <summary>
        /// Starts at 0. Each set raises one notification, so code that writes it on every mouse
        /// move sends one notification per move.
        /// </summary>
        public int xMousePos
        {
            get { return _xMousePos; }
            set { _xMousePos = value; OnPropertyChanged("xMousePos"); }
        }

        /// <summary>
        /// Behaves like xMousePos and is stored independently of it.
        /// </summary>
        public int xMouseMovePos
        {
            get { return _xMouseMovePos; }
            set { _xMouseMovePos = value; OnPropertyChanged("xMouseMovePos"); }
        }

        /// <summary>
        /// Color is a value type: a set copies the Color in and a get copies it out, so changes to
        /// a copy never reach this object.
        /// </summary>
        public Color TabButtonDownColorEffect1
        {
            get { return _TabButtonDownColorEffect1; }
            set { _TabButtonDownColorEffect1 = value; OnPropertyChanged("TabButtonDownColorEffect1"); }
        }

        /// <summary>
        /// A second Color with the same copy semantics, separate from TabButtonDownColorEffect1.
        /// </summary>
        public Color TabButtonDownColorEffect2
        {
            get { return _TabButtonDownColorEffect2; }
            set { _TabButtonDownColorEffect2 = value; OnPropertyChanged("TabButtonDownColorEffect2"); }
        }

        /// <summary>
        /// Null until TabButtonMouseOver is set.
        /// </summary>
        public SolidColorBrush TabButtonMouseOver
        {
            get { return _TabButtonMouseOver; }
            set { _TabButtonMouseOver = value; OnPropertyChanged("TabButtonMouseOver"); }
        }

        #endregion

        #region Main window button header

        /// <summary>
        /// Starts as its own new white SolidColorBrush. Replacing it here notifies listeners, but
        /// editing Color on the current brush changes that brush without a notification from this
        /// class.
        /// </summary>
        public SolidColorBrush HeaderBack_ButtonTextNormal
        {
            get { return _HeaderBack_ButtonTextNormal; }
            set { _HeaderBack_ButtonTextNormal = value; OnPropertyChanged("HeaderBack_ButtonTextNormal"); }
        }

        /// <summary>
        /// Starts as a separate white brush created by the constructor.
        /// </summary>
        public SolidColorBrush HeaderButtonBkg
        {
            get { return _HeaderButtonBkg; }
            set { _HeaderButtonBkg = value; OnPropertyChanged("HeaderButtonBkg"); }
        }

        /// <summary>
        /// Starts white, independent of HeaderButtonBkg even though both begin with the same
        /// colour.
        /// </summary>
        public SolidColorBrush CloseButtonBkg
        {
            get { return _CloseButtonBkg; }
            set { _CloseButtonBkg = value; OnPropertyChanged("CloseButtonBkg"); }
        }

        public SolidColorBrush HeaderBack_ButtonBkg
        {
            get { return _HeaderBack_ButtonBkg; }
            set { _HeaderBack_ButtonBkg = value; OnPropertyChanged("HeaderBack_ButtonBkg"); }
        }

        /// <summary>
        /// No starting brush: null until set, unlike the normal-state header brushes, which start
        /// white.
        /// </summary>
        public SolidColorBrush HeaderButtonHoverBkg
        {
            get { return _HeaderButtonHoverBkg; }
            set { _HeaderButtonHoverBkg = value; OnPropertyChanged("HeaderButtonHoverBkg"); }
        }

        public SolidColorBrush HeaderBack_ButtonHoverBkg
        {
            get { return _HeaderBack_ButtonHoverBkg; }
            set { _HeaderBack_ButtonHoverBkg = value; OnPropertyChanged("HeaderBack_ButtonHoverBkg"); }
        }

        /// <summary>
        /// Null until HeaderCloseButtonHoverBkg is set.
        /// </summary>
        public SolidColorBrush HeaderCloseButtonHoverBkg
        {
            get { return _HeaderCloseButtonHoverBkg; }
            set { _HeaderCloseButtonHoverBkg = value; OnPropertyChanged("HeaderCloseButtonHoverBkg"); }
        }

        public SolidColorBrush HeaderButtonTextNormal
        {
            get { return _HeaderButtonTextNormal; }
            set { _HeaderButtonTextNormal = value; OnPropertyChanged("HeaderButtonTextNormal"); }
        }

        /// <summary>
        /// Null until set, while HeaderButtonTextNormal starts white.
        /// </summary>
        public SolidColorBrush HeaderButtonTextHover
        {
            get { return _HeaderButtonTextHover; }
            set { _HeaderButtonTextHover = value; OnPropertyChanged("HeaderButtonTextHover"); }
        }

        /// <summary>
        /// The minimise and close mouse-over text brushes each start as their own white brush.
        /// </summary>
        public SolidColorBrush Min_ButtonTextMouseOver
        {
            get { return _Min_ButtonTextMouseOver; }
            set { _Min_ButtonTextMouseOver = value; OnPropertyChanged("Min_ButtonTextMouseOver"); }
        }

        public SolidColorBrush Close_ButtonTextMouseOver
        {
            get { return _Close_ButtonTextMouseOver; }
            set { _Close_ButtonTextMouseOver = value; OnPropertyChanged("Close_ButtonTextMouseOver"); }
        }

        /// <summary>
        /// Starts as its own white brush, separate from Min_ButtonTextMouseOver.
        /// </summary>
        public SolidColorBrush Min_ButtonTextMouseOverFalse
        {
            get { return _Min_ButtonTextMouseOverFalse; }
            set { _Min_ButtonTextMouseOverFalse = value; OnPropertyChanged("Min_ButtonTextMouseOverFalse"); }
        }

        /// <summary>
        /// Starts white; HeaderTitleForground_Nag below has a separate white brush of its own.
        /// </summary>
        public SolidColorBrush HeaderTitleForground
        {
            get { return _HeaderTitleForground; }
            set { _HeaderTitleForground = value; OnPropertyChanged("HeaderTitleForground"); }
        }

        public SolidColorBrush HeaderTitleForground_Nag
        {
            get { return _HeaderTitleForground_Nag; }
            set { _HeaderTitleForground_Nag = value; OnPropertyChanged("HeaderTitleForground_Nag"); }
        }

        /// <summary>
        /// Starts as its own white brush.
        /// </summary>
        public SolidColorBrush HeaderTitleArroBgColor
        {
            get { return _HeaderTitleArroBgColor; }
            set { _HeaderTitleArroBgColor = value; OnPropertyChanged("HeaderTitleArroBgColor"); }
        }

        /// <summary>
        /// Null until Min_ButtonHoverBkg is set.
        /// </summary>
        public SolidColorBrush Min_ButtonHoverBkg
        {
            get { return _Min_ButtonHoverBkg; }
            set { _Min_ButtonHoverBkg = value; OnPropertyChanged("Min_ButtonHoverBkg"); }
        }

        /// <summary>
        /// Starts red, the only non-white starting value in the header group.
        /// </summary>
        public SolidColorBrush Close_ButtonBkg_MouseOver
        {
            get { return _Close_ButtonBkg_MouseOver; }
            set { _Close_ButtonBkg_MouseOver = value; OnPropertyChanged("Close_ButtonBkg_MouseOver"); }
        }

        /// <summary>
        /// Null until set; the constructor does not assign it.
        /// </summary>
        public SolidColorBrush CloseButton_WhiteColor
        {
            get { return _CloseButton_WhiteColor; }
            set { _CloseButton_WhiteColor = value; OnPropertyChanged("CloseButton_WhiteColor"); }
        }

        /// <summary>
        /// Starts as its own white brush, so changing it leaves HeaderBack_ButtonTextNormal
        /// unchanged.
        /// </summary>
        public SolidColorBrush HeaderBack_ButtonTextMouseOver
        {
            get { return _HeaderBack_ButtonTextMouseOver; }
            set { _HeaderBack_ButtonTextMouseOver = value; OnPropertyChanged("HeaderBack_ButtonTextMouseOver"); }
        }

        #endregion

        #region Button

        /// <summary>
        /// Null until OverViewButton is set.
        /// </summary>
        public SolidColorBrush OverViewButton
        {
            get { return _OverViewButton; }
            set { _OverViewButton = value; OnPropertyChanged("OverViewButton"); }
        }

         /// <summary>
         /// The normal, mouse-over and press hyperlink colours are three separate brushes, and all
         /// start null.
         /// </summary>
         public SolidColorBrush HyperlinkForGroundColor
        {
            get { return _HyperlinkForGroundColor; }
            set { _HyperlinkForGroundColor = value; OnPropertyChanged("HyperlinkForGroundColor"); }
        }

        public SolidColorBrush HyperlinkMouseOverColor
        {
            get { return _HyperlinkMouseOverColor; }
            set { _HyperlinkMouseOverColor = value; OnPropertyChanged("HyperlinkMouseOverColor"); }
        }

        public SolidColorBrush HyperlinkPressColor
        {
            get { return _HyperlinkPressColor; }
            set { _HyperlinkPressColor = value; OnPropertyChanged("HyperlinkPressColor"); }
        }

        /// <summary>
        /// Thickness is a struct. To change one side, read it, edit the copy and assign the whole
        /// copy back here; that assignment is also what raises the notification. Starts as all
        /// zeros.
        /// </summary>
        public Thickness Button_BorderThickness
        {
            get { return _Button_BorderThickness; }
            set { _Button_BorderThickness = value; OnPropertyChanged("Button_BorderThickness"); }
        }

        /// <summary>
        /// A separate pressed-state thickness that also starts at zero on every side.
        /// </summary>
        public Thickness Button_BorderPressThickness
        {
            get { return _Button_BorderPressThickness; }
            set { _Button_BorderPressThickness = value; OnPropertyChanged("Button_BorderPressThickness"); }
        }

        #endregion

        #region Brush Prograss&Status Bar

        /// <summary>
        /// Brush-typed and null until set.
        /// </summary>
        public Brush Scan_Backup_Restore_ForGroundColor
        {
            get { return _Scan_Backup_Restore_ForGroundColor; }
            set { _Scan_Backup_Restore_ForGroundColor = value; OnPropertyChanged("Scan_Backup_Restore_ForGroundColor"); }
        }
        #endregion

        #region Visibility for Left/Right panel 

        /// <summary>
        /// Starts at 0 and accepts any int, including negatives; nothing in this class turns the
        /// number into a panel.
        /// </summary>
        public int PanelIndex
        {
            get { return _PanelIndex; }
            set { _PanelIndex = value; OnPropertyChanged("PanelIndex"); }
        }


        #endregion

        #region Header bar arro colors

        /// <summary>
        /// Null until HeaderArroForground is set.
        /// </summary>
        public SolidColorBrush HeaderArroForground
        {
            get { return _HeaderArroForground; }
            set { _HeaderArroForground = value; OnPropertyChanged("HeaderArroForground"); }
        }

        #endregion

        #region ActivationTab

        /// <summary>
        /// Null until ActivationButton_TextMouseOver is set.
        /// </summary>
        public SolidColorBrush ActivationButton_TextMouseOver
        {
            get { return _ActivationButton_TextMouseOver; }
            set { _ActivationButton_TextMouseOver = value; OnPropertyChanged("ActivationButton_TextMouseOver"); }
        }


        #endregion

        #region SystemDevice

        /// <summary>
        /// Null until SystemDevice_TextMouseOver is set.
        /// </summary>
        public SolidColorBrush SystemDevice_TextMouseOver
        {
            get { return _SystemDevice_TextMouseOver; }
            set { _SystemDevice_TextMouseOver = value; OnPropertyChanged("SystemDevice_TextMouseOver"); }
        }
        #endregion

        #region TextBox

        /// <summary>
        /// Null until set, like every other TextBox brush.
        /// </summary>
        public SolidColorBrush textFontReadOnlyColor
        {
            get { return _textFontReadOnlyColor; }
            set { _textFontReadOnlyColor = value; OnPropertyChanged("textFontReadOnlyColor"); }
        }

        public SolidColorBrush textFontColor
        {
            get { return _textFontColor; }
            set { _textFontColor = value; OnPropertyChanged("textFontColor"); }
        }

        public SolidColorBrush textFontColorGen
        {
            get { return _textFontColorGen; }
            set { _textFontColorGen = value; OnPropertyChanged("textFontColorGen"); }
        }

        /// <summary>
        /// Separate from textFontColor and textFontColorGen; no value is derived from another.
        /// </summary>
        public SolidColorBrush textFontColorI
        {
            get { return _textFontColorI; }
            set { _textFontColorI = value; OnPropertyChanged("textFontColorI"); }
        }

        public SolidColorBrush textFontColorSettingTab_Selected
        {
            get { return _textFontColorSettingTab_Selected; }
            set { _textFontColorSettingTab_Selected = value; OnPropertyChanged("textFontColorSettingTab_Selected"); }
        }

        /// <summary>
        /// The selected-tab border and the bottom border are independent brushes.
        /// </summary>
        public SolidColorBrush BorderColorSettingTab_Selected
        {
            get { return _BorderColorSettingTab_Selected; }
            set { _BorderColorSettingTab_Selected = value; OnPropertyChanged("BorderColorSettingTab_Selected"); }
        }

        public SolidColorBrush BorderColorSettingTab_Bootom
        {
            get { return _BorderColorSettingTab_Bootom; }
            set { _BorderColorSettingTab_Bootom = value; OnPropertyChanged("BorderColorSettingTab_Bootom"); }
        }

        public SolidColorBrush textFontColor_Activation
        {
            get { return _textFontColor_Activation; }
            set { _textFontColor_Activation = value; OnPropertyChanged("textFontColor_Activation"); }
        }  

        public SolidColorBrush OverView_textFontColor
        {
            get { return _OverView_textFontColor; }
            set { _OverView_textFontColor = value; OnPropertyChanged("OverView_textFontColor"); }
        }

        /// <summary>
        /// The hover, Man, Desc and Icon overview text colours are set one by one; none follows
        /// from another.
        /// </summary>
        public SolidColorBrush OverViewHover_textFontColor
        {
            get { return _OverViewHover_textFontColor; }
            set { _OverViewHover_textFontColor = value; OnPropertyChanged("OverViewHover_textFontColor"); }
        }

        public SolidColorBrush OverViewHoverMan_textFontColor
        {
            get { return _OverViewHoverMan_textFontColor; }
            set { _OverViewHoverMan_textFontColor = value; OnPropertyChanged("OverViewHoverMan_textFontColor"); }
        }
        
        public SolidColorBrush OverViewHoverDesc_textFontColor
        {
            get { return _OverViewHoverDesc_textFontColor; }
            set { _OverViewHoverDesc_textFontColor = value; OnPropertyChanged("OverViewHoverDesc_textFontColor"); }
        }
        
        /// <summary>
        /// Brush-typed, so it can hold a non-solid brush, unlike the other overview text colours.
        /// </summary>
        public Brush OverViewHoverIcon_textFontColor
        {
            get { return _OverViewHoverIcon_textFontColor; }
            set { _OverViewHoverIcon_textFontColor = value; OnPropertyChanged("OverViewHoverIcon_textFontColor"); }
        }
        
        public SolidColorBrush textBackGroundColor
        {
            get { return _textBackGroundColor; }
            set { _textBackGroundColor = value; OnPropertyChanged("textBackGroundColor"); }
        }

        /// <summary>
        /// Null until set, separate from textBackGroundColor.
        /// </summary>
        public SolidColorBrush textBackGroundColorGen
        {
            get { return _textBackGroundColorGen; }
            set { _textBackGroundColorGen = value; OnPropertyChanged("textBackGroundColorGen"); }
        }

        /// <summary>
        /// The normal, hover and read-only Gen borders are independent SolidColorBrush values.
        /// </summary>
        public SolidColorBrush textBorderNormalGen
        {
            get { return _textBorderNormalGen; }
            set { _textBorderNormalGen = value; OnPropertyChanged("textBorderNormalGen"); }
        }

        public SolidColorBrush textBorderHoverGen
        {
            get { return _textBorderHoverGen; }
            set { _textBorderHoverGen = value; OnPropertyChanged("textBorderHoverGen"); }
        }


        public SolidColorBrush textBorderReadOnlyGen
        {
            get { return _textBorderReadOnlyGen; }
            set { _textBorderReadOnlyGen = value; OnPropertyChanged("textBorderReadOnlyGen"); }
        }

        /// <summary>
        /// Brush-typed, unlike the other Gen border brushes, so a cast to SolidColorBrush may fail.
        /// </summary>
        public Brush textBorderKeyFocusGen
        {
            get { return _textBorderKeyFocusGen; }
            set { _textBorderKeyFocusGen = value; OnPropertyChanged("textBorderKeyFocusGen"); }
        }

        #endregion

        #region TabPrtitiontBrush

        /// <summary>
        /// Null until labelTabPartican is set.
        /// </summary>
        public SolidColorBrush labelTabPartican
        {
            get { return _labelTabPartican; }
            set { _labelTabPartican = value; OnPropertyChanged("labelTabPartican"); }
        }

        #endregion

        #region SearchBackground

        /// <summary>
        /// Null until set; only the opacity below has a starting value.
        /// </summary>
        public SolidColorBrush SearchTextBkgColor
        {
            get { return _SearchTextBkgColor; }
            set { _SearchTextBkgColor = value; OnPropertyChanged("SearchTextBkgColor"); }
        }

        /// <summary>
        /// Starts at 0.6 and is stored unchecked, so values outside 0 to 1 are kept as given.
        /// </summary>
        public double SearchText_grd_BG_Opacity
        {
            get { return _SearchText_grd_BG_Opacity; }
            set { _SearchText_grd_BG_Opacity = value; OnPropertyChanged("SearchText_grd_BG_Opacity"); }
        }


        /// <summary>
        /// The focused background and its mouse-over variant are separate brushes, both null at
        /// start.
        /// </summary>
        public SolidColorBrush SearchTextFocusBkgColor
        {
            get { return _SearchTextFocusBkgColor; }
            set { _SearchTextFocusBkgColor = value; OnPropertyChanged("SearchTextFocusBkgColor"); }
        }

        public SolidColorBrush SearchTextFocusBkgColor_IsMouseOver
        {
            get { return _SearchTextFocusBkgColor_IsMouseOver; }
            set { _SearchTextFocusBkgColor_IsMouseOver = value; OnPropertyChanged("SearchTextFocusBkgColor_IsMouseOver"); }
        }
        
        
        /// <summary>
        /// Null until WaterMarkForground is set.
        /// </summary>
        public SolidColorBrush WaterMarkForground
        {
            get { return _WaterMarkForground; }
            set { _WaterMarkForground = value; OnPropertyChanged("WaterMarkForground"); }
        }

        /// <summary>
        /// Null until SearchTextCurshorColor is set.
        /// </summary>
        public SolidColorBrush SearchTextCurshorColor
        {
            get { return _SearchTextCurshorColor; }
            set { _SearchTextCurshorColor = value; OnPropertyChanged("SearchTextCurshorColor"); }
        }
        #endregion

        #region Driver
        /// <summary>
        /// The icon and text colours for driver results are set independently.
        /// </summary>
        public SolidColorBrush DriverResultIconColor
        {
            get { return _DriverResultIconColor; }
            set { _DriverResultIconColor = value; OnPropertyChanged("DriverResultIconColor"); }
        }

        public SolidColorBrush DriverResultTextColor
        {
            get { return _DriverResultTextColor; }
            set { _DriverResultTextColor = value; OnPropertyChanged("DriverResultTextColor"); }
        }

        #endregion

        #region Checkbox

        /// <summary>
        /// Null until CheckboxTickColor_MouseOverFalse is set, separate from CheckboxTickColor.
        /// </summary>
        public SolidColorBrush CheckboxTickColor_MouseOverFalse
        {
            get { return _CheckboxTickColor_MouseOverFalse; }
            set { _CheckboxTickColor_MouseOverFalse = value; OnPropertyChanged("CheckboxTickColor_MouseOverFalse"); }
        }

        /// <summary>
        /// CheckboxBkgColor and CheckboxBkgColorI are two separate brushes; neither is computed
        /// from the other.
        /// </summary>
        public SolidColorBrush CheckboxBkgColor
        {
            get { return _CheckboxBkgColor; }
            set { _CheckboxBkgColor = value; OnPropertyChanged("CheckboxBkgColor"); }
        }

        public SolidColorBrush CheckboxBkgColorI
        {
            get { return _CheckboxBkgColorI; }
            set { _CheckboxBkgColorI = value; OnPropertyChanged("CheckboxBkgColorI"); }
        }

        /// <summary>
        /// CheckBoxForegroundColor here and CheckboxForegroundColor below differ only in the case
        /// of one letter. They have separate fields and notification names, so setting or binding
        /// the wrong one leaves the other unchanged.
        /// </summary>
        public SolidColorBrush CheckBoxForegroundColor
        {
            get { return _CheckBoxForegroundColor; }
            set { _CheckBoxForegroundColor = value; OnPropertyChanged("CheckBoxForegroundColor"); }
        }

        /// <summary>
        /// Null until CheckboxBkgCheckHoverColor is set.
        /// </summary>
        public SolidColorBrush CheckboxBkgCheckHoverColor
        {
            get { return _CheckboxBkgCheckHoverColor; }
            set { _CheckboxBkgCheckHoverColor = value; OnPropertyChanged("CheckboxBkgCheckHoverColor"); }
        }
        
        public SolidColorBrush CheckboxTickColor
        {
            get { return _CheckboxTickColor; }
            set { _CheckboxTickColor = value; OnPropertyChanged("CheckboxTickColor"); }
        }

        public SolidColorBrush CheckboxForegroundColor
        {
            get { return _CheckboxForegroundColor; }
            set { _CheckboxForegroundColor = value; OnPropertyChanged("CheckboxForegroundColor"); }
        }

        /// <summary>
        /// Null until Checkbox_Border is set.
        /// </summary>
        public SolidColorBrush Checkbox_Border
        {
            get { return _Checkbox_Border; }
            set { _Checkbox_Border = value; OnPropertyChanged("Checkbox_Border"); }
        }
        #endregion

        #region RadioBtn

        /// <summary>
        /// The selected and normal radio borders are separate brushes, both null at start.
        /// </summary>
        public SolidColorBrush RadioBtnSelBorderColor
        {
            get { return _RadioBtnSelBorderColor; }
            set { _RadioBtnSelBorderColor = value; OnPropertyChanged("RadioBtnSelBorderColor"); }
        }

        public SolidColorBrush RadioBtnNormalBorderColor
        {
            get { return _RadioBtnNormalBorderColor; }
            set { _RadioBtnNormalBorderColor = value; OnPropertyChanged("RadioBtnNormalBorderColor"); }
        }

        public SolidColorBrush RadioBtnInnerCircleColor
        {
            get { return _RadioBtnInnerCircleColor; }
            set { _RadioBtnInnerCircleColor = value; OnPropertyChanged("RadioBtnInnerCircleColor"); }
        }

        /// <summary>
        /// The mouse-over and mouse-over-false selected-border variants are separate properties
        /// with their own notifications.
        /// </summary>
        public SolidColorBrush IsCheckMouseOver_RadioBtnSelBorderColor
        {
            get { return _IsCheckMouseOver_RadioBtnSelBorderColor; }
            set { _IsCheckMouseOver_RadioBtnSelBorderColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnSelBorderColor"); }
        }

        public SolidColorBrush IsCheckMouseOverFalse_RadioBtnSelBorderColor
        {
            get { return _IsCheckMouseOverFalse_RadioBtnSelBorderColor; }
            set { _IsCheckMouseOverFalse_RadioBtnSelBorderColor = value; OnPropertyChanged("IsCheckMouseOverFalse_RadioBtnSelBorderColor"); }
        }


        public SolidColorBrush IsCheckMouseOver_RadioBtnInnerCircleColor
        {
            get { return _IsCheckMouseOver_RadioBtnInnerCircleColor; }
            set { _IsCheckMouseOver_RadioBtnInnerCircleColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnInnerCircleColor"); }
        }

        /// <summary>
        /// Separate from RadioBtnBkgColor; both start null.
        /// </summary>
        public SolidColorBrush IsCheckMouseOver_RadioBtnBkgColor
        {
            get { return _IsCheckMouseOver_RadioBtnBkgColor; }
            set { _IsCheckMouseOver_RadioBtnBkgColor = value; OnPropertyChanged("IsCheckMouseOver_RadioBtnBkgColor"); }
        }

        public SolidColorBrush RadioBtnBkgColor
        {
            get { return _RadioBtnBkgColor; }
            set { _RadioBtnBkgColor = value; OnPropertyChanged("RadioBtnBkgColor"); }
        }

        /// <summary>
        /// Null until RadioBtnTextColor is set.
        /// </summary>
        public SolidColorBrush RadioBtnTextColor
        {
            get { return _RadioBtnTextColor; }
            set { _RadioBtnTextColor = value; OnPropertyChanged("RadioBtnTextColor"); }
        }
        #endregion

        #region ListView

        /// <summary>
        /// Null until ListViewHeadeBg is set.
        /// </summary>
        public SolidColorBrush ListViewHeadeBg
        {
            get { return _ListViewHeadeBg; }
            set { _ListViewHeadeBg = value; OnPropertyChanged("ListViewHeadeBg"); }
        }

        /// <summary>
        /// The alternate-row and selection backgrounds are independent brushes.
        /// </summary>
        public SolidColorBrush ListViewAlterNetRowBg
        {
            get { return _ListViewAlterNetRowBg; }
            set { _ListViewAlterNetRowBg = value; OnPropertyChanged("ListViewAlterNetRowBg"); }
        }

        public SolidColorBrush ListViewSelectionRowBg
        {
            get { return _ListViewSelectionRowBg; }
            set { _ListViewSelectionRowBg = value; OnPropertyChanged("ListViewSelectionRowBg"); }
        }

        #endregion

        #region ComboBox

        /// <summary>
        /// The hover and normal combo backgrounds are set separately and start null.
        /// </summary>
        public SolidColorBrush ComboHoverBkgColor
        {
            get { return _ComboHoverBkgColor; }
            set { _ComboHoverBkgColor = value; OnPropertyChanged("ComboHoverBkgColor"); }
        }

        public SolidColorBrush ComboNormalBkgColor
        {
            get { return _ComboNormalBkgColor; }
            set { _ComboNormalBkgColor = value; OnPropertyChanged("ComboNormalBkgColor"); }
        }

        public SolidColorBrush ComboBoxBorderColor
        {
            get { return _ComboBoxBorderColor; }
            set { _ComboBoxBorderColor = value; OnPropertyChanged("ComboBoxBorderColor"); }
        }

        /// <summary>
        /// Independent of ComboBoxBorderColor; neither follows from the other.
        /// </summary>
        public SolidColorBrush ComboBoxBorderColorMouseOver
        {
            get { return _ComboBoxBorderColorMouseOver; }
            set { _ComboBoxBorderColorMouseOver = value; OnPropertyChanged("ComboBoxBorderColorMouseOver"); }
        }


        /// <summary>
        /// The item back, hover and selected colours are three separate brushes.
        /// </summary>
        public SolidColorBrush ComboBoxItemBackColor
        {
            get { return _ComboBoxItemBackColor; }
            set { _ComboBoxItemBackColor = value; OnPropertyChanged("ComboBoxItemBackColor"); }
        }

        public SolidColorBrush ComboBoxItemHoverColor
        {
            get { return _ComboBoxItemHoverColor; }
            set { _ComboBoxItemHoverColor = value; OnPropertyChanged("ComboBoxItemHoverColor"); }
        }

        public SolidColorBrush ComboBoxItemSelectedColor
        {
            get { return _ComboBoxItemSelectedColor; }
            set { _ComboBoxItemSelectedColor = value; OnPropertyChanged("ComboBoxItemSelectedColor"); }
        }
        #endregion

        #region Light and Dark Mode

        /// <summary>
        /// Null until LightDarkModeBKg is set.
        /// </summary>
        public SolidColorBrush LightDarkModeBKg
        {
            get { return _LightDarkModeBKg; }
            set { _LightDarkModeBKg = value; OnPropertyChanged("LightDarkModeBKg"); }
        }

        /// <summary>
        /// A Color struct, copied on get and on set; it starts at default(Color).
        /// </summary>
        public Color LightDarkModeColor
        {
            get { return _LightDarkModeColor; }
            set { _LightDarkModeColor = value; OnPropertyChanged("LightDarkModeColor"); }
        }

        /// <summary>
        /// Separate from LightDarkModeColor, with the same copy semantics.
        /// </summary>
        public Color LightDarkColor
        {
            get { return _LightDarkColor; }
            set { _LightDarkColor = value; OnPropertyChanged("LightDarkColor"); }

        }
        #endregion

        #region ScroolBar

        /// <summary>
        /// The vertical and horizontal thumb brushes are set independently.
        /// </summary>
        public SolidColorBrush Vertical_ScrollBarThumbBkg
        {
            get { return _Vertical_ScrollBarThumbBkg; }
            set { _Vertical_ScrollBarThumbBkg = value; OnPropertyChanged("Vertical_ScrollBarThumbBkg"); }
        }

        public SolidColorBrush Horizontal_ScrollBarThumbBkg
        {
            get { return _Horizontal_ScrollBarThumbBkg; }
            set { _Horizontal_ScrollBarThumbBkg = value; OnPropertyChanged("Horizontal_ScrollBarThumbBkg"); }
        }

        #endregion

        #region Toggle Button

        /// <summary>
        /// The normal and selected toggle backgrounds are separate brushes, both null at start.
        /// </summary>
        public SolidColorBrush ToggleButtonBkgColor
        {
            get { return _ToggleButtonBkgColor; }
            set { _ToggleButtonBkgColor = value; OnPropertyChanged("ToggleButtonBkgColor"); }
        }

        public SolidColorBrush ToggleButtonSelectedBkgColor
        {
            get { return _ToggleButtonSelectedBkgColor; }
            set { _ToggleButtonSelectedBkgColor = value; OnPropertyChanged("ToggleButtonSelectedBkgColor"); }
        }

        public SolidColorBrush ToggleButtonThumbColor
        {
            get { return _ToggleButtonThumbColor; }
            set { _ToggleButtonThumbColor = value; OnPropertyChanged("ToggleButtonThumbColor"); }
        }

        public SolidColorBrush ToggleButtonTextColor
        {
            get { return _ToggleButtonTextColor; }
            set { _ToggleButtonTextColor = value; OnPropertyChanged("ToggleButtonTextColor"); }
        }


        /// <summary>
        /// The checked-state thumb centre and unchecked-state border are separate brushes.
        /// </summary>
        public SolidColorBrush IsChecked_ToggleButtonThumbCenterColor
        {
            get { return _IsChecked_ToggleButtonThumbCenterColor; }
            set { _IsChecked_ToggleButtonThumbCenterColor = value; OnPropertyChanged("IsChecked_ToggleButtonThumbCenterColor"); }
        }

        public SolidColorBrush IsUnChecked_ToggleButtonBorderColor
        {
            get { return _IsUnChecked_ToggleButtonBorderColor; }
            set { _IsUnChecked_ToggleButtonBorderColor = value; OnPropertyChanged("IsUnChecked_ToggleButtonBorderColor"); }
        }
        #endregion    

        #region ButtonPrimeColour
        /// <summary>
        /// Null until ButtonNormalBkgColor is set, like every other brush in this region.
        /// </summary>
        public SolidColorBrush ButtonNormalBkgColor
        {
            get { return _ButtonNormalBkgColor; }
            set { _ButtonNormalBkgColor = value; OnPropertyChanged("ButtonNormalBkgColor"); }
        }

        /// <summary>
        /// Null until OverViewButton_BorderColor is set.
        /// </summary>
        public SolidColorBrush OverViewButton_BorderColor
        {
            get { return _OverViewButton_BorderColor; }
            set { _OverViewButton_BorderColor = value; OnPropertyChanged("OverViewButton_BorderColor"); }
        }

        /// <summary>
        /// Independent of ButtonNormalBkgColor.
        /// </summary>
        public SolidColorBrush ButtonSearchNormalBkgColor
        {
            get { return _ButtonSearchNormalBkgColor; }
            set { _ButtonSearchNormalBkgColor = value; OnPropertyChanged("ButtonSearchNormalBkgColor"); }
        }

        public SolidColorBrush ButtonHoverBkgColor
        {
            get { return _ButtonHoverBkgColor; }
            set { _ButtonHoverBkgColor = value; OnPropertyChanged("ButtonHoverBkgColor"); }
        }

        public SolidColorBrush ButtonHoverForgrndColor
        {
            get { return _ButtonHoverForgrndColor; }
            set { _ButtonHoverForgrndColor = value; OnPropertyChanged("ButtonHoverForgrndColor"); }
        }

        /// <summary>
        /// Null until DesableForgBorderCol is set, separate from DesableForgBorderColBlue.
        /// </summary>
        public SolidColorBrush DesableForgBorderCol
        {
            get { return _DesableForgBorderCol; }
            set { _DesableForgBorderCol = value; OnPropertyChanged("DesableForgBorderCol"); }
        }

        /// <summary>
        /// Separate from ButtonForgroundColorBlue; setting one leaves the other unchanged.
        /// </summary>
        public SolidColorBrush ButtonForgroundColor
        {
            get { return _ButtonForgroundColor; }
            set { _ButtonForgroundColor = value; OnPropertyChanged("ButtonForgroundColor"); }
        }

        public SolidColorBrush ButtonPressBkgColor
        {
            get { return _ButtonPressBkgColor; }
            set { _ButtonPressBkgColor = value; OnPropertyChanged("ButtonPressBkgColor"); }
        }

        public SolidColorBrush ButtonBorderColor
        {
            get { return _ButtonBorderColor; }
            set { _ButtonBorderColor = value; OnPropertyChanged("ButtonBorderColor"); }
        }

        /// <summary>
        /// The pressed border colour is independent of ButtonBorderColor and
        /// ButtonBorderColorHover.
        /// </summary>
        public SolidColorBrush ButtonBorderPressColor
        {
            get { return _ButtonBorderPressColor; }
            set { _ButtonBorderPressColor = value; OnPropertyChanged("ButtonBorderPressColor"); }
        }

        public SolidColorBrush ButtonBorderColorHover
        {
            get { return _ButtonBorderColorHover; }
            set { _ButtonBorderColorHover = value; OnPropertyChanged("ButtonBorderColorHover"); }
        }


        /// <summary>
        /// The Blue button values are separate properties; none is derived from its plain
        /// counterpart.
        /// </summary>
        public SolidColorBrush ButtonNormalBkgColorBlue
        {
            get { return _ButtonNormalBkgColorBlue; }
            set { _ButtonNormalBkgColorBlue = value; OnPropertyChanged("ButtonNormalBkgColorBlue"); }
        }

        /// <summary>
        /// ButtonForgrndColorBlue and ButtonForgroundColorBlue below are two distinct properties
        /// whose names differ only in spelling, each with its own field and notification name.
        /// </summary>
        public SolidColorBrush ButtonForgrndColorBlue
        {
            get { return _ButtonForgrndColorBlue; }
            set { _ButtonForgrndColorBlue = value; OnPropertyChanged("ButtonForgrndColorBlue"); }
        }

        public SolidColorBrush ButtonHoverForgrndColorBlue
        {
            get { return _ButtonHoverForgrndColorBlue; }
            set { _ButtonHoverForgrndColorBlue = value; OnPropertyChanged("ButtonHoverForgrndColorBlue"); }
        }

        public SolidColorBrush ButtonHoverBkgColorBlue
        {
            get { return _ButtonHoverBkgColorBlue; }
            set { _ButtonHoverBkgColorBlue = value; OnPropertyChanged("ButtonHoverBkgColorBlue"); }
        }

        public SolidColorBrush ButtonBorderColorBlue
        {
            get { return _ButtonBorderColorBlue; }
            set { _ButtonBorderColorBlue = value; OnPropertyChanged("ButtonBorderColorBlue"); }
        }

        public SolidColorBrush ButtonBorderColorHoverBlue
        {
            get { return _ButtonBorderColorHoverBlue; }
            set { _ButtonBorderColorHoverBlue = value; OnPropertyChanged("ButtonBorderColorHoverBlue"); }
        }


        public SolidColorBrush ButtonForgroundColorBlue
        {
            get { return _ButtonForgroundColorBlue; }
            set { _ButtonForgroundColorBlue = value; OnPropertyChanged("ButtonForgroundColorBlue"); }
        }

        public SolidColorBrush ButtonPressBkgColorBlue
        {
            get { return _ButtonPressBkgColorBlue; }
            set { _ButtonPressBkgColorBlue = value; OnPropertyChanged("ButtonPressBkgColorBlue"); }
        }

        /// <summary>
        /// A Thickness struct separate from Button_BorderThickness; changes must be assigned back
        /// whole to raise the notification.
        /// </summary>
        public Thickness Button_BorderThicknessBlue
        {
            get { return _Button_BorderThicknessBlue; }
            set { _Button_BorderThicknessBlue = value; OnPropertyChanged("Button_BorderThicknessBlue"); }
        }

        public SolidColorBrush ButtonBorderPressColorBlue
        {
            get { return _ButtonBorderPressColorBlue; }
            set { _ButtonBorderPressColorBlue = value; OnPropertyChanged("ButtonBorderPressColorBlue"); }
        }

        /// <summary>
        /// Null until DesableForgBorderColBlue is set.
        /// </summary>
        public SolidColorBrush DesableForgBorderColBlue
        {
            get { return _DesableForgBorderColBlue; }
            set { _DesableForgBorderColBlue = value; OnPropertyChanged("DesableForgBorderColBlue"); }
        }

        /// <summary>
        /// Null until ButtonPressForgrndColorBlue is set.
        /// </summary>
        public SolidColorBrush ButtonPressForgrndColorBlue
        {
            get { return _ButtonPressForgrndColorBlue; }
            set { _ButtonPressForgrndColorBlue = value; OnPropertyChanged("ButtonPressForgrndColorBlue"); }
        }

        /// <summary>
        /// Null until OverViewButton_Press is set.
        /// </summary>
        public SolidColorBrush OverViewButton_Press
        {
            get { return _OverViewButton_Press; }
            set { _OverViewButton_Press = value; OnPropertyChanged("OverViewButton_Press"); }
        }
        #endregion

        #region Slide CheckBox Banner
        /// <summary>
        /// Null until SliderRightBgColor is set.
        /// </summary>
        public SolidColorBrush SliderRightBgColor
        {
            get { return _SliderRightBgColor; }
            set { _SliderRightBgColor = value; OnPropertyChanged("SliderRightBgColor"); }
        }

        /// <summary>
        /// The hover background and the two foreground brushes for the slider button are
        /// independent.
        /// </summary>
        public SolidColorBrush SliderButton_HoverBgColor
        {
            get { return _SliderButton_HoverBgColor; }
            set { _SliderButton_HoverBgColor = value; OnPropertyChanged("SliderButton_HoverBgColor"); }
        }

        public SolidColorBrush SliderButton_ForgroundColor
        {
            get { return _SliderButton_ForgroundColor; }
            set { _SliderButton_ForgroundColor = value; OnPropertyChanged("SliderButton_ForgroundColor"); }
        }

        public SolidColorBrush SliderButton_HoverForgroundColor
        {
            get { return _SliderButton_HoverForgroundColor; }
            set { _SliderButton_HoverForgroundColor = value; OnPropertyChanged("SliderButton_HoverForgroundColor"); }
        } 
        #endregion        

        #region ImageColour
        /// <summary>
        /// Stores the BitmapSource reference as given; the setter does not copy or freeze it.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource ImageColour
        {
            get { return _ImageColour; }
            set { _ImageColour = value; OnPropertyChanged("ImageColour"); }
        }
        /// <summary>
        /// Accepts any string, including null or empty, and notifies on every set.
        /// </summary>
        public String MoneyBackLogo
        {
            get { return _MoneyBackLogo; }
            set { _MoneyBackLogo = value; OnPropertyChanged("MoneyBackLogo"); }
        }
        #endregion

        #endregion

        #region UserDefine Function
        /// <summary>
        /// Gives starting values to only some members, writing the backing fields directly so that
        /// no OnPropertyChanged or FluidDesignUtils call runs during construction. Everything not
        /// listed keeps its default: null brushes, bitmap and string; false for flags other than
        /// _bIswindowActive; zero for the numbers not set below and for the Thickness values; and
        /// default(Color) for the colours.
        /// </summary>
        public cControlStyle()
        {
            #region UseFlag
            // Set through the field rather than the bIswindowActive property, so
            // FluidDesignUtils.SetControlsStyle is not called while the object is being built.
            _bIswindowActive = true;
            #endregion
            #region Color Brush
            // Brushes.Transparent and Brushes.White are frozen brushes in WPF, so their Color
            // cannot be changed afterwards; the values can only be replaced.
            _TransBackColor = Brushes.Transparent;
            _MainGridTransparentColor = Brushes.Transparent;
            // Both title backgrounds start white, each assigned on its own line.
            _ActiveTitleBkgColor = Brushes.White;
            _ActiveTitleBkgColor_Nag = Brushes.White;


            #endregion

            #region Tab control

            // The tab control background starts transparent, and the other tab brushes stay null.
            _TabcontrolBackground = Brushes.Transparent;
            #region Glow
            // Opacity 0.5 and radius 70 are the glow's starting values; later assignments through
            // the properties replace them.
            _GlowTabMouseHoverOpacity = 0.5;
            _GlowTabMouseHoverRadius = 70;

            #endregion


            #endregion

            #region Main window button header

            // Each header brush gets its own new SolidColorBrush rather than a shared Brushes
            // value. All thirteen start unfrozen, and a later change to one brush's Color leaves
            // the other twelve untouched.
            _HeaderBack_ButtonTextNormal = new SolidColorBrush(Colors.White);
            _HeaderButtonBkg = new SolidColorBrush(Colors.White);
            _CloseButtonBkg = new SolidColorBrush(Colors.White);
            _HeaderBack_ButtonBkg = new SolidColorBrush(Colors.White);
            _HeaderButtonTextNormal = new SolidColorBrush(Colors.White);
            _Min_ButtonTextMouseOver = new SolidColorBrush(Colors.White);
            _Close_ButtonTextMouseOver = new SolidColorBrush(Colors.White);
            _Min_ButtonTextMouseOverFalse = new SolidColorBrush(Colors.White);
            _HeaderTitleForground = new SolidColorBrush(Colors.White);
            _HeaderTitleForground_Nag = new SolidColorBrush(Colors.White);
            _HeaderTitleArroBgColor = new SolidColorBrush(Colors.White);
            // The only non-white header starting value: the close button's mouse-over background
            // begins red.
            _Close_ButtonBkg_MouseOver = new SolidColorBrush(Colors.Red);
            _HeaderBack_ButtonTextMouseOver = new SolidColorBrush(Colors.White);
            #endregion



            #region Search background
            // Only the search opacity gets a starting value, 0.6; the search brushes stay null.
            _SearchText_grd_BG_Opacity = 0.6;
            #endregion
        }

        #endregion
    }
}
