/*
 * A bottom-right popup that slides in from the right edge of the work area and blocks the keyboard
 * system menu through a window message hook. The constructor sets the slide range and subscribes
 * the handlers. Loaded sets the final position. SourceInitialized attaches WindowProc after the
 * native window exists. Each log call names the method that failed.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace TALREVIK.Views.TrayNG
{
    public partial class WindowTrayDeviceDetect : Window
    {
        public const int WM_SYSCOMMAND = 274;
        public const int SC_KEYMENU = 61696;

        public WindowTrayDeviceDetect()
        {
            try
            {
                InitializeComponent();
                this.daName.From = SystemParameters.WorkArea.Width;
                // The start is the right edge of the work area and the end is that edge less the
                // window width; for example, 1366 and a 320-wide window give 1366 to 1046.
                this.daName.To = SystemParameters.WorkArea.Width - this.Width;
                this.Loaded += MainWindow_Loaded;
                // The hook is attached later, because WindowInteropHelper has no handle until the
                // source is initialized.
                this.SourceInitialized += Window_SourceInitialized;
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayDeviceDetect::WindowTrayDeviceDetect", ex);
            }
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Left = SystemParameters.WorkArea.Width - this.Width;
                this.Top = SystemParameters.WorkArea.Height - this.Height;
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayDeviceDetect::MainWindow_Loaded", ex);
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = (new WindowInteropHelper(this)).Handle;
            HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(WindowProc));
        }

        public static int LOWORD(int n)
        {
            return (n & 65535);
        }

        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                // Only the low word is kept, and its low four bits are dropped because the system
                // uses them internally; 0xF100 matches whatever those bits hold.
                var command = LOWORD(wParam.ToInt32()) & 0xFFF0;
                // When true, WPF skips default handling, so Alt or F10 never opens the system
                // menu; for any other command handled is false.
                handled = command == SC_KEYMENU;
            }
            return IntPtr.Zero;
        }
    }
}
