/*
 * Chooses and opens the product's nag, toaster and tray popups from the licence state in
 * GlobalObjects.LicManager, and also downloads and runs offer files and fires tracking URLs.
 * ShowStartupPopups reloads the registration details, reads the status and either the days
 * installed or the days left, and passes a popup type to ShowPopup. ShowPopup first asks
 * IsTurnOfNotification whether the global turn-off setting applies, then builds the matching WPF
 * window inside a delegate run on the application dispatcher; most cases do this from a new STA
 * thread. The view-model fields are shared across those threads: ShowPopup sets them from each
 * window's DataContext and clears them in finally blocks. Most methods catch exceptions and log
 * them through GlobalObjects.AppLogger instead of passing them to the caller.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows;

using BelbeRio.Utility;
using BelbeRio.Base;
using BelbeRio.Upgrader;

using TALREVIK.ViewModel;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.UIClasses
{
    /// <summary>
    /// Holds the view models of the windows opened most recently, so that ShowPopup can read a
    /// dialog result from them; each is reset to null when its popup's work ends.
    /// </summary>
    public class cNotificationManager
    {
        /// <summary>
        /// Set from the DataContext of the days-remaining window, and set back to null in that
        /// case's finally block.
        /// </summary>
        internal TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDaysViewModel oWindowTrayNotifierDaysViewModel;
        /// <summary>
        /// Set only by the TrayNotifier case of ShowPopup and cleared again in its finally block.
        /// </summary>
        internal TALREVIK.ViewModel.TrayNG.WindowTrayNotifierViewModel oWindowTrayNotifierViewModel;

        /// <summary>
        /// No shown method assigns these two fields; the Uninstall case of ShowPopup uses a local
        /// variable with the same name instead.
        /// </summary>
        internal TALREVIK.ViewModel.NG.WindowUninstallNagViewModel oWindowUninstallNagViewModel;
        internal TALREVIK.ViewModel.NG.WindowUninstallPhoneNagViewModel oWindowUninstallPhoneNagViewModel;

        /// <summary>
        /// Created in the constructor and replaced by the discount window's DataContext each time
        /// TrayNotiferDis is shown.
        /// </summary>
        internal TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDiscountViewModel oWindowTrayNotifierDiscountViewModel;
        /// <summary>
        /// Has the same type as oWindowTrayNotifierViewModel, but the StartupToaster2 case fills it
        /// from the activate-to window's DataContext.
        /// </summary>
        internal TALREVIK.ViewModel.TrayNG.WindowTrayNotifierViewModel oWindowTrayActivateToViewModel;
        /// <summary>
        /// Filled by the activationreminder case so the order tag can be handed to the window, then
        /// cleared when that thread finishes.
        /// </summary>
        internal TALREVIK.ViewModel.TrayNG.WindowTrayActRemViewModel windowToShowModel;

        #region Constructors
        /// <summary>
        /// Creates only three of the seven view-model fields; the others stay null until ShowPopup
        /// assigns them.
        /// </summary>
        public cNotificationManager()
        {
            // A failure here is logged and not thrown, so construction always completes, though
            // some fields may still be null.
            try
            {
                // Initialization
                this.oWindowTrayNotifierDaysViewModel = new TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDaysViewModel();
                // This value and the two beside it are replaced by window DataContexts when the
                // popups are shown, so they act only as initial values.
                this.oWindowTrayActivateToViewModel = new TALREVIK.ViewModel.TrayNG.WindowTrayNotifierViewModel();
                this.oWindowTrayNotifierDiscountViewModel = new TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDiscountViewModel();
            }
            catch (Exception oException)
            {
                // Logging instead of rethrowing means the caller cannot tell whether
                // initialization succeeded.
                GlobalObjects.AppLogger.LogException("cNotificationManager Constructor", oException);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get the discount status from local registry
        /// </summary>
        public TALREVIK.ViewModel.eDiscount GetDiscountStatusIfTrial()
        {
            // Unknown is returned for registered users, for trials of three or fewer days, and
            // when reading the licence details throws.
            TALREVIK.ViewModel.eDiscount eDiscount = TALREVIK.ViewModel.eDiscount.Unknown;

            try
            {

                // Registered users leave the method at once with Unknown.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    // There is no discount for registered users
                    return eDiscount;
                }

                // DaysInstalled is compared with strict greater-than at 3, so day 3 gets no
                // discount while day 4 and day 5 do.
                if (GlobalObjects.LicManager.regDetails.DaysInstalled > 3 && GlobalObjects.LicManager.regDetails.DaysInstalled <= 5)
                {
                    // Example: DaysInstalled 4 gives Dis_50 here, and DaysInstalled 9 gives Dis_50
                    // through the next branch, so any trial past day 3 returns Dis_50.
                    eDiscount = TALREVIK.ViewModel.eDiscount.Dis_50;
                }
                else if (GlobalObjects.LicManager.regDetails.DaysInstalled > 5)
                {
                    eDiscount = TALREVIK.ViewModel.eDiscount.Dis_50;
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and the value set before the failure is returned, which is
                // Unknown if the registration check threw.
                GlobalObjects.AppLogger.LogException("GetDiscountStatusIfTrial", ex);
            }

            return eDiscount;
        }

        /// <summary>
        /// Shows the startup popup matching the current registration status
        /// </summary>
        /// <param name="bShowOtherStartupNag">Optional Parameter</param>
        public void ShowStartupPopups(bool bShowOtherStartupNag = false)
        {
            // Without a licence manager nothing is shown. This method has no try/catch, so a
            // failure while reading the registry reaches the caller.
            if (GlobalObjects.LicManager != null)
            {
                // Get from where ever available
                GlobalObjects.LicManager.GetActivationDetailsFromReg();

                // Only TrialExpired, SubscriptionExpired, Trial and Registered have cases; any
                // other status shows nothing.
                switch (GlobalObjects.LicManager.regDetails.RegStatus)
                {
                    case eRegStats.TrialExpired:
                    case eRegStats.SubscriptionExpired:
                        // No nags when trial expired
                        break;

                    // During a trial the popup depends on GetCTAStatus first and, after that, on
                    // how many days have passed since installation.
                    case eRegStats.Trial:
                        if (GlobalObjects.GetCTAStatus())
                        {
                            ShowPopup(ePopupType.TrayNotifierCT);// Alerts the User on How to continue to use the product after trial expiration
                        }
                        else
                        {
                            // Example: DaysInstalled 2 shows the StartupToaster2 window; 4 or 5
                            // and anything above 5 all show the discount window with Dis_50.
                            if (GlobalObjects.LicManager.regDetails.DaysInstalled <= 3)
                            {
                                // Introduced Toaster NAG 2: Single nag which morphs, no reminders
                                ShowPopup(ePopupType.StartupToaster2, eDiscount.Unknown, null); // Toaster 2
                            }
                            else if (GlobalObjects.LicManager.regDetails.DaysInstalled > 3 && GlobalObjects.LicManager.regDetails.DaysInstalled <= 5)
                            {
                                // This case and the else branch make the same call, so every trial
                                // past day 3 sees the same discount popup.
                                ShowPopup(ePopupType.TrayNotiferDis, eDiscount.Dis_50); // Teaser Bullet - mid discount
                            }
                            else
                            {
                                ShowPopup(ePopupType.TrayNotiferDis, eDiscount.Dis_50); // Teaser Bullet - final discount
                            }
                        }
                        break;
                    case eRegStats.Registered:
                        #region DaysRemaining
                        // Registered users are warned only near the end of the licence. Times are
                        // compared against UtcNow, so ValidTill is read as a UTC time.
                        DateTime dtValidTill = GlobalObjects.LicManager.regDetails.ValidTill;
                        DateTime dtUtcTime = DateTime.UtcNow;
                        // A licence that has already expired makes the subtraction negative, and
                        // this check skips the popup for it.
                        if (dtUtcTime <= dtValidTill)
                        {
                            TimeSpan span = dtValidTill - dtUtcTime;
                            // TimeSpan.Days counts whole days only. Example: 5 days 20 hours left
                            // gives 5 and shows the popup; 6 days 1 hour gives 6 and shows
                            // nothing.
                            if (span.Days <= 5)
                            {
                                // The day count goes in as the tag, and the
                                // TrayNotifierDayRemaining case passes it to the window as text.
                                ShowPopup(ePopupType.TrayNotifierDayRemaining, eDiscount.Unknown, span.Days);
                            }
                        }
                        #endregion
                        break;
                }
            }
        }

        /// <summary>
        /// Checks if user has opted for not showing the popup again
        /// </summary>
        /// <param name="oPopup">Popup to be handled</param>
        /// <returns>bool</returns>
        private bool IsTurnOfNotification(cNotificationManager.ePopupType oPopup)
        {
            // Returns true only when the popup type is one of those listed below and the global
            // TurnOffNotification setting is on. Any other type, such as Uninstall or
            // TrayNotifierSTPostReg, is never suppressed.
            bool bTurnOfNotification = false;
            try
            {
                // The listed types share one branch, so the single setting turns all of them off
                // together.
                switch (oPopup)
                {
                    case cNotificationManager.ePopupType.TrayNotifierDayRemaining:
                    case cNotificationManager.ePopupType.TrayNotifier:
                    case cNotificationManager.ePopupType.TrayNotiferDis:
                    case cNotificationManager.ePopupType.TrayNotifierST:
                    case cNotificationManager.ePopupType.TrayNotifierCT:
                    case cNotificationManager.ePopupType.StartupToaster2:
                    case cNotificationManager.ePopupType.activationreminder:
                    case cNotificationManager.ePopupType.activationreminder1:
                    case cNotificationManager.ePopupType.TrayNotifierDeviceDetect:
                    case cNotificationManager.ePopupType.CenterNotifierUpgrade:
                    case cNotificationManager.ePopupType.CenterNotifierUpgradeInfo:
                    case cNotificationManager.ePopupType.PPINag:

                        if (GlobalObjects.GENERAL_SETTINGS.TurnOffNotification)
                        {
                            bTurnOfNotification = true;
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                // If reading the settings throws, the error is logged and false is returned, so
                // the popup is still shown.
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_223, e);
            }

            return bTurnOfNotification;
        }


        /// <summary>
        /// Shows the desired popup based on the Reason Given
        /// </summary>
        /// <param name="oPopup">Popup to show</param>
        /// <param name="discount">Option Parameter:Can be given incase you want to specify
        /// a specific discount to be shown for the Discount Popup (Normally for startup Checks purpose ONLY) </param>
        /// <param name="tag">Optional data passed on to the popup</param>
        /// <param name="IsCloseOtherNags">Close other open windows before showing the popup</param>
        public eNotifierDlgResult ShowPopup(ePopupType oPopup, TALREVIK.ViewModel.eDiscount discount = TALREVIK.ViewModel.eDiscount.Unknown, object tag = null, bool IsCloseOtherNags = true)
        {
            // Continue is returned on every early exit, and also by every case that does not set
            // the result on the calling thread.
            eNotifierDlgResult oDlgResult = TALREVIK.ViewModel.eNotifierDlgResult.Continue;

            // When the main window does not exist yet, no popup is opened at all.
            if (App.oMainWindowReference == null) return oDlgResult;

            // Notifications the user has turned off end here, before any window is closed or
            // created.
            if (this.IsTurnOfNotification(oPopup) == true)
            {
                return oDlgResult;
            }

            // Types with no case below skip the switch and return Continue.
            switch (oPopup)
            {
                // The cases that start a thread assign oDlgResult inside the thread, after this
                // method may already have returned it. The caller therefore gets the value as it
                // stood at return, not the window's later result.
                case ePopupType.TrayNotifierDayRemaining:
                    // The thread body closes other windows and then hands window creation to the
                    // application dispatcher; WPF windows belong to the thread of the dispatcher
                    // that creates them.
                    Thread trayDayRemainingthread = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayNotifierDays oWindowTrayNotifierDays = null;

                        try
                        {
                            // Other popups are closed before this one opens, so normally only one
                            // nag is visible at a time.
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                            {
                                oWindowTrayNotifierDays = new Views.TrayNG.WindowTrayNotifierDays();
                                this.oWindowTrayNotifierDaysViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDaysViewModel)oWindowTrayNotifierDays.DataContext;
                                // tag must not be null, because ToString is called on it here;
                                // ShowStartupPopups passes span.Days, so for example 3 becomes the
                                // text "3".
                                this.oWindowTrayNotifierDaysViewModel.SetDaysCount(tag.ToString());
                                oWindowTrayNotifierDays.Show();
                            });
                            // Reads the shared field that the dispatcher delegate sets, so it
                            // depends on that delegate having run; any exception here is caught
                            // and logged below.
                            oDlgResult = oWindowTrayNotifierDaysViewModel.oNotifierDlgResult;
                        }
                        catch (Exception trayex)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_244, trayex);
                        }
                        finally
                        {
                            // Clearing the shared field means it holds a view model only while
                            // this thread's work is running.
                            oWindowTrayNotifierDays = null;
                            oWindowTrayNotifierDaysViewModel = null;
                        }
                    });
                    // SetApartmentState has to be called before Start, because the apartment state
                    // cannot be changed once the thread is running.
                    trayDayRemainingthread.SetApartmentState(ApartmentState.STA);
                    trayDayRemainingthread.Start();

                    break;

                // Like the days-remaining case, but it uses cUIThread.UIThread instead of
                // UIThreadAsync and passes no data to the window.
                case ePopupType.TrayNotifier:
                    Thread trayiconthread = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayNotifier oWindowTrayNotifier = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            // The window and its view model are created together inside the
                            // dispatcher delegate, and the view model is taken from the window's
                            // DataContext instead of being built here.
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                oWindowTrayNotifier = new TALREVIK.Views.TrayNG.WindowTrayNotifier();
                                this.oWindowTrayNotifierViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayNotifierViewModel)oWindowTrayNotifier.DataContext;
                                oWindowTrayNotifier.Show();
                            });
                            oDlgResult = oWindowTrayNotifierViewModel.oNotifierDlgResult;
                        }
                        catch (Exception trayex)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_244, trayex);
                        }
                        finally
                        {
                            oWindowTrayNotifier = null;
                            // This clears the field only this case assigns, so the next
                            // TrayNotifier call starts with no view model from an earlier window.
                            oWindowTrayNotifierViewModel = null;
                        }
                    });
                    trayiconthread.SetApartmentState(ApartmentState.STA);
                    trayiconthread.Start();
                    break;


                // This case starts no thread and runs on the caller's thread; the dialog result is
                // read there after the dispatcher call, so it becomes the method's return value.
                case ePopupType.Uninstall:

                    #region Uninstall

                    // The uninstall nag is shown only to trial users; for any other status the
                    // case does nothing and Continue is returned.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Trial)
                    {
                        TALREVIK.Views.NG.WindowUninstallNag oWindowUninstallNag = null;
                        TALREVIK.ViewModel.NG.WindowUninstallNagViewModel oWindowUninstallNagViewModel = null;
                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                oWindowUninstallNag = new TALREVIK.Views.NG.WindowUninstallNag();
                                oWindowUninstallNagViewModel = (TALREVIK.ViewModel.NG.WindowUninstallNagViewModel)oWindowUninstallNag.DataContext;
                                // ShowDialog is modal: it does not return until the window closes,
                                // so the result read below comes from the closed dialog.
                                oWindowUninstallNag.ShowDialog();
                            });
                            // If the delegate did not set the local view model, the null access
                            // throws, which is caught and logged, and Continue is kept.
                            oDlgResult = oWindowUninstallNagViewModel.oNotifierDlgResult;
                        }
                        catch (Exception e)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_245, e);
                        }
                        finally
                        {
                            oWindowUninstallNag = null;
                            oWindowUninstallNagViewModel = null;
                        }
                    }
                    #endregion
                    break;

                // Shows the discount teaser. The discount argument goes to the window's
                // constructor, and the window's DataContext then replaces the shared view-model
                // field.
                case ePopupType.TrayNotiferDis:
                    Thread trayNotifierDisthread = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayNotifierDiscount oWindowTrayNotifierDiscount = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                            {
                                if (oWindowTrayNotifierDiscountViewModel == null)
                                {
                                    oWindowTrayNotifierDiscountViewModel = new TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDiscountViewModel();
                                }
                                // Dis_50 is what ShowStartupPopups passes here; callers that leave
                                // the default pass Unknown.
                                oWindowTrayNotifierDiscount = new Views.TrayNG.WindowTrayNotifierDiscount(discount);
                                this.oWindowTrayNotifierDiscountViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayNotifierDiscountViewModel)oWindowTrayNotifierDiscount.DataContext;
                                oWindowTrayNotifierDiscount.Show();
                            });
                            oDlgResult = oWindowTrayNotifierDiscountViewModel.oNotifierDlgResult;
                        }
                        catch (Exception trayexc)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_246, trayexc);
                        }
                        finally
                        {
                            oWindowTrayNotifierDiscount = null;
                            oWindowTrayNotifierDiscountViewModel = null;
                        }
                    });
                    trayNotifierDisthread.SetApartmentState(ApartmentState.STA);
                    trayNotifierDisthread.Start();
                    break;

                // The toaster uses the activate-to window, which also receives the discount;
                // ShowStartupPopups passes Unknown for it.
                case ePopupType.StartupToaster2:
                    Thread trayNotifierToaster2 = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayActivateTo oWindowTrayActivateTo = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                            {
                                oWindowTrayActivateTo = new TALREVIK.Views.TrayNG.WindowTrayActivateTo(discount);
                                this.oWindowTrayActivateToViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayNotifierViewModel)oWindowTrayActivateTo.DataContext;
                                oWindowTrayActivateTo.Show();
                            });
                            oDlgResult = oWindowTrayActivateToViewModel.oNotifierDlgResult;
                        }
                        catch (Exception trayexc)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_246, trayexc);
                        }
                        finally
                        {
                            oWindowTrayActivateTo = null;
                            oWindowTrayActivateToViewModel = null;
                        }
                    });
                    trayNotifierToaster2.SetApartmentState(ApartmentState.STA);
                    trayNotifierToaster2.Start();
                    break;

                // Post-registration window opened as a modal dialog on the dispatcher; no result
                // is read back from it.
                case ePopupType.TrayNotifierSTPostReg:
                    Thread trayNotifierSTthreadpostreg = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayPostReg oWindowTrayPostReg = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                oWindowTrayPostReg = new TALREVIK.Views.TrayNG.WindowTrayPostReg();
                                TALREVIK.ViewModel.TrayNG.WindowTrayPostRegViewModel oWindowTrayPostRegViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayPostRegViewModel)oWindowTrayPostReg.DataContext;

                                // The tag reaches the view model only when it is a cCdnOrderParam;
                                // any other object, or null, leaves Tag unchanged.
                                if (tag != null && tag is cCdnOrderParam)
                                {
                                    oWindowTrayPostRegViewModel.Tag = (cCdnOrderParam)tag;
                                }


                                oWindowTrayPostReg.ShowDialog();
                            });
                        }
                        catch (Exception trayexc)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_246, trayexc);
                        }
                        finally
                        {
                            oWindowTrayPostReg = null;
                        }
                    });
                    trayNotifierSTthreadpostreg.SetApartmentState(ApartmentState.STA);
                    trayNotifierSTthreadpostreg.Start();
                    break;

                // Activation reminder, shown modally; the order tag is passed on through the
                // shared windowToShowModel field.
                case ePopupType.activationreminder:
                    Thread trayactivatereminderthread = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayActivate windowToShow = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                windowToShow = new TALREVIK.Views.TrayNG.WindowTrayActivate();
                                this.windowToShowModel = (TALREVIK.ViewModel.TrayNG.WindowTrayActRemViewModel)windowToShow.DataContext;

                                // The is check also rules out null, so the tag != null test before
                                // it is not needed for the result.
                                if (tag != null && tag is cCdnOrderParam)
                                {
                                    this.windowToShowModel.Tag = (cCdnOrderParam)tag;
                                }


                                windowToShow.ShowDialog();
                            });

                        }
                        catch (Exception GeneralException)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_247, GeneralException);
                        }
                        finally
                        {
                            windowToShow = null;
                            // The field is cleared only after the dialog closes and the dispatcher
                            // call has returned to this thread.
                            this.windowToShowModel = null;
                        }
                    });
                    trayactivatereminderthread.SetApartmentState(ApartmentState.STA);
                    trayactivatereminderthread.Start();
                    break;

                // Runs on the caller's thread with no new thread started; the window is kept above
                // other windows and is not modal.
                case ePopupType.PPINag:
                    TALREVIK.Views.NG.WindowPPINag oWindowPPINag = null;
                    TALREVIK.ViewModel.NG.WindowPPINagViewModel oWindowPPINagViewModel = null;

                    try
                    {
                        if (IsCloseOtherNags)
                        {
                            // Close all existing windows
                            cWindowsUtils.CloseOtherOpenWindows();
                        }

                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            oWindowPPINag = new TALREVIK.Views.NG.WindowPPINag();
                            oWindowPPINagViewModel = (TALREVIK.ViewModel.NG.WindowPPINagViewModel)oWindowPPINag.DataContext;
                            // The last scan status is loaded into the view model before Show, so
                            // the window displays it when it first appears.
                            oWindowPPINagViewModel.SetLastScanStatus();

                            oWindowPPINag.Topmost = true;
                            oWindowPPINag.Show();
                        });
                    }
                    catch (Exception e)
                    {
                        GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_247, e);
                    }
                    finally
                    {
                        oWindowPPINagViewModel = null;
                        oWindowPPINag = null;
                    }
                    break;




                // Device-detect toaster: the detected device info, when the tag holds one, goes
                // into the view model before the window is shown.
                case ePopupType.TrayNotifierDeviceDetect:
                    Thread trayDeviceDetectThread = new Thread(delegate ()
                    {
                        TALREVIK.Views.TrayNG.WindowTrayDeviceDetect windowToShow = null;

                        try
                        {
                            if (IsCloseOtherNags)
                            {
                                // Close all existing windows
                                cWindowsUtils.CloseOtherOpenWindows();
                            }

                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                windowToShow = new TALREVIK.Views.TrayNG.WindowTrayDeviceDetect();
                                windowToShow.Topmost = true;

                                // This local variable shares its name with the windowToShowModel
                                // field but hides it, so the field is not changed by this case.
                                TALREVIK.ViewModel.TrayNG.WindowTrayDeviceDetectViewModel windowToShowModel = (TALREVIK.ViewModel.TrayNG.WindowTrayDeviceDetectViewModel)windowToShow.DataContext;

                                if (tag != null && tag is BelbeRio.DriverLib.DetectedDeviceInfo)
                                {
                                    windowToShowModel.Tag = (BelbeRio.DriverLib.DetectedDeviceInfo)tag;
                                }


                                windowToShow.Show();
                            });

                        }
                        catch (Exception GeneralException)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_247, GeneralException);
                        }
                        finally
                        {
                            windowToShow = null;
                        }
                    });
                    trayDeviceDetectThread.SetApartmentState(ApartmentState.STA);
                    trayDeviceDetectThread.Start();
                    break;

                // Both upgrade cases run on the caller's thread and use UIThreadAsync; they read
                // no dialog result and return Continue.
                case ePopupType.CenterNotifierUpgrade:
                    TALREVIK.Views.NG.WindowTrialUpgradeNag oWindowTrialUpgradeNag = null;
                    TALREVIK.ViewModel.NG.WindowTrialUpgradeNagViewModel oWindowTrialUpgradeNagViewModel = null;

                    try
                    {
                        if (IsCloseOtherNags)
                        {
                            // Close all existing windows
                            cWindowsUtils.CloseOtherOpenWindows();
                        }

                        cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                        {
                            oWindowTrialUpgradeNag = new TALREVIK.Views.NG.WindowTrialUpgradeNag();
                            oWindowTrialUpgradeNagViewModel = (TALREVIK.ViewModel.NG.WindowTrialUpgradeNagViewModel)oWindowTrialUpgradeNag.DataContext;
                            oWindowTrialUpgradeNag.Show();
                        });
                    }
                    catch (Exception e)
                    {
                        GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_245, e);
                    }
                    finally
                    {
                        oWindowTrialUpgradeNag = null;
                        oWindowTrialUpgradeNagViewModel = null;
                    }
                    break;

                // Shows the upgrade information window; its view model is kept only in a local
                // variable that is cleared in finally.
                case ePopupType.CenterNotifierUpgradeInfo:
                    TALREVIK.Views.NG.WindowUpgradeInfo oWindowUpgradeInfo = null;
                    TALREVIK.ViewModel.NG.WindowUpgradeInfoViewModel oWindowUpgradeInfoViewModel = null;

                    try
                    {
                        if (IsCloseOtherNags)
                        {
                            // Close all existing windows
                            cWindowsUtils.CloseOtherOpenWindows();
                        }

                        cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                        {
                            oWindowUpgradeInfo = new TALREVIK.Views.NG.WindowUpgradeInfo();
                            oWindowUpgradeInfoViewModel = (TALREVIK.ViewModel.NG.WindowUpgradeInfoViewModel)oWindowUpgradeInfo.DataContext;
                            oWindowUpgradeInfo.Show();
                        });
                    }
                    catch (Exception e)
                    {
                        GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_245, e);
                    }
                    finally
                    {
                        oWindowUpgradeInfo = null;
                        oWindowUpgradeInfoViewModel = null;
                    }
                    break;
            }

            // Only the Uninstall case sets this value on the calling thread before it is returned.
            return oDlgResult;
        }



        /// <summary>
        /// Shows the registration popup
        /// </summary>
        /// <param name="oPopup">ePopupType used to check whether notifications are turned off</param>
        /// <param name="tag">Optional order details</param>
        /// <param name="bManualReg">Whether the registration is manual</param>
        /// <param name="IsCloseOtherNags">Close other open windows before showing the popup</param>
        /// <returns>eNotifierDlgResult</returns>
        public eNotifierDlgResult ShowRegistrationPopup(ePopupType oPopup, object tag = null, bool bManualReg = false, bool IsCloseOtherNags = true)
        {
            // Nothing reassigns this value later in the method, so ShowRegistrationPopup always
            // returns Continue.
            eNotifierDlgResult oDlgResult = TALREVIK.ViewModel.eNotifierDlgResult.Continue;

            if (App.oMainWindowReference == null) return oDlgResult;

            // oPopup is used only for this turn-off check; the window shown is always
            // WindowTrayPostReg, whatever the type.
            if (this.IsTurnOfNotification(oPopup) == true)
            {
                return oDlgResult;
            }


            // The outer try covers creating and starting the thread, and the inner try covers the
            // work the thread does.
            try
            {
                Thread trayNotifierSTthreadpostreg = new Thread(delegate ()
                {
                    TALREVIK.Views.TrayNG.WindowTrayPostReg windowToShow = null;

                    try
                    {
                        if (IsCloseOtherNags)
                        {
                            // Close all existing windows
                            cWindowsUtils.CloseOtherOpenWindows();
                        }

                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            windowToShow = new TALREVIK.Views.TrayNG.WindowTrayPostReg();
                            TALREVIK.ViewModel.TrayNG.WindowTrayPostRegViewModel oWindowTrayPostRegViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayPostRegViewModel)windowToShow.DataContext;
                            // bManualReg is set before the tag check, so it applies whether or not
                            // order details were passed.
                            oWindowTrayPostRegViewModel.bManualReg = bManualReg;
                            // With a cCdnOrderParam tag the order details are passed on; any other
                            // tag, or none, sets IsDirectPurchase to false.
                            if (tag != null && tag is cCdnOrderParam)
                            {
                                oWindowTrayPostRegViewModel.Tag = (cCdnOrderParam)tag;
                            }
                            else
                            {
                                oWindowTrayPostRegViewModel.IsDirectPurchase = false;
                            }


                            windowToShow.ShowDialog();
                        });
                    }
                    catch (Exception trayexc)
                    {
                        GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_248, trayexc);
                    }
                    finally
                    {
                        windowToShow = null;
                    }
                });
                trayNotifierSTthreadpostreg.SetApartmentState(ApartmentState.STA);
                trayNotifierSTthreadpostreg.Start();
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_248, e);
            }

            return oDlgResult;

        }

        /// <summary>
        /// Shows the popup for a realtime monitor event
        /// </summary>
        /// <param name="oRealtimeMonitorType">Type of the monitor</param>
        /// <param name="oInputData">Input Data object for passing on</param>
        /// <returns>TALREVIK.ViewModel.eNotifierDlgResult</returns>
        public eNotifierDlgResult ShowPopup(BelbeRio.Base.cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oInputData)
        {
            // Handles real-time monitor events; only ApplicationEventLog has a case, and any other
            // monitor type returns Continue.
            eNotifierDlgResult oDlgResult = TALREVIK.ViewModel.eNotifierDlgResult.Continue;

            try
            {
                // The early return is inside the try, so it returns Continue like the other early
                // exits.
                if (App.oMainWindowReference == null) return oDlgResult;

                switch (oRealtimeMonitorType)
                {
                    case BelbeRio.Base.cEnumsAll.eRealtimeMonitorType.ApplicationEventLog:
                        TALREVIK.Views.TrayNG.WindowTrayAppEventMonitor oWindowTrayAppEventMonitor = null;
                        TALREVIK.ViewModel.TrayNG.WindowTrayAppEventMonitorViewModel oWindowTrayAppEventMonitorViewModel = null;

                        try
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                oWindowTrayAppEventMonitor = new TALREVIK.Views.TrayNG.WindowTrayAppEventMonitor();
                                oWindowTrayAppEventMonitorViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayAppEventMonitorViewModel)oWindowTrayAppEventMonitor.DataContext;
                                // The as cast gives null when oInputData is some other type, so
                                // ResetData can receive null.
                                oWindowTrayAppEventMonitorViewModel.ResetData(oInputData as BelbeRio.Shields.cApplicationEventLogDetail);
                                oWindowTrayAppEventMonitor.Show();
                            });
                            // The result is read on the caller's thread, as in the Uninstall case;
                            // with UIThread this is the window's view-model state after Show.
                            oDlgResult = oWindowTrayAppEventMonitorViewModel.oNotifierDlgResult;
                        }
                        catch (Exception e)
                        {
                            GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_249, e);
                        }
                        finally
                        {
                            oWindowTrayAppEventMonitor = null;
                            oWindowTrayAppEventMonitorViewModel = null;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The monitor type's text is appended to the log message, which shows the event
                // kind that failed.
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_251 + oRealtimeMonitorType.ToString(), e);
            }

            return oDlgResult;
        }


        /// <summary>
        /// Shows online upgrade notification
        /// </summary>
        /// <param name="oOfferUpdateDetails">Offer details</param>
        /// <param name="oNotificaionShown">Details pertaining to the offer</param>
        public void ShowOnlineNotification(BelbeRio.Upgrader.Notifier oOfferUpdateDetails, BelbeRio.Upgrader.NotifiyShown oNotificaionShown)
        {
            // Writes a log entry and then opens the offer window with the offer and its
            // shown-count details; a null offer throws at UpgradeName, and that is caught and
            // logged.
            try
            {
                // Log
                GlobalObjects.AppLogger.WriteLogVerbose(GlobalObjects.INT_TEXT_252, new object[] { oOfferUpdateDetails.UpgradeName });


                // The window is created on the application dispatcher, because WPF windows must be
                // created on a dispatcher thread.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    TALREVIK.Views.TrayNG.WindowTrayNotifierWeb oNotifierWeb = new TALREVIK.Views.TrayNG.WindowTrayNotifierWeb(oOfferUpdateDetails, oNotificaionShown);
                    oNotifierWeb.Show();
                });

            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_253, oException);
            }
        }

        /// <summary>
        /// Downloads the Setup File in the specified location
        /// </summary>
        /// <param name="sDownloadUrl">Url of the setup to download</param>
        /// <param name="sDownloadDir">Location to save the setup file</param>
        /// <param name="sParams">Parameters to pass the Executable</param>
        /// <returns>Download status</returns>
        public BelbeRio.Upgrader.eDownloadStatus DowloadFile(string sDownloadUrl, string sDownloadDir = null, string sParams = null)
        {
            // NotStarted is returned if anything throws before the download finishes; once the
            // download has run, its status is returned even if running the file then fails.
            BelbeRio.Upgrader.eDownloadStatus oDownloadStatus = BelbeRio.Upgrader.eDownloadStatus.NotStarted;

            try
            {
                BelbeRio.Upgrader.DownloadManager oDownloadManager = new BelbeRio.Upgrader.DownloadManager();

                // Get file name
                string sFileName = GlobalObjects.INT_TEXT_254;
                // The file name is the part of the URL after the last occurrence of INT_TEXT_255;
                // the +1 skips one character at that position. If the separator is absent, the
                // default name INT_TEXT_254 is kept.
                if (sDownloadUrl.LastIndexOf(GlobalObjects.INT_TEXT_255) > -1)
                {
                    sFileName = sDownloadUrl.Substring(sDownloadUrl.LastIndexOf(GlobalObjects.INT_TEXT_255) + 1);
                }

                // A null sDownloadDir falls back to GlobalObjects.GetOffSavePath().
                string localSavePath = System.IO.Path.Combine((sDownloadDir ?? GlobalObjects.GetOffSavePath()), sFileName);

                // The upgrade object carries the save path, source URL and run parameters to the
                // download manager, and later to RunProcess.
                BelbeRio.Upgrader.cUpgrade oUpgrade = new BelbeRio.Upgrader.cUpgrade()
                {
                    LocalSavePath = localSavePath,
                    UpgradeUrl = sDownloadUrl,
                    ExeParams = sParams
                };

                // Download
                oDownloadStatus = oDownloadManager.DownloadResumableFile(oUpgrade, false, false, false);

                // The file is run only when the download reports Success and the file is also on
                // disk; otherwise the URL is logged and nothing is run.
                if ((oDownloadStatus == BelbeRio.Upgrader.eDownloadStatus.Success) && (System.IO.File.Exists(oUpgrade.LocalSavePath)))
                {
                    // Run process
                    GlobalObjects.oHelper.RunProcess(oUpgrade.LocalSavePath, GlobalObjects.PrepaireExeParam(oUpgrade.ExeParams), true, true, true);
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(GlobalObjects.INT_TEXT_256, new object[] { sDownloadUrl });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_257, ex);
            }

            return oDownloadStatus;
        }


        /// <summary>
        /// Tracks and Downloads the update file
        /// </summary>
        /// <param name="_Offer">Offer details</param>
        /// <param name="trackview">Optional Parameter</param>
        /// <param name="trackaccept">Optional Parameter</param>
        public void DowloadFile(BelbeRio.Upgrader.Notifier _Offer, bool trackview = true, bool trackaccept = true)
        {
            // Downloads the file at the offer's click URL and runs it. Because this changes
            // UpgradeUrl and LocalSavePath on the caller's Notifier, the caller sees the new
            // values.
            DownloadManager m_oDownloadManager = null;

            try
            {
                m_oDownloadManager = new BelbeRio.Upgrader.DownloadManager();

                // Set the url 
                _Offer.UpgradeUrl = _Offer.NotifierUrlOnClick;

                // Get File Name
                string filename = GlobalObjects.INT_TEXT_258;
                // The file name is taken in the same way as in the string overload, but with
                // INT_TEXT_258 as the default name.
                if (_Offer.UpgradeUrl.LastIndexOf(GlobalObjects.INT_TEXT_255) > -1)
                    filename = _Offer.UpgradeUrl.Substring(_Offer.UpgradeUrl.LastIndexOf(GlobalObjects.INT_TEXT_255) + 1);

                // Get Path
                string sFolder = GlobalObjects.GetOffSavePath();
                _Offer.LocalSavePath = System.IO.Path.Combine(sFolder, filename);

                // Log
                GlobalObjects.AppLogger.WriteLogVerbose(GlobalObjects.INT_TEXT_259, new object[] { _Offer.NotifierUrlOnClick });

                // Download
                eDownloadStatus eStatus = m_oDownloadManager.DownloadResumableFile(_Offer, false, false, false);

                // The same two conditions as in the other overload apply here: status Success and
                // a file at LocalSavePath.
                if ((eStatus == BelbeRio.Upgrader.eDownloadStatus.Success) && (System.IO.File.Exists(_Offer.LocalSavePath)))
                {
                    GlobalObjects.oHelper.RunProcess(_Offer.LocalSavePath, GlobalObjects.PrepaireExeParam(_Offer.ExeParams), true, true, true);
                }
                else
                {
                    // Log
                    GlobalObjects.AppLogger.WriteLogVerbose(GlobalObjects.INT_TEXT_259, new object[] { _Offer.NotifierUrlOnClick });
                }
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException(GlobalObjects.INT_TEXT_260, oException);
            }
            finally
            {
                // Nothing is returned; success or failure can be learned only from the log.
                m_oDownloadManager = null;
            }
        }



        /// <summary>
        /// Fires the Pixel that needs to be tracked
        /// </summary>
        /// <param name="_Offer">Offer to be processed</param>
        /// <param name="_oOfferShown">Offer show count object class</param>
        /// <param name="nType">Type of the url to fire</param>
        public void FirePixelInWeb(BelbeRio.Upgrader.Notifier _Offer, BelbeRio.Upgrader.NotifiyShown _oOfferShown, eUrlType nType)
        {
            // url stays empty until a branch below sets it, so a failure before that point logs an
            // empty URL.
            string url = "";

            // Used when no shown-count object is given; otherwise the count from _oOfferShown is
            // used.
            int nNoOfTimesShown = 1;
            bool isProcess = false;

            try
            {
                // A null offer, or an empty URL for the chosen type, ends the method without a
                // request or a log entry.
                if (_Offer == null)
                {
                    return;
                }

                if (_oOfferShown != null)
                    nNoOfTimesShown = _oOfferShown.NoOfTimesShown;

                // ViewPixel and AcceptPixel send a background HTTP request, while OpenInBrowser
                // opens the click URL through the shell instead.
                if (nType == eUrlType.ViewPixel)
                {
                    if (string.IsNullOrEmpty(_Offer.TrackViewUrl))
                    {
                        return;
                    }

                    url = _Offer.TrackViewUrl;
                }
                else if (nType == eUrlType.AcceptPixel)
                {
                    if (string.IsNullOrEmpty(_Offer.TrackAcceptedUrl))
                    {
                        return;
                    }

                    url = _Offer.TrackAcceptedUrl;
                }
                else if (nType == eUrlType.OpenInBrowser)
                {
                    if (string.IsNullOrEmpty(_Offer.NotifierUrlOnClick))
                    {
                        return;
                    }

                    url = _Offer.NotifierUrlOnClick;
                    isProcess = true;
                }

                // A null AppendParams counts as true, so parameters are appended unless the offer
                // sets the flag to false.
                if (_Offer.AppendParams ?? true)
                {
                    string strPixelUrl = url;

                    // Builds the buy-now URL, calls AddQuery with INT_TEXT_261 and the shown
                    // count, and takes the query; Uri.Query begins with '?', which Substring(1)
                    // removes.
                    string filterStringCryp = new Uri(GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), false)).AddQuery(GlobalObjects.INT_TEXT_261, nNoOfTimesShown.ToString()).Query.Substring(1);

                    // Writes each encoded colon's percent sign as %25, so one later decoding step
                    // gives back %3A and not a bare colon.
                    filterStringCryp = filterStringCryp.Replace("%3A", "%253A");

                    // Pixel requests encode the whole query again so that it travels as one value;
                    // browser opens leave it unencoded.
                    if (!isProcess)
                        filterStringCryp = System.Web.HttpUtility.UrlEncode(filterStringCryp);

                    // The query text is joined directly to the tracking URL, and this line adds no
                    // '?' or '&' between them.
                    url = strPixelUrl + filterStringCryp;
                }

                if (!isProcess)
                {
                    //Make the request
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    // GetResponse throws on an HTTP error status, which sends control to the catch
                    // block and skips the success log.
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                    httpWebResponse.GetResponseStream().Dispose();
                }
                else
                {
                    // On .NET Framework, Process.Start with a URL hands it to the shell, which
                    // opens the default browser.
                    System.Diagnostics.Process.Start(url);
                }


                // A verbose entry with the URL type and the final URL is written only when the
                // request or the browser launch succeeded.
                GlobalObjects.AppLogger.WriteLogVerbose(GlobalObjects.INT_TEXT_262, new object[] { nType, url });

            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException(string.Format(GlobalObjects.INT_TEXT_263, url), oException);
            }


        }

        /// <summary>
        /// The popup kinds accepted by ShowPopup, IsTurnOfNotification and ShowRegistrationPopup.
        /// </summary>
        public enum ePopupType
        {
            TrayNotifierDayRemaining,
            TrayNotifier,
            Settings,
            Uninstall,
            UninstallNoPhone,
            TrayNotiferDis,
            TrayNotifierBkp,
            TrayNotifierST,
            TrayNotifierCT,
            NotifierBkp2,
            StartupToaster2,
            TrayNotifierSTPostReg,
            activationreminder,
            activationreminder1,
            TrayNotifierDeviceDetect,
            CenterNotifierUpgrade,
            CenterNotifierUpgradeInfo,
            PPINag,
            CenterNotifierUG
        }

        /// <summary>
        /// Actionable popup
        /// </summary>
        public enum eNagType
        {
            Trial,
            Clean,
            Exit,
            Aboutus,
            RegisterKey,
            CTA //Please Activate to continue using the protection
        }

        /// <summary>
        /// The numbers are set explicitly; FirePixelInWeb compares against these three names, and
        /// any other value leaves the URL empty.
        /// </summary>
        public enum eUrlType
        {
            ViewPixel = 1,
            AcceptPixel = 2,

            OpenInBrowser = 3
        }

        #endregion

    }
}
