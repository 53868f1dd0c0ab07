/*
 * Backs a tray notice shown for a detected device: assigning Tag copies the device's icon value
 * and name into bindable properties. A WinForms timer started in the constructor closes the bound
 * window after a fixed delay. AcceptCommand records in a global tracking field that the user came
 * from this notice. It then closes the window and opens the main window on the scan overview.
 * Failures are logged and not rethrown.
 */
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Shields;
using BelbeRio.Utility;
using TALREVIK.ViewModel.FRMS;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TALREVIK.ViewModel.TrayNG
{
    /// <summary>
    /// Window VM that is handling Nag/Text messages upon detection of any Device via- PNP DetectionE service
    /// </summary>
    public class WindowTrayDeviceDetectViewModel : cBaseNotifierModel
    { 
        private System.Windows.Forms.Timer oCloseTimer;

        private DetectedDeviceInfo _Tag;
        public DetectedDeviceInfo Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
                // A null Tag skips BindData, leaving IconBase64 and DriverName as they were, but
                // the change notification is still raised.
                if (_Tag != null)
                {
                    BindData();
                }
                OnPropertyChanged(StringLoader.sKcPtQbBPrvy1xyX);
            }
        }

        private string _IconBase64;
        /// <summary>
        /// Gets/Sets the value of IconBase64.
        /// </summary>
        public string IconBase64
        {
            get { return _IconBase64; }
            set { _IconBase64 = value; OnPropertyChanged(StringLoader.sO3IlTAIvPfhmDGi4); }
        }

        private string _DriverName;
        /// <summary>
        /// Gets/Sets the value of DriverName.
        /// </summary>
        public string DriverName
        {
            get { return _DriverName; }
            // Notifies with a literal property name, while the other properties pass a loaded
            // string.
            set { _DriverName = value; OnPropertyChanged("DriverName"); }
        }

        public ICommand AcceptCommand
        {
            // A new DelegateCommand is built on every read.
            get { return new DelegateCommand(AcceptClicked); }
        }
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                // Set before the UI action, so the tracking value changes even when no Window is
                // passed and nothing closes.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_PNPDetectNag;
                Action oSetResult = () =>
                {
                    // With a Window parameter, that window closes first, then the main window is
                    // shown and switched to Scan with its Overview child.
                    if (oCommandParameter is Window) //closes when invoked from Update button on Window
                    {
                        ((Window)oCommandParameter).Close();
                        ((MainWindowViewModel)((Window)App.oMainWindowReference).DataContext).ShowMainWindow();
                        ((MainWindowViewModel)((Window)App.oMainWindowReference).DataContext).ChangeScreen(cEnumsAll.eMainScreen.Scan, cEventHandler.eResultChildScreen.Overview);
                    }
                };
                // Hands the action and the application dispatcher to cUIThread.UIThread, so the
                // window calls run against the UI thread.
                cUIThread.UIThread(Application.Current.Dispatcher, oSetResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtUZ3TrxOzc2Zt, ex);
            }
        }

        public WindowTrayDeviceDetectViewModel()
        {
            try
            {
                // The close delay counts from construction, not from when Tag is set.
                InitializeTimer();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtUZ3TrxUUJBZ3, ex);
            }
        }

        private void InitializeTimer()
        {
            try
            {
                if (oCloseTimer != null)
                {
                    oCloseTimer.Tick -= oCloseTimer_Tick;
                    oCloseTimer.Stop();
                }
                oCloseTimer = new System.Windows.Forms.Timer();
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += oCloseTimer_Tick;
                oCloseTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELKzGuIsfjgsaKw, ex);
            }
        }
        /// <summary>
        /// Closes the window as scheduled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Detaching and stopping first limits the close to one attempt; a failed lookup or
                // close is logged and not retried.
                oCloseTimer.Tick -= oCloseTimer_Tick;
                oCloseTimer.Stop();
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayDeviceDetectViewModel>(this).Name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELPRcS2ltQdGFoR, ex);
            }
        }

        /// <summary>
        /// Bind the data as per 'Tag' object model
        /// </summary>
        internal void BindData()
        {
            // BindData expects a non-null Tag; the setter makes sure of this, while a direct call
            // with Tag null throws and the catch logs it.
            try
            {
                // detDeviceIconPath is passed to IconBase64 unchanged, with no conversion here.
                IconBase64 = Tag.detDeviceIconPath;
                DriverName = Tag.detDeviceName;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtUZ3TrxTZkDHCg, ex);
            }
        }

        private void CloseThis(object oCommandParameter)
        {
            try
            {
                Action oSetResult = () =>
                {
                    try
                    {
                        // The action has its own try, so errors raised while the dispatcher runs
                        // it are logged.
                        if (oCommandParameter is Window)
                        {
                            // Recorded before Close, so the result stands even if closing throws.
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)oCommandParameter).Close();
                        }
                        else
                        {
                            // Without a Window parameter, the window bound to this view model is
                            // looked up and closed by name, and the result field stays as it was.
                            cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayDeviceDetectViewModel>(this).Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringLoader.KcPtUZ3TrxLaRHJj3YwHHMdYcTsyTTE0u7, ex);
                    }
                };
                cUIThread.UIThread(Application.Current.Dispatcher, oSetResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtUZ3TrxCloseThis, ex);
            }
        }
    }
}
