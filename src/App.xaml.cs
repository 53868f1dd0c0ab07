using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK
{
    public partial class App : Application, ISingleInstanceApp
    {
        public static Window oMainWindowReference;

        public static eDiscount oDiscountCoupon;

        public static WindowState oMainWindowState;

        public static List<string> LOCAL_CURR_PARAMS = new List<string>();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            LOCAL_CURR_PARAMS = e.Args.ToList();
            BelbeRio.Base.GlobalObjects.SaveCommandLineParams(LOCAL_CURR_PARAMS);
            bool bStart = true;
            StartEngine(e.Args, ref bStart);
            if (!bStart)
            {
                Shutdown();
                return;
            }
            Views.FRMS.MainWindow oMainWindow = new Views.FRMS.MainWindow();
            oMainWindowReference = oMainWindow;
            MainWindow = oMainWindow;
            oMainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            StopEngine();
            base.OnExit(e);
        }

        /// <summary>Single-instance check and the engine's initialisation (App.Engine.cs); bStart false: another instance runs.</summary>
        partial void StartEngine(string[] args, ref bool bStart);

        partial void StopEngine();

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }
    }
}
