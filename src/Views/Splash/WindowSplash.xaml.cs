/*
 * Shows a splash window that refuses to close until CloseSplash is used, and sends every window
 * call to the application dispatcher through cUIThread.UIThread. CloseSplash sets a flag and then
 * closes the window inside one dispatched action, so the Closing handler lets it through. When the
 * splash media ends, the window sets GlobalObjects.IS_SPLASH_CLOSE, requests a close and raises
 * CloseThis with true.
 */
namespace TALREVIK.Views.Splash {
  using System;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using TALREVIK.ViewModel.Utils;
  using BelbeRio.Base;
  
  
  public partial class WindowSplash : Window {
    
    public delegate void delCloseThis(bool bIsClose);
    
    private delegate void SplashShowCloseDelegate();
    
    private delegate void StringParameterDelegate(string Text);
    
    private delegate void StringParameterWithStatusDelegate(string Text, TypeOfMessage tom);
    
    /// <summary>
    /// Set only by CloseSplash; while false, WindowSplash_Closing cancels every close attempt.
    /// </summary>
    private bool CloseSplashScreenFlag;
    
    /// <summary>
    /// Combined delegate list behind the CloseThis event; null when nobody has subscribed.
    /// </summary>
    private delCloseThis oj;

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowSplash() {
      this.InitializeComponent();
      this.Closing += new System.ComponentModel.CancelEventHandler(WindowSplash_Closing);
      }

    public event delCloseThis CloseThis {
      
      // Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
      // handler while combining.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        oj = ((delCloseThis)(System.Delegate.Combine(oj, value)));
      }
      
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        oj = ((delCloseThis)(System.Delegate.Remove(oj, value)));
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void WindowSplash_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      if (!this.CloseSplashScreenFlag) {
        e.Cancel = true;
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void meSplash_MediaEnded(object sender, RoutedEventArgs e) {
      try {
        GlobalObjects.IS_SPLASH_CLOSE = true;
        // This Close passes through WindowSplash_Closing and is cancelled unless
        // CloseSplashScreenFlag is already set.
        cUIThread.UIThread(Application.Current.Dispatcher, new Action(this.Close));
        // Subscribers get true whether or not the close above went through.
        if ((oj != null)) {
          oj.Invoke(true);
        }
      }
      catch (Exception ex) {
        GlobalObjects.AppLogger.LogException("Error in meSplash_MediaEnded", ex);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ShowSplash() {
      cUIThread.UIThread(Application.Current.Dispatcher, new Action(this.Show));
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CloseSplash() {
      // The flag is set inside the same dispatched action, right before Close, so the Closing
      // handler sees it and lets the window close.
      cUIThread.UIThread(Application.Current.Dispatcher, new Action(() => {CloseSplashScreenFlag = true;
    Close(); }));
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UdpateStatusText(string Text) {
      cUIThread.UIThread(Application.Current.Dispatcher, new Action(() => {}));
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateStatusTextWithStatus(string Text, TypeOfMessage tom) {
      cUIThread.UIThread(Application.Current.Dispatcher, new Action(() => {}));
    }
  }
}
