using BelbeRio.Base;
using BelbeRio.Utility;

namespace TALREVIK
{
    /// <summary>
    /// The engine's part of the start: hand the arguments to a running instance and stop, or take the
    /// instance mutex, load the licence details and then the settings (the driver settings' defaults read the licence) before the main window opens.
    /// </summary>
    public partial class App
    {
        private static bool bInstanceStarted;

        partial void StartEngine(string[] args, ref bool bStart)
        {
            if (OneInstanceController.isAppInstanceRunning())
            {
                OneInstanceController.ShowFirstInstance(string.Join(" ", args));
                bStart = false;
                return;
            }
            bInstanceStarted = OneInstanceController.StartInstance();
            GlobalObjects.LicManager.GetActivationDetailsFromReg();
            GlobalObjects.GENERAL_SETTINGS.GetAllSettings();
        }

        partial void StopEngine()
        {
            if (bInstanceStarted)
                OneInstanceController.Stop();
        }
    }
}
