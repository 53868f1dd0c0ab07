/*
 * Settings screen view model with no state or behavior beyond its base.
 */
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.ViewModel.UC
{
    public class SettingsViewModel : BaseNotifyViewModel
    {
        public SettingsViewModel()
        {
        }
    }
}
