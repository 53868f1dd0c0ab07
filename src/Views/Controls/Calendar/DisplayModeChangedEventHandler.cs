/*
 * Signature for handlers of a calendar display mode change event.
 */
using System.Windows;

namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void DisplayModeChangedEventHandler(object sender, DisplayModeChangedEventArgs e);
}
