/*
 * Keeps at most one splash window in a static field and forwards show, close and status calls to
 * it, doing nothing when none is held. ShowSplashScreen creates and shows the window only if none
 * is held. CloseSplashScreen closes it and clears the field, so a later show creates a fresh one.
 * SplashShow_Animation fades the held window out over one second and then closes it through the
 * same path.
 */
namespace TALREVIK.Views.Splash {
  using System;
  using System.Windows;
  using System.Windows.Media.Animation;
  using System.Windows.Threading;
  using BelbeRio.Base;
  
  
  public static class cSplash {
    
    private static DispatcherTimer timer;
    
    private static WindowSplash oWindowSplash;
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void ShowSplashScreen() {
      // Repeated calls while a splash is held are ignored rather than opening a second window.
      if ((oWindowSplash == null)) {
        oWindowSplash = new WindowSplash();
        oWindowSplash.ShowSplash();
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void CloseSplashScreen() {
      if ((oWindowSplash != null)) {
        oWindowSplash.CloseSplash();
        // Clearing the reference turns the status methods below into no-ops until another splash
        // is shown.
        oWindowSplash = null;
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void UdpateStatusText(string Text) {
      if ((oWindowSplash != null)) {
        oWindowSplash.UdpateStatusText(Text);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void UpdateStatusTextWithStatus(string Text, TypeOfMessage tom) {
      if ((oWindowSplash != null)) {
        oWindowSplash.UpdateStatusTextWithStatus(Text, tom);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void SplashShow_Animation() {
      System.Windows.Media.Animation.Storyboard objStoryboard = new System.Windows.Media.Animation.Storyboard();
      System.Windows.Media.Animation.DoubleAnimation objDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
      // Opacity goes from fully visible to invisible over one second, after which sb_Completed
      // calls CloseSplashScreen.
      objDoubleAnimation.From = 1;
      objDoubleAnimation.To = 0;
      objDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));
      // Targets whichever window oWindowSplash holds at the moment the animation is built.
      Storyboard.SetTarget(objDoubleAnimation, oWindowSplash);
      Storyboard.SetTargetProperty(objDoubleAnimation, new PropertyPath(Window.OpacityProperty));
      objStoryboard.Children.Add(objDoubleAnimation);
      objStoryboard.Completed += new System.EventHandler(sb_Completed);
      objStoryboard.Begin();
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void sb_Completed(object sender, System.EventArgs e) {
      CloseSplashScreen();
    }
  }
}
