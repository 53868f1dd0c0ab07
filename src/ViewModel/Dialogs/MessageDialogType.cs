/*
 * Button sets a message dialog can show, with None as 0.
 */
namespace TALREVIK.ViewModel.Dialogs
{
    public enum MessageDialogType
    {
        None,
        OK,
        YesNo,
        YesNoCancel
    }
}
