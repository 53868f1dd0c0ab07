using System.Windows;

namespace TALREVIK.Views.Controls.Calendar
{
    /// <summary>
    /// Data of a calendar's change of display mode (month, year, decade).
    /// </summary>
    public class DisplayModeChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// Data of a calendar's change of its selected date.
    /// </summary>
    public class SelectedDateChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// Data of a calendar's change of its selected dates (multiple or week selection).
    /// </summary>
    public class SelectedDatesChangedEventArgs : RoutedEventArgs
    {
    }
}
