/*
 * Handles the purchase, licensing and nag side of the main window view model. Buy-now clicks pass
 * an internet check and record their source in GlobalObjects.oAppNagTracking before BuyNowCommand
 * runs. Discount and registration popups are raised through the UI dispatcher, and plan prices are
 * fetched on a background worker. Timer handlers drive bundle-app installation, periodic nag
 * popups and repeated silent activation attempts. Activation runs on background workers that set
 * GlobalObjects.APP_BUSY while a key is installed, and each success ends in SetRegisteredStatus
 * plus a SetActivateState event to the main window.
 */
namespace TALREVIK.ViewModel.FRMS
{
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Timers;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Speech.Synthesis;
    using System.Text;
    using System.Text.RegularExpressions;

    using TALREVIK.UIClasses;
    using TALREVIK.ViewModel.Utils;
    using BelbeRio.Base;
    using BelbeRio.Settings;
    using TALREVIK.Views.FRMS;
    using TALREVIK.Model.Common;
    using TALREVIK.ViewModel.Dialogs;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using TALREVIK.ViewModel.UC;
    using System.Threading.Tasks;
    using BelbeRio.Utility;
    using System.Web.Configuration;
    using BelbeRio;
    using System.Windows.Shell;
    using System.ServiceProcess;
    using BelbeRio.NagBase;
    using Microsoft.Win32.TaskScheduler;
    using BelbeRio.Upgrader;
    using ICSharpCode.SharpZipLib.Zip;
    using TALREVIK.DUEngine.UIClasses;

    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Refreshes the activation-dependent screen and the backup/restore overview link. Only
        /// when the license reports Registered, it also switches on automatic driver update, full
        /// drivers and accelerated download. For an unregistered license the driver flags are left
        /// as they are, not switched off. Both activation workers below call this after a
        /// successful key install, and any exception is logged and swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRegisteredStatus()
        {
            try
            {
                this.SetScreenAccordingToActivationStatus();

                // update overview status of backup restore ullink
                oOverviewViewModel.CheckLastResult_BackupRestore_Activate();

                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    // Chained assignment: all three flags become true on the shared
                    // ocDriverSetting object, and that same object is then handed to
                    // SetDriverSettings.
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AutoDriverUpdate =
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.CreateFullDrivers =
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AccelerateDownload = true;

                    GlobalObjects.GENERAL_SETTINGS.SetDriverSettings(GlobalObjects.GENERAL_SETTINGS.ocDriverSetting);

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- SetRegisteredStatus --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Reacts to a real-time monitor finding, but does nothing at all when IsDTNInstalled
        /// reports true. Otherwise it closes the other open windows and queues
        /// RealTimeMonitorItemFound_OnUIThread on the application dispatcher. It then shows a popup
        /// built from the monitor type and the result object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oShields_RealTimeMonitorItemFound(BelbeRio.Base.cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oResult)
        {
            try
            {
                if (GlobalObjects.IsDTNInstalled()) return;

                cWindowsUtils.CloseOtherOpenWindows();

                // The UI-side handling is marshalled through cUIThread onto the application
                // dispatcher, while the popup call that follows is made directly from this
                // handler.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new System.Action(this.RealTimeMonitorItemFound_OnUIThread));

                
                UIGlobalObjects.oNotificationManager.ShowPopup(oRealtimeMonitorType, oResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel ->:: oShields_RealTimeMonitorItemFound --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// UpgradeToProTab, OpenBuyNowFromTitle and OpenBuyNowFromGift share one pattern. Each
        /// stops with a check-internet dialog when there is no connection. Otherwise it records its
        /// entry point in GlobalObjects.oAppNagTracking and runs BuyNowCommand with the same
        /// parameter. The tracking value is set before Execute, so it already holds this source
        /// while the command runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpgradeToProTab(object obj)
        {
            try
            {
                if (!NativeWin32Calls.IsConnectionAvailable())
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ost_checkinternet"), MessageDialogType.OK, null);
                    return;
                }

                // If Main UpgradeButton Button Pressed
                GlobalObjects.oAppNagTracking = BelbeRio.Base.cEnumsAll.eAppNagTracking.From_MainWindow;

                this.BuyNowCommand.Execute(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel:UpgradeToProTab --> " + ex.Message, ex);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenBuyNowFromTitle(object obj)
        {
            try
            {
                // Unlike the other two entry points, the title version does nothing for a
                // registered license, not even the connection check.
                if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                {
                    if (!NativeWin32Calls.IsConnectionAvailable())
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ost_checkinternet"), MessageDialogType.OK, null);
                        return;
                    }

                    GlobalObjects.oAppNagTracking = BelbeRio.Base.cEnumsAll.eAppNagTracking.From_MainWindowTitle;

                    this.BuyNowCommand.Execute(obj);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel:OpenBuyNowFromTitle --> " + ex.Message, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenBuyNowFromGift(object obj)
        {
            try
            {
                if (!NativeWin32Calls.IsConnectionAvailable())
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ost_checkinternet"), MessageDialogType.OK, null);
                    return;
                }

                // If Main Gift Box Button Pressed
                GlobalObjects.oAppNagTracking = BelbeRio.Base.cEnumsAll.eAppNagTracking.From_MainWindowGiftBox;

                this.BuyNowCommand.Execute(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel:OpenBuyNowFromGift --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows the centre upgrade registration popup for the given discount, or the
        /// check-internet dialog when offline. A minimized window is first restored to Normal on
        /// both the view model and App.oMainWindowState, so the popup is not raised over a
        /// minimized main window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowInAppWindows(eDiscount oDiscount, string sThanksURL = "")
        {
            try
            {
                if (!NativeWin32Calls.IsConnectionAvailable())
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ost_checkinternet"), MessageDialogType.OK, null);
                    return;
                }

                if (windowState == System.Windows.WindowState.Minimized)
                {
                    this.windowState = System.Windows.WindowState.Normal;
                    App.oMainWindowState = System.Windows.WindowState.Normal;
                }

                GlobalObjects.oSSLTLSUtils.IsOpenInInternetExplorer();

                cDialogNotifier.Nag_CenterScreen();

                // The popup is raised through the dispatcher with the discount boxed as object and
                // true as its final flag.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    UIGlobalObjects.oNotificationManager.ShowRegistrationPopup(cNotificationManager.ePopupType.CenterNotifierUG, (object)oDiscount, true);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel:ShowInAppWindows --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Asks a new cPlanService for this product's price in the given country and stores the
        /// result in GlobalObjects.oPlanInfo. If the call throws, the assignment never happens, so
        /// oPlanInfo keeps its previous value and the exception is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetPlanPrice(string sCountryCode)
        {
            cPlanService oPlanService = new cPlanService();

            try
            {
                GlobalObjects.oPlanInfo = oPlanService.GetPlanPrice(GlobalObjects.GetProductId(), sCountryCode);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- GetPlanPrice --> " + ex.Message, ex);
            }
            finally
            {
                oPlanService = null;
            }
        }

        /// <summary>
        /// BackgroundWorker body for loading plan prices. With a connection it fetches prices for
        /// the lowercased country code, so a code such as "US" is passed as "us". Without a
        /// connection nothing is fetched and oPlanInfo is untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void bgGetPlans_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    GetPlanPrice(GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel -- bgGetPlans_DoWork --> ###" + "UserCountryCode : {0} " + "###" + "\n"), ex);
            }
        }


        /// <summary>
        /// Creates a temporary WinForms WebBrowser only to read its Version, which reports the
        /// installed Internet Explorer engine version. It stores the full version in
        /// GlobalObjects.IEVerion. Only the major number goes to the common registry value as a
        /// string, e.g. version 11.0.x is saved as "11". The using block disposes the control
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetIEVersion()
        {
            try
            {
                using (System.Windows.Forms.WebBrowser browser = new System.Windows.Forms.WebBrowser())
                {
                    GlobalObjects.IEVerion = browser.Version;
                    GlobalObjects.SetCommonRegValue<string>("IEVerion", Convert.ToString(GlobalObjects.IEVerion.Major), Microsoft.Win32.RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- GetIEVersion --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sets the bundle timer interval from a number of seconds. The config key supplies the
        /// default, and a common registry value with the same name overrides it when present. The
        /// result is converted to milliseconds, e.g. 30 seconds gives an interval of 30000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBundleInstallTime()
        {
            try
            {
                int iDefaultTime = GlobalObjects.GetKeyFromConfig<int>("BundleInstallCheckTimerValue");

                int iTimeInSeconds = GlobalObjects.GetCommonRegValue<int>("BundleInstallCheckTimerValue", iDefaultTime);

                TimerBundleApp.Interval = 1000 * iTimeInSeconds;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- SetBundleInstallTime --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Behaves as a one-shot: the timer disables itself before any other work, so each enabling
        /// yields at most one check. When GetBundleAppInstalledStatus returns true and either
        /// install check passes, cInstallBundleApp.BundleAppInstall runs. If neither check passes,
        /// only SetBundleAppInstalledStatus is called. When the status is false nothing further
        /// happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerBundleApp_Tick(object sender, EventArgs e)
        {
            try
            {
                TimerBundleApp.Enabled = false;

                if (GlobalObjects.GetBundleAppInstalledStatus() == true)
                {
                    if (GlobalObjects.IsInstall_ITL_TS() == true || GlobalObjects.IsInstall_Bit_SafeAnti_Mlwr() == true)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("$$$xx$$$$$ - Starting Bundle APP - $$$xx$$$$$");
                        cInstallBundleApp oBundleApp = new cInstallBundleApp();
                        oBundleApp.BundleAppInstall();
                    }
                    else
                    {
                        GlobalObjects.SetBundleAppInstalledStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- TimerBundleApp_Tick --> " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Decides on each tick whether a nag popup is due. The timer's Tag carries the nag state
        /// between ticks. IsNagToShow reads that state, GetNagTypeToShow may replace it through
        /// ref, and the result is stored back in Tag. The next interval then comes from the
        /// notifier's TimerNextTime. When no nag is due, the timer is turned off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerNagNotifier_Tick(object sender, EventArgs e)
        {
            cNagNotifier oTimerNagNotifier = null;
            try
            {
                if (GlobalObjects.IsAppBusy())
                {
                    // Postpones rather than skips: the timer stays enabled and is retried after
                    // the interval oNagBase derives from 5.
                    TimerNagNotifier.Interval = this.oNagBase.SetNagTimerInterval(5);
                    return;
                }

                object objTimerEvents = TimerNagNotifier.Tag;

                if (this.oNagBase.IsNagToShow(objTimerEvents))
                {
                    oTimerNagNotifier = this.oNagBase.GetTimerNagNotifier();

                    // The last scan's error count goes to GetNagTypeToShow together with the
                    // notifier and the current Tag state.
                    int iTotalErrorCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount;
                    var oNagType = this.oNagBase.GetNagTypeToShow(oTimerNagNotifier, ref objTimerEvents, iTotalErrorCount);

                    // Tag and interval are written back before the switch, so the state change
                    // stands even if showing the popup throws.
                    TimerNagNotifier.Tag = objTimerEvents;
                    TimerNagNotifier.Interval = this.oNagBase.SetNagTimerInterval(oTimerNagNotifier.TimerNextTime);

                    switch (oNagType)
                    {
                        // These types show nothing from here, although Tag and the interval have
                        // already been advanced.
                        case (eNagType.None):
                        case (eNagType.Massive):
                        case (eNagType.Others): break;

                        case (eNagType.Startup):
                            UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.StartupToaster2, eDiscount.Unknown, null, true);
                            break;

                        case (eNagType.Discount):
                            // Discount is the only case that passes App.oDiscountCoupon; the other
                            // popups receive eDiscount.Unknown.
                            UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotiferDis, App.oDiscountCoupon, null, true);
                            break;

                        case (eNagType.Center):
                            UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.CenterNotifierUpgrade, eDiscount.Unknown, null, true);
                            break;

                        case (eNagType.CenterDetail):
                            UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.CenterNotifierUpgradeInfo, eDiscount.Unknown, null, true);
                            break;

                        default: break;
                    }
                }
                else
                {
                    // Once IsNagToShow says no, the timer stays off until something else enables
                    // it again.
                    TimerNagNotifier.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cMainWindowViewModel:TimerNagNotifier_Tick --> " + ex.Message, ex);
            }
            finally
            {
                oTimerNagNotifier = null;
            }
        }


        /// <summary>
        /// Attempts silent activation on every tick while the license is not Registered. The first
        /// tick that finds it Registered disables the timer without attempting activation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerSilentActivation_Tick(object sender, EventArgs e)
        {
            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                {
                    this.DoSilentActivation();
                }
                else
                {
                    TimerSilentActivation.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- TimerSilentActivation_Tick --> " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Uses CheckActReminder with both flags false to decide whether an attempt is due and to
        /// obtain the order parameters. Each due attempt increments the registry counter
        /// TotalSilentActivateAttempt even when no parameters came back. A stored 2 becomes 3, and
        /// a missing value starts from 0 and becomes 1. The worker starts only when parameters were
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoSilentActivation()
        {
            cCdnOrderParam oCdnParam = null;
            try
            {

                if (this.CheckActReminder(out oCdnParam, false, false))
                {
                    int iDefaultValue = 0;
                    int iTotalAttempt = GlobalObjects.GetCommonRegValue<int>("TotalSilentActivateAttempt", iDefaultValue);

                    ++iTotalAttempt;
                    GlobalObjects.SetCommonRegValue<int>("TotalSilentActivateAttempt", iTotalAttempt, Microsoft.Win32.RegistryValueKind.DWord);

                    if (oCdnParam != null)
                    {
                        // BackgroundWorker.RunWorkerAsync throws InvalidOperationException while
                        // the worker is still busy. That exception is caught and logged here, so
                        // an overlapping tick does not start a second run.
                        this.bgSilentActivation.RunWorkerAsync(oCdnParam);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- DoSilentActivation --> " + ex.Message, ex);
            }
            finally
            {
                oCdnParam = null;
            }
        }


        /// <summary>
        /// Background body for silent activation, using the order parameters passed to
        /// RunWorkerAsync. The license key is installed only when it is non-empty and matches
        /// GlobalObjects.ExpressionKeyBase, ignoring case. Any active-serial result counts as
        /// success and leads to these steps: a post-registration tray popup with the order
        /// parameters, a start-menu buy-now update, SetRegisteredStatus and a SetActivateState
        /// event. Failure results are only logged with the localized expired-key message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgSilentActivation_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("bgSilentActivation_DoWork: Running ");

                cCdnOrderParam oCdnParam = null;

                if (e.Argument != null && e.Argument is cCdnOrderParam)
                {
                    oCdnParam = (cCdnOrderParam)e.Argument;
                }

                // Marks the application busy while the key is installed; the flag is cleared after
                // the switch below.
                GlobalObjects.APP_BUSY = true;

                #region scope fullversion

                string strKey = oCdnParam.LicenseKey;

                // An empty key or one that fails the pattern skips installation, but still reaches
                // the busy reset and the completion log.
                if (!string.IsNullOrEmpty(strKey) && Regex.IsMatch(strKey, GlobalObjects.ExpressionKeyBase, RegexOptions.IgnoreCase))
                {
                    CEnumServ.ESerialStats eLicRet = UIGlobalObjects.LicMWeb.InstallActivationKey(strKey, ePro.WELRIVEL);
                    switch (eLicRet)
                    {
                        case (CEnumServ.ESerialStats.None):
                            {
                                break;
                            }
                        // ActiveSerialAlrdyUsed is grouped with the two success results and
                        // handled exactly like a fresh activation.
                        case (CEnumServ.ESerialStats.SerialActive):
                        case (CEnumServ.ESerialStats.SerialActiveSuccess):
                        case (CEnumServ.ESerialStats.ActiveSerialAlrdyUsed):
                            {
                                UIGlobalObjects.oNotificationManager.ShowRegistrationPopup(cNotificationManager.ePopupType.TrayNotifierSTPostReg, oCdnParam, false, true);

                                GlobalObjects.oHelper.UpdateStartMenuBuyNow();

                                this.SetRegisteredStatus();
                                // SetRegisteredStatus has already applied the registered settings
                                // before the main window is told to switch to its activated state.
                                base.OnCallMainWindowEvent(cEventHandler.eActivateNow.SetActivateState, null);
                                break;
                            }
                        case (CEnumServ.ESerialStats.InvalidSerial):
                        case (CEnumServ.ESerialStats.ExpiredSerial):
                        case (CEnumServ.ESerialStats.PCLimitExceeded):
                        case (CEnumServ.ESerialStats.SerialBlkListed):
                        case (CEnumServ.ESerialStats.NoConnection):
                        case (CEnumServ.ESerialStats.Unknown):
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("custmsg_lp_expired_key"));
                                break;
                            }
                        default: break;
                    }
                }

                #endregion

                GlobalObjects.APP_BUSY = false;
                GlobalObjects.AppLogger.WriteLogVerbose("bgSilentActivation_DoWork: Completed ");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- bgSilentActivation_DoWork --> " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Runs when the one-month activation worker finishes; e is not inspected, so it runs
        /// whatever the worker's outcome. It schedules a one-shot time-triggered task that starts
        /// this executable with the after-activation flag five seconds from now. It then sets exit
        /// code 2 and shuts the application down. The schedule must be created first so that it
        /// exists before shutdown begins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgSilentOneMonthActivation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BelbeRio.Settings.TaskScheduler oTaskScheduler = GlobalObjects.oTaskScheduler;

                cTaskScheduleSettngs oTaskScheduleSettings = new cTaskScheduleSettngs()
                {
                    ScheduleName = GlobalObjects.GetActivationScheduleName(),
                    FileName = GlobalObjects.GetExecutablePath(),
                    Args = GlobalObjects.FLAG_AFTERACTIVATION,
                    oScheduleType = TaskTriggerType.Time,
                    timeTrigger = new TimeTrigger
                    {
                        Enabled = true,
                        StartBoundary = DateTime.Now.AddSeconds(5)
                    }
                };

                oTaskScheduler.SetSchedule(oTaskScheduleSettings, false);

                // ShutDownApplication receives the same exit code that is stored in
                // Environment.ExitCode, namely 2.
                Environment.ExitCode = 2;

                ShutDownApplication(Environment.ExitCode);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cMainWindowViewModel -- bgSilentOneMonthActivation_RunWorkerCompleted --> " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Follows the same flow as bgSilentActivation_DoWork, but installs the key written in the
        /// code instead of one from order parameters. On success the order parameters are fetched
        /// only afterwards, from CheckActReminder with its first flag true. They are then passed to
        /// the post-registration popup before the registered state is applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgSilentOneMonthActivation_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

                GlobalObjects.AppLogger.WriteLogVerbose("bgSilentActivation_DoWork: Running ");

                GlobalObjects.APP_BUSY = true;

                #region scop one month

                string strKeyOneMonth = "ONE-MONTH-ACTIVATION-KEY-PLACEHOLDER";
                // The fixed key goes through the same emptiness and pattern checks as a key from
                // order parameters.
                if (!string.IsNullOrEmpty(strKeyOneMonth) && Regex.IsMatch(strKeyOneMonth, GlobalObjects.ExpressionKeyBase, RegexOptions.IgnoreCase))
                {
                    //Activate application first
                    CEnumServ.ESerialStats eLicRet = UIGlobalObjects.LicMWeb.InstallActivationKey(strKeyOneMonth, ePro.WELRIVEL);
                    switch (eLicRet)
                    {
                        case (CEnumServ.ESerialStats.None):
                            {
                                break;
                            }
                        case (CEnumServ.ESerialStats.SerialActive):
                        case (CEnumServ.ESerialStats.SerialActiveSuccess):
                        case (CEnumServ.ESerialStats.ActiveSerialAlrdyUsed):
                            {
                                cCdnOrderParam oCdnParam = null;
                                // The returned parameters are used even if CheckActReminder
                                // returns false, because its bool result is not checked.
                                this.CheckActReminder(out oCdnParam, true, false);

                                UIGlobalObjects.oNotificationManager.ShowRegistrationPopup(cNotificationManager.ePopupType.TrayNotifierSTPostReg, oCdnParam, false, true);

                                GlobalObjects.oHelper.UpdateStartMenuBuyNow();

                                this.SetRegisteredStatus();
                                base.OnCallMainWindowEvent(cEventHandler.eActivateNow.SetActivateState, null);

                                break;
                            }
                        case (CEnumServ.ESerialStats.InvalidSerial):
                        case (CEnumServ.ESerialStats.ExpiredSerial):
                        case (CEnumServ.ESerialStats.PCLimitExceeded):
                        case (CEnumServ.ESerialStats.SerialBlkListed):
                        case (CEnumServ.ESerialStats.NoConnection):
                        case (CEnumServ.ESerialStats.Unknown):
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("custmsg_lp_expired_key"));
                                break;
                            }
                        default: break;
                    }
                }

                #endregion

                GlobalObjects.APP_BUSY = false;
                GlobalObjects.AppLogger.WriteLogVerbose("bgSilentActivation_DoWork: Completed ");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel -- bgSilentActivation_DoWork --> " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Predicate that matches a country entry against SelectedLanguage by ID alone. A null
        /// entry or a null SelectedLanguage raises NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSelectedLanguage(TALREVIK.Model.Common.CountryNameModel X)
        {
            return X.ID == this.SelectedLanguage.ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableCancelCleanButton()
        {
            oCleaningViewModel.IsEnableCancelCleanBtn = false;
        }

        /// <summary>
        /// Prepares the scan view for a driver scan. A negative InitializeProgressValue is clamped
        /// to 0, while a positive one is kept. The outdated-driver and game-component totals are
        /// zeroed, the driver updater section is selected, the scan is marked started and the
        /// scanning text is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetDriverScanProgress()
        {
            if (oScanViewModel.InitializeProgressValue < 0)
            {
                oScanViewModel.InitializeProgressValue = 0;
            }

            oScanViewModel.DriverOutdateTotalValue = 0;
            oScanViewModel.GameComponentTotalValue = 0;
            oScanViewModel.MainScanSection = BelbeRio.Base.eBaseSections.Device_Driver_Updater;
            oScanViewModel.eDriverScanStatus = TALREVIK.ViewModel.Utils.cUIEnum.eScanStatus.ScanStarted;
            oScanViewModel.ProgressText = StringLoader.GetString("uscan_scanning_outdated_drivers");

            // TotalOutdateDriver is a string, so it is reset to "0" rather than to a number.
            oScanViewModel.TotalOutdateDriver = "0";
        }

        /// <summary>
        /// Copies the last scan's error count into TotalIssueCount. The activation icon moves only
        /// when the license is unregistered and at least one issue exists; an unregistered license
        /// with 0 issues leaves it still.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateIssueCountAndActivationIcon()
        {
            this.TotalIssueCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount;

            this.IsActivation_IconMove = (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered && this.TotalIssueCount > 0) ? true : false;
        }

        /// <summary>
        /// Shows the main window first, then the updater for oUpgradeManager.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowMainWindowAndUpdator()
        {
            this.ShowMainWindow();
            cWindowsUtils.ShowUpdator(this.oUpgradeManager);
        }

        /// <summary>
        /// All five predicates ignore their parameter and return the shared CanExecute flag, so
        /// every command using them is enabled or disabled together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanExecuteCommand1(object param)
        {
            return this.CanExecute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanExecuteCommand2(object param)
        {
            return this.CanExecute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanExecuteCommand3(object param)
        {
            return this.CanExecute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanExecuteCommand4(object param)
        {
            return this.CanExecute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanExecuteCommand5(object param)
        {
            return this.CanExecute;
        }
    }
}
