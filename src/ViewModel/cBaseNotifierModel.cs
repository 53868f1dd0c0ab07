/*
 * A WPF view model base for notifier dialogs and slider nags. On construction it loads the last
 * scan details and a phone number into bindable properties that raise change notifications through
 * OnPropertyChanged. Its commands each pair a click handler with a can-execute check. Most
 * handlers run their work through cUIThread.UIThread on the application dispatcher, store the
 * user's choice in oNotifierDlgResult and then close the Window passed as the command parameter.
 * Other handlers open purchase, refund or EULA pages, switch the main window's screen, minimize to
 * the tray or shut the application down. Each handler wraps its body in a try/catch that logs the
 * exception instead of rethrowing it.
 */
using BelbeRio.Base;
using BelbeRio.Settings;
using TALREVIK.UIClasses;
using TALREVIK.ViewsModel.Utils;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic;
using WinForms = System.Windows.Forms;
using System.Windows.Interop;
using System.Security.Cryptography.X509Certificates;

namespace TALREVIK.ViewModel
{
    /// <summary>
    /// Every property setter here calls the inherited OnPropertyChanged with its own property name.
    /// It does so on each assignment, even when the new value equals the old one.
    /// </summary>
    public class cBaseNotifierModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Backing field for oFluidDesignUtils. The constructor fills it before doing anything
        /// else.
        /// </summary>
        private TALREVIK.Views.Themes.Windows.FluidDesignUtils _oFluidDesignUtils;

        #region FluidDesignUtils oFluidDesignUtils - Property

        public TALREVIK.Views.Themes.Windows.FluidDesignUtils oFluidDesignUtils
        {
            get { return _oFluidDesignUtils; }
            set
            {
                _oFluidDesignUtils = value;
                OnPropertyChanged("oFluidDesignUtils");
            }
        }

        #endregion

        #region string TelephoneNumber - Property

        /// <summary>
        /// Filled once in the constructor from GlobalObjects.GetPhoneNo. It stays null if an
        /// earlier constructor step throws.
        /// </summary>
        private string _TelephoneNumber;

        public string TelephoneNumber
        {
            get { return _TelephoneNumber; }
            set
            {
                _TelephoneNumber = value;
                OnPropertyChanged("TelephoneNumber");
            }
        }

        #endregion

        /// <summary>
        /// The steps run in a fixed order: design utilities, then last scan settings, then phone
        /// number. A throw in any step skips the steps after it, and the exception is only logged,
        /// so the object is still created but partly filled.
        /// </summary>
        public cBaseNotifierModel()
        {
            try
            {
                oFluidDesignUtils = new Views.Themes.Windows.FluidDesignUtils();
                this.LoadLastScanSettings();
                this.TelephoneNumber = GlobalObjects.GetPhoneNo();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseNotifierModel ex: ", ex);
            }
        }

        /// <summary>
        /// Public, so it can be called again to refresh from GlobalObjects.GENERAL_SETTINGS. When
        /// the stored details are null, LastScanSettings becomes null and EFinalLevel keeps its
        /// previous value, which is the enum's default on first load.
        /// </summary>
        public void LoadLastScanSettings()
        {
            this.LastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
            if (this.LastScanSettings != null)
            {
                // TotalPercent is cast straight to eScanCompletedlevel, so the enum's numeric
                // values must line up with the numbers stored there. Any number casts, even one
                // with no named member.
                this.EFinalLevel = (cUIEnum.eScanCompletedlevel)this.LastScanSettings.TotalPercent;
            }
        }
        #region bool IsVisisbleClose - Property

        /// <summary>
        /// Cleared by the slider handlers (AlreadyPurchasedSliderClicked, CloseSliderClicked,
        /// CloseApplication) after they act on a UserControl. No code here sets it to true.
        /// </summary>
        private bool _IsVisisbleClose;

        public bool IsVisisbleClose
        {
            get { return _IsVisisbleClose; }
            set
            {
                _IsVisisbleClose = value;
                OnPropertyChanged("IsVisisbleClose");
            }
        }

        #endregion

        #region eDiscount oDiscount 

        /// <summary>
        /// A plain public field, not a property, so changing it raises no change notification and
        /// bindings will not see updates.
        /// </summary>
        public eDiscount oDiscount;

        #endregion

        #region eUtmContentType oUtmContentType 

        /// <summary>
        /// A plain field like oDiscount. The handlers here always pass eUtmContentType.Unknown and
        /// never read this field.
        /// </summary>
        public eUtmContentType oUtmContentType;

        #endregion
        #region eNotifierDlgResult oNotifierDlgResult 

        /// <summary>
        /// Holds the button the user chose. Each dialog handler writes it just before closing the
        /// window. Handlers whose parameter is not a Window or UserControl leave the old value in
        /// place.
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult;

        #endregion

        #region cLastScanSettings LastScanSettings - Property

        /// <summary>
        /// The backing field is public, so writing it directly bypasses the LastScanSettings setter
        /// and its change notification.
        /// </summary>
        public cLastScanSettings _LastScanSettings;

        public cLastScanSettings LastScanSettings
        {
            get { return _LastScanSettings; }
            set
            {
                _LastScanSettings = value;
                OnPropertyChanged("LastScanSettings");
            }
        }

        #endregion

        #region cUIEnum.eScanCompletedlevel EFinalLevel - Property

        /// <summary>
        /// Public backing field, like _LastScanSettings. Only writes through EFinalLevel notify
        /// bindings.
        /// </summary>
        public cUIEnum.eScanCompletedlevel _EFinalLevel;

        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return _EFinalLevel; }
            set
            {
                _EFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }

        #endregion

        #region bool bIsImgShield- Property

        /// <summary>
        /// Starts as true. Nothing in this class changes it afterwards.
        /// </summary>
        private bool _bIsImgShield = true;

        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged("bIsImgShield");
            }
        }

        #endregion
        /// <summary>
        /// Each read of a command property builds a new DelegateCommand, so two reads return
        /// different instances around the same handler and check.
        /// </summary>
        public ICommand BuyNowCommand
        {
            get { return new DelegateCommand(BuyNowClicked, CanBuyNow); }
        }

        public ICommand AlreadyPurchasedCommand
        {
            get { return new DelegateCommand(AlreadyPurchasedClicked, CanAlreadyPurchased); }
        }

        public ICommand CloseCommand
        {
            get { return new DelegateCommand(CloseClicked, CanClose); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(CancelClicked, CanCancel); }
        }

        public ICommand ContinueCommand
        {
            get { return new DelegateCommand(ContinueClicked, CanContinue); }
        }

        public ICommand RetryCommand
        {
            get { return new DelegateCommand(RetryClicked, CanRetry); }
        }

        public ICommand ShowApplicationCommand
        {
            get { return new DelegateCommand(ShowApplicationClicked, CanShowApplication); }
        }

        public ICommand ShowSettingsCommand
        {
            get { return new DelegateCommand(ShowSettings, CanShowSettings); }
        }

        public ICommand UninstallBuyNowCommand
        {
            get { return new DelegateCommand(UninstallBuyNowClicked, CanUninstallBuyNow); }
        }

        public ICommand UninstallCloseCommand
        {
            get { return new DelegateCommand(UninstallCloseClicked, CanUninstallClose); }
        }

        public ICommand UninstallApplicationCommand
        {
            get { return new DelegateCommand(UninstallApplicationClicked, CanUninstallApplication); }
        }

        public ICommand OpneEULACommand
        {
            get { return new DelegateCommand(EULAClicked, CanOpenEULA); }
        }

        public ICommand OpenMoneyBackURLCommand
        {
            get { return new DelegateCommand(OpenMoneyBackURL, CanOpenMoneyBackURL); }
        }

        /// <summary>
        /// Runs the same handler as BuyNowCommand but is gated by its own check, CanBuyNowSlider.
        /// </summary>
        public ICommand BuyNowSliderCommand
        {
            get { return new DelegateCommand(BuyNowClicked, CanBuyNowSlider); }
        }

        public ICommand AlreadyPurchasedSliderCommand
        {
            get { return new DelegateCommand(AlreadyPurchasedSliderClicked, CanAlreadyPurchasedSlider); }
        }

        public ICommand CloseSliderCommand
        {
            get { return new DelegateCommand(CloseSliderClicked, CanCloseSlider); }
        }

        public ICommand CloseApplicationCommand
        {
            get { return new DelegateCommand(CloseApplication, CanCloseApplication); }
        }

        /// <summary>
        /// Opens the buy-now URL from GlobalObjects.GetURLBuyNow, then closes the main window and
        /// shuts the application down through UninstallApplicationClicked. If Process.Start throws,
        /// the shutdown step is skipped and only the log entry remains.
        /// </summary>
        private void UninstallBuyNowClicked(object oCommandParameter)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLBuyNow());
                UninstallApplicationClicked(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallBuyNowClicked: ", ex);
            }
        }

        /// <summary>
        /// Ignores its parameter and goes straight to the close-and-shutdown path in
        /// UninstallApplicationClicked.
        /// </summary>
        private void UninstallCloseClicked(object oCommandParameter)
        {
            try
            {
                UninstallApplicationClicked(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallCloseClicked: ", ex);
            }
        }

        /// <summary>
        /// Does nothing unless the parameter is a Window. It records Close, closes that dialog, and
        /// brings the main window forward if it is inactive, hidden or minimized. It then switches
        /// the main view model to the Settings screen with the Overview child.
        /// </summary>
        private void ShowSettings(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Close;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();

                        // show the main window if it is not visible
                        if (!App.oMainWindowReference.IsActive || !App.oMainWindowReference.IsVisible ||
                            App.oMainWindowReference.WindowState == WindowState.Minimized)
                        {
                            // Runs when any one of the three conditions holds. A window that is
                            // already active, visible and not minimized goes straight to the
                            // screen change.
                            cWindowsUtils.ShowMainWindow();
                        }

                        ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(
                            cEnumsAll.eMainScreen.Settings,
                            cEventHandler.eResultChildScreen.Overview, false);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Closes the dialog Window passed in and shows the main window through
        /// ShowMainWindowWithResult. Unlike the other dialog handlers, it leaves oNotifierDlgResult
        /// unchanged.
        /// </summary>
        private void ShowApplicationClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                        cWindowsUtils.ShowMainWindowWithResult();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallCloseClicked: ", ex);
            }
        }

        /// <summary>
        /// The parameter is ignored. On the dispatcher it closes Application.Current.MainWindow
        /// first and then calls Shutdown with exit code 0.
        /// </summary>
        private void UninstallApplicationClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    Application.Current.MainWindow.Close();
                    // directly call the shutdown
                    Application.Current.Shutdown(0);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Accepts three parameter shapes. A List&lt;object&gt; carries a product code, an optional
        /// eDiscount and an optional dialog window. A bare eDiscount opens the URL with an empty
        /// product code. Null or any other type opens it with an empty code and eDiscount.Unknown.
        /// Every path passes eUtmContentType.Unknown and AppPurchasePlan.PremiumPlus.
        /// </summary>
        private void BuyNowClicked(object oCommandParameter)
        {
            List<object> obj = null;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter != null)
                    {
                        if (oCommandParameter is List<object>)
                        {
                            obj = oCommandParameter as List<object>;
                            // Element 0 is used only through ToString. For example, the list {"X",
                            // eDiscount.Unknown, dialog} opens the URL for code "X" with Unknown
                            // discount. The code then waits and hands dialog to
                            // ShowApplicationClicked.
                            object productCode = obj[0];
                            eDiscount discount = eDiscount.Unknown;
                            if (obj.Count > 1)
                            {
                                // An unboxing cast: element 1 must hold an eDiscount or a value of
                                // its underlying type, or the cast throws.
                                discount = (eDiscount)obj[1];
                            }
                            UIGlobalObjects.OpenBuyNowUrl(productCode.ToString(), discount, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);

                            if (obj.Count > 2)
                            {
                                // Waits two seconds on the thread running this lambda before
                                // closing the dialog and showing the main window. The third
                                // element only has an effect if it is a Window, because
                                // ShowApplicationClicked checks for that.
                                Thread.Sleep(2000);
                                ShowApplicationClicked(obj[2]);
                            }
                            // Stops here so the list case does not also reach the default
                            // OpenBuyNowUrl call at the end.
                            return;
                        }
                        if (oCommandParameter is eDiscount)
                        {
                            // Goes through the dispatcher again even though this code already runs
                            // inside a UIThread call.
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                UIGlobalObjects.OpenBuyNowUrl("", (eDiscount)oCommandParameter, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                            });
                            return;
                        }
                    }
                    // Reached when the parameter is null or is neither a List<object> nor an
                    // eDiscount.
                    UIGlobalObjects.OpenBuyNowUrl("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
            finally
            {
                obj = null;
            }
        }

        /// <summary>
        /// Follows the pattern shared by CloseClicked, CancelClicked, ContinueClicked and
        /// RetryClicked. If the parameter is a Window, it records one eNotifierDlgResult and then
        /// closes that window. Any other parameter does nothing. Here the recorded value is
        /// AlreadyPurchased.
        /// </summary>
        private void AlreadyPurchasedClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.AlreadyPurchased;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Records Close and closes the dialog, like AlreadyPurchasedClicked.
        /// </summary>
        private void CloseClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Close;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Records Cancel and closes the dialog.
        /// </summary>
        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Cancel;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Records Continue and closes the dialog.
        /// </summary>
        private void ContinueClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Continue;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Records Retry and closes the dialog.
        /// </summary>
        private void RetryClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is Window)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Retry;
                        // close the process dialog immediately
                        ((Window)oCommandParameter).Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Ignores its parameter. It always opens the money-back page with an empty product code
        /// and Unknown discount and content type.
        /// </summary>
        private void OpenMoneyBackURL(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    UIGlobalObjects.OpenMoneyBackUrl("", eDiscount.Unknown, eUtmContentType.Unknown);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Unlike most handlers here, this runs on the calling thread without going through the
        /// dispatcher.
        /// </summary>
        private void EULAClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenEULAUrl();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Both branches switch the main window to the ActivateNow screen with the Overview child.
        /// Only when the parameter is a UserControl does it also record AlreadyPurchased and hide
        /// the close button.
        /// </summary>
        private void AlreadyPurchasedSliderClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is UserControl)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.AlreadyPurchased;
                        ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.ActivateNow,
                           cEventHandler.eResultChildScreen.Overview);
                        IsVisisbleClose = false;
                    }
                    else
                    {
                        ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.ActivateNow,
                           cEventHandler.eResultChildScreen.Overview);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Only acts on a UserControl. It records Close, passes the control to
        /// cSliderUtils.OpenCloseSliderNag with TopMarginOnly and hides the close button.
        /// </summary>
        private void CloseSliderClicked(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is UserControl)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Close;
                        cSliderUtils.OpenCloseSliderNag((UserControl)oCommandParameter, true, cSliderUtils.eDiplayMargin.TopMarginOnly);
                        IsVisisbleClose = false;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        /// <summary>
        /// Only acts on a UserControl. After closing the slider, it reads the DoNotCloseToTray
        /// common registry value. For example, a stored 1 gives Convert.ToBoolean(1) == true and
        /// the application shuts down. A missing value falls back to the default 0, which is false,
        /// so the main window is minimized to the tray instead.
        /// </summary>
        private void CloseApplication(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is UserControl)
                    {
                        oNotifierDlgResult = eNotifierDlgResult.Close;
                        // Uses eDiplayMargin.None here, where CloseSliderClicked uses
                        // TopMarginOnly.
                        cSliderUtils.OpenCloseSliderNag((UserControl)oCommandParameter, true, cSliderUtils.eDiplayMargin.None);
                        if (Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("DoNotCloseToTray", 0)))
                        {
                            Application.Current.Shutdown();
                        }
                        else
                        {
                            ((MainWindowViewModel)App.oMainWindowReference.DataContext).MinimizeToSystemTray(true);
                        }
                        // Runs after either branch, including after the Shutdown call.
                        IsVisisbleClose = false;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BitDefender: ", ex);
            }
        }

        #region CanExecute - Commands     
        
        /// <summary>
        /// All seventeen can-execute checks return the inherited CanExecute value and ignore their
        /// parameter, despite its name Window. Every command is therefore enabled or disabled
        /// together.
        /// </summary>
        private bool CanBuyNow(object Window)
        {
            return this.CanExecute;
        }

        private bool CanAlreadyPurchased(object Window)
        {
            return this.CanExecute;
        }

        private bool CanClose(object Window)
        {
            return this.CanExecute;
        }

        private bool CanCancel(object Window)
        {
            return this.CanExecute;
        }

        private bool CanContinue(object Window)
        {
            return this.CanExecute;
        }

        private bool CanRetry(object Window)
        {
            return this.CanExecute;
        }

        private bool CanShowApplication(object Window)
        {
            return this.CanExecute;
        }

        private bool CanShowSettings(object Window)
        {
            return this.CanExecute;
        }

        private bool CanUninstallBuyNow(object Window)
        {
            return this.CanExecute;
        }

        private bool CanUninstallClose(object Window)
        {
            return this.CanExecute;
        }

        private bool CanUninstallApplication(object Window)
        {
            return this.CanExecute;
        }

        private bool CanOpenEULA(object Window)
        {
            return this.CanExecute;
        }

        private bool CanOpenMoneyBackURL(object Window)
        {
            return this.CanExecute;
        }

        private bool CanBuyNowSlider(object Window)
        {
            return this.CanExecute;
        }

        private bool CanAlreadyPurchasedSlider(object Window)
        {
            return this.CanExecute;
        }

        private bool CanCloseSlider(object Window)
        {
            return this.CanExecute;
        }

        /// <summary>
        /// The only gate on CloseApplicationCommand. When the inherited CanExecute is false,
        /// neither the shutdown path nor the tray path in CloseApplication can be reached through
        /// this command.
        /// </summary>
        private bool CanCloseApplication(object Window)
        {
            return this.CanExecute;
        }

        #endregion // CanExecute
    }
}
