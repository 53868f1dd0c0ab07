using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        /// <summary>The main window's view model, set by App at start.</summary>
        public static MainWindowViewModel CMainWindow;

        /// <summary>The main window's bottom bar for an unregistered copy.</summary>
        public static cTrialBottomStatus oTrialBottomStayus = new cTrialBottomStatus();
    }
}
