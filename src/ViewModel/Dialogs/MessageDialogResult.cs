namespace TALREVIK.ViewModel.Dialogs
{
    /// <summary>
    /// None is the first member and so the enum's default value. It means no choice was made.
    /// </summary>
    public enum MessageDialogResult
    {
        None,
        OK,
        Yes,
        No,
        Cancel
    }
}
