/*
 * Drives the main window's screen switching and its settings drop-down panel. ChangeScreen is the
 * central entry point: it closes other windows and any open slider, records the target screen,
 * updates the highlighted menu tab through GetMainMenuIndex, then replaces the single control in
 * ShowUserControl and calls the matching view model to load its data. The settings panel opens and
 * closes by animating SettingsGrid's height between 0 and 202, and SettingsBlurEffect and the
 * slider's enabled state change along with it. Small click handlers open web pages, start the
 * payment flow or refresh the offer state held in oOfferType and oOfferDiscount. Most methods
 * catch their own exceptions and log them instead of rethrowing.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.Utils;
using TALREVIK.ViewsModel.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TAFactory.IconPack;
using Newtonsoft;

using System.Runtime.CompilerServices;

namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Private Methods
        /// <summary>
        /// Collapses the settings panel when a click lands outside it. The collapse animation only
        /// starts when the panel is fully open at 202. At any other height the grid's height is
        /// left alone, and only the blur is removed and the slider re-enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void HideSettingOnMouseClick(object obj)
        {
            try
            {
                // Clicks are ignored while the loader is showing, so the panel cannot be closed
                // underneath it.
                if (IsVisibleLoader)
                {
                    return;
                }

                // Either condition counts as open, so a leftover blur is still cleared when the
                // visibility flag is already off.
                if (IsSettingsVisible || SettingsBlurEffect != null)
                {
                    // The direct cast throws if SettingsGrid is not a Grid; the catch below logs
                    // that.
                    var oSettingsGrid = (System.Windows.Controls.Grid)this.SettingsGrid;
                    if (oSettingsGrid.ActualHeight == 202)
                    {
                        // The height is 202 here, so the ternary always gives a target of 0, which
                        // closes the panel over 0.2 seconds.
                        var oAnimation = new DoubleAnimation(oSettingsGrid.ActualHeight == 0 ? 202 : 0, TimeSpan.FromSeconds(0.2));
                        oSettingsGrid.BeginAnimation(System.Windows.FrameworkElement.HeightProperty, oAnimation);
                        SettingsBlurEffect = null;
                        cWindowsUtils.EnableDisableOnSlider(true);
                    }
                    else
                    {
                        // Blur and slider are restored even without an animation, so the window is
                        // not left dimmed with the slider disabled.
                        SettingsBlurEffect = null;
                        cWindowsUtils.EnableDisableOnSlider(true);
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(110900), ex);
            }
        }
        /// <summary>
        /// Starts the purchase flow for the PremiumPlus plan, with empty campaign text and an
        /// unknown discount and content type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ActivateNowClick(object obj)
        {
            try
            {
                UIGlobalObjects.DecidePaymentFlow("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(110992), ex);
            }
        }
        /// <summary>
        /// Goes through ShowSettings with a null argument. That call can only take its closing
        /// branch, so this method never opens the panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CloseSettingsGridifOpen()
        {
            if (IsSettingsVisible)
            {
                this.ShowSettings(null);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowSettings(object obj)
        {
            // All work runs through cUIThread.UIThread on the application dispatcher, so the
            // animation and resource lookup happen on the UI thread even when the caller is on
            // another thread.
            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
            {
                try
                {
                    if (IsVisibleLoader)
                    {
                        return;
                    }

                    // Opening requires a non-null argument. Calls from CloseSettingsGridifOpen
                    // pass null and fall through to the close path.
                    if (obj != null && this.SettingsGrid != null && !this.IsSettingsVisible)
                    {
                        // When the panel is closed its height is normally 0, which gives a target
                        // of 202. If a close animation is still running, the height is not 0 and
                        // the target becomes 0.
                        var oAnimation = new DoubleAnimation(this.SettingsGrid.ActualHeight == 0 ? 202 : 0, TimeSpan.FromSeconds(0.2));
                        this.SettingsGrid.BeginAnimation(System.Windows.FrameworkElement.HeightProperty, oAnimation);
                        // The as-cast leaves SettingsBlurEffect null if the PopUpBlurEffect
                        // resource is not a BlurEffect.
                        SettingsBlurEffect = System.Windows.Application.Current.Resources["PopUpBlurEffect"] as System.Windows.Media.Effects.BlurEffect;
                        // The slider stays disabled until a close path here or in
                        // HideSettingOnMouseClick re-enables it.
                        cWindowsUtils.EnableDisableOnSlider(false);
                    }
                    else
                    {
                        if (this.SettingsGrid == null)
                        { return; }

                        // When the argument is non-null and the panel is already visible, this
                        // branch closes it, so the command works as a toggle.
                        if (this.IsSettingsVisible)
                        {
                            // From the open height of 202 the target is 0.
                            var oAnimation = new DoubleAnimation(this.SettingsGrid.ActualHeight == 0 ? 202 : 0, TimeSpan.FromSeconds(0.2));
                            this.SettingsGrid.BeginAnimation(System.Windows.FrameworkElement.HeightProperty, oAnimation);
                            SettingsBlurEffect = null;

                            cWindowsUtils.EnableDisableOnSlider(true);

                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(Literals.GetString(111078), ex);
                }
            });
        }
        /// <summary>
        /// Runs on the UI thread and, apart from the loader check, only forwards to
        /// RecommendedClick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowManTab(object obj)
        {
            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
            {
                try
                {
                    if (IsVisibleLoader)
                    {
                        return;
                    }

                    RecommendedClick(obj);

                    return;

                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(Literals.GetString(111080), ex);
                }
            });
        }
        /// <summary>
        /// Refreshes the bottom status only when neither the app nor bgInstallApp reports busy, so
        /// the status is not recomputed during an install.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RecommendedClick(object obj)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy() && !bgInstallApp.IsBusy)
                {
                    this.SetBottomStatus();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111062), ex);
            }
        }
        /// <summary>
        /// RedIconCount is fixed at 1, so IsStartupManager_RedIconMove is always set to true here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowOfferCount()
        {
            try
            {
                RedIconCount = 1;
                IsStartupManager_RedIconMove = (RedIconCount > 0);
            }
            catch (Exception ex1)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111140), ex1);
            }
        }
        /// <summary>
        /// With the default None, the status is requested from GlobalObjects.oHelper. Any other
        /// value is used as given and resets the discount to Unknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomStatus(cEnumsAll.ePhoneTabStatus oCurrentStatus = cEnumsAll.ePhoneTabStatus.None)
        {
            try
            {
                if (oCurrentStatus == cEnumsAll.ePhoneTabStatus.None)
                {
                    var y = GlobalObjects.oHelper.GetPhoneTabStatus(true);
                    oOfferType = y;
                    // The discount is fetched only for ShowActivateNow. For any other queried
                    // status, oOfferDiscount keeps its previous value.
                    if (this.oOfferType == cEnumsAll.ePhoneTabStatus.ShowActivateNow)
                    {
                        this.oOfferDiscount = TALREVIK.UIClasses.UIGlobalObjects.oNotificationManager.GetDiscountStatusIfTrial();
                    }
                }
                else
                {
                    this.oOfferType = oCurrentStatus;
                    this.oOfferDiscount = eDiscount.Unknown;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111214), ex);
            }
        }
        /// <summary>
        /// Passes the site URL to Process.Start. Any exception from the launch is logged, and the
        /// click otherwise has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void WebSiteClicked(object oCommandParameter)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLWeb());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111290), ex);
            }
        }
        /// <summary>
        /// Follows the same pattern as WebSiteClicked using the FAQ address, and logs under the
        /// same message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FAQsClicked(object oCommandParameter)
        {
            try
            {
                Process.Start(GlobalObjects.GetFAQURL());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111290), ex);
            }
        }
        /// <summary>
        /// Follows the same pattern using the support address. None of these three handlers reads
        /// its command parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void TechnicalSupportClicked(object oCommandParameter)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLSupport());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111290), ex);
            }
        }

        /// <summary>
        /// This function determine the main screen is should be popup screen or not
        /// </summary>
        /// <param name="oMainScreen"></param>
        /// <returns>
        /// true -  when main screen is popup screen
        /// false -  otherwise
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool isEmainScreenPopup(cEnumsAll.eMainScreen oMainScreen)
        {
            bool isPopup = false;

            // Six screens count as popups: MessageDialog, Settings, FeedBack, CheckForUpdate,
            // BuyNowSlider and AddExclusion. ChangeScreen uses this check to keep an open slider
            // nag when one of these screens is requested.
            switch (oMainScreen)
            {
                case cEnumsAll.eMainScreen.MessageDialog:
                case cEnumsAll.eMainScreen.Settings:
                case cEnumsAll.eMainScreen.FeedBack:
                case cEnumsAll.eMainScreen.CheckForUpdate:
                case cEnumsAll.eMainScreen.BuyNowSlider:
                case cEnumsAll.eMainScreen.AddExclusion:
                    {
                        isPopup = true;
                    }
                    break;

                default:
                    isPopup = false;
                    break;
            }

            return isPopup;
        }

        #endregion

        #region Internal Methods

        /// This function is preparing the screen for displaying on the main window
        /// We are getting the enum as the parameter for determining the main screen
        /// After while we set the higlighted index for tabs section. then bind the UI components
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangeScreen(cEnumsAll.eMainScreen oMainScreen, cEventHandler.eResultChildScreen nResultSreenNO = cEventHandler.eResultChildScreen.Overview, bool bShowLastScanResults = false, object TagItems = null, bool bIsScanComplete = false)
        {
            cToolStripMenuItem oItem = new cToolStripMenuItem(false, false, false, false);

            try
            {

                // Any other open window is closed first. Controls and the slider are then
                // re-enabled both through the UI dispatcher and directly on the calling thread.
                if (cWindowsUtils.IsOtherWindowsOpened())
                {
                    TALREVIK.ViewModel.Utils.cWindowsUtils.CloseOtherWindows(Literals.GetString(51726), true);
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        cWindowsUtils.SetEnableDisableControls(true);
                    });
                    cWindowsUtils.SetEnableDisableControls(true);
                    cWindowsUtils.EnableDisableOnSlider(true);

                }

                // Even with neither slider flag set, a control may still be loaded in the slider.
                // If one is found, it becomes oSliderUserControl and is closed without animation
                // so it does not cover the new screen.
                if (!cSliderUtils.bIsSliderNagOpen && !cSliderUtils.bIsSliderOpen)
                {
                    UserControl oSliderControl = cSliderUtils.GetLoadedControlInSlider();

                    if (oSliderControl != null)
                    {
                        cWindowsUtils.SetEnableDisableControls(true);
                        oSliderUserControl = oSliderControl;
                    }
                    // This runs even when no loaded control was found, using whatever
                    // oSliderUserControl held before.
                    cSliderUtils.CloseSliderWithoutAnimation(this.oSliderUserControl);
                }

                // An open slider nag is closed unless the target is Cleaning or a popup screen.
                // For example, requesting Backup with a nag open closes the nag, while requesting
                // FeedBack leaves it open.
                if (cSliderUtils.bIsSliderNagOpen && this.oSliderUserControl != null && oMainScreen != cEnumsAll.eMainScreen.Cleaning && !isEmainScreenPopup(oMainScreen))
                {
                    CloseOpenSlider(true);
                }

                // The overview and scan screens also close any control still loaded in the slider,
                // even when the flags above did not report the slider as open.
                if (oMainScreen == cEnumsAll.eMainScreen.Overview || oMainScreen == cEnumsAll.eMainScreen.Scan || oMainScreen == cEnumsAll.eMainScreen.OverviewWithPurchaseNag)
                {
                    UserControl oSliderControl = cSliderUtils.GetLoadedControlInSlider();
                    if (oSliderControl != null && oMainScreen != cEnumsAll.eMainScreen.Cleaning && !isEmainScreenPopup(oMainScreen))
                    {
                        this.oSliderUserControl = oSliderControl;
                        CloseOpenSlider(true);
                    }
                }


                // oCurrentMainScreen is set before the switch. A case that redirects by calling
                // ChangeScreen again overwrites it with the final screen.
                oCurrentMainScreen = oMainScreen;
                // Tab highlighting is updated for the requested screen before its content is
                // shown.
                GetMainMenuIndex(oMainScreen);
                // Each displaying case sets oLeftMenuMainScreen and replaces ShowUserControl with
                // a one-element list holding that screen's control. It also sets the product label
                // on the UI thread from the resource key lblProductText_ plus
                // GlobalObjects.PRODUCT_TYPE_SHORT_STRING, and calls the view model that loads the
                // screen's data.
                switch (oMainScreen)
                {
                    case cEnumsAll.eMainScreen.Unknown:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Unknown;
                        // Unknown shows the overview control but only reloads language strings.
                        // Unlike Overview, it skips the last scan results and the status screen.
                        ShowUserControl = new List<Object>() { oOverview };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oOverview.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        oOverviewViewModel.LoadLanguageStrings();

                        break;
                    case cEnumsAll.eMainScreen.Overview:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                        ShowUserControl = new List<Object>() { oOverview };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oOverview.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        // The overview refreshes the OS icon and the last scan results, then the
                        // status screen, which receives bIsScanComplete.
                        this.OsIconLogo();
                        this.LoadLastScanResults();
                        this.oOverviewViewModel.SetStatusScreen(bIsScanComplete);
                        break;

                    case cEnumsAll.eMainScreen.Scan:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Scan;
                        ShowUserControl = new List<Object>() { oScan };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oScan.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        // The scan list is reset and laid out before StartSystemScan(false) begins
                        // a new scan.
                        oScanViewModel.ResetScanStatus();
                        oScan.lstScan.UpdateLayout();
                        StartSystemScan(false);
                        oScanViewModel.LoadLanguageStrings();
                        break;

                    case cEnumsAll.eMainScreen.ScanResult:
                        // ScanResult is not shown directly; the choice depends on the stored clean
                        // status. LoadLastScanResults both loads the results and returns that
                        // status.
                        cEnumsAll.eCleanStatus CurrentStatus = LoadLastScanResults();

                        switch (CurrentStatus)
                        {
                            // When there is nothing to show, the call recurses into
                            // ChangeScreen(Overview). That repeats the window and slider handling,
                            // the tab update and the memory flush.
                            case cEnumsAll.eCleanStatus.NotScanned:
                            case cEnumsAll.eCleanStatus.CleanComplete:
                                ChangeScreen(cEnumsAll.eMainScreen.Overview);
                                break;
                            case cEnumsAll.eCleanStatus.CompletePending:
                            case cEnumsAll.eCleanStatus.PartialCleaning:
                                bool bRescan = false;
                                // If no last scan status is stored, bRescan stays false and the
                                // results screen is shown.
                                var oLastScanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                                if (oLastScanStatus != null)
                                {
                                    bRescan = Convert.ToBoolean(oLastScanStatus.Rescan);
                                }
                                // A pending rescan redirects to the Scan screen, which starts a
                                // new scan, unless the call comes right after a finished scan. For
                                // example, Rescan true with bIsScanComplete false goes to Scan;
                                // with bIsScanComplete true, the results are shown.
                                if (bRescan && !bIsScanComplete)
                                {
                                    this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Scan;
                                    ShowUserControl = new List<Object>() { oScan };
                                    ChangeScreen(cEnumsAll.eMainScreen.Scan);
                                }
                                else
                                {
                                    this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.ScanResult;
                                    ShowUserControl = new List<Object>() { oScanResult };
                                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                                    {
                                        oScanResult.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                                    });
                                    this.OsIconLogo();
                                    this.LoadLastScanResults();
                                    // nResultSreenNO, which defaults to Overview, is passed to
                                    // SetErrorDetails together with true.
                                    this.oScanResultViewModel.SetErrorDetails(nResultSreenNO, true);
                                    this.oOverviewViewModel.SetStatusScreen(bIsScanComplete);
                                }
                                break;
                            case cEnumsAll.eCleanStatus.NoTracesFound:
                                // With no traces found, a just-finished scan lands on the
                                // overview; otherwise the result screen is shown.
                                if (bIsScanComplete)
                                {
                                    this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                                    ShowUserControl = new List<Object>() { oOverview };
                                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                                    {
                                        oOverview.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                                    });
                                    this.OsIconLogo();
                                    this.LoadLastScanResults();
                                    this.oOverviewViewModel.SetStatusScreen(bIsScanComplete);
                                    break;
                                }
                                else
                                {
                                    this.OsIconLogo();
                                    this.oScanResultViewModel.SetErrorDetails(nResultSreenNO, true);
                                    this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.ScanResult;
                                    ShowUserControl = new List<Object>() { oScanResult };
                                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                                    {
                                        oScanResult.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                                    });
                                    break;
                                }
                            // Any other clean status leaves the displayed control unchanged, even
                            // though oCurrentMainScreen and the tab index already point at
                            // ScanResult.
                            default:
                                break;
                        }

                        break;

                    case cEnumsAll.eMainScreen.Cleaning:
                        // TagItems must be a boxed eDriverInstallationType. A null or different
                        // value makes the unboxing throw, and the outer catch logs it without
                        // changing the display.
                        eDriverInstallationType oDriverCleanType = ((eDriverInstallationType)TagItems);
                        bool bProceedCleaning = false;

                        // Installing all drivers requires a registered licence. An unregistered
                        // user is redirected to ActivateNow and cleaning does not start. Any other
                        // install type proceeds.
                        if (oDriverCleanType == eDriverInstallationType.InstallAll)
                        {
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                            { bProceedCleaning = true; }
                            else
                            {
                                ChangeScreen(cEnumsAll.eMainScreen.ActivateNow);
                                break;
                            }
                        }
                        else
                        {
                            bProceedCleaning = true;
                        }

                        if (!bProceedCleaning)
                        {
                            break;
                        }

                        // Counts the scanned items that carry a found driver. Together with the
                        // stored outdated count, this decides whether the install notice is
                        // needed.
                        int oDriverUpdateCount = this.oMainScanner.Data.Where(item => item.DriverFoundItem != null).Count();

                        eNotifierDlgResult nn = eNotifierDlgResult.Unknown;

                        if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().DriverOutdatedCount > 0 && oDriverUpdateCount > 0)
                        {
                            // The install notice dialog is shown only when GetImpInstdlgValue
                            // returns 0. Any other value skips the dialog as if Continue had been
                            // chosen.
                            if (GlobalObjects.GetImpInstdlgValue() == 0)
                            {
                                nn = cDialogNotifier.ShowBlurDialog(eNotifierDialogName.InstallNotice, true);
                            }
                            else
                            {
                                nn = eNotifierDlgResult.Continue;
                            }
                        }
                        else
                        {
                            nn = eNotifierDlgResult.Continue;
                        }

                        // Any dialog result other than Continue cancels the switch, and the
                        // previous control stays on screen.
                        if (eNotifierDlgResult.Continue != nn)
                        {
                            break;
                        }

                        // The slider is closed before the cleaning screen appears.
                        this.CloseOpenSlider(true);
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Cleaning;
                        ShowUserControl = new List<Object>() { oCleaning };
                        this.OsIconLogo();
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oCleaning.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        oCleaningViewModel.LoadLanguageStrings();
                        // bgRegCleaner starts in the background with the DriverUpdater section.
                        // BackgroundWorker.RunWorkerAsync throws if the worker is still busy; the
                        // outer catch logs that, but the cleaning screen has already been set by
                        // then.
                        bgRegCleaner.RunWorkerAsync(cEnumsAll.eFreeCleanSection.DriverUpdater);
                        break;
                    case cEnumsAll.eMainScreen.Finish:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Finish;
                        // The finish view model is initialised before its control is swapped in.
                        this.oFinishViewModel.InitData();
                        ShowUserControl = new List<Object>() { oFinish };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oFinish.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        break;

                    case cEnumsAll.eMainScreen.Backup:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Backup;
                        // Installed drivers are loaded before the backup control is swapped in.
                        oBackupHomeViewModel.LoadInstalledDrivers();
                        ShowUserControl = new List<Object>() { oBackupHome };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oBackupHome.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        break;
                    case cEnumsAll.eMainScreen.Restore:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Restore;
                        // LoadRestoreSettings prepares the restore screen before oRestoreDlg is
                        // shown.
                        LoadRestoreSettings();
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            this.oRestoreDlg.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        ShowUserControl = new List<Object>() { oRestoreDlg };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oRestoreDlg.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        break;
                    case cEnumsAll.eMainScreen.ActivateNow:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.ActivateNow;
                        ShowUserControl = new List<Object>() { oActivateNow };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oActivateNow.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        break;
                    case cEnumsAll.eMainScreen.ActivateNowCustom:
                        // ActivateNowCustom only opens a blur dialog. The shown control and
                        // oLeftMenuMainScreen stay as they were.
                        cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true);
                        break;
                    case cEnumsAll.eMainScreen.Help:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Help;
                        // Help updates the left menu state but displays the overview control.
                        ShowUserControl = new List<Object>() { oOverview };
                        break;
                    case cEnumsAll.eMainScreen.AboutUs:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.AboutUs;
                        this.oAboutUsViewModel.IntializeControls();
                        ShowUserControl = new List<Object>() { oAboutUs };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oAboutUs.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        break;

                    case cEnumsAll.eMainScreen.Settings:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Settings;
                        ShowUserControl = new List<Object>() { oGeneralSettings };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oGeneralSettings.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });

                        // Settings and UpdateHistory share oGeneralSettings. UpdateHistory_Setting
                        // receives the requesting screen's name as text.
                        oGeneralSettingsViewModel.LoadAllSettings();

                        oGeneralSettingsViewModel.UpdateHistory_Setting = cEnumsAll.eMainScreen.Settings.ToString();


                        break;
                    case cEnumsAll.eMainScreen.UpdateHistory:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.UpdateHistory;
                        ShowUserControl = new List<Object>() { oGeneralSettings };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oGeneralSettings.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        // UpdateHistory loads the driver update history instead of all settings.
                        oGeneralSettingsViewModel.LoadUpdateDriverHistory();

                        oGeneralSettingsViewModel.UpdateHistory_Setting = cEnumsAll.eMainScreen.UpdateHistory.ToString();

                        break;

                    case cEnumsAll.eMainScreen.TroubleShoot:
                        // TroubleShoot does not assign oLeftMenuMainScreen, so the left menu keeps
                        // its previous screen.
                        ShowUserControl = new List<Object>() { oGeneralSettings };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oGeneralSettings.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        oGeneralSettingsViewModel.LoadTroubleShootList();
                        oGeneralSettingsViewModel.UpdateHistory_Setting = cEnumsAll.eMainScreen.TroubleShoot.ToString();
                        break;

                    //General Settings buttons
                    case cEnumsAll.eMainScreen.TechnicalSuport:
                        // These three entries only launch external pages through the click
                        // handlers above. They pass a dialog name the handlers do not read, and
                        // the shown control is unchanged.
                        TechnicalSupportClicked(eNotifierDialogName.TechnicalSuport);
                        break;
                    case cEnumsAll.eMainScreen.FAQs:
                        FAQsClicked(eNotifierDialogName.FAQs);
                        break;
                    case cEnumsAll.eMainScreen.WebSite:
                        WebSiteClicked(eNotifierDialogName.WebSite);
                        break;

                    case cEnumsAll.eMainScreen.BuyNowSlider:
                    case cEnumsAll.eMainScreen.BuyNow:
                        {
                            // Both buy entries are handled by BuyNowClicked with the BuyNow dialog
                            // name.
                            BuyNowClicked(eNotifierDialogName.BuyNow);
                        }
                        break;
                    case cEnumsAll.eMainScreen.OverviewWithPurchaseNag:
                        // Displays the same content as Overview, and oLeftMenuMainScreen records
                        // Overview rather than the nag value.
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                        ShowUserControl = new List<Object>() { oOverview };
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oOverview.oleftMenu.lblProductText.SetResourceReference(TextBlock.TextProperty, string.Format("lblProductText_{0}", GlobalObjects.PRODUCT_TYPE_SHORT_STRING));
                        });
                        this.OsIconLogo();
                        this.LoadLastScanResults();
                        this.oOverviewViewModel.SetStatusScreen(bIsScanComplete);
                        break;

                    case cEnumsAll.eMainScreen.FeedBack:
                        // FeedBack opens a blur dialog without changing the displayed control.
                        cDialogNotifier.ShowBlurDialog(eNotifierDialogName.FeedBack, true);
                        break;
                    case cEnumsAll.eMainScreen.CheckForUpdate:
                        // CheckForUpdate does nothing here beyond the slider handling, tab update
                        // and state already recorded above.
                        break;
                    default:
                        // Any screen without its own case falls back to the overview.
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                        ShowUserControl = new List<Object>() { oOverview };
                        break;
                }

                // MemoryManagement.FlushMemory runs after every switch that completes without an
                // exception, including each recursive call.
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Literals.GetString(111362), ex);
            }
        }
        #endregion

        #region Bindings
        /// <summary>
        /// This function is getting the current screen
        /// After while we set the higlighted index for the current screen
        /// </summary>
        /// <param name="oMainScreen"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetMainMenuIndex(cEnumsAll.eMainScreen oMainScreen)
        {
            // Starts from the current tab index, so a screen without a case keeps the currently
            // highlighted tab.
            cEnumsAll.eMainMenuTabs nn = (cEnumsAll.eMainMenuTabs)MainMenuTabIndex;

            switch (oMainScreen)
            {
                case cEnumsAll.eMainScreen.Overview:
                case cEnumsAll.eMainScreen.OverviewWithPurchaseNag:
                    {
                        nn = cEnumsAll.eMainMenuTabs.Overview;
                        // IsTabSelection is cleared for every screen that has a tab and for the
                        // default case; only the None group leaves it unchanged.
                        IsTabSelection = false;
                    }
                    break;
                case cEnumsAll.eMainScreen.Backup:
                    {
                        nn = cEnumsAll.eMainMenuTabs.Backup;
                        IsTabSelection = false;
                    }
                    break;
                case cEnumsAll.eMainScreen.Restore:
                    {
                        nn = cEnumsAll.eMainMenuTabs.Restore;
                        IsTabSelection = false;
                    }
                    break;
                case cEnumsAll.eMainScreen.Scan:
                case cEnumsAll.eMainScreen.ScanResult:
                case cEnumsAll.eMainScreen.Finish:
                case cEnumsAll.eMainScreen.Cleaning:
                    {
                        nn = cEnumsAll.eMainMenuTabs.Scan;
                        IsTabSelection = false;
                        // IsTabSelectionExpender is only ever set to true here, for the scan group
                        // and for Settings, and no case clears it. For example, Cleaning maps to
                        // the Scan tab and sets this flag.
                        IsTabSelectionExpender = true;
                    }
                    break;
                case cEnumsAll.eMainScreen.ActivateNow:
                case cEnumsAll.eMainScreen.Help:
                    {
                        nn = cEnumsAll.eMainMenuTabs.ActivateNow;
                        IsTabSelection = false;
                    }
                    break;

                case cEnumsAll.eMainScreen.Settings:
                    {
                        nn = cEnumsAll.eMainMenuTabs.Settings;
                        IsTabSelection = false;
                        IsTabSelectionExpender = true;
                    }
                    break;
                case cEnumsAll.eMainScreen.EnterLicense:
                case cEnumsAll.eMainScreen.AboutUs:
                case cEnumsAll.eMainScreen.BuyNowSlider:
                case cEnumsAll.eMainScreen.UpdateHistory:
                    {
                        // These screens remove the highlight by choosing None and leave both
                        // selection flags untouched.
                        nn = cEnumsAll.eMainMenuTabs.None;
                    }
                    break;
                default:
                    IsTabSelection = false;
                    break;
            }

            // MainMenuTabIndex is written only when it changes, while MainMenuClickedTabIndex is
            // assigned every time.
            if ((int)nn != MainMenuTabIndex)
            {
                MainMenuTabIndex = (int)nn;
            }
            MainMenuClickedTabIndex = nn;

        }
        #endregion
    }
}
