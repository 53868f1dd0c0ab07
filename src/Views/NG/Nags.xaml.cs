/*
 * Code-behind for four small nag and information windows. The trial-upgrade and upgrade-info
 * windows read a bBlurEffectRequired flag from their view model once they are loaded. When the
 * flag is set they attach to the application's main window, line up with it and take the
 * foreground; when it is clear they stay ownerless and can be dragged by their header grid. Three
 * of the windows hook their native message loop as soon as the HWND exists and swallow the
 * keyboard system-menu command, so Alt or F10 does not open the window menu. The load and drag
 * handlers log exceptions through the shared application logger and do not rethrow them.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelbeRio.Utility;
using TALREVIK.ViewModel.NG;
using BelbeRio.Base;
using TALREVIK.ViewModel;
using BelbeRio;

namespace TALREVIK.Views.NG
{
    /// <summary>
    /// Interaction logic for TrialUpgradeNag.xaml
    /// </summary>
    public partial class WindowTrialUpgradeNag : Window
    {
        /// <summary>
        /// Handlers are attached after InitializeComponent because grdHeader only exists once the
        /// XAML is loaded. A failure here is logged and not rethrown, so construction still returns
        /// a window.
        /// </summary>
        public WindowTrialUpgradeNag()
        {
            try
            {
                InitializeComponent();
                grdHeader.MouseLeftButtonDown += new MouseButtonEventHandler(grdHeader_MouseLeftButtonDown);
                SourceInitialized += new EventHandler(Window_SourceInitialized);

                this.Loaded += new RoutedEventHandler(WindowTrialUpgradeNag_Loaded);
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("Window() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }

         void WindowTrialUpgradeNag_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // The DataContext must already be a WindowTrialUpgradeNagViewModel when Loaded
                // fires. If it is null, the property read throws; if it is another type, the cast
                // throws. In both cases the error is only logged.
                WindowTrialUpgradeNagViewModel ViewModel = (WindowTrialUpgradeNagViewModel) this.DataContext;
                // With the flag clear, the else branch leaves the window without an owner, and the
                // header drag handler allows moving it.
                if (ViewModel.bBlurEffectRequired)
                {
                    // An owned window stays above its owner and minimizes with it, so Topmost is
                    // turned off and the owner relationship is relied on instead.
                    this.Owner = Application.Current.MainWindow;
                    this.Topmost = false;

                    // The native handle is taken here for the SetForegroundWindow call below; by
                    // Loaded the HWND has already been created.
                    var helper = new System.Windows.Interop.WindowInteropHelper(this);
                    var hwnd = (IntPtr)helper.Handle;

                    // A maximized main window makes this window fill the primary screen's working
                    // area from the origin. Otherwise the window only moves to the main window's
                    // top-left corner and keeps its own size. For example, a main window at (120,
                    // 80) puts this window at (120, 80).
                    if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                    {
                        this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width;
                        this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height;

                        this.Left = 0;
                        this.Top = 0;
                    }
                    else
                    {
                        this.Left = Application.Current.MainWindow.Left;
                        this.Top = Application.Current.MainWindow.Top;
                    }

                    
                    // Native call that brings this window to the front, since it no longer relies
                    // on Topmost.
                    NativeWin32Calls.SetForegroundWindow(hwnd);
                }
                else
                    this.Owner = null;
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("WindowUpgradeInfo_Loaded() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }
         /// <summary>
         /// SourceInitialized fires once the native window exists but before it is shown, which is
         /// the earliest point a hook can be added to its HwndSource.
         /// </summary>
         void Window_SourceInitialized(object sender, EventArgs e)
         {
             IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
             System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
         }

         public const int WM_SYSCOMMAND = 0x0112;
         public const int SC_KEYMENU = 0xF100;
         /// <summary>
         /// Keeps the low 16 bits of a value; for example, 0x1F100 becomes 0xF100.
         /// </summary>
         public static int LOWORD(int n) { return n & 0xffff; }
         private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
         {
             // For WM_SYSCOMMAND, the system uses the low four bits of wParam internally, so they
             // are masked off before the comparison. A wParam of 0xF100 stays 0xF100 and is marked
             // handled, which stops the keyboard system menu from opening. Any other command, such
             // as 0xF060, stays unhandled and gets default processing. Zero is returned in every
             // case.
             switch (msg)
             {
                 case WM_SYSCOMMAND:
                     int command = LOWORD(wParam.ToInt32()) & 0xfff0;
                     handled = command == SC_KEYMENU;
                     break;
             }
             return IntPtr.Zero;
         }

        /// <summary>
        /// Header dragging is only allowed for the free-floating variant. DragMove throws if the
        /// left button is already up, and the catch logs that.
        /// </summary>
        void grdHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                WindowTrialUpgradeNagViewModel ViewModel = (WindowTrialUpgradeNagViewModel)this.DataContext;
                if (!ViewModel.bBlurEffectRequired)
                    this.DragMove();
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("grdHeader_MouseLeftButtonDown() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }

    }

    /// <summary>
    /// Interaction logic for WindowUpgradeInfo.xaml
    /// </summary>
    public partial class WindowUpgradeInfo : Window
    {
        /// <summary>
        /// Same wiring as WindowTrialUpgradeNag, so grdHeader must come from the XAML loaded by
        /// InitializeComponent.
        /// </summary>
        public WindowUpgradeInfo()
        {
            try
            {
                InitializeComponent();
                grdHeader.MouseLeftButtonDown += new MouseButtonEventHandler(grdHeader_MouseLeftButtonDown);

                SourceInitialized += new EventHandler(Window_SourceInitialized);
                this.Loaded += new RoutedEventHandler(WindowUpgradeInfo_Loaded);
                

            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("Window() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }

        void WindowUpgradeInfo_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the trial-upgrade load logic, but here the DataContext must be a
                // WindowUpgradeInfoViewModel by the time Loaded fires.
                WindowUpgradeInfoViewModel ViewModel = (WindowUpgradeInfoViewModel)this.DataContext;
                if (ViewModel.bBlurEffectRequired)
                {
                    this.Owner = Application.Current.MainWindow;
                    this.Topmost = false;
                    var helper = new System.Windows.Interop.WindowInteropHelper(this);
                    var hwnd = (IntPtr)helper.Handle;

                    if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                    {
                        this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width;
                        this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height;

                        this.Left = 0;
                        this.Top = 0;
                    }
                    else
                    {
                        this.Left = Application.Current.MainWindow.Left;
                        this.Top = Application.Current.MainWindow.Top;
                    }


                    NativeWin32Calls.SetForegroundWindow(hwnd);
                }
                else
                    this.Owner = null;
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("WindowUpgradeInfo_Loaded() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }
        /// <summary>
        /// Installs the same system-menu-suppressing hook as the trial-upgrade window; each class
        /// keeps its own copy of the hook and constants.
        /// </summary>
        void Window_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
        }

        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_KEYMENU = 0xF100;
        public static int LOWORD(int n) { return n & 0xffff; }
        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    // Masks wParam exactly as the trial-upgrade hook does, so only the
                    // keyboard-menu command is swallowed.
                    int command = LOWORD(wParam.ToInt32()) & 0xfff0;
                    handled = command == SC_KEYMENU;
                    break;
            }
            return IntPtr.Zero;
        }

        void grdHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is again only possible while this window's view model reports
                // bBlurEffectRequired as false.
                WindowUpgradeInfoViewModel ViewModel = (WindowUpgradeInfoViewModel)this.DataContext;
                if (!ViewModel.bBlurEffectRequired)
                    this.DragMove();
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("grdHeader_MouseLeftButtonDown() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }

    }

    /// <summary>
    /// Interaction logic for WindowUninstallNag.xaml
    /// </summary>
    public partial class WindowUninstallNag : Window
    {
        /// <summary>
        /// Unlike the two windows above, a press anywhere on the window starts a drag, and there is
        /// no view-model check or Loaded handler. The constructor has no try/catch, so XAML load
        /// errors reach the caller.
        /// </summary>
        public WindowUninstallNag()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(WindowUninstallNag_MouseLeftButtonDown);
            SourceInitialized += new EventHandler(Window_SourceInitialized);
        }

        void WindowUninstallNag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws if the button was released before it runs; the exception is
                // logged and the click is otherwise ignored.
                this.DragMove();
            }
            catch (Exception Exc)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallNag_MouseLeftButtonDown() - " + ResMgrFileNames.UIResMgr.GetString("ID_COMMON_ERROR"), Exc);
            }
        }

        /// <summary>
        /// Adds the same WM_SYSCOMMAND hook as the other windows once the HWND exists.
        /// </summary>
        void Window_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
        }

        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_KEYMENU = 0xF100;
        public static int LOWORD(int n) { return n & 0xffff; }
        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    // Strips the system-reserved low bits before the comparison, as in the hooks
                    // above.
                    int command = LOWORD(wParam.ToInt32()) & 0xfff0;
                    handled = command == SC_KEYMENU;
                    break;
            }
            return IntPtr.Zero;
        }

    }

    /// <summary>
    /// Interaction logic for WindowUninstallPhoneNag.xaml
    /// </summary>
    public partial class WindowUninstallPhoneNag : Window
    {
        /// <summary>
        /// Sets up no drag handler or message hook in code-behind; only the XAML is loaded.
        /// </summary>
        public WindowUninstallPhoneNag()
        {
            InitializeComponent();
        }
    }
}
