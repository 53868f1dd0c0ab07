/*
 * Drives the screen shown after a cleaning pass. InitData reads the last scan counts and the
 * license state and sets every heading, description, count and restart label the view binds to;
 * each setter raises a change notification. When GlobalObjects.ISREBOOTCLEANINGREQUIRED is set,
 * GetOfferToShow starts a one-second WinForms timer through SetRestart. Each tick counts
 * _pcRestartInterval down and refreshes the label, and at zero it calls RestartNow, which
 * registers a logon task for this program and forces a reboot. CancelClick clears the flag and
 * tears the timer down. InstallProd runs a background worker that downloads and deserializes a
 * product list, then hands it to the updater once the worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Input;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Utils;
using System.Windows.Forms;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.Dialogs;
using System.Windows;
using System.IO;
using BelbeRio.Base;
using Microsoft.Win32.TaskScheduler;
using BelbeRio.Utility;
using BelbeRio.Settings;
using BelbeRio.Upgrader;
using TALREVIK.Model;
using System.Windows.Threading;
using TALREVIK.UIClasses;
using Application = System.Windows.Application;




namespace TALREVIK.ViewModel.UC
{
    public class FinishViewModel : cBaseWindowModel
    {
        #region All Variables

        Model.UC.OverviewModel _OverviewModel;
        BelbeRio.Utility.cHardwareDetails _cHardwareDetails;
        string _FinishHeadingText, _FinishHeadingDescText, _FinishText, _RestartText, _strRestartLabel, _strBottomStatusLabel, _strDriverCount;
        /// <summary>
        /// Set only by InitData, which resets both to false before deciding them, so a second call
        /// does not keep the previous run's result.
        /// </summary>
        bool _bDriverFailed, _bGameComponentFailed;
        /// <summary>
        /// InitData reads this flag but never writes it, so it must be set through bDriverAborted
        /// before InitData runs for the abort texts to be chosen.
        /// </summary>
        bool _bDriverAborted = false;
        string _strDriverFinishHeading;
        string _strDriverFinishDesc;
        bool _isTrialVerison = false;
        string _DiscountText;

        /// <summary>
        /// Null whenever no countdown is running; CancelClick and the final tick both disable,
        /// unhook, dispose and null it.
        /// </summary>
        Timer _pcRestartTimer;
        TimeSpan _pcRestartTimerInterval;
        /// <summary>
        /// Time left before the forced reboot, set by SetRestart and lowered by one second per
        /// tick.
        /// </summary>
        TimeSpan _pcRestartInterval;

        BelbeRio.Base.cEnumsAll.ePhoneTabStatus _oOfferType;
        cUIEnum.eRecommendFinishOffer _oRecommendFinishOffer;
        /// <summary>
        /// Created and wired once in the constructor and reused for every InstallProd call, which
        /// is why InstallProd checks IsBusy.
        /// </summary>
        System.ComponentModel.BackgroundWorker bgInstallApp = null;

        #endregion

        #region Properties

        public BelbeRio.Base.cEnumsAll.ePhoneTabStatus oOfferType
        {
            get { return _oOfferType; }
            set
            {
                _oOfferType = value;
                OnPropertyChanged("oOfferType");
            }
        }

        public cUIEnum.eRecommendFinishOffer oRecommendFinishOffer
        {
            get { return _oRecommendFinishOffer; }
            set { _oRecommendFinishOffer = value; OnPropertyChanged("oRecommendFinishOffer"); }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so bindings do
        /// not see a new value until something else refreshes them.
        /// </summary>
        public OverviewModel oOverviewModel
        {
            get { return _OverviewModel; }
            set { _OverviewModel = value; }
        }

        public cHardwareDetails ocHardwareDetails
        {
            get { return _cHardwareDetails; }
            set { _cHardwareDetails = value; OnPropertyChanged("ocHardwareDetails"); }
        }

        public string FinishHeadingText
        {
            get { return _FinishHeadingText; }
            set { _FinishHeadingText = value; OnPropertyChanged("FinishHeadingText"); }
        }

        public string FinishHeadingDescText
        {
            get { return _FinishHeadingDescText; }
            set { _FinishHeadingDescText = value; OnPropertyChanged("FinishHeadingDescText"); }
        }

        public string FinishText
        {
            get { return _FinishText; }
            set { _FinishText = value; OnPropertyChanged("FinishText"); }
        }

        public string RestartText
        {
            get { return _RestartText; }
            set
            {
                _RestartText = value;
                OnPropertyChanged("RestartText");
            }
        }

        public string strRestartLabel
        {

            get { return _strRestartLabel; }
            set { _strRestartLabel = value; OnPropertyChanged("strRestartLabel"); }
        }

        public string strBottomStatusLabel
        {

            get { return _strBottomStatusLabel; }
            set { _strBottomStatusLabel = value; OnPropertyChanged("strBottomStatusLabel"); }
        }

        public string strDriverCount
        {

            get { return _strDriverCount; }
            set { _strDriverCount = value; OnPropertyChanged("strDriverCount"); }
        }

        public bool bDriverFailed
        {

            get { return _bDriverFailed; }
            set { _bDriverFailed = value; OnPropertyChanged("bDriverFailed"); }
        }

        public bool bGameComponentFailed
        {

            get { return _bGameComponentFailed; }
            set { _bGameComponentFailed = value; OnPropertyChanged("bGameComponentFailed"); }
        }
        public bool bDriverAborted
        {

            get { return _bDriverAborted; }
            set { _bDriverAborted = value; OnPropertyChanged("bDriverAborted"); }
        }

        public string strDriverFinishHeading
        {
            get { return _strDriverFinishHeading; }
            set { _strDriverFinishHeading = value; OnPropertyChanged("strDriverFinishHeading"); }
        }

        public string strDriverFinishDesc
        {
            get { return _strDriverFinishDesc; }
            set { _strDriverFinishDesc = value; OnPropertyChanged("strDriverFinishDesc"); }
        }

        /// <summary>
        /// True for any registration status other than Registered; InitData sets it from the
        /// license manager.
        /// </summary>
        public bool IsTrialVerison
        {
            get { return _isTrialVerison; }
            set
            {
                _isTrialVerison = value; OnPropertyChanged("IsTrialVerison");
            }
        }

        public string DiscountText
        {
            get { return _DiscountText; }
            set { _DiscountText = value; OnPropertyChanged("DiscountText"); }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Hooks the worker handlers here so repeated installs never attach them twice.
        /// </summary>
        public FinishViewModel()
        {
            bgInstallApp = new System.ComponentModel.BackgroundWorker();
            bgInstallApp.DoWork += new DoWorkEventHandler(bgInstallApp_DoWork);
            bgInstallApp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgInstallApp_RunWorkerCompleted);
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Call after bDriverAborted is set. GetOfferToShow runs first because it may start the
        /// restart countdown, whose label takes precedence over the other restart texts further
        /// down.
        /// </summary>
        public void InitData()
        {
            cLastScanSettings objLastScanSettings = null;
            try
            {
                // Any status other than Registered counts as trial.
                IsTrialVerison = GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Registered ? false : true;
                // Refreshes the shared hardware details on GlobalObjects; the ocHardwareDetails
                // property is not touched here.
                GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                // If this returns null, the first member access below throws
                // NullReferenceException; the catch logs it and the remaining properties keep
                // their previous values.
                objLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                oRecommendFinishOffer = GetOfferToShow();

                // Shows the numeric value of App.oDiscountCoupon, cast to int, as text.
                DiscountText = Convert.ToString((int)(App.oDiscountCoupon)).ToString();
                // With non-negative counts the four branches cover every zero/non-zero pair, e.g.
                // 3 cleaned drivers and 2 cleaned game components reach the last branch, which
                // formats both numbers.
                if ((objLastScanSettings.CleanDriverOutdatedCount > 0) && (objLastScanSettings.CleanGameComponentCount == 0))
                {
                    strDriverCount = String.Format(StringLoader.GetString("FINISH_DRIVERS"), objLastScanSettings.CleanDriverOutdatedCount);
                }
                else if ((objLastScanSettings.CleanDriverOutdatedCount == 0) && (objLastScanSettings.CleanGameComponentCount > 0))
                {
                    strDriverCount = String.Format(StringLoader.GetString("FINISH_GAMECOMPONENTS"), objLastScanSettings.CleanGameComponentCount);
                }
                else if ((objLastScanSettings.CleanDriverOutdatedCount == 0) && (objLastScanSettings.CleanGameComponentCount == 0))
                {
                    strDriverCount = StringLoader.GetString("FINISH_NOTHING");
                }
                else
                {
                    strDriverCount = String.Format(StringLoader.GetString("FINISH_DRIVERSANDGAMECOMPONENTS"), objLastScanSettings.CleanDriverOutdatedCount, objLastScanSettings.CleanGameComponentCount);
                }

                bDriverFailed = bGameComponentFailed = false;
                bool both = false;
                // A category counts as failed only when nothing at all was cleaned although items
                // were found. For example, 4 outdated drivers, 0 outdated games and 0 cleaned of
                // each sets bDriverFailed. If both kinds were found, only the local both is set.
                if (objLastScanSettings.CleanGameComponentCount == 0 && objLastScanSettings.CleanDriverOutdatedCount == 0)
                {
                    if (objLastScanSettings.GameOutdatedCount > 0 && objLastScanSettings.DriverOutdatedCount == 0)
                    {
                        bGameComponentFailed = true;
                    }
                    else if (objLastScanSettings.DriverOutdatedCount > 0 && objLastScanSettings.GameOutdatedCount == 0)
                    {
                        bDriverFailed = true;
                    }
                    else if (objLastScanSettings.GameOutdatedCount > 0 && objLastScanSettings.DriverOutdatedCount > 0)
                    {
                        both = true;
                    }
                }

                // Game components are checked first, so 2 outdated games with 1 cleaned gives the
                // game component restart text even when drivers were cleaned too.
                if (objLastScanSettings.GameOutdatedCount > 0 && objLastScanSettings.CleanGameComponentCount > 0)
                {
                    strBottomStatusLabel = StringLoader.GetString("FINISH_RESTART_GAMECOMPONENT");
                }
                else if (objLastScanSettings.DriverOutdatedCount > 0 && objLastScanSettings.CleanDriverOutdatedCount > 0)
                {
                    strBottomStatusLabel = StringLoader.GetString("FINISH_RESTART");
                }
                else
                {
                    strBottomStatusLabel = StringLoader.GetString("FINISH_NOTHING_AVAILABLE");
                }
                
                // Any failure, whether drivers, game components or both, selects the failure
                // message; otherwise the success message is used.
                FinishText = (bDriverFailed || bGameComponentFailed || both) ? StringLoader.GetString("FINISH_MESSAGE3") : StringLoader.GetString("FINISH_MESSAGE2");

                // A pending reboot wins over every other case. UpdateRestartCounter then fills
                // strRestartLabel with the countdown, and strDriverFinishHeading is left
                // unchanged.
                if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                {
                    UpdateRestartCounter();
                }
                else if (bDriverAborted)
                {
                    strDriverFinishHeading = StringLoader.GetString("DRIVER_NOT_CLEANED");
                    strRestartLabel = StringLoader.GetString("FINISH_MESSAGE33");
                }
                else if (both)
                {
                    strDriverFinishHeading = StringLoader.GetString("RESTART_NOT_PERFORM_GAME_DRIVER");
                    strRestartLabel = StringLoader.GetString("FINISH_RESTART_DRIVER");
                }
                else if (bGameComponentFailed)
                {
                    strDriverFinishHeading = StringLoader.GetString("RESTART_NOT_PERFORM_GAME_DRIVER");
                    strRestartLabel = StringLoader.GetString("FINISH_RESTART_DRIVER");
                }
                else if (bDriverFailed)
                {
                    strDriverFinishHeading = StringLoader.GetString("RESTART_NOT_PERFORM_DRIVER");
                    strRestartLabel = StringLoader.GetString("FINISH_RESTART_DRIVER");
                }
                else
                {
                    strDriverFinishHeading = StringLoader.GetString("FINISH_MESSAGE34");
                    // On success the label adds the current local date and time on a new line.
                    strRestartLabel = StringLoader.GetString("fixcompletedindicator") + "\n" + DateTime.Now.ToString();
                }

                // This chain checks bDriverFailed before bDriverAborted, the reverse of the
                // restart chain above, so a run that is both failed and aborted gets the failed
                // heading here.
                if (bDriverFailed)
                {
                    FinishHeadingText = StringLoader.GetString("FINISH_HEADING_LB");
                    FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_LB");
                }
                else if (both)
                {
                    FinishHeadingText = StringLoader.GetString("FINISH_HEADING_ALL_FAILED");
                    FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_ALL_FAILED");
                }
                else if (bGameComponentFailed)
                {
                    FinishHeadingText = StringLoader.GetString("AWESOME_00009");
                    FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_GC");
                }
                else if (bDriverAborted)
                {
                    FinishHeadingText = StringLoader.GetString("FINISH_HEADING_LB");
                    FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_LB");
                }
                else
                {
                    // Reached when nothing failed and nothing was aborted. A run with zero cleaned
                    // items of both kinds also falls to the last branch and gets the
                    // game-component-only strings.
                    if (objLastScanSettings.CleanDriverOutdatedCount > 0 && objLastScanSettings.CleanGameComponentCount > 0)
                    {
                        FinishHeadingText = StringLoader.GetString("FINISH_HEADING_LB_AND_GC");
                        FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_LB_AND_GC");
                    }
                    else if (objLastScanSettings.CleanDriverOutdatedCount > 0 && objLastScanSettings.CleanGameComponentCount == 0)
                    {
                        FinishHeadingText = StringLoader.GetString("FINISH_HEADING_LB_ONLY");
                        FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_LB_ONLY");
                    }
                    else
                    {
                        FinishHeadingText = StringLoader.GetString("FINISH_HEADING_GC_ONLY");
                        FinishHeadingDescText = StringLoader.GetString("FINISH_HEADING_DESC_GC_ONLY");
                    }
                }
            }
            catch (Exception ex)
            {
                // Properties assigned before the exception keep their new values; those after it
                // keep whatever they held before.
                GlobalObjects.AppLogger.LogException("FinishViewModel.Init", ex);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each getter builds a new DelegateCommand on every access, gated by the base class
        /// CanExecute; the lambda ignores its argument.
        /// </summary>
        public ICommand BackCommand { get { return new DelegateCommand(Back, Window => CanExecute); } }
        public ICommand FinishClickCommand { get { return new DelegateCommand(FinishClick, Window => CanExecute); } }
        public ICommand CancelClickCommand { get { return new DelegateCommand(CancelClick, Window => CanExecute); } }
        public ICommand InstallProdCommand { get { return new DelegateCommand(InstallProd, Window => CanExecute); } }
        /// <summary>
        /// Created without a predicate, so this command can run regardless of CanExecute.
        /// </summary>
        public ICommand UpgradeToProDiscountCommand { get { return new DelegateCommand(UpgradeToProDiscount); } }

        #endregion

        #region Command Method

        private void Back(object obj)
        {
        }

        /// <summary>
        /// With a reboot pending, Finish reboots at once instead of waiting for the countdown.
        /// Otherwise it returns to the scan results when drivers failed, else to the overview.
        /// </summary>
        private void FinishClick(object obj)
        {
            try
            {
                if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                {
                    RestartNow();
                }
                else
                {
                    OnCallMainWindowEvent(bDriverFailed ? cEnumsAll.eMainScreen.ScanResult : cEnumsAll.eMainScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.FinishClick", ex);
            }
        }

        /// <summary>
        /// The IsBusy guard drops repeated clicks while a download is in progress. Navigation to
        /// the overview happens immediately and does not wait for the worker.
        /// </summary>
        private void InstallProd(object obj)
        {
            try
            {
                if (bgInstallApp.IsBusy)
                    return;
                bgInstallApp.RunWorkerAsync();
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainOptionsViewModel.InstallProd", ex);
            }
        }

        #region Background Worker methods

        /// <summary>
        /// Runs on a worker thread, so the loader is shown through the dispatcher. e.Result is set
        /// only when every step succeeds; each early return leaves it null, and RunWorkerCompleted
        /// then only hides the loader.
        /// </summary>
        void bgInstallApp_DoWork(object sender, DoWorkEventArgs e)
        {
            UpgradeManager oUpgradeManager = null;
            List<cUpgrade> lstAvailableProducts = null;
            try
            {                
                TALREVIK.ViewModel.Utils.cUIThread.UIThread(((Dispatcher)Application.Current.Dispatcher), () =>
                {
                    ((ViewModel.FRMS.MainWindowViewModel)((Window)(App.oMainWindowReference)).DataContext).ShowHideLoader(true, StringLoader.GetString("LOADING_MESSAGE"));
                });
                oUpgradeManager = new UpgradeManager();
                // An empty or missing config value ends the work here, logged only, with no
                // updater shown.
                string strUpgradeFile = GlobalObjects.GetKeyFromConfig<string>("APPS_A_P_M_FILE_FROM_WEB");
                if (string.IsNullOrEmpty(strUpgradeFile))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Partner upgrade file url is not configured.", new object[]{});
                    return;
                }
                string strWebData = "";
                // The page content comes back through the out parameter; a false return takes the
                // dialog branch below.
                if (oUpgradeManager.fileDownloader.DownloadWebPage(strUpgradeFile, out strWebData))
                {
                    if (string.IsNullOrEmpty(strWebData))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Invalid Product installation settings.", new object[]{});
                        return;
                    }
                    // The downloaded XML is written to the local products file and then read back
                    // from that same path by the deserializer.
                    GlobalObjects.AppLogger.WriteToFile(strWebData, GlobalObjects.GetXmlA_P_MFile(), false);
                    if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<cUpgrade>>(ref lstAvailableProducts, GlobalObjects.GetXmlA_P_MFile()))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Error while deserializing products xml file...", new object[]{});
                        return;
                    }

                    // Each product gets a local save path made from the offer save folder combined
                    // with the product's Key.
                    lstAvailableProducts.ForEach(x => { x.LocalSavePath = System.IO.Path.Combine(GlobalObjects.GetOffSavePath(), x.Key); });

                    oUpgradeManager.LsUpdatesToDownload = lstAvailableProducts;
                    // The manager with its download list becomes the worker result that
                    // RunWorkerCompleted checks for.
                    e.Result = oUpgradeManager;
                }
                else
                {
                    // A failed download tells the user; e.Result stays null, so no updater opens.
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("APP_ERROR_CHECKFORAVAILABLEPRODUCTS"), MessageDialogType.OK, null);
                }                
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; RunWorkerCompleted still runs and hides the loader.
                GlobalObjects.AppLogger.LogException("FinishViewModel.bgInstallApp_DoWork", ex);
            }             
        }

        /// <summary>
        /// Always hides the loader first, then opens the updater only when DoWork stored an
        /// UpgradeManager as its result.
        /// </summary>
        void bgInstallApp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                //Update Button with Install button progress 
                TALREVIK.ViewModel.Utils.cUIThread.UIThread(((Dispatcher)Application.Current.Dispatcher), () =>
                {
                    ((ViewModel.FRMS.MainWindowViewModel)((Window)(App.oMainWindowReference)).DataContext).ShowHideLoader(false, "");
                });

                if ((e.Result != null) && (e.Result is UpgradeManager))
                {
                    cWindowsUtils.ShowUpdator((UpgradeManager)e.Result);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.bgInstallApp_RunWorkerCompleted", ex);
            }
        }

        #endregion

        /// <summary>
        /// Clears the reboot flag first, so a later FinishClick navigates instead of rebooting. The
        /// countdown disabled the window controls, so they are re-enabled here.
        /// </summary>
        private void CancelClick(object obj)
        {
            try
            {
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;

                if (_pcRestartTimer != null)
                {
                    _pcRestartTimer.Enabled = false;
                    // Removing a new delegate instance works because delegate equality compares
                    // target and method.
                    _pcRestartTimer.Tick -= new EventHandler(_pcRestartTimer_Tick);
                    _pcRestartTimer.Dispose();
                    _pcRestartTimer = null;
                }

                cWindowsUtils.SetEnableDisableControls(true);

                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.CancelClick", ex);
            }
        }

        /// <summary>
        /// Every tick disables the controls again while time remains. Starting from 3:00, 180 ticks
        /// bring the interval to 0:00, and the 181st tick takes the else branch, so the reboot
        /// comes about 181 seconds in.
        /// </summary>
        void _pcRestartTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                cWindowsUtils.SetEnableDisableControls(false);
                if (_pcRestartInterval > TimeSpan.Zero)
                {
                    _pcRestartInterval = _pcRestartInterval.Subtract(TimeSpan.FromSeconds(1));
                    UpdateRestartCounter();
                }
                else
                {
                    cWindowsUtils.SetEnableDisableControls(true);
                    // The timer is stopped and released before RestartNow so no further tick can
                    // start a second reboot.
                    if (_pcRestartTimer != null)
                    {
                        _pcRestartTimer.Enabled = false;
                        _pcRestartTimer.Tick -= new EventHandler(_pcRestartTimer_Tick);
                        _pcRestartTimer.Dispose();
                        _pcRestartTimer = null;
                    }

                    RestartNow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel._pcRestartTimer_Tick", ex);
            }
        }

        /// <summary>
        /// Returns the registry value stored under COMPANY_NAME, falling back to the STRING_COLON
        /// constant when the value is empty or the read throws.
        /// </summary>
        private string GetVenderLogo()
        {
            string strLogo = cConstants.STRING_COLON;
            try
            {
                strLogo = GlobalObjects.GetCommonRegValue<string>(Constants.COMPANY_NAME, Constants.STRING_COLON);
                if (string.IsNullOrEmpty(strLogo))
                {
                    strLogo = Constants.STRING_COLON;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.GetVenderLogo", ex);
            }
            return strLogo;
        }

        /// <summary>
        /// Acts only when the command parameter is a Window; the close is sent to the dispatcher so
        /// it runs on the UI thread.
        /// </summary>
        private void Close(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(((Dispatcher)Application.Current.Dispatcher), () => ((Window)oCommandParameter).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.Close", ex);
            }
        }

        #endregion


        /// <summary>
        /// Only refreshes oOfferType from the helper; failures are logged and leave the previous
        /// value.
        /// </summary>
        internal void SetBottomStatus()
        {
            try
            {
                oOfferType = GlobalObjects.oHelper.GetPhoneTabStatus(false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.ProceedForInstallation", ex);

            }
        }
        /// <summary>
        /// Registered users wait 1 minute, everyone else 3. UpdateRestartCounter is called before
        /// Start so the full time shows before the first tick.
        /// </summary>
        private void SetRestart()
        {
            try
            {
                _pcRestartTimerInterval = TimeSpan.FromSeconds(1);
                _pcRestartInterval = TimeSpan.FromMinutes(GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Registered ? 1 : 3);

                _pcRestartTimer = new System.Windows.Forms.Timer();
                _pcRestartTimer.Tick += new EventHandler(_pcRestartTimer_Tick);
                // The WinForms timer ticks every 1000 ms; each tick takes exactly one second off
                // the countdown.
                _pcRestartTimer.Interval = 1000; //1000, 1 Second Timer...
                _pcRestartTimer.Enabled = true;
                UpdateRestartCounter();
                _pcRestartTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.SetRestart", ex);
            }
        }

        /// <summary>
        /// The order matters. The old logon task is deleted and a new logon-triggered task is
        /// created to run this executable with the reboot flag, both before the forced reboot, so
        /// the task exists when the machine comes back. An exception skips the remaining steps.
        /// </summary>
        private void RestartNow()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("RESTART:Restarting Now...", new object[]{});
                GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs
                {
                    ScheduleName = GlobalObjects.GetLogonRebbotScheduleName(),
                    FileName = GlobalObjects.GetExecutablePath(),
                    Args = GlobalObjects.FLAG_REBOOTREQUIRED,
                    oScheduleType = TaskTriggerType.Logon
                }, false);
                GlobalObjects.oHelper.Shutdown(cEnumsAll.eShutDownType.ForcedReboot);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.RestartNow", ex);
            }
        }

        /// <summary>
        /// Defaults to the normal finish offer. The dispatcher lambda starts the countdown,
        /// disables the controls and switches the captured local to RestartFinish only when a
        /// reboot is pending.
        /// </summary>
        private cUIEnum.eRecommendFinishOffer GetOfferToShow()
        {
            cUIEnum.eRecommendFinishOffer oRecommendOffer = cUIEnum.eRecommendFinishOffer.ShowOfferFinish;
            try
            {
                cUIThread.UIThread(((Dispatcher)Application.Current.Dispatcher), () =>
                {
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        SetRestart();
                        cWindowsUtils.SetEnableDisableControls(false);
                        oRecommendOffer = cUIEnum.eRecommendFinishOffer.RestartFinish;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FinishViewModel.GetOfferToShow", ex);
            }
            return oRecommendOffer;
        }

        /// <summary>
        /// Uses the Minutes and Seconds parts without padding, so 2 minutes 5 seconds shows as
        /// "2:5". FINISH_MESSAGE32 is used while at least a minute remains, FINISH_MESSAGE31 below
        /// that.
        /// </summary>
        internal void UpdateRestartCounter()
        {
            cUIThread.UIThread(((Dispatcher)Application.Current.Dispatcher), () =>   // DISPATCHER CALL
            {
                strRestartLabel = string.Format(StringLoader.GetString(_pcRestartInterval.Minutes > 0
                            ? "FINISH_MESSAGE32" : "FINISH_MESSAGE31"), string.Format("{0}:{1}", _pcRestartInterval.Minutes, _pcRestartInterval.Seconds));
            });
        }

        /// <summary>
        /// Records the finish screen discount window as the nag source, then starts the payment
        /// flow with the discount coupon and the PremiumPlus plan.
        /// </summary>
        internal void UpgradeToProDiscount(object oCommandParameter)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_FinishScreenDiscWindow;
                UIGlobalObjects.DecidePaymentFlow("", App.oDiscountCoupon, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainNagScreenViewModel.CancelClick", ex);
            }

        }
    }
}
