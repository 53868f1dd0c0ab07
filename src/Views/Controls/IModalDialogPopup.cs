/*
 * Contract for a popup that hosts a WPF Control as its content. It has a Title and an IsOpen flag
 * that shows or hides it.
 */
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.Views.Controls
{
    public interface IModalDialogPopup
    {
        Control HostedContent { get; set; }
        bool IsOpen { get; set; }
        string Title { get; set; }

    }
}
