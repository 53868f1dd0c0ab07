/*
 * Lets code close the main window and set its nullable dialog result.
 */
namespace TALREVIK.Views.Controls
{
    public interface IMainWindow
    {
        void Close();
        bool? DialogResult { get; set; }
    }
}
