/*
 * Signature for handlers told when the set of selected dates changes.
 */
using System.Windows;

namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void SelectedDatesChangedEventHandler(object sender, SelectedDatesChangedEventArgs e);
}
