using System;
using System.Collections;
using System.Windows;

namespace TALREVIK.Views.Controls.Calendar
{
    /// <summary>
    /// Data of a calendar's change of display mode (month, year, decade).
    /// </summary>
    public class DisplayModeChangedEventArgs : RoutedEventArgs
    {
        public DisplayType OldMode { get; private set; }

        public DisplayType NewMode { get; private set; }

        public DisplayModeChangedEventArgs(RoutedEvent routedEvent, DisplayType oldMode, DisplayType newMode)
            : base(routedEvent)
        {
            OldMode = oldMode;
            NewMode = newMode;
        }
    }

    /// <summary>
    /// Data of a calendar's change of its selected date.
    /// </summary>
    public class SelectedDateChangedEventArgs : RoutedEventArgs
    {
        public DateTime? OldDate { get; private set; }

        public DateTime? NewDate { get; private set; }

        public SelectedDateChangedEventArgs(RoutedEvent routedEvent, DateTime? oldDate, DateTime? newDate)
            : base(routedEvent)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }
    }

    /// <summary>
    /// Data of a calendar's change of its selected dates (multiple or week selection).
    /// </summary>
    public class SelectedDatesChangedEventArgs : RoutedEventArgs
    {
        public IList AddedDates { get; private set; }

        public IList RemovedDates { get; private set; }

        public SelectedDatesChangedEventArgs(RoutedEvent routedEvent, IList addedDates, IList removedDates)
            : base(routedEvent)
        {
            AddedDates = addedDates;
            RemovedDates = removedDates;
        }
    }
}
