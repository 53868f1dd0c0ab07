/*
 * Declares a notifier view model with no members of its own; everything comes from
 * cBaseNotifierModel.
 */
namespace TALREVIK.ViewModel.NG
{
    public class WindowUninstallPhoneNagViewModel : cBaseNotifierModel
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WindowUninstallPhoneNagViewModel() { }
    }
}
