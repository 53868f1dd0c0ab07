namespace TALREVIK.Views.NG {
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Interop;
  using BelbeRio.Base;
  
  
  public class WindowPPINag : Window, System.Windows.Markup.IComponentConnector {
    
    public const int SC_KEYMENU = 61696;
    
    public const int WM_SYSCOMMAND = 274;

    internal WindowPPINag PPINag;

    internal System.Windows.Controls.Grid grdMain;

    internal System.Windows.Controls.Button btnClose;

    internal System.Windows.Controls.Grid grdHeader;

    internal System.Windows.Controls.Grid grdFirstData;

    private bool _contentLoaded;

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPPINag() {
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
        this.DragMove();
      }
      catch (Exception ex) {
        GlobalObjects.AppLogger.LogException("Error in WindowPPINag_MouseLeftButtonDown", ex);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Window_SourceInitialized(object sender, System.EventArgs e) {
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
          int command = (LOWORD(wParam.ToInt32()) & 65520);
          handled = (command == SC_KEYMENU);
          break;
      }
      return System.IntPtr.Zero;
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent() {
      if (this._contentLoaded) {
        return;
      }
      this._contentLoaded = true;
      System.Uri resourceLocater = new System.Uri("/BITD UI;component/views/ng/windowppinag.xaml", System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocater);
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
      switch (connectionId) {
      case 1:
        this.PPINag = ((WindowPPINag)(target));
        return;
      case 2:
        this.grdMain = ((System.Windows.Controls.Grid)(target));
        return;
      case 3:
        this.btnClose = ((System.Windows.Controls.Button)(target));
        return;
      case 4:
        this.grdHeader = ((System.Windows.Controls.Grid)(target));
        return;
      case 5:
        this.grdFirstData = ((System.Windows.Controls.Grid)(target));
        return;
      default:
        this._contentLoaded = true;
        break;
      }
    }
  }
}
