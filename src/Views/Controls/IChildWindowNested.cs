/*
 * Has the same members as IChildWindow but is declared as a separate interface.
 */
namespace TALREVIK.Views.Controls
{
    public interface IChildWindowNested
    {
        void Close();
        bool? ShowDialog();
        void SetOwner(object window);
        bool? DialogResult { get; set; }
    }
}
