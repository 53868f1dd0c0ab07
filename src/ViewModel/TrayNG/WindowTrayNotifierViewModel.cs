/*
 * Two tray notifier view models. WindowTrayNotifierViewModel starts an auto-close timer when it is
 * constructed. It then fills its bound properties from the last scan counts and the main window's
 * scan data, using outdated game components if there are any and outdated drivers otherwise. Its
 * accept command records where the nag came from and runs ShowApplicationCommand.
 * WindowTrayNotifierWebViewModel shows one online offer and needs SetOffer called before its
 * commands or GetOfferPage. SetOffer stores the offer, fires its view pixel and starts the same
 * kind of close timer. Each timer, when it ticks, looks up the window bound to its view model and
 * closes it by Name.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
#endregion

namespace TALREVIK.ViewModel.TrayNG
{
    /// <summary>
    /// View model for the scan-result notifier; every setter stores the value and raises
    /// OnPropertyChanged with the property's own name, so bound controls refresh.
    /// </summary>
    public class WindowTrayNotifierViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// Auto-close timer. InitializeTimer replaces it, and the Tick handler detaches and stops
        /// it, so each start closes the window at most once.
        /// </summary>
        private System.Windows.Forms.Timer oCloseTimer;


        #region Properties


        /// <summary>
        /// Game-branch heading line: the plural or singular string, formatted with the full
        /// GameOutdatedCount.
        /// </summary>
        private string _GameTitle;
        public string GameTitle
        {
            get { return _GameTitle; }
            set
            {
                this._GameTitle = value;
                OnPropertyChanged("GameTitle");
            }
        }

        /// <summary>
        /// Display name of the first scan entry whose game component is outdated and not ignored.
        /// </summary>
        private string _strGameElement1Name;
        public string strGameElement1Name
        {
            get { return _strGameElement1Name; }
            set
            {
                this._strGameElement1Name = value;
                OnPropertyChanged("strGameElement1Name");
            }
        }

        /// <summary>
        /// True when GameOutdatedCount is above 1, whether or not a second matching entry was
        /// found.
        /// </summary>
        private bool _IsSecondGameElementVisible;
        public bool IsSecondGameElementVisible
        {
            get { return _IsSecondGameElementVisible; }
            set
            {
                this._IsSecondGameElementVisible = value;
                OnPropertyChanged("IsSecondGameElementVisible");
            }
        }

        private string _strGameElement2Name;
        public string strGameElement2Name
        {
            get { return _strGameElement2Name; }
            set
            {
                this._strGameElement2Name = value;
                OnPropertyChanged("strGameElement2Name");
            }
        }
        /// <summary>
        /// Driver-branch counterpart of GameTitle, formatted with the full DriverOutdatedCount.
        /// </summary>
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                this._Title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// ClassGUID of the first outdated, non-ignored driver, kept together with strElement1Name.
        /// </summary>
        private string _strDriver1Guid;
        public string strDriver1Guid
        {
            get { return _strDriver1Guid; }
            set
            {
                this._strDriver1Guid = value;
                OnPropertyChanged("strDriver1Guid");
            }
        }

        private string _strElement1Name;
        public string strElement1Name
        {
            get { return _strElement1Name; }
            set
            {
                this._strElement1Name = value;
                OnPropertyChanged("strElement1Name");
            }
        }

        /// <summary>
        /// True when DriverOutdatedCount is above 1.
        /// </summary>
        private bool _IsSecondElementVisible;
        public bool IsSecondElementVisible
        {
            get { return _IsSecondElementVisible; }
            set
            {
                this._IsSecondElementVisible = value;
                OnPropertyChanged("IsSecondElementVisible");
            }
        }

        /// <summary>
        /// Shared by both branches; true only when the chosen count is above 2.
        /// </summary>
        private bool _IsViewMoreVisible;
        public bool IsViewMoreVisible
        {
            get { return _IsViewMoreVisible; }
            set
            {
                this._IsViewMoreVisible = value;
                OnPropertyChanged("IsViewMoreVisible");
            }
        }

        /// <summary>
        /// ClassGUID of the last outdated, non-ignored driver in the scan data.
        /// </summary>
        private string _strDriver2Guid;
        public string strDriver2Guid
        {
            get { return _strDriver2Guid; }
            set
            {
                this._strDriver2Guid = value;
                OnPropertyChanged("strDriver2Guid");
            }
        }

        private string _strElement2Name;
        public string strElement2Name
        {
            get { return _strElement2Name; }
            set
            {
                this._strElement2Name = value;
                OnPropertyChanged("strElement2Name");
            }
        }

        /// <summary>
        /// Count shown in the balloon heading; counts above 2 are reduced by the two items already
        /// listed.
        /// </summary>
        private string _HeadingText;
        public string HeadingText
        {
            get { return _HeadingText; }
            set
            {
                this._HeadingText = value;
                OnPropertyChanged("HeadingText");
            }
        }

        /// <summary>
        /// Selects the game layout over the driver layout. The constructor sets it to true, and
        /// LoadData clears it once a main window exists, then sets it again only in the game
        /// branch.
        /// </summary>
        private bool _IsGameNAG;
        public bool IsGameNAG
        {
            get { return _IsGameNAG; }
            set
            {
                this._IsGameNAG = value;
                OnPropertyChanged("IsGameNAG");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new DelegateCommand is built on every get, wrapping AcceptClicked.
        /// </summary>
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the WindowTrayNotifierViewModel class.
        /// </summary>
        public WindowTrayNotifierViewModel()
            : base()
        {
            // Sets the backing field directly, so this first value raises no PropertyChanged. It
            // stays true if LoadData finds no main window.
            _IsGameNAG = true;

            // InitializeTimer and LoadData catch and log their own exceptions, so this catch only
            // sees what escapes them. The timer is started first and keeps running even if loading
            // fails.
            try
            {
                InitializeTimer();
                LoadData();
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierViewModel_Constructor", exc);
            }// End of try-catch
        }
        #endregion

        #region Methods

        /// <summary>
        /// Load data from all categories and populate the UI controls
        /// </summary>
        public void LoadData()
        {
            try
            {

                // Without a main window nothing is loaded, and every text property stays null.
                if (App.oMainWindowReference != null)
                {
                    // A DataContext of another type throws InvalidCastException, which is logged
                    // below. A null DataContext leaves Window_Model null, which skips both
                    // branches.
                    MainWindowViewModel Window_Model = (MainWindowViewModel)App.oMainWindowReference.DataContext;

                    IsGameNAG = false;
                    #region Game Outdated

                    //Checking Game Count first
                    if (LastScanSettings.GameOutdatedCount > 0 && Window_Model != null)
                    {
                        // The heading counts only the items beyond the two named ones. Example: a
                        // count of 5 gives 3, a count of 2 stays 2, and a count of 1 stays 1.
                        int outdatedCount = LastScanSettings.GameOutdatedCount;

                        if (outdatedCount > 2)
                        {
                            outdatedCount = outdatedCount - 2;
                        }

                        HeadingText = string.Format(StringLoader.GetString("NotificationForBalloonUpdateFoundGame"), outdatedCount);
                        IsGameNAG = true;
                        // Uses the unreduced count. Example: with 5 outdated games, HeadingText
                        // gets 3 and GameTitle gets 5.
                        GameTitle = string.Format(LastScanSettings.GameOutdatedCount > 1 ? StringLoader.GetString("NotificationForGamesUpdateFound") : StringLoader.GetString("NotificationForGameUpdateFound"), LastScanSettings.GameOutdatedCount);

                        List<ScanResult> scanResult = Window_Model.oMainScanner.Data;
                        if (scanResult != null)
                        {
                            // The first matching entry fills the first name. If nothing matches,
                            // strGameElement1Name keeps its earlier value.
                            ScanResult curProfileGame = scanResult.FirstOrDefault(x => x.GameComponentFoundItem != null &&
                                !x.GameComponentFoundItem.IsIgnored &&
                                x.GameComponentFoundItem.IsOutdated);
                            if (curProfileGame != null)
                            {
                                strGameElement1Name = curProfileGame.GameComponentFoundItem.DisplayName;
                            }

                            // Visibility follows the stored count, not the number of matching
                            // entries in scanResult.
                            if (LastScanSettings.GameOutdatedCount > 1)
                            {
                                IsSecondGameElementVisible = true;
                                // The second name comes from the last matching entry in the list,
                                // using the same filter as the first.
                                ScanResult nextProfileGame = scanResult.LastOrDefault(x => x.GameComponentFoundItem != null &&
                                    !x.GameComponentFoundItem.IsIgnored &&
                                    x.GameComponentFoundItem.IsOutdated);
                                if (nextProfileGame != null)
                                {
                                    strGameElement2Name = nextProfileGame.GameComponentFoundItem.DisplayName;
                                }
                            }
                            else
                            {
                                IsSecondGameElementVisible = false;
                            }
                        }
                        // Set even when scanResult is null, since it depends only on the stored
                        // count.
                        if (LastScanSettings.GameOutdatedCount > 2)
                        {
                            IsViewMoreVisible = true;
                        }
                        else
                        {
                            IsViewMoreVisible = false;
                        }
                    }
                    #endregion Game Outdated
                    #region Driver Outdated
                    //Checking Driver Count second
                        else if (LastScanSettings.DriverOutdatedCount > 0 && Window_Model != null)
                        {
                            // Same reduction as the game branch. Example: 4 outdated drivers put 2
                            // in the heading and 4 in Title.
                            int outdatedCount = LastScanSettings.DriverOutdatedCount;
                            if (outdatedCount > 2)
                            {
                                outdatedCount = outdatedCount - 2;
                            }

                            HeadingText = string.Format(StringLoader.GetString("NotificationForBalloonUpdateFound"), outdatedCount);
                            Title = string.Format(LastScanSettings.DriverOutdatedCount > 1 ? StringLoader.GetString("NotificationForDriversUpdateFound") : StringLoader.GetString("NotificationForDriverUpdateFound"), LastScanSettings.DriverOutdatedCount);

                            List<ScanResult> scanResult = Window_Model.oMainScanner.Data;
                            if (scanResult != null)
                            {
                                // Both the ClassGUID and the DriverName are taken from the same
                                // first matching entry.
                                ScanResult curProfileDrv = scanResult.FirstOrDefault(x => x.DriverFoundItem != null &&
                                    !x.DriverFoundItem.IsIgnored &&
                                    x.DriverFoundItem.IsOutdated);
                                if (curProfileDrv != null)
                                {
                                    strDriver1Guid = curProfileDrv.DriverFoundItem.ClassGUID;
                                    strElement1Name = curProfileDrv.DriverFoundItem.DriverName;
                                }

                                // As in the game branch, the second row's visibility depends only
                                // on DriverOutdatedCount.
                                if (LastScanSettings.DriverOutdatedCount > 1)
                                {
                                    IsSecondElementVisible = true;
                                    // The last matching entry fills the second row's GUID and
                                    // name.
                                    ScanResult nextProfileDrv = scanResult.LastOrDefault(x => x.DriverFoundItem != null &&
                                        !x.DriverFoundItem.IsIgnored &&
                                        x.DriverFoundItem.IsOutdated);
                                    if (nextProfileDrv != null)
                                    {
                                        strDriver2Guid = nextProfileDrv.DriverFoundItem.ClassGUID;
                                        strElement2Name = nextProfileDrv.DriverFoundItem.DriverName;
                                    }
                                }
                                else
                                {
                                    IsSecondElementVisible = false;
                                }
                            }
                            // View more appears when more drivers are outdated than the two rows
                            // can list.
                            if (LastScanSettings.DriverOutdatedCount > 2)
                            {
                                IsViewMoreVisible = true;
                            }
                            else
                            {
                                IsViewMoreVisible = false;
                            }
                        }
                    #endregion Drivers Outdated
                }// End of if found
            }
            catch (Exception exc)
            {
                // Any failure while loading leaves the properties set so far as they are.
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierViewModel_LoadData", exc);
            }
        }

        /// <summary>
        /// initialise timer for automatically closing the notifier.
        /// </summary>
        private void InitializeTimer()
        {
            try
            {
                // A timer already in place is unhooked and stopped before it is replaced, so the
                // old one can no longer tick and close the window.
                if (oCloseTimer != null)
                {
                    oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                    oCloseTimer.Stop();
                }
                oCloseTimer = new System.Windows.Forms.Timer();
                // TRAY_NAG_CLOSE_TIME is used as the WinForms Interval, which is in milliseconds.
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += new EventHandler(oCloseTimer_Tick);
                // A WinForms timer raises Tick through the message loop of the thread that created
                // it, so the close runs on that thread.
                oCloseTimer.Start();
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierViewModel_InitializeTimer", exc);
            }
        }

        /// <summary>
        /// Detaching and stopping come before the close, so a slow close cannot be followed by a
        /// second tick.
        /// </summary>
        private void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                //Closed after the timer interval set
                oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                // Stop the timer once it is elapsed
                oCloseTimer.Stop();
                // Finds the window bound to this view model and closes it by Name. If the lookup
                // gives null, the NullReferenceException is logged and the window stays open.
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayNotifierViewModel>(this).Name);
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierViewModel_oCloseTimer_Tick", exc);
            }
        }

        /// <summary>
        /// On accept button clicked by the user from the Tray notifier screen, open show application screen
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {

                // The nag source is recorded only if none has been recorded yet, so an earlier
                // source is not overwritten.
                if (GlobalObjects.oAppNagTracking == BelbeRio.Base.cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = BelbeRio.Base.cEnumsAll.eAppNagTracking.From_TrayNotifierNormal;
                }
                // ShowApplicationCommand comes from cBaseNotifierModel and receives the same
                // command parameter.
                ShowApplicationCommand.Execute(oCommandParameter);
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierViewModel_AcceptClicked", exc);
            }
        }
        #endregion
    }

    /// <summary>
    /// Online offer notifier (the update XML's Notifier shown as a web page): view pixel when shown,
    /// accept pixel and the offer's download on accept, "don't show again" kept with the shown offers.
    /// </summary>
    public class WindowTrayNotifierWebViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// Created only by SetOffer. Until then no auto-close happens.
        /// </summary>
        private System.Windows.Forms.Timer oCloseTimer;
        /// <summary>
        /// Null until SetOffer runs. GetOfferPage then fails, logs the error and returns null, and
        /// DontShowAgainClicked skips the registry update.
        /// </summary>
        private BelbeRio.Upgrader.Notifier oOffer;
        /// <summary>
        /// The shown-record for this offer, passed along with it to each pixel call.
        /// </summary>
        private BelbeRio.Upgrader.NotifiyShown oOfferShown;

        private string _OfferName;
        public string OfferName
        {
            get { return _OfferName; }
            set
            {
                this._OfferName = value;
                OnPropertyChanged("OfferName");
            }
        }

        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        /// <summary>
        /// Like AcceptCommand, each get returns a new DelegateCommand.
        /// </summary>
        public ICommand DontShowAgainCommand
        {
            get { return new DelegateCommand(DontShowAgainClicked); }
        }

        /// <summary>
        /// Does no work here; the offer and the timer come later from SetOffer.
        /// </summary>
        public WindowTrayNotifierWebViewModel()
        {

        }

        /// <summary>
        /// The fields are assigned before anything else. A null oOffer throws at OfferName after
        /// they are set, and is logged with no pixel fired and no timer started.
        /// </summary>
        internal void SetOffer(BelbeRio.Upgrader.Notifier oOffer, BelbeRio.Upgrader.NotifiyShown oOfferShown)
        {
            try
            {
                this.oOffer = oOffer;
                this.oOfferShown = oOfferShown;
                OfferName = oOffer.UpgradeName;
                // The view pixel is sent on a background thread so the caller does not wait for
                // the network. IsBackground lets the process exit without waiting for it.
                new System.Threading.Thread(delegate ()
                {
                    UIClasses.UIGlobalObjects.oNotificationManager.FirePixelInWeb(oOffer, oOfferShown, UIClasses.cNotificationManager.eUrlType.ViewPixel);
                }) { IsBackground = true }.Start();

                // The interval and the tick handling are the same as in the scan notifier.
                oCloseTimer = new System.Windows.Forms.Timer();
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Start();
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierWebViewModel_SetOffer", exc);
            }
        }

        /// <summary>
        /// Downloads NotifierViewUrl on the calling thread and returns the page. If the download
        /// throws, the error is logged and null is returned.
        /// </summary>
        internal string GetOfferPage()
        {
            string sPage = null;
            try
            {
                new BelbeRio.Upgrader.DownloadManager().DownloadWebPage(oOffer.NotifierViewUrl, out sPage);
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierWebViewModel_GetOfferPage", exc);
            }
            return sPage;
        }

        /// <summary>
        /// Detaches and stops before closing, as in the scan notifier. A failed window lookup is
        /// logged, and the window stays open.
        /// </summary>
        private void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Stop();
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayNotifierWebViewModel>(this).Name);
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierWebViewModel_oCloseTimer_Tick", exc);
            }
        }

        /// <summary>
        /// The offer is copied into locals first, so the background thread works on the offer as it
        /// was when the button was clicked, not on the fields.
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                BelbeRio.Upgrader.Notifier oAccepted = oOffer;
                BelbeRio.Upgrader.NotifiyShown oAcceptedShown = oOfferShown;
                // The window is closed before the network work starts, so closing does not wait
                // for the pixel or the download.
                CloseCommand.Execute(oCommandParameter);
                // The accept pixel is fired before DowloadFile, and both run in order on a single
                // background thread.
                new System.Threading.Thread(delegate ()
                {
                    UIClasses.UIGlobalObjects.oNotificationManager.FirePixelInWeb(oAccepted, oAcceptedShown, UIClasses.cNotificationManager.eUrlType.AcceptPixel);
                    UIClasses.UIGlobalObjects.oNotificationManager.DowloadFile(oAccepted, true, true);
                }) { IsBackground = true }.Start();
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierWebViewModel_AcceptClicked", exc);
            }
        }

        /// <summary>
        /// Marks this offer as not to be shown again in the stored list of shown offers, then
        /// closes the window.
        /// </summary>
        private void DontShowAgainClicked(object oCommandParameter)
        {
            try
            {
                // the shown offers stand in the registry (bgShowNotification_DoWork reads DontShownAgainMarked there)
                byte[] buffShownNotif = GlobalObjects.GetCommonRegValue<byte[]>("NotifyInfo", null);
                // With no stored value or no offer, nothing is written, but the window is still
                // closed.
                if (buffShownNotif != null && oOffer != null)
                {
                    // The stored bytes are expected to deserialize to a list of NotifiyShown. Any
                    // other content throws, the error is logged, and CloseCommand is skipped, so
                    // the window stays open.
                    List<BelbeRio.Upgrader.NotifiyShown> lsShownNotifications = (List<BelbeRio.Upgrader.NotifiyShown>)BelbeRio.Utility.ControlExtensions.ByteArrayToObject(buffShownNotif);
                    // Entries are matched by OfferId. With no match nothing is written back.
                    BelbeRio.Upgrader.NotifiyShown oShown = lsShownNotifications.FirstOrDefault(i => i.Notification.OfferId == oOffer.OfferId);
                    if (oShown != null)
                    {
                        oShown.DontShownAgainMarked = true;
                        // The whole list is serialized again and written back as a binary registry
                        // value, replacing the earlier bytes.
                        GlobalObjects.SetCommonRegValue("NotifyInfo", BelbeRio.Utility.ControlExtensions.ObjectToByteArray(lsShownNotifications), Microsoft.Win32.RegistryValueKind.Binary);
                    }
                }
                // Runs after the registry update, and only if the steps before it did not throw.
                CloseCommand.Execute(oCommandParameter);
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierWebViewModel_DontShowAgainClicked", exc);
            }
        }
    }
}
