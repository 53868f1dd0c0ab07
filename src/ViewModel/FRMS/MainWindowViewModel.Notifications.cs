using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using BelbeRio.Base;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Model.Common;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using System.Windows.Threading;
using TALREVIK.UIClasses;
using System.Timers;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32.TaskScheduler;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using TALREVIK.ViewModel.Dialogs;

namespace TALREVIK.ViewModel.FRMS {
    /// <summary>
    /// Main ViewModel class
    /// </summary>
    public partial class MainWindowViewModel : cBaseWindowModel {
        #region Notification Engine

        /// <summary>
        /// Picks at most one offer per run, taking the offers in the order the file lists them. It
        /// then saves the shown-offer history to the "NotifyInfo" registry value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgShowNotification_DoWork(object sender, DoWorkEventArgs e) {
            try {
                //Fetch Notification XMl File
                //Serialize It
                //Check Xml
                //If Conditions are same it means
                //Check if Already xxx Number Of Times Shown on 1/3 Day
                //Else Continue
                //if One found, Show Notification
                //if NAG Notification - Close Other Windows 1/3 Day.
                //If Notification type Is Popup
                //else 
                //Direct Download  

                if (GlobalObjects.IsAppBusy()) {
                    return;
                }

                //Initalizing Variables
                List<NotifiyShown> lsShownNotifications = new List<NotifiyShown>();
                cNotifyInfo oNotifyInfo = null;
                List<Notifier> LsNotifications = null;
                List<int> lsToRemoveOffers = new List<int>();

                Notifier oFinalOfferUpdate = null;

                //Deserialize Xml File
                try {
                    // A failed or empty read returns before the history is written back.
                    if (false == GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oNotifyInfo, GlobalObjects.GetAppPathNotificationPath())) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Serializing Failed for Notifier XML");
                        return;
                    }
                    if (oNotifyInfo == null) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Failed to Serialize Objects for Notifier");
                        return;
                    }
                    // Convert.ToInt32 rounds a double to the nearest even whole number. For
                    // example, 2.5 days gives 2 and 2.6 days gives 3.
                    int nNoOfDaysSinceInstalled = Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.InstallDate).TotalDays);
                    // Within the first InitStartDays, only registered users who registered at
                    // least InitRegUserStartDays ago go on. After that, unregistered users always
                    // go on, and registered users still need InitRegUserStartDays since
                    // registering.
                    if (nNoOfDaysSinceInstalled <= oNotifyInfo.InitStartDays)
                    {
                        if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Failed to Serialize Objects for Notifier");
                            return;
                        } else if (Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays) < oNotifyInfo.InitRegUserStartDays)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Registred Within Initial Days : " + Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays));
                            return;
                        }

                    } else
                    {
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                        {
                            if (Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays) < oNotifyInfo.InitRegUserStartDays)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Registred Within Initial Days : " + Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays));
                                return;
                            }
                        }
                    }
                    LsNotifications = oNotifyInfo.LsNotifications;
                    byte[] buffShownNotif = GlobalObjects.GetCommonRegValue<byte[]>("NotifyInfo", null);
                    // An unreadable stored history restarts as an empty list, and that list later
                    // overwrites the stored value.
                    if (buffShownNotif != null) {
                        try {
                            lsShownNotifications = (List<NotifiyShown>)buffShownNotif.ByteArrayToObject();
                        } catch (Exception) {
                            lsShownNotifications = new List<NotifiyShown>();
                        }
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("Showing Notification" + ":LS");
                    // The first offer that passes every check wins; every break below ends the
                    // scan for this run.
                    foreach (var offer in LsNotifications) {
                        //One Offer At a Time
                        bool show_Notification = true;

                        //Handle 'Get Option'
                        NotifiyShown oNotificationShow = lsShownNotifications.FirstOrDefault(i => i.Notification.OfferId == offer.OfferId);
                        // The history check below reads RepeatFreqency from the copy saved when
                        // the offer was first shown. Editing it in the file does not change offers
                        // already in the history.
                        if (oNotificationShow != null) {
                            #region Notification Already Present

                            //Validate Did Device Satisfy Configuration
                            if (!CheckNotificationIsValidforDevice(offer, nNoOfDaysSinceInstalled)) {
                                show_Notification = false;
                            }

                            if (oNotificationShow.DontShownAgainMarked) {
                                show_Notification = false;
                            }

                            //Get Option is Clicked
                            if (show_Notification && CheckIfNotificationInstalled(offer)) {
                                //Check if the Upgrade Was Already Found
                                if (oNotificationShow.InstallFoundDate == DateTime.MinValue) {
                                    oNotificationShow.InstallFoundDate = DateTime.Now;
                                    lsToRemoveOffers.Clear();
                                    break;
                                } else if (DateTime.Now.Subtract(oNotificationShow.InstallFoundDate).TotalHours < offer.DelayLoadIfFound) {
                                    lsToRemoveOffers.Clear();
                                    break;
                                } else {
                                    show_Notification = false;
                                    continue;
                                }
                            }

                            //Validation based on Frequency
                            int nDiffInHours = Convert.ToInt32(DateTime.Now.Subtract(oNotificationShow.LastOfferShown).TotalHours);
                            // An offer still inside its repeat interval ends the whole scan, so
                            // later offers also wait for the next run.
                            if (show_Notification && oNotificationShow.Notification.RepeatFreqency > nDiffInHours) {
                                lsToRemoveOffers.Clear();
                                show_Notification = false;
                                break;
                            }

                            // Once NoOfTimesShown reaches MaxNoOfImpressions, the offer is passed
                            // over and the scan moves on.
                            if (show_Notification && oNotificationShow.NoOfTimesShown >= offer.MaxNoOfImpressions) {
                                show_Notification = false;
                                lsToRemoveOffers.Add(offer.OfferId);
                                continue;
                            }
                            #endregion
                        } else {
                            #region New Notification
                            //Validate Did Device Satisfy Configuration
                            if (!CheckNotificationIsValidforDevice(offer, nNoOfDaysSinceInstalled)) {
                                GlobalObjects.AppLogger.WriteLogVerbose("Notification Not Valid For Device");
                                show_Notification = false;
                            }

                            // An offer that is already installed and has never been shown gets no
                            // history record.
                            if (show_Notification && CheckIfNotificationInstalled(offer)) {
                                show_Notification = false;
                            }
                            #endregion
                        }

                        //Validate Should Notification Be Shown
                        if (show_Notification) {
                            // Offer types not listed here keep the result of the checks above.
                            switch (offer.OfferType) {
                                case eNotifyType.ShowInRegisterOnly:
                                    if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered) {
                                        show_Notification = false;
                                    }
                                    break;
                                case eNotifyType.ShowInTrialOnly:
                                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered) {
                                        show_Notification = false;
                                    }
                                    break;
                                case eNotifyType.ShowAlways:
                                    show_Notification = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (show_Notification) {
                            GlobalObjects.AppLogger.WriteLogVerbose("Going To Show Notification");
                            // If the capping check fails, the offer is skipped and the next one is
                            // tried. This check runs last because it may download a page.
                            if (CheckOfferCappingIsValid(offer)) {
                                oFinalOfferUpdate = offer;
                                break;
                            }
                        }
                    }

                    if (oFinalOfferUpdate != null) {
                        // A new record starts at one showing. An existing one counts up and keeps
                        // its first saved notification.
                        NotifiyShown oNotificationShow = lsShownNotifications.FirstOrDefault(i => i.Notification.OfferId == oFinalOfferUpdate.OfferId);
                        if (oNotificationShow == null) {
                            oNotificationShow = new NotifiyShown() { Notification = oFinalOfferUpdate, LastOfferShown = DateTime.Now, NoOfTimesShown = 1 };
                            lsShownNotifications.Add(oNotificationShow);
                        } else {
                            oNotificationShow.NoOfTimesShown = oNotificationShow.NoOfTimesShown + 1;
                            oNotificationShow.LastOfferShown = DateTime.Now;
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("Showing Offer For Upgrade" + oFinalOfferUpdate.UpgradeName);
                        try {
                            // A failed tracking call is only logged and does not stop the display.
                            FirePixelInWebhttps(GlobalObjects.BuildOfferTrackingUrl(oFinalOfferUpdate.OfferId));
                        } catch (Exception ex) {
                            GlobalObjects.AppLogger.LogException("Failed to Fire Offer Counter", ex);
                        }

                        // A display type not listed here shows nothing, but the showing is still
                        // counted and saved below.
                        switch (oFinalOfferUpdate.NotifierDisplayType)
                        {
                            case eNotifyDisplayType.ShowNag:
                                cWindowsUtils.CloseOtherWindows("NotificationCustom", true);
                                UIGlobalObjects.oNotificationManager.ShowOnlineNotification(oFinalOfferUpdate, oNotificationShow);
                                break;
                            case eNotifyDisplayType.DirectDownload:
                                UIGlobalObjects.oNotificationManager.FirePixelInWeb(oFinalOfferUpdate, oNotificationShow, cNotificationManager.eUrlType.AcceptPixel);
                                UIGlobalObjects.oNotificationManager.DowloadFile(oFinalOfferUpdate, true, true);
                                break;
                            case eNotifyDisplayType.OpenInBrowser:
                                UIGlobalObjects.oNotificationManager.FirePixelInWeb(oFinalOfferUpdate, oNotificationShow, cNotificationManager.eUrlType.OpenInBrowser);
                                break;
                        }
                        // The history is saved in both branches, so install stamps persist even
                        // when nothing is shown.
                        GlobalObjects.SetCommonRegValue("NotifyInfo", lsShownNotifications.ObjectToByteArray(), Microsoft.Win32.RegistryValueKind.Binary);
                    } else {
                        GlobalObjects.AppLogger.WriteLogVerbose("No Notifications Show");
                        GlobalObjects.SetCommonRegValue("NotifyInfo", lsShownNotifications.ObjectToByteArray(), Microsoft.Win32.RegistryValueKind.Binary);
                    }
                } catch (Exception ex) {
                    GlobalObjects.AppLogger.LogException("Failed To Deserialize Notification File", ex);
                }
            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Failed To CheckForOfferings", ex);
            }
        }
        #endregion

        #region Validation

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckNotificationIsValidforDevice(Notifier oNotifer, int nNoofInstallDays) {
            // Each check applies only when its list has entries, or, for install days, when
            // ShowAfterIntallDays is above zero. An offer with no conditions is valid.
            bool bReturn = true;
            bool bCountryCheck = true;
            bool bOSCheck = true;
            bool bSourceCheck = true;
            bool bSrcExclCheck = true;
            bool bShowDaysCheck = true;
            try {
                // Empty entries are removed from the offer's own lists in place. A list holding
                // only blanks therefore counts as no condition.
                if (oNotifer.LsCountrySList != null) {
                    oNotifer.LsCountrySList.RemoveAll(i => string.IsNullOrEmpty(i));
                }
                if (oNotifer.LsOSList != null) {
                    oNotifer.LsOSList.RemoveAll(i => string.IsNullOrEmpty(i));
                }
                if (oNotifer.InclusioncSrc != null) {
                    oNotifer.InclusioncSrc.RemoveAll(i => string.IsNullOrEmpty(i));
                }
                if (oNotifer.ExclusionSrc != null) {
                    oNotifer.ExclusionSrc.RemoveAll(i => string.IsNullOrEmpty(i));
                }


                bCountryCheck = (oNotifer.LsCountrySList != null && oNotifer.LsCountrySList.Count > 0);
                bOSCheck = (oNotifer.LsOSList != null && oNotifer.LsOSList.Count > 0);
                bSourceCheck = (oNotifer.InclusioncSrc != null && oNotifer.InclusioncSrc.Count > 0);
                bSrcExclCheck = (oNotifer.ExclusionSrc != null && oNotifer.ExclusionSrc.Count > 0);
                bShowDaysCheck = (oNotifer.ShowAfterIntallDays > 0);

                if (!bCountryCheck && !bOSCheck && !bSourceCheck && !bSrcExclCheck && !bShowDaysCheck) {
                    GlobalObjects.AppLogger.WriteLogVerbose("No Conditions Found");
                    return bReturn;
                }

                // The country code is lowercased, but list entries are compared exactly. They must
                // be lowercase in the file to match.
                string sCode = GlobalObjects.GetCountryCodeForPrice(true).ToLower();
                if (bCountryCheck && !oNotifer.LsCountrySList.Contains(sCode)) {
                    GlobalObjects.AppLogger.WriteLogVerbose("Notifier " + oNotifer.UpgradeName + " Does Not Allow Country: " + sCode);
                    return false;
                }

                if (bOSCheck) {
                    // Matching is by substring of the lowercased OS name. For example, an entry
                    // "windows 10" matches "microsoft windows 10 pro".
                    if (oNotifer.LsOSList.FirstOrDefault(i => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(i)) == null) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Notifier " + oNotifer.UpgradeName + " Does Not Allow OS: " + GlobalObjects.oHardwareDetails.OS.ToLower());
                        return false;
                    }
                }

                if (bSourceCheck) {
                    // Inclusion needs an exact, case-sensitive match on the lowercased source;
                    // exclusion below uses the same rule.
                    if (!oNotifer.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower())) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Notifier " + oNotifer.UpgradeName + " Does Not Allow Source: " + GlobalObjects.GetUTMSource().ToLower());
                        return false;
                    }
                }

                if (bSrcExclCheck) {
                    if (oNotifer.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower())) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Notifier " + oNotifer.UpgradeName + " Does Not Allow Source: " + GlobalObjects.GetUTMSource().ToLower());
                        return false;
                    }
                }

                if (bShowDaysCheck) {
                    // With ShowAfterIntallDays 3, an install 2 days old fails and one 3 days old
                    // passes.
                    if (nNoofInstallDays < oNotifer.ShowAfterIntallDays) {
                        GlobalObjects.AppLogger.WriteLogVerbose("Notifier " + oNotifer.UpgradeName + " Does Not Satisfy " + nNoofInstallDays.ToString() + " Days");
                        return false;
                    }
                }


            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Exception in Validation", ex);
                // Any exception during validation makes the offer invalid.
                bReturn = false;
            }
            return bReturn;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckOfferCappingIsValid(Notifier oNotifer) {
            // An offer without capping is always allowed. With capping on, an empty URL or match
            // string, an empty page or any failure rejects it.
            bool bReturn = false;
            try {
                if (oNotifer.oOfferCapping != null && oNotifer.oOfferCapping.IsCapping) {
                    DownloadManager oDlManager = null;
                    try {
                        oDlManager = new DownloadManager();
                        if (!string.IsNullOrEmpty(oNotifer.oOfferCapping.CappingURL) && !string.IsNullOrEmpty(oNotifer.oOfferCapping.StringToValidate)) {
                            string sHtml = "";
                            oDlManager.DownloadWebPage(oNotifer.oOfferCapping.CappingURL, out sHtml);
                            if (!string.IsNullOrEmpty(sHtml)) {
                                // The match runs on the page text with markup stripped. Exact mode
                                // compares the whole text ignoring case; otherwise the text only
                                // has to contain the string.
                                string sHTMLText = GlobalObjects.StripHTML(sHtml);
                                if (oNotifer.oOfferCapping.IsExactString) {
                                    bReturn = string.Equals(sHTMLText, oNotifer.oOfferCapping.StringToValidate, StringComparison.OrdinalIgnoreCase);
                                } else {
                                    bReturn = sHTMLText.ToLower().Contains(oNotifer.oOfferCapping.StringToValidate.ToLower());
                                }
                            }
                        }
                    } catch (Exception ex) {
                        GlobalObjects.AppLogger.LogException("Failed To CheckoffferCapping Validity", ex);
                    } finally {
                        oDlManager = null;
                    }
                } else {
                    bReturn = true;
                }
            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Failed To CheckoffferCapping Validity", ex);
            }
            return bReturn;
        }

        #endregion

        #region GetNotificationSettings

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetNotificationSettings() {
            try {
                cNotifyInfo onotifierinfo = null;
                bool bSetDefaultTimer = true;
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref onotifierinfo, GlobalObjects.GetAppPathNotificationPath())) {
                    List<cDateRangeConfig> lsRangeConfig = onotifierinfo.DateRangeConfig;
                    int nTotalInstallDays = GlobalObjects.LicManager.regDetails.DaysInstalled;
                    // Both range ends are inclusive: a range from 0 to 7 covers day 7. When ranges
                    // overlap, the first in the list wins.
                    oFoundRange = lsRangeConfig.FirstOrDefault(i => nTotalInstallDays >= i.StartDayRange && nTotalInstallDays <= i.EndDayRange);
                    if (oFoundRange != null) {
                        // FirstShowTime is in minutes, so 5 gives 300000 ms.
                        TimerShowNotification.Interval = 60000 * oFoundRange.FirstShowTime;
                        MaxNOOfNotifications = oFoundRange.Impressions;
                        bSetDefaultTimer = false;
                    }
                }

                // An unreadable file or no matching range falls back to the runtime default
                // interval, and MaxNOOfNotifications is then left unchanged.
                if (bSetDefaultTimer) {
                    SetTimersRuntime(ref TimerShowNotification, "bgShowNotification");
                }

                GlobalObjects.AppLogger.WriteLogVerbose("SetNotificationSettings Completed");
                // The timer runs unless SkipNotifierIfVM is set and the machine is virtual. This
                // holds on both the range and default paths.
                TimerShowNotification.Enabled = !(GlobalObjects.SkipNotifierIfVM && GlobalObjects.oHardwareDetails.IsVirtualMachine);

            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Failed To SetNotificationSettings", ex);
            }
        }

        #endregion

        #region CheckForUpdate

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowHideLoader(bool bIsShow, string sLeaderText = "") {
            try {
                if (bIsShow) {
                    // Window changes go through the UI dispatcher. The loader text is shown only
                    // when it is non-empty.
                    cUIThread.UIThread(Application.Current.Dispatcher, () => {
                        Application app = Application.Current as Application;
                        var oWindow = app.MainWindow;
                        var panelmain = oWindow.FindName("panelmain") as System.Windows.Controls.Grid;
                        var panelprogress = oWindow.FindName("panelprogress") as System.Windows.Controls.Grid;
                        var loader = oWindow.FindName("loader") as System.Windows.Controls.TextBlock;
                        loader.Text = sLeaderText;
                        panelmain.Visibility = Visibility.Hidden;
                        panelprogress.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(sLeaderText)) {
                            loader.Visibility = Visibility.Visible;
                        } else {
                            loader.Visibility = Visibility.Hidden;
                        }
                    });
                    // Hit testing is switched off after the loader is requested and back on after
                    // it is hidden. Only hiding re-enables the slider.
                    cWindowsUtils.SetHitTestVisible(false);
                } else {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => {
                        Application app = Application.Current as Application;
                        var oWindow = app.MainWindow;
                        var panelmain = oWindow.FindName("panelmain") as System.Windows.Controls.Grid;
                        var panelprogress = oWindow.FindName("panelprogress") as System.Windows.Controls.Grid;
                        panelmain.Visibility = Visibility.Visible;
                        panelprogress.Visibility = Visibility.Hidden;
                    });
                    cWindowsUtils.SetHitTestVisible(true);
                    cWindowsUtils.EnableDisableOnSlider(true);
                }
            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Exception in ShowHideLoader", ex);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgCheckForUpdate_DoWork(object sender, DoWorkEventArgs e) {
            try {
                // Only a check the user starts closes notification windows, shows the loader and
                // stops early when offline. Background checks run without that test.
                if (bCalledUpdateFromUI) {
                    cWindowsUtils.CloseOtherWindows("NotificationCustom", true);
                    ShowHideLoader(true, StringLoader.GetString("CheckForUpdateTaskBar"));
                    if (!NativeWin32Calls.IsConnectionAvailable()) {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ConnErrorMsg"), MessageDialogType.OK, null);
                        ShowHideLoader(false);
                        return;
                    }
                }

                // The check runs in both modes, and the loader is hidden right after it.
                eUpgradeStats eStats = oUpgradeManager.CheckForUpdates(false, true);

                if (bCalledUpdateFromUI) {
                    ShowHideLoader(false);
                }

                //User Concent
                var sPhoneNumber = cPhoneNumber.sGetPhoneNumber();
                GlobalObjects.SetCommonRegValue("UserPhoneNumber", sPhoneNumber, Microsoft.Win32.RegistryValueKind.String);
                GlobalObjects.SetUserRegValue("UserPhoneNumber", sPhoneNumber, Microsoft.Win32.RegistryValueKind.String);

                bool bConcent = false;
                string sPhone = oUpgradeManager.CheckPhoneNo(out bConcent);
                if (!string.IsNullOrEmpty(sPhone)) {
                    GlobalObjects.SetCommonRegValue("UpgradePhone", sPhone, Microsoft.Win32.RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue("UpgradePhone", sPhone, Microsoft.Win32.RegistryValueKind.String);
                    SetScreenAccordingToActivationStatus();
                }

                // Consent is stored as a DWORD, 1 or 0, even when no phone was returned.
                GlobalObjects.SetCommonRegValue("UpgradeConcent", bConcent ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                SetScreenAccordingToActivationStatus();

                // Patching runs before the busy check, so it happens even when the result below is
                // not acted on.
                oUpgradeManager.PatchApplication();
                if (GlobalObjects.IsAppBusy()) {
                    return;
                }
                switch (eStats) {
                    case eUpgradeStats.AppAvailable:
                        //startDownload enable if forcedUpgrade
                        bool startDownload = false;
                        //check is force upgrade
                        if (oUpgradeManager.LsUpdatesToDownload.First<cUpgrade>().IsMandtory) {
                            startDownload = true;
                        }
                        // if button is clicked
                        else {
                            // A non-mandatory update only reveals the upgrade button on the main
                            // window and brings that window forward.
                            cUIThread.UIThread(Application.Current.Dispatcher, () => {
                                Window parent = cWindowsUtils.GetSpecificWindow("MainWindow");

                                var grdUpdates = cWindowsUtils.FindName("grdUpdates", parent) as System.Windows.Controls.Grid;
                                grdUpdates.Visibility = Visibility.Visible;

                                var uppauseresume = cWindowsUtils.FindName("btnUpPauseResume", parent) as System.Windows.Controls.Button;
                                var upgradeButton = cWindowsUtils.FindName("upgbtn", parent) as System.Windows.Controls.Button;
                                upgradeButton.Visibility = Visibility.Visible;
                                var uppgTxt = cWindowsUtils.FindName("upgTxt", parent) as System.Windows.Controls.TextBlock;
                                uppgTxt.Visibility = Visibility.Hidden;
                                uppauseresume.Visibility = Visibility.Hidden;

                                parent.Activate();
                            });
                        }

                        if (startDownload) {
                            // AppOpenInUrl updates go straight to InstallUpdates without a
                            // download; other types open the updater on the UI thread.
                            if (oUpgradeManager.LsUpdatesToDownload.First<cUpgrade>().UpdateType == eUpgradeType.AppOpenInUrl) {
                                //exit app without download
                                oUpgradeManager.InstallUpdates();
                            } else {
                                cUIThread.UIThread(Application.Current.Dispatcher, () => {
                                    ShowMainWindowAndUpdator();
                                });
                            }
                        }
                        break;
                    case eUpgradeStats.UptoDate:
                        // The up-to-date dialog appears only for a check the user started; the
                        // other results stay silent.
                        if (bCalledUpdateFromUI) {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("UptoDate"),
                            MessageDialogType.OK, null);
                        }
                        break;
                    case eUpgradeStats.None:
                        //No Upgrades available
                        break;
                    case eUpgradeStats.ConnectionError:
                        break;
                    case eUpgradeStats.UnknownError:
                        break;
                }
            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Failed To Check For Updates", ex);
            }
        }
        #endregion
    }
}
