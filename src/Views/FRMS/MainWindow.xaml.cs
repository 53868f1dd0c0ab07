using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.ViewModel.FRMS;

namespace TALREVIK.Views.FRMS
{
    public partial class MainWindow : Window
    {
        private const int WM_DEVICECHANGE = 0x219;

        public MainWindow()
        {
            InitializeComponent();
            Loaded += MainWindow_Loaded;
            SourceInitialized += MainWindow_SourceInitialized;
            Activated += (s, e) => { if (ViewModel != null) ViewModel.WindowActiveInactive(true); };
            Deactivated += (s, e) => { if (ViewModel != null) ViewModel.WindowActiveInactive(false); };
            Closing += MainWindow_Closing;
        }

        private MainWindowViewModel ViewModel
        {
            get { return DataContext as MainWindowViewModel; }
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsGrid = grdSettings;
            ViewModel.WindowLoadCompleted();
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            ViewModel.RegisterUSB(hWnd);
            HwndSource.FromHwnd(hWnd).AddHook(WndProc);
        }

        /// <summary>Device changes go to the USB detection; a second start's message brings its arguments (kept in the registry) to this
        /// instance, or, with none (a plain start), shows this instance's window.</summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                ViewModel.DeviceDetected(lParam);
            }
            else if ((uint)msg == NativeWin32Calls.WM_MAININSTANCESHOW)
            {
                string sArgs = GlobalObjects.GetUserRegValue<string>(CommonProductRegKeys.CommonAppStartupArgs, "");
                if (string.IsNullOrWhiteSpace(sArgs))
                    ViewModel.ShowMainWindow();
                else
                    ((App)Application.Current).SignalExternalCommandLineArgs(new[] { GlobalObjects.GetExecutablePath() }.Concat(sArgs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList());
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>Closing the window goes to the tray (or asks), as the view model decides; Shutdown ends the program.</summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            ViewModel.CloseApp();
        }

        /// <summary>A choice in the settings drop-down closes it and its blur, as a click elsewhere in the window does.</summary>
        private void grdSettings_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.HideSettingOnMouseClickCommand.Execute(null);
        }

        /// <summary>The offered (optional) update: the same start as a mandatory one, the updater dialog over the main window.</summary>
        private void upgbtn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ShowMainWindowAndUpdator();
        }
    }
}
