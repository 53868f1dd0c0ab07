/*
 * Edits a time of day as separate hour, minute, second and, optionally, AM/PM segments, where one
 * segment is selected at a time through its toggle button. The private oDateTime field holds the
 * working value. Digit keys, arrow keys and the up/down buttons change it and then write it back
 * to the CustomDateTime string property through ControlExtensions.GetDateTimeToString. Each change
 * of CustomDateTime runs its callback, which parses the string back into oDateTime and redraws the
 * segment texts; that callback is the only place here that sets those texts. IsAmPm switches the
 * 12-hour display through the IsTimeInAmPm field, and a non-empty WaterMarkTextString shows a
 * watermark grid in place of the time while the value is DateTime.MinValue.
 */
using TALREVIK.Views.Themes.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace TALREVIK.Views.Controls
{
    /// <summary>
    /// Interaction logic for ucTimePicker.xaml
    /// </summary>
    public partial class ucTimePicker : UserControl
    {

        #region DEPENDENCY_PROPERTIES

        /// <summary>
        /// Registered in the static constructor with a default of true. Its callback copies each
        /// new value into IsTimeInAmPm.
        /// </summary>
        public static DependencyProperty IsAmPmProperty;

        /// <summary>
        /// Registered with a default of null. Its callback copies the text into txtWatermark and
        /// decides whether the watermark or the time grid is shown.
        /// </summary>
        public static DependencyProperty WaterMarkTextProperty;

        /// <summary>
        /// Carries the time as a string, parsed and produced by ControlExtensions. The default is
        /// DateTime.MinValue.ToString() in the culture current when the type initialises. WPF does
        /// not run the changed callback for a default value, so the segments keep their XAML text
        /// until the first assignment of a different string.
        /// </summary>
        public static DependencyProperty CustomDateTimeProperty;

        #endregion

        #region LOCAL_VARIABLES

        /// <summary>
        /// Working value that keys and buttons edit. Only its time part is displayed, but its date
        /// part is kept and moves when Up/Down steps carry past midnight.
        /// </summary>
        DateTime oDateTime;

        /// <summary>
        /// Mirror of IsAmPm, read by rendering, arrow navigation and the AM/PM step. It starts as
        /// true to match the IsAmPm default, because the IsAmPm callback only runs when the value
        /// changes.
        /// </summary>
        bool IsTimeInAmPm = true;

        /// <summary>
        /// Marker written to txtAmPm by the CustomDateTime callback: hours 0–11 give sAM and hours
        /// 12–23 give sPM.
        /// </summary>
        static string sAM = "AM";

        static string sPM = "PM";

        FluidDesignUtils pr;
        /// <summary>
        /// The instance constructor assigns a new FluidDesignUtils here before InitializeComponent
        /// runs.
        /// </summary>
        public FluidDesignUtils oFluidDesignUtils { get => pr; set => pr = value; }

        public bool IsAmPm
        {
            get { return (bool)GetValue(IsAmPmProperty); }
            set { SetValue(IsAmPmProperty, value); }
        }

        /// <summary>
        /// Copies the new IsAmPm value into IsTimeInAmPm. The segments are not redrawn here, so the
        /// new display mode appears at the next change of CustomDateTime. Arrow navigation and the
        /// AM/PM step use the new mode at once.
        /// </summary>
        static void IsAmPmChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                ucTimePicker oucTimePicker = ((ucTimePicker)property);
                oucTimePicker.IsAmPm = ((bool)args.NewValue);
                oucTimePicker.IsTimeInAmPm = oucTimePicker.IsAmPm;
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
            finally { }
        }

        public string WaterMarkTextString
        {
            get { return (string)GetValue(WaterMarkTextProperty); }
            set { SetValue(WaterMarkTextProperty, value); }
        }

        /// <summary>
        /// Shows the new text in txtWatermark. When the text is non-empty, oDateTime is reset to
        /// DateTime.MinValue and the watermark grid replaces the time grid, while CustomDateTime
        /// keeps its value. A null or empty text leaves both grids' visibility as it was. Any
        /// failure is traced and swallowed.
        /// </summary>
        static void WaterMarkTextProperty_ChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            ucTimePicker oucTimePicker = null;
            try
            {
                oucTimePicker = ((ucTimePicker)property);
                oucTimePicker.WaterMarkTextString = ((string)args.NewValue);
                oucTimePicker.txtWatermark.Text = oucTimePicker.WaterMarkTextString;

                if (!string.IsNullOrEmpty(oucTimePicker.WaterMarkTextString))
                {
                    oucTimePicker.oDateTime = DateTime.MinValue;

                    if (oucTimePicker.oDateTime != DateTime.MinValue)
                    {
                        oucTimePicker.grdTime.Visibility = Visibility.Visible;
                        oucTimePicker.grdWatermark.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        oucTimePicker.grdWatermark.Visibility = Visibility.Visible;
                        oucTimePicker.grdTime.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
            finally { oucTimePicker = null; }
        }

        public string CustomDateTime
        {
            get { return (string)GetValue(CustomDateTimeProperty); }
            set { SetValue(CustomDateTimeProperty, value); }
        }

        /// <summary>
        /// Parses the new string into oDateTime and redraws every segment from it, so each edit
        /// that writes CustomDateTime ends up here. WPF only calls it when the string actually
        /// differs from the previous one.
        /// </summary>
        static void CustomDateTimeChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            ucTimePicker oucTimePicker = null;
            try
            {
                oucTimePicker = ((ucTimePicker)property);
                oucTimePicker.CustomDateTime = ((string)args.NewValue);

                // The parsed value goes into both the field and a local copy, and everything below
                // reads the local copy.
                DateTime oDateTime = oucTimePicker.oDateTime = BelbeRio.Utility.ControlExtensions.GetStringToDateTime(oucTimePicker.CustomDateTime);

                if (oucTimePicker.IsTimeInAmPm)
                {
                    oucTimePicker.grdAmPm.Visibility = Visibility.Visible;
                    // The "hh" format gives the 12-hour hour. For example, 15:07:05 shows 03, 07
                    // and 05 with PM, and 00:20:00 shows 12 with AM. Parsing and re-formatting
                    // with "00" keeps each text at two digits.
                    oucTimePicker.txtHours.Text = Convert.ToInt32(oDateTime.ToString("hh")).ToString("00");
                    oucTimePicker.txtMinuts.Text = Convert.ToInt32(oDateTime.ToString("mm")).ToString("00");
                    oucTimePicker.txtSeconds.Text = Convert.ToInt32(oDateTime.ToString("ss")).ToString("00");

                    // The AM/PM choice is made on the 24-hour Hour value, not on the 12-hour text
                    // shown above.
                    if (oDateTime.Hour >= 12)
                    {
                        oucTimePicker.txtAmPm.Text = sPM;
                    }
                    else
                    {
                        oucTimePicker.txtAmPm.Text = sAM;
                    }
                }
                else
                {
                    oucTimePicker.grdAmPm.Visibility = Visibility.Collapsed;
                    // In 24-hour mode the AM/PM grid is collapsed and 15:07:05 shows 15, 07 and
                    // 05.
                    oucTimePicker.txtHours.Text = oDateTime.Hour.ToString("00");
                    oucTimePicker.txtMinuts.Text = oDateTime.Minute.ToString("00");
                    oucTimePicker.txtSeconds.Text = oDateTime.Second.ToString("00");
                }

                // The watermark is only considered when watermark text is set. A DateTime.MinValue
                // result shows the watermark, and any other result shows the time.
                if (!string.IsNullOrEmpty(oucTimePicker.WaterMarkTextString))
                {
                    if (oDateTime != DateTime.MinValue)
                    {
                        oucTimePicker.grdTime.Visibility = Visibility.Visible;
                        oucTimePicker.grdWatermark.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        oucTimePicker.grdWatermark.Visibility = Visibility.Visible;
                        oucTimePicker.grdTime.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
            finally { oucTimePicker = null; }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Registers the three dependency properties once per type. C# runs this before the first
        /// instance is built, so the property accessors always find their fields set.
        /// </summary>
        static ucTimePicker()
        {
            IsAmPmProperty = DependencyProperty.Register(nameof(IsAmPm), typeof(bool), typeof(ucTimePicker), new UIPropertyMetadata(true, IsAmPmChangedCallBack));
            WaterMarkTextProperty = DependencyProperty.Register(nameof(WaterMarkTextString), typeof(string), typeof(ucTimePicker), new UIPropertyMetadata(null, WaterMarkTextProperty_ChangedCallBack));
            CustomDateTimeProperty = DependencyProperty.Register(nameof(CustomDateTime), typeof(string), typeof(ucTimePicker), new UIPropertyMetadata(DateTime.MinValue.ToString(), CustomDateTimeChangedCallBack));
        }

        /// <summary>
        /// Exceptions during setup, including those from InitializeComponent, are traced rather
        /// than thrown. oDateTime starts at the current date and time, so typing or stepping before
        /// any CustomDateTime assignment works from now.
        /// </summary>
        public ucTimePicker()
        {
            try
            {
                oFluidDesignUtils = new FluidDesignUtils();

                InitializeComponent();

                oDateTime = DateTime.Now;

                // KeyDown is a bubbling routed event, so keys pressed while a segment toggle has
                // focus still reach this handler.
                this.KeyDown += ucTimePicker_KeyDown;
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        #endregion

        #region PRIVATE_METHODS

        /// <summary>
        /// Applies the theme text colour to every text element and shows the time grid instead of
        /// the watermark.
        /// </summary>
        void SetDefault()
        {
            try
            {
                // The colour comes from the theme value's string form. ColorConverter throws on a
                // string it does not recognise; that is caught and traced, and no colour changes
                // in that case.
                SolidColorBrush myBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(FluidDesignUtils._cControlStyle.textFontColor.ToString()));
                txtColon1.Foreground = myBrush;
                txtColon2.Foreground = myBrush;
                txtHours.Foreground = myBrush;
                txtMinuts.Foreground = myBrush;
                txtSeconds.Foreground = myBrush;
                txtAmPm.Foreground = myBrush;
                txtWatermark.Foreground = myBrush;
                txtUp.Foreground = myBrush;
                txtDown.Foreground = myBrush;

                this.grdTime.Visibility = Visibility.Visible;
                this.grdWatermark.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Maps keys to edits: digits type into the selected segment, Left/Right move the
        /// selection, and Up/Down step the selected segment. Other keys are ignored. Up/Down go
        /// through the button handlers, which pass null arguments because those handlers never read
        /// them.
        /// </summary>
        private void ucTimePicker_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Key.D0 through Key.D9 and Key.NumPad0 through Key.NumPad9 are contiguous enum
                // ranges, so top-row and keypad digits are both accepted.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    switch (e.Key)
                    {
                        case Key.D0:
                        case Key.NumPad0:
                            NumericKeyEnter(0);
                            break;
                        case Key.D1:
                        case Key.NumPad1:
                            NumericKeyEnter(1);
                            break;
                        case Key.D2:
                        case Key.NumPad2:
                            NumericKeyEnter(2);
                            break;
                        case Key.D3:
                        case Key.NumPad3:
                            NumericKeyEnter(3);
                            break;
                        case Key.D4:
                        case Key.NumPad4:
                            NumericKeyEnter(4);
                            break;
                        case Key.D5:
                        case Key.NumPad5:
                            NumericKeyEnter(5);
                            break;
                        case Key.D6:
                        case Key.NumPad6:
                            NumericKeyEnter(6);
                            break;
                        case Key.D7:
                        case Key.NumPad7:
                            NumericKeyEnter(7);
                            break;
                        case Key.D8:
                        case Key.NumPad8:
                            NumericKeyEnter(8);
                            break;
                        case Key.D9:
                        case Key.NumPad9:
                            NumericKeyEnter(9);
                            break;
                    }
                }
                else if (e.Key == Key.Left)
                {
                    // Left moves the selection back one segment. From Hours it wraps to AmPm in
                    // 12-hour mode or to Seconds in 24-hour mode. With no segment selected,
                    // nothing happens.
                    if (tbHours.IsChecked == true)
                    {
                        if (IsTimeInAmPm)
                        {
                            tbAmPm_Checked(null, null);
                        }
                        else
                        {
                            tbSeconds_Checked(null, null);
                        }
                    }
                    else if (tbMinuts.IsChecked == true)
                    {
                        tbHours_Checked(null, null);
                    }
                    else if (tbSeconds.IsChecked == true)
                    {
                        tbMinuts_Checked(null, null);
                    }
                    else if (tbAmPm.IsChecked == true)
                    {
                        tbSeconds_Checked(null, null);
                    }

                }
                else if (e.Key == Key.Right)
                {
                    // Right moves the selection forward through Hours, Minutes, Seconds, then AmPm
                    // in 12-hour mode, before wrapping back to Hours.
                    if (tbHours.IsChecked == true)
                    {
                        tbMinuts_Checked(null, null);
                    }
                    else if (tbMinuts.IsChecked == true)
                    {
                        tbSeconds_Checked(null, null);
                    }
                    else if (tbSeconds.IsChecked == true)
                    {
                        if (IsTimeInAmPm)
                        {
                            tbAmPm_Checked(null, null);
                        }
                        else
                        {
                            tbHours_Checked(null, null);
                        }

                    }
                    else if (tbAmPm.IsChecked == true)
                    {
                        tbHours_Checked(null, null);
                    }
                }
                else if (e.Key == Key.Up)
                {
                    // The button handlers select Hours first when no segment is selected, so
                    // Up/Down always act on some segment.
                    btnUp_Click(null, null);
                }
                else if (e.Key == Key.Down)
                {
                    btnDown_Click(null, null);
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Types one digit into the selected segment as a two-digit entry. A value that is already
        /// two digits starts over with the digit. A single-digit value shifts left and takes the
        /// digit unless that would exceed the segment's maximum. The hour is edited on its 24-hour
        /// value even in 12-hour mode. With AmPm or no segment selected, oDateTime is not changed.
        /// </summary>
        void NumericKeyEnter(int nNumber)
        {
            try
            {
                if (tbHours.IsChecked == true)
                {
                    // Example: at hour 15, typing 3 gives 3, which starts a new entry.
                    if (oDateTime.Hour > 9)
                    {
                        oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, nNumber, oDateTime.Minute, oDateTime.Second);
                    }
                    else
                    {
                        int nVal = (oDateTime.Hour * 10) + nNumber;
                        // Example: at hour 1, typing 5 gives 15; at hour 2, typing 7 gives 27,
                        // which is over 23, so the hour becomes 7.
                        if (nVal > 23)
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, nNumber, oDateTime.Minute, oDateTime.Second);
                        }
                        else
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, nVal, oDateTime.Minute, oDateTime.Second);
                        }
                    }
                    // Refocuses the segment once the dispatcher reaches ContextIdle, which is
                    // after the current input and the redraw that the CustomDateTime assignment
                    // below triggers.
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbHours.Focus(); }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    // Minutes follow the same two-digit rule with a maximum of 59. For example, 5
                    // then 8 gives 58, while 6 then 7 gives 7.
                    if (oDateTime.Minute > 9)
                    {
                        oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, nNumber, oDateTime.Second);
                    }
                    else
                    {
                        int nVal = (oDateTime.Minute * 10) + nNumber;
                        if (nVal > 59)
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, nNumber, oDateTime.Second);
                        }
                        else
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, nVal, oDateTime.Second);
                        }
                    }
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbMinuts.Focus(); }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    // Seconds follow the same rule as minutes, also capped at 59.
                    if (oDateTime.Second > 9)
                    {
                        oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, oDateTime.Minute, nNumber);
                    }
                    else
                    {
                        int nVal = (oDateTime.Second * 10) + nNumber;
                        if (nVal > 59)
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, oDateTime.Minute, nNumber);
                        }
                        else
                        {
                            oDateTime = ChangeDateTime(oDateTime.Year, oDateTime.Month, oDateTime.Day, oDateTime.Hour, oDateTime.Minute, nVal);
                        }
                    }
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbSeconds.Focus(); }));
                }

                // Writing the string back runs the CustomDateTime callback, which redraws the
                // segments and reparses oDateTime, but only when the string differs from the
                // current one.
                CustomDateTime = BelbeRio.Utility.ControlExtensions.GetDateTimeToString(oDateTime);
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Steps the selected segment up by one unit, or by twelve hours for AmPm, then writes the
        /// result back to CustomDateTime.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckAndSelectHours();

                if (tbHours.IsChecked == true)
                {
                    // An exact DateTime.MinValue is first moved to today's date, which keeps the
                    // Add calls below from running into the bottom of the DateTime range.
                    oDateTime = ChangeOnlyDate(oDateTime);
                    // AddHours carries into the date, so 23:15 becomes 00:15 on the next day.
                    oDateTime = oDateTime.AddHours(1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbHours.Focus(); }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    oDateTime = ChangeOnlyDate(oDateTime);
                    // Minutes carry into hours: 10:59:30 becomes 11:00:30.
                    oDateTime = oDateTime.AddMinutes(1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbMinuts.Focus(); }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    oDateTime = ChangeOnlyDate(oDateTime);
                    // Seconds carry as well: 10:59:59 becomes 11:00:00.
                    oDateTime = oDateTime.AddSeconds(1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbSeconds.Focus(); }));
                }
                else if (tbAmPm.IsChecked == true)
                {
                    if (IsTimeInAmPm)
                    {
                        oDateTime = ChangeOnlyDate(oDateTime);
                        // Adding twelve hours flips AM/PM: 03:00 becomes 15:00 on the same day,
                        // while 15:00 becomes 03:00 on the next day.
                        oDateTime = oDateTime.AddHours(12);
                        Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbAmPm.Focus(); }));
                    }
                }

                CustomDateTime = BelbeRio.Utility.ControlExtensions.GetDateTimeToString(oDateTime);
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Mirror of the Up handler with negative steps.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckAndSelectHours();

                if (tbHours.IsChecked == true)
                {
                    oDateTime = ChangeOnlyDate(oDateTime);
                    // Stepping down from 00:15 gives 23:15 on the previous day.
                    oDateTime = oDateTime.AddHours(-1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbHours.Focus(); }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    oDateTime = ChangeOnlyDate(oDateTime);
                    oDateTime = oDateTime.AddMinutes(-1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbMinuts.Focus(); }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    oDateTime = ChangeOnlyDate(oDateTime);
                    // Borrowing works the same way as carrying: 11:00:00 minus one second is
                    // 10:59:59.
                    oDateTime = oDateTime.AddSeconds(-1);
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbSeconds.Focus(); }));
                }
                else if (tbAmPm.IsChecked == true)
                {
                    if (IsTimeInAmPm)
                    {
                        oDateTime = ChangeOnlyDate(oDateTime);
                        // Subtracting twelve hours flips AM/PM: 15:00 becomes 03:00 on the same
                        // day, and 03:00 becomes 15:00 on the previous day.
                        oDateTime = oDateTime.AddHours(-12);
                        Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbAmPm.Focus(); }));
                    }

                }

                CustomDateTime = BelbeRio.Utility.ControlExtensions.GetDateTimeToString(oDateTime);
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Makes Hours the only selected segment. Arrow navigation calls this directly with null
        /// arguments, which is why it sets IsChecked itself instead of relying on the toggle having
        /// changed.
        /// </summary>
        private void tbHours_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                tbMinuts.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbHours.IsChecked = true;

                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbHours.Focus(); }));
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Makes Minutes the only selected segment, in the same way as the Hours handler.
        /// </summary>
        private void tbMinuts_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbMinuts.IsChecked = true;

                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbMinuts.Focus(); }));
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Makes Seconds the only selected segment, in the same way as the Hours handler.
        /// </summary>
        private void tbSeconds_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbMinuts.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbSeconds.IsChecked = true;

                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbSeconds.Focus(); }));
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Makes AmPm the only selected segment. Right-arrow navigation from Seconds only reaches
        /// it in 12-hour mode.
        /// </summary>
        private void tbAmPm_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbMinuts.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = true;

                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbAmPm.Focus(); }));

            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// Guarantees that a segment is selected before an Up/Down step by checking Hours when none
        /// of the counted toggles is checked.
        /// </summary>
        void CheckAndSelectHours()
        {
            try
            {
                bool bIsAnyChacked = false;

                if (IsTimeInAmPm)
                {
                    // Convert.ToBoolean receives the boxed bool?, and a null IsChecked converts to
                    // false.
                    bIsAnyChacked = Convert.ToBoolean(tbHours.IsChecked);
                    if (bIsAnyChacked == false) { bIsAnyChacked = Convert.ToBoolean(tbMinuts.IsChecked); }
                    if (bIsAnyChacked == false) { bIsAnyChacked = Convert.ToBoolean(tbSeconds.IsChecked); }
                    if (bIsAnyChacked == false) { bIsAnyChacked = Convert.ToBoolean(tbAmPm.IsChecked); }
                }
                else
                {
                    // In 24-hour mode a checked AmPm does not count. Hours is then checked
                    // alongside it, and because the Up/Down chains test Hours first, the step acts
                    // on hours.
                    bIsAnyChacked = Convert.ToBoolean(tbHours.IsChecked);
                    if (bIsAnyChacked == false) { bIsAnyChacked = Convert.ToBoolean(tbMinuts.IsChecked); }
                    if (bIsAnyChacked == false) { bIsAnyChacked = Convert.ToBoolean(tbSeconds.IsChecked); }
                }

                if (bIsAnyChacked == false)
                {
                    // The other toggles are not unchecked here, because none of the counted ones
                    // were checked.
                    tbHours.IsChecked = true;
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { tbHours.Focus(); }));
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
        }

        /// <summary>
        /// The DateTime constructor throws ArgumentOutOfRangeException for out-of-range parts; the
        /// callers keep hours within 0–23 and minutes and seconds within 0–59. The result has
        /// DateTimeKind.Unspecified.
        /// </summary>
        DateTime ChangeDateTime(int nYear, int nMonth, int nDay, int nHours, int nMinuts, int nSeconds)
        {
            return new DateTime(nYear, nMonth, nDay, nHours, nMinuts, nSeconds);
        }
        /// <summary>
        /// Moves only an exact DateTime.MinValue onto today's date. Every other value keeps its own
        /// date.
        /// </summary>
        DateTime ChangeOnlyDate(DateTime oDateTime)
        {
            if (oDateTime == DateTime.MinValue)
            {
                // DateTime.MinValue has a time of 00:00:00, so the result is today at midnight.
                return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, oDateTime.Hour, oDateTime.Minute, oDateTime.Second);
            }
            else
            {
                return oDateTime;
            }
        }
        #endregion
    }
}
