/*
 * Signature for handlers told when a calendar's selected date changes.
 */
using System.Windows;

namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void SelectedDateChangedEventHandler(object sender, SelectedDateChangedEventArgs e);
}
