/*
 * How dates can be picked in the calendar: one, several, or a week.
 */
using System;

namespace TALREVIK.Views.Controls.Calendar
{
    public enum SelectionType
    {
        Single,
        Multiple,
        Week
    }
}
