/*
 * Finds, closes, shows and hides the application's WPF windows by x:Name, class name or view
 * model, and switches the enabled state or mouse input of controls in the main window and in
 * dialogs. Most methods hand their work to the application dispatcher through cUIThread.UIThread
 * and wrap it in a try/catch that only logs through GlobalObjects.AppLogger, so callers get no
 * failure signal. Window lookups lower-case both names, so case does not matter, while the control
 * lookups in ShowHideControl and FindName compare names exactly. Most methods reach the main
 * window through App.oMainWindowReference, and the close helpers end by calling ShowMainWindow
 * unless the app is flagged as minimized to the shell tray. FindVisualChildren supplies the tree
 * walk used by FindName and GetCorresponingUserControl.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.Views.Dialogs;
using static TALREVIK.Views.Themes.Windows.FluidDesignUtils;
using BelbeRio.Base;
using static BelbeRio.Base.cEnumsAll;
using BelbeRio.Upgrader;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// cWindowsUtils: Helper util class - to access window's object which is method of different class (cross thread)
    /// or enables disable all controls in the window.
    /// </summary>
    internal static class cWindowsUtils
    {
        /// <summary>
        /// CloseOtherWindows
        /// </summary>
        /// <param name="sWindowName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseOtherWindows(string sWindowName = "MainWindowWindow", bool bIsShowMainWindow = true)
        {
            // Exceptions that reach this catch are only logged, so the caller cannot tell whether
            // any window was closed or the main window was shown.
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // ToList takes a fixed list, so closing windows inside ForEach does not change
                    // the sequence being walked.
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate(Window oWindow)
                    {
                        // A window is kept when it is the main window instance, has an empty Name,
                        // or has the kept name. Names compare lower-cased, so "MainWindowWindow"
                        // and "mainwindowwindow" match.
                        if((oWindow != null) && (oWindow != App.oMainWindowReference) && !(String.IsNullOrEmpty(oWindow.Name)) && !(oWindow.Name.ToLower().Equals(sWindowName.ToLower())))
                        {
                            oWindow.Close();
                        }
                    });
                    // Once the other windows are closed, the main window's tab header control is
                    // collapsed, because Hide is passed as true. This happens in the same
                    // dispatched block as the closing.
                    ShowHideControl(null, MainWindowConfig.MainWindowTabHeaderView, true);
                });

                // The main window is brought forward only when the caller asks for it and the app
                // is not flagged as minimized to the shell tray. CloseOtherOpenWindows passes
                // false to skip this step.
                if (bIsShowMainWindow && (!GlobalObjects.AppMinimizedToShellTray))
                {
                    ShowMainWindow();
                }
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// CloseSpecificWindow
        /// </summary>
        /// <param name="sWindowName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseSpecificWindow(string sWindowName)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate(Window oWindow)
                    {
                        // Every window whose lower-cased Name equals the lower-cased argument is
                        // closed, so all duplicates close. CloseWindow, by contrast, expects a
                        // single match.
                        if((oWindow != null) && (oWindow.Name.ToLower().Equals(sWindowName.ToLower())))
                        {
                            oWindow.Close();
                        }
                    });
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// CloseShieldNag
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseShieldNag()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate(Window oWindow)
                    {
                        // Works like CloseSpecificWindow with the name fixed to
                        // ShieldNagConfig.Name.
                        if((oWindow != null) && (oWindow.Name.ToLower().Equals(ShieldNagConfig.Name.ToLower())))
                        {
                            oWindow.Close();
                        }
                    });
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// CloseAllWindowsExcept
        /// </summary>
        /// <param name="sWindowName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseAllWindowsExcept(string sWindowName)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                    {
                        // Unlike CloseOtherWindows, the main window is kept by comparing against
                        // MainWindowConfig.Name instead of the App.oMainWindowReference instance.
                        foreach(Window oWindow in Application.Current.Windows.OfType<Window>())
                        {
                            // Both kept names compare lower-cased, and every other window is
                            // closed, named or not.
                            if((oWindow != null) && (!oWindow.Name.ToLower().Equals(MainWindowConfig.Name.ToLower())) && (!oWindow.Name.ToLower().Equals(sWindowName.ToLower())))
                            {
                                oWindow.Close();
                            }
                        }
                    });

                // The main window is shown afterwards unless the app is tray-minimized. No
                // parameter here can suppress that, unlike CloseOtherWindows.
                if (!GlobalObjects.AppMinimizedToShellTray)
                {
                    ShowMainWindow();
                }
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// CloseWindow
        /// </summary>
        /// <param name="sWindowName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseWindow(string sWindowName)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // SingleOrDefault returns null when no window has the name, so nothing closes.
                    // If two windows share the name it throws, nothing is closed and the exception
                    // is logged.
                    Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindows => oWindows.Name.ToLower() == sWindowName.ToLower());
                    if (window != null)
                    {
                        window.Close();
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// IsWindowOpen
        /// </summary>
        /// <param name="sWindowName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWindowOpen(string sWindowName)
        {
            // The delegate captures bResult, which stays false unless a match is found. An
            // exception also leaves it false, for example SingleOrDefault meeting two windows with
            // the same name.
            bool bResult = false;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindows => oWindows.Name.ToLower().Equals(sWindowName.ToLower()));
                    if (window != null)
                    {
                        bResult = true;
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
            return bResult;
        }


        /// <summary>
        /// GetSpecificWindow: the open window of that name (x:Name) or, failing that, of that class name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Window GetSpecificWindow(string sWindowName)
        {
            Window oResult = null;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // One list feeds both searches, so the name pass and the class-name pass see
                    // the same set of windows.
                    List<Window> lstWindows = Application.Current.Windows.OfType<Window>().ToList();
                    // A match on x:Name wins. Only when no window has that x:Name is the runtime
                    // class name tried, so "UpgraderDialog" finds an unnamed UpgraderDialog
                    // window. FirstOrDefault takes the first of several matches without throwing,
                    // and both comparisons ignore case ordinally.
                    oResult = lstWindows.FirstOrDefault(oWindow => oWindow.Name.Equals(sWindowName, StringComparison.OrdinalIgnoreCase))
                              ?? lstWindows.FirstOrDefault(oWindow => oWindow.GetType().Name.Equals(sWindowName, StringComparison.OrdinalIgnoreCase));
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
            return oResult;
        }

        /// <summary>
        /// FindName: the element of that name in the parent's name scope or, failing that, in its visual tree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindName(string sName, FrameworkElement oParent)
        {
            // A null parent returns null before any lookup is made.
            if (oParent == null)
            {
                return null;
            }
            // FrameworkElement.FindName searches the parent's name scope first. When that misses,
            // the visual tree below the parent is walked depth-first, and the first element whose
            // Name matches exactly, case included, is returned. Nothing is dispatched here, so the
            // call must come from the thread that owns the parent.
            return oParent.FindName(sName) ?? FindVisualChildren<FrameworkElement>(oParent).FirstOrDefault(oElement => oElement.Name == sName);
        }

        /// <summary>
        /// IsOtherWindowsOpened
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOtherWindowsOpened()
        {
            // Starts false and becomes true once any window's name differs from the main window's
            // name. ForEach still visits every window after that.
            bool bResult = false;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    if (Application.Current.Windows != null)
                    {
                        Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate(Window oWindow)
                        {
                            // Windows are compared by name, not by instance, so a second window
                            // that shares the main window's name does not count as another open
                            // window.
                            if ((oWindow != null) && !oWindow.Name.ToLower().Equals(App.oMainWindowReference.Name.ToLower()))
                            {
                                bResult = true;
                            }
                        });
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
            return bResult;
        }

        /// <summary>
        /// ShowMainWindow
        /// </summary>
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowMainWindow()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                { 
                    // Does nothing when no main window reference is set.
                    if ((App.oMainWindowReference != null))
                    {
                        // ShowInTaskbar is set before Show so the window comes back with a taskbar
                        // entry.
                        App.oMainWindowReference.ShowInTaskbar = true;
                        // This is a direct cast. A null DataContext just skips closing the
                        // settings grid, but a DataContext of another type throws, and the whole
                        // show is abandoned and logged.
                        var vIsMainWindowService = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                        if (vIsMainWindowService != null)
                        {
                            vIsMainWindowService.CloseSettingsGridifOpen();
                        }
                        App.oMainWindowReference.Show();
                        // Show has already made a hidden window visible. A minimized one is also
                        // restored to Normal here.
                        if (App.oMainWindowReference.WindowState == WindowState.Minimized)
                        {
                            // Raising Topmost, activating, then lowering Topmost puts the window
                            // above other windows without leaving it pinned on top.
                            App.oMainWindowReference.Topmost = true;
                            App.oMainWindowReference.Activate();
                            App.oMainWindowReference.WindowState = WindowState.Normal;
                            App.oMainWindowReference.Topmost = false;
                        }
                        else
                        {
                            // The same Topmost pulse is used for a window that is not minimized,
                            // and its Normal or Maximized state is left unchanged.
                            App.oMainWindowReference.Topmost = true;
                            App.oMainWindowReference.Activate();
                            App.oMainWindowReference.Topmost = false;
                        }

                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// HideMainApplication
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideMainApplication()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Hide only makes the window invisible. The object stays alive, and
                    // ShowMainWindow or ShowMainWindowAndDialogWindowAlso can bring it back.
                    App.oMainWindowReference.ShowInTaskbar = true;
                    App.oMainWindowReference.Hide();
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// ShowMainWindowWithResult
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowMainWindowWithResult()
        {
            cUIThread.UIThread(Application.Current.Dispatcher, delegate
            {
                // Unlike the other methods, the try sits inside the delegate, so exceptions raised
                // while switching screens are caught on the dispatcher side.
                try
                {
                    // ShowMainWindow dispatches once more from inside this delegate before the
                    // screen change below.
                    ShowMainWindow();
                    MainWindowViewModel vMainWindowViewModel = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                    // The main window's view model is switched to the scan result screen with its
                    // Overview child. A missing or mistyped DataContext throws in the lines above
                    // and is logged.
                    vMainWindowViewModel.ChangeScreen(eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview, false);
                }
                catch (Exception oEXP)
                {
                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
                }
            });
        }


        /// <summary>
        /// ShowMainWindowAndDialogWindowAlso if any one is open (effecting the application resources)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowMainWindowAndDialogWindowAlso()
        {
            try
            {
                // The main window is shown and activated first. Then every other window is shown,
                // which reverses the hiding done by MinimizeWindowAndDialog.
                ShowMainWindow();

                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate(Window oWindow)
                    {
                        // Only the window named MainWindowConfig.Name is skipped. Show on a window
                        // that is already visible leaves it visible.
                        if((oWindow != null) && !(oWindow.Name.ToLower().Equals(MainWindowConfig.Name.ToLower())))
                        {
                            oWindow.Show();
                        }
                    });
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// MinimizeWindowAndDialog
        /// </summary>
        /// <param name="oWindow"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MinimizeWindowAndDialog(Window oWindow)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // The given dialog and the main window are hidden rather than minimized, so
                    // ShowMainWindowAndDialogWindowAlso, which calls Show, brings both back. A
                    // null oWindow throws before the main window is hidden, and the exception is
                    // logged.
                    oWindow.Hide();
                    App.oMainWindowReference.Hide();
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }

        }

        /// <summary>
        /// A class to move an active window to the foreground.
        /// </summary>
        public class MoveToForeground
        {
            /// <summary>
            /// FindWindow returns a top-level window handle as an int. Passing null for the class
            /// name makes the title the only criterion.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "FindWindow")]
            static extern int FindWindow(string ClassName, string WindowName);

            /// <summary>
            /// SetWindowPos changes the z-order, position and size of a window identified by its
            /// handle. Its return value is ignored by DoOnProcess.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void DoOnProcess(string processName)
            {
                // GetProcessesByName expects the name without its extension. With no matching
                // process the method returns without doing anything.
                Process[] processes = Process.GetProcessesByName(processName);
                if (processes.Length > 0)
                {
                    // Only the first process returned is used, even when several share the name.
                    var proc = processes[0];
                    // The handle is found through FindWindow by the process's main window title,
                    // so the first top-level window with that title is the one reordered. Position
                    // and size arguments are all zero, and the flags value is passed as given.
                    SetWindowPos(new IntPtr(FindWindow(null, proc.MainWindowTitle.ToString())), 0, 0, 0, 0, 0, 0x0053);
                }


            }
        }

        /// <summary>
        /// SetHitTestVisible
        /// </summary>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHitTestVisible(bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // The FindChildren result is cast with as. Anything that is not an
                    // IEnumerable<Control> becomes null, and then nothing changes.
                    IEnumerable<Control> lstControls = cTreeHelper.FindChildren<Control>(App.oMainWindowReference) as IEnumerable<Control>;

                    if(lstControls != null)
                    {
                        foreach(var control in lstControls)
                        {
                            if(control != null)
                            {
                                // Enabling turns on every disabled Control in the main window,
                                // including ones the disable pass never touched. Controls that are
                                // already enabled are skipped.
                                if (bIsEnable)
                                {
                                    if(!control.IsEnabled)
                                    { 
                                        control.IsEnabled = bIsEnable;
                                    }
                                }
                                else
                                {
                                    // Disabling skips the names listed in IsControlAlwaysEnable,
                                    // then turns off only Buttons and ComboBoxes. A CheckBox keeps
                                    // its state, and a Button named
                                    // LocationConfig.CloseAppButtonControl stays enabled.
                                    if ((IsControlAlwaysEnable(control)) == false)
                                    {
                                        if(control is Button)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        }
                                        else if(control is ComboBox)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// SetEnableDisableControls
        /// </summary>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableControls(bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                                                                       {
                                                                           IEnumerable<Control> lstControls =
                                                                               cTreeHelper.FindChildren<Control>(
                                                                                   App.oMainWindowReference) as IEnumerable<
                                                                                       Control>;

                                                                           if (lstControls != null)
                                                                           {
                                                                               foreach (var control in lstControls)
                                                                               {
                                                                                   if (control != null)
                                                                                   {
                                                                                       // Uses the same enable rule as SetHitTestVisible:
                                                                                       // every disabled Control in the main window is
                                                                                       // turned back on.
                                                                                       if (bIsEnable)
                                                                                       {
                                                                                           if (!control.IsEnabled)
                                                                                           {
                                                                                               control.IsEnabled =
                                                                                                   bIsEnable;
                                                                                           }
                                                                                       }
                                                                                       else
                                                                                       {
                                                                                           // The disable pass adds TabControl and the
                                                                                           // SearchTextBox control type to the Button and
                                                                                           // ComboBox set. Names excluded by
                                                                                           // IsControlAlwaysEnable still stay on.
                                                                                           if (
                                                                                               (IsControlAlwaysEnable(
                                                                                                   control)) == false)
                                                                                           {
                                                                                               if (control is Button)
                                                                                               {
                                                                                                   control.IsEnabled =
                                                                                                       bIsEnable;
                                                                                               }
                                                                                               else if (control is
                                                                                                        ComboBox)
                                                                                               {
                                                                                                   control.IsEnabled =
                                                                                                       bIsEnable;
                                                                                               }
                                                                                               else if (control is
                                                                                                        TabControl)
                                                                                               {
                                                                                                   control.IsEnabled =
                                                                                                       bIsEnable;
                                                                                               }
                                                                                               else if (control is
                                                                                                        TALREVIK.
                                                                                                            View.
                                                                                                            Controls.
                                                                                                            SearchTextBox)
                                                                                               {
                                                                                                   control.IsEnabled =
                                                                                                       bIsEnable;
                                                                                               }
                                                                                           }
                                                                                       }
                                                                                   }
                                                                               }
                                                                           }
                                                                       });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// SetEnableDisableAllControls
        /// </summary>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableAllControls(bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    IEnumerable<Control> lstControls =
                        cTreeHelper.FindChildren<Control>(
                            App.oMainWindowReference) as IEnumerable<
                                Control>;

                    if (lstControls != null)
                    {
                        foreach (var control in lstControls)
                        {
                            if (control != null)
                            {
								// There are no exclusions and no type filter. Every Control under
								// the main window takes bIsEnable, close and minimize buttons
								// included.
								control.IsEnabled = bIsEnable;
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// IsControlAlwaysEnable
        /// </summary>
        /// <param name="oControl"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsControlAlwaysEnable(Control oControl)
        {
            // Starts false, so a null control, or an exception while comparing names, reports the
            // control as not excluded.
            bool bIsExcluded = false;
            try
            {
                if (oControl != default(Control))
                {
                    // Seven configured names keep a control on while others are disabled: the
                    // close, minimize, change view and change tab buttons, the search text box,
                    // the status bar button and the result data grid. Each side is lower-cased, so
                    // case does not matter.
                    if ((oControl.Name.ToLower().Equals(LocationConfig.CloseAppButtonControl.ToLower())) || (oControl.Name.ToLower().Equals(LocationConfig.MinimizeAppButtonControl.ToLower())) || (oControl.Name.ToLower().Equals(LocationConfig.ChangeViewButtonControl.ToLower())) || (oControl.Name.ToLower().Equals(LocationConfig.ChangeTabButtonControl.ToLower())) || (oControl.Name.ToLower().Equals(LocationConfig.SearchTextBoxControl.ToLower())) || (oControl.Name.ToLower().Equals(MainWindowConfig.StatusBarButton.ToLower())) || (oControl.Name.ToLower().Equals(MainWindowConfig.ResultDataGrid.ToLower())))
                    {
                        bIsExcluded = true;
                    }
                }
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
            return (bIsExcluded);
        }

        /// <summary>
        /// SetEnableDisableControls2
        /// </summary>
        /// <param name="oUserControl"></param>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableControls2(Window oUserControl, bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Only the given window's controls are walked, with no exclusion list and no
                    // type filter. The main window is untouched unless it is the window passed.
                    IEnumerable<Control> lstControls = cTreeHelper.FindChildren<Control>(oUserControl) as IEnumerable<Control>;

                    if (lstControls != null)
                    {
                        foreach (var control in lstControls)
                        {
                            if (control != null)
                            {
                                control.IsEnabled = bIsEnable;
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// SetEnableDisableControls
        /// </summary>
        /// <param name="oUserControl"></param>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableControls(Window oUserControl, bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // The first pass always walks the main window, whichever window is passed in.
                    IEnumerable<Control> lstControls = cTreeHelper.FindChildren<Control>(App.oMainWindowReference) as IEnumerable<Control>;

                    if(lstControls != null)
                    {
                        foreach(var control in lstControls)
                        {
                            if(control != null)
                            {
                                if (bIsEnable)
                                {
                                    if(!control.IsEnabled)
                                    { 
                                        control.IsEnabled = bIsEnable;
                                    }
                                }
                                else
                                {
                                    // This inline list holds four names. Unlike
                                    // IsControlAlwaysEnable, it does not protect the change tab
                                    // button, the status bar button or the result data grid, so
                                    // those are disabled here if they are Buttons or ComboBoxes.
                                    if ((control.Name.ToLower().Equals(LocationConfig.CloseAppButtonControl.ToLower())) == false && (control.Name.ToLower().Equals(LocationConfig.MinimizeAppButtonControl.ToLower())) == false
                                        && (control.Name.ToLower().Equals(LocationConfig.ChangeViewButtonControl.ToLower())) == false && (control.Name.ToLower().Equals(LocationConfig.SearchTextBoxControl.ToLower())) == false)
                                    {
                                        if(control is Button)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        }
                                        else if(control is ComboBox)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        } 
                                    }
                                }
                            }
                        }
                    }

                    // The second pass covers the passed window. Enabling turns on every disabled
                    // Control, while disabling turns off only Buttons and ignores the excluded
                    // names. If the main window is passed, its close button is disabled in this
                    // pass.
                    IEnumerable<Control> lstUCControls = cTreeHelper.FindChildren<Control>(oUserControl) as IEnumerable<Control>;

                    if(lstUCControls != null)
                    {
                        // now -> buttons
                        foreach(var child in lstUCControls)
                        {
                            if(child != null)
                            {
                                if(bIsEnable)
                                {
                                    if(!child.IsEnabled)
                                    { 
                                        child.IsEnabled = bIsEnable;
                                    }
                                }
                                else 
                                {
                                    if(child is Button)
                                    {
                                        child.IsEnabled = bIsEnable;
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// ShowHideControl
        /// </summary>
        /// <param name="ParentControl"></param>
        /// <param name="sControlName"></param>
        /// <param name="Hide"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowHideControl(Window ParentControl, string sControlName, bool Hide = true)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // The search always runs over the main window, whatever ParentControl holds.
                    IEnumerable<Control> lstControls = cTreeHelper.FindChildren<Control>(App.oMainWindowReference) as IEnumerable<Control>;

                    if(lstControls != null)
                    {
                        foreach(var control in lstControls)
                        {
                            // The name match is exact and case-sensitive, and break stops at the
                            // first match, so only one control changes when names repeat. Only
                            // Control instances are searched, so a Grid or other panel with that
                            // name is never toggled.
                            if((control != null) && (control.Name == sControlName))
                            {
                                // Collapsed also removes the control from layout, and Visible
                                // restores it. Hidden is never used.
                                control.Visibility = Hide ? Visibility.Collapsed : Visibility.Visible;
                                break;
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// SetEnableDisableContainer
        /// </summary>
        /// <param name="container"></param>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableContainer(object container, bool bIsEnable = false)
        {
            // Null or non-UIElement input returns before anything is dispatched. There is no
            // try/catch here, so this method logs no failures.
            if (container == null || !(container is UIElement))
                return;
            cUIThread.UIThread(Application.Current.Dispatcher, delegate()
            {
                // Every UIElement under the container is collected, panels and decorators as well
                // as controls.
                var lstControls = cTreeHelper.FindChildren<UIElement>((UIElement)container) as IEnumerable<UIElement>;

                if (lstControls != null)
                {
                    foreach (var control in lstControls)
                    {
                        // This uses IsHitTestVisible rather than IsEnabled, so elements keep their
                        // normal look but stop receiving mouse hits.
                        if (control != null)
                            control.IsHitTestVisible = bIsEnable;
                    }
                }
            });
        }

        /// <summary>
        /// EnableDisableOnSlider
        /// </summary>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnableDisableOnSlider(bool bIsEnable = false)
        {
            cUIThread.UIThread(Application.Current.Dispatcher, delegate()
            {
                var lstControls = cTreeHelper.FindChildren<Grid>(App.oMainWindowReference) as IEnumerable<Grid>;

                if (lstControls != null)
                {
                    foreach (var control in lstControls)
                    {
                        if (control != null)
                        {
                            // Only Grids with one of five configured names are switched. In WPF, a
                            // false IsHitTestVisible on a grid also stops hit testing for
                            // everything inside it, so these hosts block mouse input to all their
                            // content.
                            if (control.Name == MainWindowConfig.BaseGrid ||
                                control.Name == MainWindowConfig.MainWindowHostControl ||
                                control.Name == MainWindowConfig.MainWindowHost ||
                                control.Name == MainWindowConfig.TermThreatInfoHostControl ||
                                control.Name == MainWindowConfig.TermThreatInfoHost)
                                control.IsHitTestVisible = bIsEnable;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// SetEnableDisableControls with UserControl
        /// </summary>
        /// <param name="oUserControl"></param>
        /// <param name="bIsEnable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableDisableControls(UserControl oUserControl, bool bIsEnable = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // Mirrors the Window overload. First comes the main-window pass with the
                    // four-name exclusion, then a pass over the user control's own controls.
                    IEnumerable<Control> lstControls = cTreeHelper.FindChildren<Control>(App.oMainWindowReference) as IEnumerable<Control>;

                    if(lstControls != null)
                    {
                        foreach(var control in lstControls)
                        {
                            if(control != null)
                            {
                                if (bIsEnable)
                                {
                                    if(!control.IsEnabled)
                                    { 
                                        control.IsEnabled = bIsEnable;
                                    }
                                }
                                else
                                {
                                    if ((control.Name.ToLower().Equals(LocationConfig.CloseAppButtonControl.ToLower())) == false && (control.Name.ToLower().Equals(LocationConfig.MinimizeAppButtonControl.ToLower())) == false
                                        && (control.Name.ToLower().Equals(LocationConfig.ChangeViewButtonControl.ToLower())) == false && (control.Name.ToLower().Equals(LocationConfig.SearchTextBoxControl.ToLower())) == false)
                                    {
                                        if(control is Button)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        }
                                        else if(control is ComboBox)
                                        {
                                            control.IsEnabled = bIsEnable;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Enabling turns on every disabled Control inside the user control. Disabling
                    // turns off only its Buttons, without the exclusion names.
                    IEnumerable<Control> lstUCControls = cTreeHelper.FindChildren<Control>(oUserControl) as IEnumerable<Control>;

                    if(lstUCControls != null)
                    {
                        // now -> buttons
                        foreach(var child in lstUCControls)
                        {
                            if(child != null)
                            {
                                if(bIsEnable)
                                {
                                    if(!child.IsEnabled)
                                    { 
                                        child.IsEnabled = bIsEnable;
                                    }
                                }
                                else 
                                {
                                    if(child is Button)
                                    {
                                        child.IsEnabled = bIsEnable;
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// Finds all visual children of the given type below a Parent.
        /// 
        /// Taken from: https://stackoverflow.com/questions/11305508/how-to-get-a-ui-element-from-datatemplate-in-wpf-by-name
        /// </summary>
        /// <param name="depObj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null root gives an empty sequence, not an exception.
            if (depObj != null)
            {
                // The walk is depth-first, pre-order and lazy, and the root itself is never
                // yielded. Take a root R whose child Grid G holds Button B:
                // FindVisualChildren<FrameworkElement>(R) yields G then B, while
                // FindVisualChildren<Control>(R) yields only B.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    // A child that is not a T is still descended into, so matches inside
                    // containers of other types are found.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    // Each level of depth adds a nested iterator. Only elements already in the
                    // visual tree are visited, so templates that have not been applied yet are not
                    // searched.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// ShowUpdator
        /// </summary>
        /// <param name="oUpgradeManager"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowUpdator(UpgradeManager oUpgradeManager)
        {
            try
            {
                // A null manager returns before any UI work starts.
                if (oUpgradeManager == null) return;
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // The blur is applied to Application.Current.MainWindow, not to
                    // App.oMainWindowReference, and stays until the dialog closes.
                    Application.Current.MainWindow.Effect = new System.Windows.Media.Effects.BlurEffect();
                    UpgraderDialog upgraderdialog = new UpgraderDialog();
                    // After construction, the dialog's DataContext must already be an
                    // UpgraderViewModel. Otherwise the cast or the InitializeUpgrader call below
                    // fails, and the failure is logged.
                    UpgraderViewModel upgraderViewModel = (UpgraderViewModel)upgraderdialog.DataContext;
                    //To Handle Close Button Click and AltF4 click 
                    ControlStyle.bIswindowActive = true;
                    upgraderViewModel.InitializeUpgrader(oUpgradeManager);
                    // The flag is set again after InitializeUpgrader, so it is true when the
                    // dialog opens even if initialisation changed it.
                    ControlStyle.bIswindowActive = true;
                    // ShowDialog blocks until the dialog closes, and only then is the blur
                    // removed.
                    upgraderdialog.ShowDialog();
                    Application.Current.MainWindow.Effect = null;
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }
        /// <summary>
        /// GetCorresponingWindow: Taken from stackoverflow code: https://stackoverflow.com/questions/14305395/getting-a-reference-to-a-window-in-wpf
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window GetCorresponingWindow<T>(T viewModel)
        {
            try
            {
                // Windows are searched in Application.Current.Windows order, and the first whose
                // DataContext equals the view model is returned. Nothing is dispatched here, so
                // the call belongs on the UI thread.
                return Application.Current.Windows.OfType<Window>()
                                 .Where(window => window.DataContext.Equals(viewModel)).First();
            }
            catch (Exception)
            {
                // First throws when nothing matches. This catch turns that, and any other
                // exception, into null.
                return null;
            }
        }

        /// <summary>
        /// GetCorresponingUserControl : Taken from stackoverflow code: https://stackoverflow.com/questions/14305395/getting-a-reference-to-a-window-in-wpf
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserControl GetCorresponingUserControl<T>(T viewModel)
        {
            try
            {
                // Walks the visual tree of every open window looking for UserControls and returns
                // the first whose DataContext equals the view model. The static Equals handles
                // null DataContexts without throwing.
                return Application.Current.Windows.OfType<Window>().SelectMany(oWindow => FindVisualChildren<UserControl>(oWindow))
                                 .Where(window => Equals(window.DataContext, viewModel)).First();
            }
            catch (Exception)
            {
                // No match, or any other exception, ends in null.
                return null;
            }
        }

        /// <summary>
        /// ClosePPINagWindow
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClosePPINagWindow()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate()
                {
                    // SingleOrDefault looks for the window named PPIAlertConfig.Name. When none is
                    // open there is nothing to close.
                    var window = Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindows => oWindows.Name.ToLower().Equals(PPIAlertConfig.Name.ToLower()));
                    if (window != default(Window))
                    {
                        // Close is dispatched again with its own try/catch, so a failure while
                        // closing is logged there rather than by the outer catch.
                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            try
                            {
                                window.Close();
                            }
                            catch (Exception oEXP)
                            {
                                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
                            }
                        });
                    }
                });
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }

        /// <summary>
        /// CloseOtherOpenWindows
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseOtherOpenWindows()
        {
            try
            {
                // Closes every window except the main window instance, unnamed windows and the
                // window named MainWindowConfig.Name. The main window is not brought forward
                // afterwards.
                CloseOtherWindows(MainWindowConfig.Name, false);
            }
            catch (Exception oEXP)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, oEXP);
            }
        }
    }
}
