using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK
{
    public partial class App : Application, ISingleInstanceApp
    {
        public static Window oMainWindowReference;

        public static eDiscount oDiscountCoupon;

        public static WindowState oMainWindowState;

        public static List<string> LOCAL_CURR_PARAMS = new List<string>();

        private static bool bInstanceStarted;

        /// <summary>
        /// Keeps the arguments, hands them to a running instance and stops, or takes the instance mutex, loads the licence details
        /// and then the settings (the driver settings' defaults read the licence), and opens the main window with its view model.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            LOCAL_CURR_PARAMS = e.Args.ToList();
            GlobalObjects.SaveCommandLineParams(LOCAL_CURR_PARAMS);
            if (OneInstanceController.isAppInstanceRunning())
            {
                OneInstanceController.ShowFirstInstance(string.Join(" ", e.Args));
                Shutdown();
                return;
            }
            bInstanceStarted = OneInstanceController.StartInstance();
            GlobalObjects.LicManager.GetActivationDetailsFromReg();
            GlobalObjects.GENERAL_SETTINGS.GetAllSettings();

            Views.FRMS.MainWindow oMainWindow = new Views.FRMS.MainWindow();
            oMainWindowReference = oMainWindow;
            MainWindow = oMainWindow;
            MainWindowViewModel oMainWindowViewModel = new MainWindowViewModel();
            oMainWindow.DataContext = oMainWindowViewModel;
            GlobalObjects.CMainWindow = oMainWindowViewModel;
            // A silent start opens minimised; WindowLoadCompleted then sends it to the tray.
            oMainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (bInstanceStarted)
                OneInstanceController.Stop();
            base.OnExit(e);
        }

        /// <summary>A second start's arguments (its program path first), handed on by the main window's message hook.</summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            MainWindowViewModel oViewModel = MainWindow != null ? MainWindow.DataContext as MainWindowViewModel : null;
            if (oViewModel != null)
                oViewModel.InstaneManager_MessageReceived(args.Skip(1).ToList());
            return true;
        }
    }
}
