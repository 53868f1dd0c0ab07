/*
 * Shows a nag window that the user can drag by pressing the left mouse button anywhere on it, and
 * that ignores keyboard requests to open its window menu. The constructor wires the drag handler
 * and a SourceInitialized handler. Once the native handle exists, that handler installs a message
 * hook. The hook marks WM_SYSCOMMAND messages carrying SC_KEYMENU as handled and lets every other
 * message pass through.
 */
namespace TALREVIK.Views.NG {
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Interop;
  using BelbeRio.Base;
  
  
  public partial class WindowPPINag : Window {
    
    /// <summary>
    /// Win32 system-command value for opening the window menu from the keyboard (0xF100); compared
    /// after masking in WindowProc.
    /// </summary>
    public const int SC_KEYMENU = 61696;
    
    public const int WM_SYSCOMMAND = 274;

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPPINag() {
      // Failures while loading the XAML or wiring events are logged and not rethrown, so the
      // caller still gets a window instance.
      try {
        this.InitializeComponent();
        this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(WindowPPINag_MouseLeftButtonDown);
        this.SourceInitialized += new System.EventHandler(this.Window_SourceInitialized);
      }
      catch (Exception ex) {
        GlobalObjects.AppLogger.LogException("Error in WindowPPINag", ex);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void WindowPPINag_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      try {
        // DragMove moves the window with the mouse until the button is released; it throws if the
        // left button is not down, which the catch logs.
        this.DragMove();
      }
      catch (Exception ex) {
        GlobalObjects.AppLogger.LogException("Error in WindowPPINag_MouseLeftButtonDown", ex);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Window_SourceInitialized(object sender, System.EventArgs e) {
      // The native handle only exists after SourceInitialized, so the hook cannot be added in the
      // constructor.
      HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
      source.AddHook(new HwndSourceHook(WindowProc));
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int LOWORD(int n) {
      return (n & 65535);
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static System.IntPtr WindowProc(
                System.IntPtr hwnd, 
                int msg, 
                System.IntPtr wParam, 
                System.IntPtr lParam, 
                ref bool handled) {
      switch (msg) {
        case WM_SYSCOMMAND:
          // Windows uses the low four bits of a system command internally, so they are masked off:
          // wParam 0xF102 gives 0xF102 & 0xFFF0 = 0xF100, which matches SC_KEYMENU.
          int command = (LOWORD(wParam.ToInt32()) & 65520);
          // Only SC_KEYMENU is marked handled, which stops its default processing so the keyboard
          // cannot open the window menu; other system commands fall through unhandled.
          handled = (command == SC_KEYMENU);
          break;
      }
      return System.IntPtr.Zero;
    }
  }
}
