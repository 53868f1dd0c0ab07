/*
 * Backs the overview screen of a WPF window: it exposes bindable status values, builds a
 * ring-shaped driver chart and turns user clicks into screen changes. SetStatusScreen does most of
 * the work. It reads the saved last-scan summary, rebuilds the chart through IntializeChart and
 * fills in the counts, headings and status title. IntializeChart also caches the main window's
 * view model, which SetStatusScreen then reads to count drivers and components straight from the
 * live scanner data. Each command handler checks the registration state or the last scan summary,
 * then raises OnCallMainWindowEvent or calls ChangeScreen on the main window view model to switch
 * screens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using TALREVIK.Model;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.CustomControls;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.Utility;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.UIClasses;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// Most properties raise OnPropertyChanged with their own name on every set, even when the
    /// value is unchanged, so bound views refresh each time. The constructor fixes the start-up
    /// order: create the model, build the status screen, then set the activation, error and backup
    /// flags.
    /// </summary>
    public class OverviewViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Chart input: either one entry for a full ring, or three entries with iIndex 0 for
        /// up-to-date drivers, 1 for outdated drivers not ignored, and 2 for outdated drivers that
        /// are ignored.
        /// </summary>
        private List<SystemDriverStatus> _SystemDriverPercent;
        /// <summary>
        /// Wedges built from SystemDriverPercent in the same order. The list is replaced on each
        /// IntializeChart call, not cleared.
        /// </summary>
        private List<PiePiece> _pieces;
        public List<SystemDriverStatus> SystemDriverPercent { get => _SystemDriverPercent; set => _SystemDriverPercent = value; }
        public List<PiePiece> pieces { get => _pieces; set => _pieces = value; }

        /// <summary>
        /// View over pieces that the chart binds to. Assigning a new view raises the notification
        /// that makes the chart redraw.
        /// </summary>
        private ICollectionView _DriverUpdateResultView;
        public ICollectionView DriverUpdateResultView
        {
            get => _DriverUpdateResultView;
            set { _DriverUpdateResultView = value; OnPropertyChanged("DriverUpdateResultView"); }
        }

        /// <summary>
        /// Main window view model cached by IntializeChart. It stays null until a main window
        /// reference exists, and SetStatusScreen then falls back to the saved totals.
        /// </summary>
        private MainWindowViewModel objResultset = null;
        private bool _bIsScanComplete;
        private bool _bRescanReq;
        /// <summary>
        /// Copied from the argument passed to SetStatusScreen, which defaults to false.
        /// </summary>
        public bool bIsScanComplete
        {
            get { return _bIsScanComplete; }
            set
            {
                _bIsScanComplete = value;
                OnPropertyChanged("bIsScanComplete");
            }
        }

        /// <summary>
        /// Taken from the Rescan value of the saved last scan status. It is false when no status
        /// has been saved.
        /// </summary>
        public bool bRescanReq
        {
            get { return _bRescanReq; }
            set
            {
                _bRescanReq = value;
                OnPropertyChanged("bRescanReq");
            }
        }

        /// <summary>
        /// Numeric counts; the matching string properties below hold display text built from them.
        /// </summary>
        private int _iTotalUptoDateDrvcount;
        private int _iTotalDrvcount;
        private int _iTotalGamecount;
        private bool _bIsActivation;
        private bool _bIsTotalErrorCount;
        private bool _bIsRestore;
        private bool _bIsBackup;
        private string _Sampletext;
        private string _TitleDiscount;
        private OverviewModel _oOverviewModel;
        private BelbeRio.Utility.cHardwareDetails _cHardwareDetails;
        public int iTotalUptoDateDrvcount
        {
            get { return _iTotalUptoDateDrvcount; }
            set { _iTotalUptoDateDrvcount = value; OnPropertyChanged("iTotalUptoDateDrvcount"); }
        }
        public int iTotalDrvcount
        {
            get { return _iTotalDrvcount; }
            set { _iTotalDrvcount = value; OnPropertyChanged("iTotalDrvcount"); }
        }
        public int iTotalGamecount
        {
            get { return _iTotalGamecount; }
            set { _iTotalGamecount = value; OnPropertyChanged("iTotalGamecount"); }
        }
        public bool bIsActivation
        {
            get { return _bIsActivation; }
            set { _bIsActivation = value; OnPropertyChanged("bIsActivation"); }
        }
        /// <summary>
        /// Set by CheckLastResult_BackupRestore_Activate. It is true only when the last scan exists
        /// and found no outdated drivers or games, so false means either something is pending or no
        /// scan has been run.
        /// </summary>
        public bool bIsTotalErrorCount
        {
            get { return _bIsTotalErrorCount; }
            set { _bIsTotalErrorCount = value; OnPropertyChanged("bIsTotalErrorCount"); }
        }
        public bool bIsRestore
        {
            get { return _bIsRestore; }
            set { _bIsRestore = value; OnPropertyChanged("bIsRestore"); }
        }
        /// <summary>
        /// True when the common registry value AvailableOperations is nonzero. A missing value
        /// reads as the default 0, which gives false.
        /// </summary>
        public bool bIsBackup
        {
            get { return _bIsBackup; }
            set { _bIsBackup = value; OnPropertyChanged("bIsBackup"); }
        }
        public string Sampletext
        {
            get { return _Sampletext; }
            set { _Sampletext = value; OnPropertyChanged("Sampletext"); }
        }
        public string TitleDiscount
        {
            get { return _TitleDiscount; }
            set { _TitleDiscount = value; OnPropertyChanged("TitleDiscount"); }
        }
        /// <summary>
        /// Unlike most properties here, this one raises no change notification. The view sees
        /// changes only through the model's own members, such as LastScanDetails and
        /// LastScanStatusTitle, which SetStatusScreen writes.
        /// </summary>
        public OverviewModel oOverviewModel { get => _oOverviewModel; set => _oOverviewModel = value; }
        public BelbeRio.Utility.cHardwareDetails ocHardwareDetails
        {
            get { return _cHardwareDetails; }
            set
            {
                _cHardwareDetails = value;
                OnPropertyChanged("ocHardwareDetails");
            }
        }

        private bool _bIsImgShield;
        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set { _bIsImgShield = value; OnPropertyChanged("bIsImgShield"); }
        }
        /// <summary>
        /// Counts every driver item marked ignored, whether outdated or not. It is set only when
        /// the scanner has data.
        /// </summary>
        private int _IgnoredDriverCount;
        public int IgnoredDriverCount
        {
            get { return _IgnoredDriverCount; }
            set { _IgnoredDriverCount = value; OnPropertyChanged("IgnoredDriverCount"); }
        }
        private string _sTotalUptoDateDrvcount;
        private string _iOutdatedDrvcount;
        private string _iOutdatedGamecount;
        private string _sTotalUptoDateCompcount;
        private int _iTotalUptoDateCompcount;
        private string _sOutdatedCompcount;
        private string _HeadingDesc;

        public string sTotalUptoDateDrvcount
        {
            get { return _sTotalUptoDateDrvcount; }
            set
            {
                _sTotalUptoDateDrvcount = value;
                OnPropertyChanged("sTotalUptoDateDrvcount");
            }
        }
        /// <summary>
        /// Holds display text, not a number: the outdated driver count, a space and a localized
        /// label, for example "3 " followed by the text for StrSides_Outdated.
        /// </summary>
        public string iOutdatedDrvcount
        {
            get
            {
                return _iOutdatedDrvcount;
            }
            set
            {
                _iOutdatedDrvcount = value;
                OnPropertyChanged("iOutdatedDrvcount");
            }
        }
        public string iOutdatedGamecount
        {
            get { return _iOutdatedGamecount; }
            set
            {
                _iOutdatedGamecount = value;
                OnPropertyChanged("iOutdatedGamecount");
            }
        }
        /// <summary>
        /// Text built from iTotalUptoDateCompcount in SetStatusScreen, in the same "count, space,
        /// label" form as the driver strings.
        /// </summary>
        public string sTotalUptoDateCompcount
        {
            get { return _sTotalUptoDateCompcount; }
            set
            {
                _sTotalUptoDateCompcount = value;
                OnPropertyChanged("sTotalUptoDateCompcount");
            }
        }
        public int iTotalUptoDateCompcount
        {
            get { return _iTotalUptoDateCompcount; }
            set { _iTotalUptoDateCompcount = value; OnPropertyChanged("iTotalUptoDateCompcount"); }
        }
        public string sOutdatedCompcount
        {
            get { return _sOutdatedCompcount; }
            set
            {
                _sOutdatedCompcount = value;
                OnPropertyChanged("sOutdatedCompcount");
            }
        }
        public string HeadingDesc
        {
            get { return _HeadingDesc; }
            set
            {
                _HeadingDesc = value;
                OnPropertyChanged("HeadingDesc");
            }
        }

        /// <summary>
        /// Any exception during start-up is logged and swallowed, so the view model can end up
        /// partly filled, for example without the activation flags.
        /// </summary>
        public OverviewViewModel()
        {
            try
            {
                oOverviewModel = new OverviewModel();
                bIsImgShield = false;
                // This must run before the StartScan command fires, because StartScan reads
                // oOverviewModel.LastScanDetails, which this call fills in.
                SetStatusScreen(false);
                // Runs after SetStatusScreen so the flags reflect the same saved scan summary that
                // the status text was built from.
                CheckLastResult_BackupRestore_Activate();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:OverviewViewModel ", ex);
            }
        }

        /// <summary>
        /// Invokes the corresponding action.
        /// </summary>
        public ICommand StartScanCommand
        {
            // Every read of this property creates a new DelegateCommand. Its can-execute test is
            // the CanExecute property inherited from the base window model.
            get
            {
                return new DelegateCommand(StartScan, param => CanExecute);
            }
        }

        /// <summary>
        /// Invokes the corresponding action.
        /// </summary>
        public ICommand CustomScanCommand
        {
            get
            {
                // This command has no can-execute predicate, so it stays enabled whatever
                // CanExecute says. The same is true of LoadLastScanResultCommand and
                // OpenBuyNowDiscountCommand.
                return new DelegateCommand(CustomScan);
            }
        }

        /// <summary>
        /// Load last scan result
        /// </summary>
        public ICommand LoadLastScanResultCommand
        {
            get
            {
                return new DelegateCommand(LoadLastScanResult);
            }
        }

        public ICommand ScanResultTabItemCommand
        {
            get
            {
                // The command parameter is passed unchanged to ResultTabItemCommand, which
                // forwards it to the main window.
                return new DelegateCommand(ResultTabItemCommand, param => CanExecute);
            }
        }
        /// <summary>
        /// Start scan and navigate to result screen
        /// </summary>
        public ICommand ScanResultActivateTabItemCommand
        {
            get
            {
                return new DelegateCommand(ResultTabActivateItemCommand, param => CanExecute);
            }
        }

        /// <summary>
        /// Jump to Result screen by clicking TotalErrorcount Number
        /// </summary>
        public ICommand CircleClickCommand
        {
            get
            {
                return new DelegateCommand(CircleClick, param => CanExecute);
            }
        }
        /// <summary>
        /// Jump to Result screen by clicking Scan Status heading
        /// </summary>
        public ICommand MainTitleClickCommand
        {
            get
            {
                return new DelegateCommand(MainTitleClick, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        /// <value>The finish command.</value>
        public ICommand FinishCommand
        {
            get
            {
                return new DelegateCommand(Finish, param => CanExecute);
            }
        }

        /// <summary>
        /// View result clean clicked
        /// </summary>
        public ICommand CleanNowCommand
        {
            get
            {
                return new DelegateCommand(CleanNow, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the backup command.
        /// </summary>
        public ICommand BackupTabCommand
        {
            get
            {
                return new DelegateCommand(BackupTab, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the restore command.
        /// </summary>
        public ICommand RestoreTabCommand
        {
            get
            {
                return new DelegateCommand(RestoreTab, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the activate now command.
        /// </summary>
        public ICommand ActivateNowCommand
        {
            get
            {
                return new DelegateCommand(ActivateNowTab, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the activate now command.
        /// </summary>
        public ICommand ActivateNowCustomCommand
        {
            get
            {
                return new DelegateCommand(ActivateNowCustom, param => CanExecute);
            }
        }

        /// <summary>
        /// Gets the custom buy now command.
        /// </summary>
        /// <value>
        /// The custom buy now command.
        /// </value>
        public ICommand CustomBuyNowCommand
        {
            get
            {
                return new DelegateCommand(BuyNowTab, param => CanExecute);
            }
        }
        public ICommand OpenBuyNowDiscountCommand
        {
            get
            {
                return new DelegateCommand(OpenBuyNowDiscount);
            }
        }

        /// <summary>
        /// Sets three flags from global state: registration, the last scan summary and a registry
        /// value. All three assignments run through the application dispatcher via cUIThread.
        /// </summary>
        public void CheckLastResult_BackupRestore_Activate()
        {
            try
            {
                cUIThread.UIThread(App.Current.Dispatcher, delegate
                {
                    // Any registration status other than Registered clears bIsActivation.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        bIsActivation = true;
                    }
                    else
                    {
                        bIsActivation = false;
                    }

                    // GetLastScanDetails is called up to three times here. Any outdated driver or
                    // game, or a status of NotScanned, counts as "errors present" and clears the
                    // flag.
                    if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().DriverOutdatedCount > 0 || GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().GameOutdatedCount > 0 || (int)GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().CleanStatus == (int)cEnumsAll.eCleanStatus.NotScanned)
                    {
                        bIsTotalErrorCount = false;
                    }
                    else
                    { bIsTotalErrorCount = true; }
                    // The registry integer is turned into a bool by Convert.ToBoolean, so 0 means
                    // false and any other value means true.
                    if (!Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(Constants.commonRegVar.AvailableOperations, 0)))
                    {
                        bIsBackup = false;
                    }
                    else
                    {
                        bIsBackup = true;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:CheckLastResult_BackupRestore_Activate ", ex);
            }
        }
        /// <summary>
        /// Sets the activate now tab.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ActivateNowTab(object obj)
        {
            try
            {
                // Always navigates to the activation screen, whatever the registration state;
                // ActivateNowCustom checks registration first.
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.ActivateNow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:ActivateNowTab ", ex);
            }
        }
        /// <summary>
        /// #5221 Sets the buy now tab.
        /// </summary>
        /// <param name="oCommandParameter">The object.</param>
        private void BuyNowTab(object oCommandParameter)
        {
            try
            {
                // Registered users get no action. Unregistered users have the source recorded in
                // oAppNagTracking before BuyNowCommand runs, so the purchase flow can tell that it
                // came from the overview.
                if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_OverviewActivateCommand;
                    // BuyNowCommand is not declared here; it is reached through the base class,
                    // and the same command parameter is passed on to it.
                    BuyNowCommand.Execute(oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:BuyNowTab ", ex);
            }
        }
        /// <summary>
        /// Sets the custom activate now tab.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ActivateNowCustom(object obj)
        {
            try
            {
                // Navigates only for unregistered users; for registered users the click does
                // nothing.
                if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.ActivateNowCustom);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:ActivateNowCustom ", ex);
            }
        }
        /// <summary>
        /// Sets the status screen.
        /// </summary>
        /// <param name="bIsScanComplete">if set to <c>true</c> [b is scan complete].</param>
        internal void SetStatusScreen(bool bIsScanComplete = false)
        {
            try
            {
                // Localized strings are reloaded before any StringLoader lookups below, so the
                // text matches the current language.
                LoadLanguageStrings(null);
                // Hardware details are read outside the dispatcher delegate; everything after that
                // runs through cUIThread.
                ocHardwareDetails = GlobalObjects.oHardwareDetails;
                cUIThread.UIThread(App.Current.Dispatcher, delegate
                {
                    // The chart is built first because it also sets objResultset, which the live
                    // counting further down depends on.
                    IntializeChart();
                    this.bIsScanComplete = bIsScanComplete;

                    #region To set The Re-Scan Request Flag
                    ScanStatus oScanStatus;
                    oScanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                    // A missing saved scan status means no rescan is requested.
                    if (oScanStatus != null)
                        bRescanReq = Convert.ToBoolean(oScanStatus.Rescan);
                    else
                        bRescanReq = false;
                    #endregion To set The Re-Scan Request Flag

                    #region Text formation
                    HeadingDesc = StringLoader.GetString("HEADING_DESC_TITLE");
                    // The localized format string receives the discount coupon, cast to int and
                    // then converted to text, as its only argument.
                    TitleDiscount = string.Format(StringLoader.GetString("StrNoLimitedTimeOffer"), Convert.ToString((int)App.oDiscountCoupon).ToString());

                    // LastScanDetails is reloaded from settings on every call, so the summary is
                    // never older than the latest saved scan.
                    oOverviewModel.LastScanDetails = null;
                    oOverviewModel.LastScanDetails = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                    // A scan that never ran gives level 0. Otherwise TotalPercent is cast straight
                    // to the level enum, so a TotalPercent of 85 becomes enum value 85.
                    oOverviewModel.EFinalLevel = (cUIEnum.eScanCompletedlevel)(oOverviewModel.LastScanDetails.CleanStatus == cEnumsAll.eCleanStatus.NotScanned ? 0 : oOverviewModel.LastScanDetails.TotalPercent);
                    oOverviewModel.PCHelth = StringLoader.GetString("StrSides_Health");
                    oOverviewModel.actionButtonText = StringLoader.GetString("Start_Scan_Button");

                    try
                    {
                        // Live counts are used only when the main window view model and its
                        // scanner exist; otherwise the saved totals below are used.
                        if (objResultset != null && objResultset.oMainScanner != null)
                        {
                            // Despite its name, this counts every entry that has a driver item, so
                            // it is the total number of drivers. The next two counts split the
                            // outdated drivers into ignored and not ignored.
                            int iTotalDrvUpToDatecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null);
                            int iTotalDrvOutdateIgnorecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null && x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated); ;
                            int iTotalDrvOutdatecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated); ;
                            int iTotalCompUpToDatecount = objResultset.oMainScanner.Data.Count(x => x.GameComponentFoundItem != null);
                            int iTotalCompOutdateIgnorecount = objResultset.oMainScanner.Data.Count(x => x.GameComponentFoundItem != null && x.GameComponentFoundItem.IsIgnored && x.GameComponentFoundItem.IsOutdated); ;
                            int iTotalCompOutdatecount = objResultset.oMainScanner.Data.Count(x => x.GameComponentFoundItem != null && !x.GameComponentFoundItem.IsIgnored && x.GameComponentFoundItem.IsOutdated);
                            // Up-to-date = total − ignored outdated − outdated. For example, 10
                            // drivers with 1 ignored outdated and 2 outdated give 7. Components
                            // are counted the same way.
                            iTotalUptoDateDrvcount = iTotalDrvUpToDatecount - iTotalDrvOutdateIgnorecount - iTotalDrvOutdatecount;
                            iTotalUptoDateCompcount = iTotalCompUpToDatecount - iTotalCompOutdateIgnorecount - iTotalCompOutdatecount;
                            // If no driver is up to date, or components have neither up-to-date
                            // nor outdated entries (for example, no component items at all), both
                            // counts are replaced by the saved scan totals.
                            if ((iTotalUptoDateDrvcount == 0) || (iTotalUptoDateCompcount == 0 && iTotalCompOutdatecount == 0))
                            {
                                iTotalUptoDateDrvcount = oOverviewModel.LastScanDetails.TotalDriverScanCount;
                                iTotalUptoDateCompcount = oOverviewModel.LastScanDetails.TotalComponentScanCount;
                            }

                        }
                        else
                        {
                            iTotalUptoDateDrvcount = oOverviewModel.LastScanDetails.TotalDriverScanCount;
                            iTotalUptoDateCompcount = oOverviewModel.LastScanDetails.TotalComponentScanCount;
                        }
                        // The outdated counts always come from the saved summary, even when the
                        // up-to-date counts above came from live scanner data.
                        iOutdatedDrvcount = oOverviewModel.LastScanDetails.DriverOutdatedCount + " " + StringLoader.GetString("StrSides_Outdated");
                        sTotalUptoDateDrvcount = this.iTotalUptoDateDrvcount + " " + StringLoader.GetString("StrSides_Drivers");
                        sOutdatedCompcount = oOverviewModel.LastScanDetails.GameOutdatedCount + " " + StringLoader.GetString("StrSides_Outdated");
                        sTotalUptoDateCompcount = this.iTotalUptoDateCompcount + " " + StringLoader.GetString("StrSides_Drivers");

                    }
                    catch (Exception ex)
                    {
                        // Any failure in the live counting above ends up here. The counts are then
                        // rebuilt from the saved scan status; if that status is null, the
                        // exception is only logged and the counts keep their earlier values.
                        ScanStatus oScanStatuslocal;
                        oScanStatuslocal = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                        if (oScanStatuslocal != null)
                        {
                            // Both drivers and components start from the same DevicesScanned
                            // total, then subtract their own ignored and old-or-missing counts.
                            iTotalUptoDateDrvcount = oScanStatuslocal.DevicesScanned - oScanStatuslocal.IgnoredDrivers - oScanStatuslocal.OldMissingDrivers;
                            iOutdatedDrvcount = oOverviewModel.LastScanDetails.DriverOutdatedCount + " " + StringLoader.GetString("StrSides_Outdated");
                            sTotalUptoDateDrvcount = this.iTotalUptoDateDrvcount + " " + StringLoader.GetString("StrSides_Drivers");
                            iTotalUptoDateCompcount = oScanStatuslocal.DevicesScanned - oScanStatuslocal.IgnoredComponents - oScanStatuslocal.OldMissingComponents;
                            sOutdatedCompcount = oOverviewModel.LastScanDetails.GameOutdatedCount + " " + StringLoader.GetString("StrSides_Outdated");
                            sTotalUptoDateCompcount = this.iTotalUptoDateCompcount + " " + StringLoader.GetString("StrSides_Drivers");
                        }
                        GlobalObjects.AppLogger.LogException("OverviewViewModel:Computing UptoDate and OudatedCount", ex);
                    }
                    // Sets the status title from the last clean status. Any status not listed here
                    // leaves LastScanStatusTitle as it was on the reused model.
                    switch (oOverviewModel.LastScanDetails.CleanStatus)
                    {
                        case cEnumsAll.eCleanStatus.NotScanned:
                            oOverviewModel.LastScanStatusTitle = StringLoader.GetString("StrComplete_My_PC_Scan");
                            break;
                        case cEnumsAll.eCleanStatus.CleanComplete:
                            oOverviewModel.LastScanStatusTitle = StringLoader.GetString("StrYour_PC_Updated");
                            break;
                        case cEnumsAll.eCleanStatus.CompletePending:
                        case cEnumsAll.eCleanStatus.PartialCleaning:
                            // Both kinds are outdated. The singular format is chosen only when
                            // both counts are exactly 1; for example, 1 driver and 3 games use the
                            // plural "Drivers_And_Games" string.
                            if (oOverviewModel.LastScanDetails.DriverOutdatedCount > 0 && oOverviewModel.LastScanDetails.GameOutdatedCount > 0)
                            {
                                if (oOverviewModel.LastScanDetails.DriverOutdatedCount == 1 && oOverviewModel.LastScanDetails.GameOutdatedCount == 1)
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Driver_And_Game_Update_Count"), oOverviewModel.LastScanDetails.DriverOutdatedCount, oOverviewModel.LastScanDetails.GameOutdatedCount);
                                }
                                else
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Drivers_And_Games_Update_Count"), oOverviewModel.LastScanDetails.DriverOutdatedCount, oOverviewModel.LastScanDetails.GameOutdatedCount);
                                }
                                // Each mixed or single-kind case replaces the default heading set
                                // earlier with its own recommended-cleaning heading.
                                HeadingDesc = StringLoader.GetString("StrRecommendedCleaningHeaderText");

                            }
                            else if (oOverviewModel.LastScanDetails.DriverOutdatedCount > 0 && oOverviewModel.LastScanDetails.GameOutdatedCount == 0)
                            {
                                // Only drivers are outdated; a count of 1 picks the singular
                                // string.
                                if (oOverviewModel.LastScanDetails.DriverOutdatedCount == 1)
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Driver_Update"), oOverviewModel.LastScanDetails.DriverOutdatedCount);
                                }
                                else
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Drivers_Update"), oOverviewModel.LastScanDetails.DriverOutdatedCount);
                                }
                                HeadingDesc = StringLoader.GetString("StrRecommendedCleaningHeaderText2");
                            }
                            else if (oOverviewModel.LastScanDetails.DriverOutdatedCount == 0 && oOverviewModel.LastScanDetails.GameOutdatedCount > 0)
                            {
                                // Only games are outdated; a count of 1 picks the singular string.
                                if (oOverviewModel.LastScanDetails.GameOutdatedCount == 1)
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Game_Update"), oOverviewModel.LastScanDetails.GameOutdatedCount);
                                }
                                else
                                {
                                    oOverviewModel.LastScanStatusTitle = string.Format(StringLoader.GetString("StrIdentified_Games_Update"), oOverviewModel.LastScanDetails.GameOutdatedCount);
                                }
                                HeadingDesc = StringLoader.GetString("StrRecommendedCleaningHeaderText3");
                            }
                            else
                            {
                                // Pending or partial status with zero outdated drivers and games
                                // shows the up-to-date title and keeps the default heading.
                                oOverviewModel.LastScanStatusTitle = StringLoader.GetString("StrYour_PC_Updated");
                            }
                            break;
                        // No traces found is shown the same way as a completed clean.
                        case cEnumsAll.eCleanStatus.NoTracesFound:
                            oOverviewModel.LastScanStatusTitle = StringLoader.GetString("StrYour_PC_Updated");
                            break;
                    }
                    #endregion Text formation
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:SetStatusScreen ", ex);
            }

        }

        /// <summary>
        /// Pie chart
        /// </summary>
        internal void IntializeChart()
        {
            try
            {
                // A new list is built on each call, so repeated calls don't stack wedges.
                SystemDriverPercent = new List<SystemDriverStatus>();
                // Without a main window there is no scanner data, so a single 99.9999% wedge draws
                // an almost complete ring and the method returns early with no chart view
                // assigned.
                if (App.oMainWindowReference == null)
                {
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = 99.9999, iIndex = 0, Color = new SolidColorBrush(Color.FromRgb(54, 180, 56)) });
                    return;
                }

                cUIThread.UIThread(App.Current.Dispatcher, delegate
                {
                    // The main window's DataContext is cast to MainWindowViewModel. If it is some
                    // other type, the cast throws and the catch below logs it.
                    objResultset = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                });

                // A null view model and an empty scanner list both fall back to the single
                // near-full wedge, as when there is no window.
                if (objResultset == null)
                {
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = 99.9999, iIndex = 0, Color = new SolidColorBrush(Color.FromRgb(54, 180, 56)) });
                }
                else if (objResultset.oMainScanner.Data.Count == 0)
                {
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = 99.9999, iIndex = 0, Color = new SolidColorBrush(Color.FromRgb(54, 180, 56)) });
                }
                else
                {
                    // Same counting rule as in SetStatusScreen: the first count is every entry
                    // with a driver item, which serves as the denominator for all three shares.
                    int iTotalDrvUpToDatecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null);
                    int iTotalDrvOutdateIgnorecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null && x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated); ;
                    int iTotalDrvOutdatecount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated); ;
                    // Ignored drivers are counted here whether or not they are outdated, unlike
                    // the ignored share in the chart.
                    IgnoredDriverCount = objResultset.oMainScanner.Data.Count(x => x.DriverFoundItem != null && x.DriverFoundItem.IsIgnored); ;

                    // Example: 10 drivers, 1 ignored outdated and 2 outdated give (10 − 1 − 2) ×
                    // 100 / 10 = 70 percent up to date.
                    double TotalDrvUpToDatePercent = (((double)iTotalDrvUpToDatecount - (double)iTotalDrvOutdateIgnorecount - (double)iTotalDrvOutdatecount) * 100 / (double)iTotalDrvUpToDatecount);
                    // An exact 100 is lowered to 99.9999, which keeps the wedge just under a full
                    // 360 degrees (359.99964).
                    if (TotalDrvUpToDatePercent == 100)
                    {
                        TotalDrvUpToDatePercent = 99.9999;
                    }
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = TotalDrvUpToDatePercent, iIndex = 0, Color = new SolidColorBrush(Color.FromRgb(54, 180, 56)) });
                    // Outdated share, not rounded. In the example, 2 × 100 / 10 = 20 percent.
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = ((double)iTotalDrvOutdatecount * 100 / (double)iTotalDrvUpToDatecount), iIndex = 1, Color = new SolidColorBrush(Color.FromRgb(247, 97, 50)) });
                    // Only the ignored share is rounded to a whole percent, so the three wedges
                    // can add up to slightly more or less than 360 degrees; 1 of 7 gives 14.29,
                    // rounded to 14.
                    SystemDriverPercent.Add(new SystemDriverStatus() { dPercent = Math.Round((double)iTotalDrvOutdateIgnorecount * 100 / (double)iTotalDrvUpToDatecount), iIndex = 2, Color = new SolidColorBrush(Color.FromRgb(255, 192, 45)) });
                }
                // Ring geometry: the chart is 108 units wide, so the outer radius is 54, the inner
                // radius is 54 × 0.7 = 37.8, and the centre is at (54, 54).
                pieces = new List<PiePiece>();
                // Build a PiePiece for each entry and add it to the chart data.
                double innerRatio = 0.7;
                double overallWidth = 108;
                #region halfWidth
                double halfWidth = overallWidth / 2;
                #endregion
                #region innerRadius
                double innerRadius = halfWidth * innerRatio;
                #endregion
                #region accumulativeAngle
                double accumulativeAngle = 0;
                #endregion
                foreach (var item in SystemDriverPercent)
                {
                    // Percent becomes degrees. With 70, 20 and 10 percent the wedges are 252, 72
                    // and 36 degrees, starting at rotations 0, 252 and 324.
                    var wedgeAngle = item.dPercent * 360 / 100;
                    // Each wedge is created through the dispatcher. The running angle is captured
                    // by the delegate and advanced inside it, so each wedge starts where the
                    // previous one ended.
                    cUIThread.UIThread(App.Current.Dispatcher, delegate
                    {
                        PiePiece pie = new PiePiece()
                        {
                            Radius = halfWidth,
                            InnerRadius = innerRadius,
                            CentreX = halfWidth,
                            CentreY = halfWidth,
                            PushOut = 0,
                            WedgeAngle = wedgeAngle,
                            PieceValue = item.dPercent,
                            RotationAngle = accumulativeAngle,
                            Fill = item.Color,
                            Tag = item.iIndex,
                            ToolTip = new System.Windows.Controls.ToolTip()
                        };
                        pieces.Add(pie);
                        // Adding the wedge angle after the piece is built gives the next wedge its
                        // start angle; changing this order would stack every wedge at the same
                        // rotation.
                        accumulativeAngle += wedgeAngle;
                    });
                }
                // The view is assigned only after every wedge has been added, so the chart redraws
                // once with the full set.
                DriverUpdateResultView = new CollectionViewSource { Source = pieces }.View;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:IntializeChart ", ex);
            }
        }

        /// <summary>
        /// CR-611-Restore Screen Integration
        /// Backup Tab Visible when user is already registered user
        /// </summary>
        /// <param name="obj"></param>
        private void BackupTab(object obj)
        {
            try
            {
                // Registered users go straight to the backup screen. Others see a blurred
                // activation dialog tagged with the backup context.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.Backup);
                }
                else
                {
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true, cEnumsAll.eCustomActivation.BACKUP_SCREEN);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:BackupTab ", ex);
            }
        }

        /// <summary>
        /// CR-611-Restore Screen Integration
        /// Restore Tab Visible when user is already registered user
        /// </summary>
        /// <param name="obj"></param>
        private void RestoreTab(object obj)
        {
            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.Restore);
                }
                else
                {
                    // Same rule as BackupTab, but the dialog is tagged with the restore context.
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true, cEnumsAll.eCustomActivation.RESTORE_SCREEN);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:RestoreTab ", ex);
            }
        }

        #region Navigation Commands

        private void CleanNow(object oCommandParameter)
        {
            try
            {
                // Navigates only when the command parameter is a result child screen value and the
                // saved summary reports at least one error; otherwise the click is ignored.
                if (oCommandParameter is cEventHandler.eResultChildScreen && GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    OnCallMainWindowEvent(oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:CleanNow ", ex);
            }
        }

        /// <summary>
        /// Clicked on the finish button
        /// </summary>
        /// <param name="oCommandParameter">The command parameter.</param>
        private void Finish(object oCommandParameter)
        {
            try
            {
                // Finishing returns the main window to the overview screen.
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:Finish ", ex);
            }
        }
        /// <summary>
        /// Tab item cmd
        /// </summary>
        /// <param name="oCommandParameter">param - Driver/Gadget</param>
        private void ResultTabItemCommand(object oCommandParameter)
        {
            try
            {
                // The parameter is forwarded without checks, so the main window event must handle
                // whatever value the view binds.
                OnCallMainWindowEvent(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:ResultTabItemCommand ", ex);
            }
        }

        /// <summary>
        /// Result tab-Activate now
        /// </summary>
        /// <param name="oCommandParameter">param - Activate</param>
        private void ResultTabActivateItemCommand(object oCommandParameter)
        {
            try
            {
                // Only the outdated driver count decides the route; outdated games alone take the
                // rescan path below.
                if (oOverviewModel.LastScanDetails.DriverOutdatedCount > 0)
                {
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview, false);
                    // The result screen is opened first. For unregistered users the activation
                    // screen is pushed on top, but only when the application is not busy.
                    if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered && !GlobalObjects.IsAppBusy())
                    {
                        OnCallMainWindowEvent(cEnumsAll.eMainScreen.ActivateNowCustom);
                    }
                }
                else
                {
                    // A new scan needs a connection: without one, an OK dialog is shown and the
                    // screen stays as it is.
                    if (!NativeWin32Calls.IsConnectionAvailable())
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("StrError_NoInternet_Connection"), MessageDialogType.OK, null);
                        return;
                    }
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.Scan, cEventHandler.eResultChildScreen.Overview, false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:ResultTabActivateItemCommand ", ex);
            }
        }

        private void CircleClick(object oCommandParameter)
        {
            try
            {
                // Same guard as CleanNow: a result child screen parameter plus a positive saved
                // error count.
                if (oCommandParameter is cEventHandler.eResultChildScreen && GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    OnCallMainWindowEvent(oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:CircleClick ", ex);
            }
        }


        private void MainTitleClick(object oCommandParameter)
        {
            try
            {
                // Unlike CircleClick, no error count is required; any result child screen
                // parameter navigates.
                if (oCommandParameter is cEventHandler.eResultChildScreen)
                {
                    OnCallMainWindowEvent(oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:CircleClick ", ex);
            }
        }

        #endregion Navigation Commands

        /// <summary>
        /// Load last scan result
        /// </summary>
        /// <param name="obj"></param>
        private void LoadLastScanResult(object obj)
        {
            // With saved errors the result screen opens; otherwise StartScan decides between the
            // scan screen and the result screen. This handler has no try/catch, so exceptions
            // reach the command's caller.
            if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
            {
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.ScanResult);
            }
            else//No Scan history data
            {
                // StartScan ignores its parameter, so null is passed.
                StartScan(null);
            }
        }

        /// <summary>
        /// Start scan
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void StartScan(object oCommandParameter)
        {
            // Statuses that mean there is nothing pending to clean (never scanned, cleaned, or
            // nothing found) start a new scan. Pending or partial cleaning, or any other status,
            // reopens the results instead. No internet check is made here, unlike CustomScan.
            if (oOverviewModel.LastScanDetails.CleanStatus == cEnumsAll.eCleanStatus.NotScanned || oOverviewModel.LastScanDetails.CleanStatus == cEnumsAll.eCleanStatus.CleanComplete || oOverviewModel.LastScanDetails.CleanStatus == cEnumsAll.eCleanStatus.NoTracesFound)
            {
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Scan);
            }
            else
            {
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.ScanResult);
            }
        }

        /// <summary>
        /// Start scan
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CustomScan(object oCommandParameter)
        {
            try
            {
                // Without a connection, an OK dialog is shown and no navigation happens.
                if (!NativeWin32Calls.IsConnectionAvailable())
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("StrError_NoInternet_Connection"), MessageDialogType.OK, null);
                    return;
                }
                // Always opens the scan screen, whatever the last clean status.
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Scan);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:CustomScan ", ex);
            }
        }

        internal void OpenBuyNowDiscount(object oCommandParameter)
        {
            try
            {
                // The nag-tracking source is set before the payment flow starts, so the flow is
                // recorded as coming from the overview discount window.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_OverviewDiscountWindow;
                // Starts payment with the application's discount coupon, an unknown UTM content
                // type and the PremiumPlus plan.
                UIGlobalObjects.DecidePaymentFlow("", App.oDiscountCoupon, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OverviewViewModel:OpenBuyNowDiscount ", ex);
            }
        }
    }
}
