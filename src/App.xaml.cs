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
            Views.FRMS.MainWindow oMainWindow = new Views.FRMS.MainWindow();
            oMainWindowReference = oMainWindow;
            MainWindow = oMainWindow;
            oMainWindow.Show();
        }

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }
    }
}
