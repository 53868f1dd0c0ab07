/*
 * Sizes a popup nag window to match the window that owns it, falling back to the application's
 * main window when no parent is given.
 */
namespace TALREVIK.Views.NG {
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  
  
  public partial class WindowPopupNag : Window {
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPopupNag() {
      this.InitializeComponent();
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPopupNag(System.Windows.Window oParentWindow) : 
            this() {
      if ((oParentWindow != null)) {
        this.Owner = oParentWindow;
        this.Width = oParentWindow.Width;
        this.Height = oParentWindow.Height;
        // A maximized parent's Width and Height still hold its restored size, so the primary
        // screen's working area is used instead.
        if ((oParentWindow.WindowState == System.Windows.WindowState.Maximized)) {
          this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width;
          this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height;
        }
      }

      else {
        this.Owner = App.oMainWindowReference;
        this.Width = App.oMainWindowReference.Width;
        this.Height = App.oMainWindowReference.Height;
      }
    }
    
  }
}
