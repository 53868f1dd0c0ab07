/*
 * Backs a tray notice about an application event-log entry: ResetData copies an event detail's app
 * name, provider, event id and icon into bindable properties and stamps the current date. A
 * WinForms timer started in the constructor closes the bound window after a fixed delay.
 * AcceptCommand records in a global field that the user came from this notice, then closes the
 * window and opens the main window on the scan overview. ViewEventLogCommand starts an external
 * process with a log path built from the system drive's root. Failures are logged and not
 * rethrown.
 */
using TALREVIK.ViewModel.Utils;
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using TALREVIK.ViewModel.FRMS;
using System.Windows;
using BelbeRio.Base;
using System.IO;
using BelbeRio.Shields;
using BelbeRio.Utility;
using TALREVIK.Properties;
using BelbeRio.DriverLib;
using System.Web;
namespace TALREVIK.ViewModel.TrayNG
{
    public class WindowTrayAppEventMonitorViewModel : cBaseNotifierModel
    {
        private System.Windows.Forms.Timer oCloseTimer;

        private string _AppCrashTitle;
        public string AppCrashTitle
        {
            get { return _AppCrashTitle; }
            set
            {
                _AppCrashTitle = value;
                OnPropertyChanged(StringLoader.sKcPtcPN8ZaVD82Z);
            }
        }

        private string _AppCrashDesc;
        public string AppCrashDesc
        {
            get { return _AppCrashDesc; }
            set
            {
                _AppCrashDesc = value;
                OnPropertyChanged(StringLoader.sO3IlTRG2lZT5F1p7);
            }
        }

        private string _AppCrashDate;
        public string AppCrashDate
        {
            get { return _AppCrashDate; }
            set
            {
                _AppCrashDate = value;
                OnPropertyChanged(StringLoader.sKcPtlcYscCujpFWd);
            }
        }

        private string _IconBase64;
        public string IconBase64
        {
            get { return _IconBase64; }
            set { _IconBase64 = value; OnPropertyChanged(StringLoader.sO3IlTAIvPfhmDGi4); }
        }

        private string _ProviderName;
        public string ProviderName
        {
            get { return _ProviderName; }
            set { _ProviderName = value; OnPropertyChanged(StringLoader.sKcPtlF4ovAd2xpiw); }
        }

        private string _EventId;
        public string EventId
        {
            get { return _EventId; }
            set { _EventId = value; OnPropertyChanged(StringLoader.sO3Il4YjMzZEsD3aL); }
        }

        private string _Logged;
        public string Logged
        {
            get { return _Logged; }
            set { _Logged = value; OnPropertyChanged(StringLoader.sKcPtlm67uRmNX6Zp); }
        }
        /// <summary>
        /// Each read builds a new DelegateCommand, so every query of the property returns a fresh
        /// object.
        /// </summary>
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        public ICommand ViewEventLogCommand
        {
            get
            {
                return new DelegateCommand(ViewEventLog);
            }
        }

        private void ViewEventLog(object oCommandParameter)
        {
            try
            {
                // Path.GetPathRoot cuts the variable's path down to its root, such as E:\\ from
                // E:\\Windows; if the variable is unset, GetPathRoot returns null and the Replace
                // below throws, which the catch logs.
                string sSystemDrive = Path.GetPathRoot(Environment.GetEnvironmentVariable(StringLoader.O3ILxy3yolOraQV)); //eg., E:\\            
                // The root, with part of its text removed, and a fixed suffix fill the two
                // placeholders of the loaded path format.
                string LogPath = string.Format(StringLoader.KcPtRIajpJQHzYRe, sSystemDrive.Replace(StringLoader.s4oEL7IxZ6LQbOdi, string.Empty), StringLoader.KcPtRIajpJWnCSPK);
                System.Diagnostics.Process.Start(StringLoader.KcPtRIajpJwmIJdH, LogPath);
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtRIajpJQNicDt, ex);
            }
        }

        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                // The tracking value is set before any window work, so it changes even when the
                // parameter is not a Window and nothing closes.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_AppCrashNag;
                Action oSetResult = () =>
                {
                    // Only a Window parameter leads to closing; the main window is then shown and
                    // switched to the Scan screen with its Overview child, in that order.
                    if (oCommandParameter is Window) //closes when invoked from Update button on Window
                    {
                        ((Window)oCommandParameter).Close();
                        ((MainWindowViewModel)((Window)App.oMainWindowReference).DataContext).ShowMainWindow();
                        ((MainWindowViewModel)((Window)App.oMainWindowReference).DataContext).ChangeScreen(cEnumsAll.eMainScreen.Scan, cEventHandler.eResultChildScreen.Overview);
                    }
                };
                // The action is handed to cUIThread.UIThread along with the application
                // dispatcher, so the window calls run against the UI thread.
                cUIThread.UIThread(Application.Current.Dispatcher, oSetResult);
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtRIajRuXBsqFz, ex);
            }
        }
        public WindowTrayAppEventMonitorViewModel()
        {
            try
            {
                // The close delay counts from construction, not from ResetData or from when the
                // window appears.
                InitializeTimer();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtRIajpJFhfWrL, ex);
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
                // Detaching and stopping before the close means the handler acts only once; a
                // failed window lookup or close is logged and not retried.
                oCloseTimer.Tick -= oCloseTimer_Tick;
                oCloseTimer.Stop();
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayAppEventMonitorViewModel>(this).Name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELPRcS2ltQdGFoR, ex);
            }
        }

        /// <summary>
        /// A null detail throws on the first line, and the catch logs it without changing any
        /// property; properties set before a later failure keep their new values.
        /// </summary>
        internal void ResetData(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            try
            {
                // The title and the description each insert the app name as argument 0 of their
                // own loaded text.
                AppCrashTitle = string.Format(StringLoader.GetString(StringLoader.KcPtRIajpJMMnLQr), oApplicationEventLogDetail.sAppName);
                AppCrashDesc = string.Format(StringLoader.GetString(StringLoader.KcPtRIajpJdSFMsC), oApplicationEventLogDetail.sAppName);
                ProviderName = oApplicationEventLogDetail.sProviderName;
                EventId = oApplicationEventLogDetail.sEventID;
                // The date comes from the clock when ResetData runs, not from the event; a
                // long-form date over 48 characters is replaced by the shorter loaded format,
                // while a 29-character long date is kept.
                AppCrashDate = DateTime.Now.ToLongDateString();
                if (AppCrashDate.Length > 48)
                {
                    AppCrashDate = DateTime.Now.ToString(StringLoader.KcPtRIajpJlyHtal);
                }
                // A null or empty icon string falls back to the bundled default icon, which is
                // converted to a bitmap and passed through cIconExtractor.CreateIconFromImage.
                if (string.IsNullOrEmpty(oApplicationEventLogDetail.sIconBase64))
                {
                    IconBase64 = cIconExtractor.CreateIconFromImage(TALREVIK.Properties.Resources.default_icn.ToBitmap());
                }
                else
                {
                    IconBase64 = oApplicationEventLogDetail.sIconBase64;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.s4oELPRcS2BcGlXfW, ex);
            }
        }
        private void CloseThis(object oCommandParameter)
        {
            try
            {
                // The action has its own try, so errors thrown while the dispatcher runs it are
                // logged there.
                Action oSetResult = () =>
                {
                    try
                    {
                        if (oCommandParameter is Window)
                        {
                            // Set before Close, so the result is recorded even if closing the
                            // window throws.
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)oCommandParameter).Close();
                        }
                        else
                        {
                            // Without a Window parameter, the window is found through its bound
                            // view model and closed by name, and the result field is left
                            // unchanged.
                            cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayAppEventMonitorViewModel>(this).Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringLoader.KcPtRIajZN3Cp9zDYPrHRqdqG3qzCA, ex);
                    }
                };
                cUIThread.UIThread(Application.Current.Dispatcher, oSetResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.KcPtRIajpJCloseThis, ex);
            }
        }
    }
}
