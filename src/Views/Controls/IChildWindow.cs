/*
 * Contract for a child window that can be given an owner, shown modally and closed, with a
 * nullable dialog result.
 */
using System.Windows;
namespace TALREVIK.Views.Controls
{
    public interface IChildWindow
    {
        void Close();
        bool? ShowDialog();
        void SetOwner(object window);
        bool? DialogResult { get; set; }
    }
}
