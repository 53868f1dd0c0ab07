/*
 * Builds the main window's view model. It first reads the command-line switches, adding any saved
 * to the params file, and uses them to pick a one-off task, a silent start or a normal start with
 * splash. It then loads settings, creates the scanner and hooks its scan, clean, driver install
 * and backup events to handlers in this class. Next it creates background workers, disabled timers
 * and the user controls, and routes each control's view model event to one shared
 * CallMainWindowEvent handler. Two driver handlers at the end answer untrusted-driver prompts and
 * install completion by updating flags, counts and the scanner's result list.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using TALREVIK.Model.Common;
using TALREVIK.Views.UC;
using System.Threading;
using System.Runtime.InteropServices;
using System.Media;
using System.ServiceProcess;
using System.Windows.Shapes;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.UC.GenSettings;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Upgrader;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Model.FRMS;
using TALREVIK.Views.Dialogs;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TALREVIK.Views.FRMS;
using BelbeRio.NagBase;
using BelbeRio.Shield;
using TALREVIK.ViewModel.Dialogs;
using System.Xml.XPath;
using Microsoft.VisualBasic;
using System.Security.Cryptography;
using System.Timers;
using System.Windows.Forms;
using BelbeRio.Utility;
using TALREVIK.UIClasses;
using System.Drawing;
using System.Runtime;
using Newtonsoft.Json;
using TALREVIK.Views.Splash;
using System.Diagnostics;
using TALREVIK.Utils;


namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Constructor
        /// <summary>
        /// Every step runs inside one try block, so the first exception skips all later steps;
        /// fields assigned after that point stay null and the error is only logged.
        /// </summary>
        public MainWindowViewModel()
        {
            #region Get Veiw Model
            // Splash display starts on and silent mode starts off; the switch branches below may
            // turn both around before the splash check runs.
            try
            {
                Show_Splash = true;
                BelbeRio.Base.GlobalObjects.SILENT_APP = false;
                GetIEVersion();
                // Switches from this process's command line come first; saved arguments from the
                // params file are appended below.
                List<string> saCommandLine = GlobalObjects.GetCommandLineParams().ToList();
                try
                {
                    // The params file holds arguments written for a relaunched process; they are
                    // merged in, duplicates are dropped with Distinct, and the file is deleted so
                    // the same arguments are not applied again on a later start.
                    if (File.Exists(BelbeRio.Base.GlobalObjects.GetCommandParamsPath()))
                    {
                        saCommandLine.AddRange(GetArgumentList());
                        saCommandLine = saCommandLine.Distinct().ToList();
                        File.Delete(BelbeRio.Base.GlobalObjects.GetCommandParamsPath());
                    }

                }
                catch(Exception e)
                {
                    // A failure reading or deleting the params file is logged here and does not
                    // stop construction; the switches already read from the command line are still
                    // used.
                    GlobalObjects.AppLogger.LogException("Exception while accessing File" ,e);
                }

                // Only the first matching branch of this else-if chain runs, so a command line
                // that has both the country switch and the silent switch takes the country branch.
                // None of the branches returns, so any code after ShutDownApplication in the chain
                // still runs unless that call stops the process.
                if (saCommandLine.Contains(cConstants.C_GET_COUNTRY_PARAM))
                {
                    cParamManager oParaManager = new cParamManager();
                    oParaManager.SetCountryCodeAndPhoneFromWeb();

                    // The country code is fetched from the web in the previous call and is then
                    // lower-cased for the plan price lookup.
                    GetPlanPrice(BelbeRio.Base.GlobalObjects.GetCountryCodeForPrice(true).ToLower());

                    ShutDownApplication(0);
                }
                else if (saCommandLine.Contains(cConstants.C_SILENT_PARAM) || saCommandLine.Contains(cConstants.C_SILENT_ACTIVATION_PARAM))
                {
                    this.windowState = WindowState.Minimized;
                    BelbeRio.Base.GlobalObjects.SILENT_APP = true;
                    Show_Splash = false;
                }
                else if (saCommandLine.Contains(cConstants.C_UNINSTALL_TRACK_PARAM))
                {
                    // Uninstall tracking only fires the tracking URL and then exits with code 0;
                    // nothing else is set up.
                    FirePixelInWebhttps(BelbeRio.Base.GlobalObjects.GetUninstallTrackURL());
                    Environment.ExitCode = 0;
                    ShutDownApplication(Environment.ExitCode);
                }
                else if (saCommandLine.Contains(cConstants.C_UNINSTALL_PARAM))
                {
                    // During an uninstall, a trial registration starts minimized and silent with
                    // no prompt, and falls through to normal construction.
                    if (BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Trial)
                    {
                        this.windowState = WindowState.Minimized;
                        BelbeRio.Base.GlobalObjects.SILENT_APP = true;
                        Show_Splash = false;
                    }
                    else
                    {
                        // Continue is the default, so when the notifier is disabled or the phone
                        // display status is off, no popup appears and the exit code becomes 0.
                        eNotifierDlgResult result = eNotifierDlgResult.Continue;

                        if (GlobalObjects.GetUninsNotifier() && GlobalObjects.GetPhoneDisplayStatus())
                        {
                            result = UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.Uninstall, eDiscount.Unknown, null, true);                   
                        }


                        // BuyNow and Cancel both give exit code 1, and every other result gives 0.
                        // For example, a Continue result from the popup sets Environment.ExitCode
                        // to 0 before shutdown.
                        switch (result)
                        {
                            case eNotifierDlgResult.BuyNow:
                            case eNotifierDlgResult.Cancel:
                                Environment.ExitCode = 1;
                                ShutDownApplication(Environment.ExitCode);
                                break;
                            default:
                                Environment.ExitCode = 0;
                                ShutDownApplication(Environment.ExitCode);
                                break;
                        }
                    }
                }
                else if (saCommandLine.Contains(cConstants.C_BUNDLE_PARAM))
                {
                    // The bundle switch downloads all runtime params, fetches plan prices, then
                    // shuts down with code 0, like the country branch.
                    cParamManager oParaManager = new cParamManager();
                    oParaManager.DownloadAllRuntimeParams();

                    GetPlanPrice(BelbeRio.Base.GlobalObjects.GetCountryCodeForPrice(true).ToLower());

                    ShutDownApplication(0);
                }
                else if (saCommandLine.Contains(cConstants.C_SILENT_ACTIVATION_PARAM_BGMGR))
                {
                    // Unlike the other silent branches, this one leaves the window state unchanged
                    // and only turns off silent mode and the splash.
                    BelbeRio.Base.GlobalObjects.SILENT_APP = true;
                    Show_Splash = false;
                }

                // Settings are loaded after the switch handling, so silent starts load them too.
                LoadAllSettings();

                #region Show Splash

                if (Show_Splash)
                {
                    // The splash is shown through the application dispatcher, so it is created on
                    // the UI thread even though this constructor may run on another thread.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        cSplash.ShowSplashScreen();
                    });
                }
                #endregion

                #region Initailize MainScanner
                // Every scanner event below is hooked before any scanner method is called further
                // down, so the first driver list load and refresh already have handlers in place.
                oMainScanner = new MainScanner();
                //register all of the code that reads data from the objects oMainScanner and oDriverScanner
                oMainScanner.MainScanInitiated += new MainScanner.MainScanInitiatedDelegate(oMainScanner_MainScanInitiated);
                oMainScanner.ProcessChange += new MainScanner.ProcessChangeDelegate(oMainScannner_ProcessChange);
                oMainScanner.ProcessCompleted += new MainScanner.ProcessCompletedEventHandler(oMainScannner_ProcessCompleted);
                oMainScanner.StatusChange += new MainScanner.StatusChangeDelegate(oMainScannner_StatusChange);
                oMainScanner.ScanCount += new MainScanner.ScanCountDelegate(oMainScannner_ScanCount);
                oMainScanner.ScanComplete += new MainScanner.ScanCompleteDelegate(oMainScannner_ScanComplete);
                oMainScanner.StartClean += new MainScanner.delInitCleanErrors(oMainScanner_StartClean);
                oMainScanner.CompleteCleanAll += new MainScanner.delCompleteCleanErrors(oMainScanner_CompleteCleanAll);

                //driver scan
                oMainScanner.oDriverScanner.DriverScanStart += new DriverClassLibrary.ScanStartDelegate(oDriverScanner_DriverScanStart);
                // Progress and item-found events report driver and game component results to
                // handlers in this class; both item kinds share the delItemFound delegate type.
                oMainScanner.oDriverScanner.DriverScanProgress += new DriverClassLibrary.ScanProgressDelegate(oDriverScanner_DriverScanProgress);
                oMainScanner.oDriverScanner.OutdatedDriverItemFound += new DriverClassLibrary.delItemFound(oDriverScanner_OutdatedDriverItemFound);
                oMainScanner.oDriverScanner.GameComponentItemFound += new DriverClassLibrary.delItemFound(oDriverScanner_GameComponentItemFound);

                oMainScanner.oDriverScanner.DriverScanComplete += new DriverClassLibrary.ScanCompleteDelegate(oDriverScanner_DriverScanComplete);

                //driver install
                oMainScanner.oDriverScanner.DriverInstallStart += new DriverClassLibrary.DriverInstallStartDelegate(oDriverScanner_DriverInstallStart);
                // DriverInstallUntrusted pauses for the user's choice in
                // oDriverScanner_DriverInstallUntrusted below, which sets InstallUntrustedDrivers
                // and InstallUntrustedConfirmed.
                oMainScanner.oDriverScanner.DriverInstallProgress += new DriverClassLibrary.InstallProgressDelegate(oDriverScanner_DriverInstallProgress);
                oMainScanner.oDriverScanner.DriverInstallUntrusted += new DriverClassLibrary.InstallUntrustedDelegate(oDriverScanner_DriverInstallUntrusted);
                oMainScanner.oDriverScanner.DriverInstallComplete += new DriverClassLibrary.InstallCompleteDelegate(oDriverScanner_DriverInstallComplete);

                //driver backup/restore
                oMainScanner.oDriverScanner.BackupComplete += new DriverClassLibrary.BackupCompleteDelegate(oDriverScanner_BackupComplete);
                oMainScanner.oDriverScanner.RestoreComplete += new DriverClassLibrary.RestoreCompleteDelegate(oDriverScanner_RestoreComplete);

                #endregion

                // The upgrade manager is only created here; nothing in this constructor calls it.
                oUpgradeManager = new UpgradeManager();

                #region Initialize RunTime MainWindow Variable.
                // Only the first two version parts are kept. For example, "10.0.19045" becomes
                // ["10","0"], and a major part of 10 sets the Windows 10 flag. A major part that
                // is not a number makes Convert.ToInt32 throw, which aborts the rest of
                // construction.
                string[] saOsVersion = BelbeRio.Base.GlobalObjects.GetOSVersion().Split('.').Take(2).ToArray();
                if (saOsVersion.Count() > 0 && Convert.ToInt32(saOsVersion[0]) >= 10)
                {
                    BelbeRio.Base.GlobalObjects.bIsWin10OperatingSys = true;
                }


                // The theme is set from the language in the settings, so LoadAllSettings must run
                // before this call.
                ChangeThemeAccordingToLanguage();

                // The driver and component lists are loaded before RefreshDrivers, which
                // presumably compares installed drivers against them.
                oMainScanner.oDriverScanner.LoadDriverList();
                oMainScanner.oDriverScanner.LoadComponentList();
                oMainScanner.oDriverScanner.RefreshDrivers();
                #endregion

                // ShowUserControl starts empty here, and later code adds the controls to be shown.
                ShowUserControl = new List<Object>();
                

                #region Initialize background worker.
                // All workers get their handlers here, but only bgDownloadSystemImage is started
                // now; bgGetPlans starts further down, and the other workers are started elsewhere
                // in the class.
                bgToastNotification = new BackgroundWorker();
                bgCheckForUpdate = new BackgroundWorker();
                bgCheckActivation = new BackgroundWorker();
                bgShowNotification = new BackgroundWorker();
                bgSilentActivation = new BackgroundWorker();
                bgSilentOneMonthActivation = new BackgroundWorker();
                bgDownloadSystemImage = new BackgroundWorker();
                bgRegCleaner = new BackgroundWorker();
                bgToastNotification.DoWork += new DoWorkEventHandler(bgToastNotification_DoWork);
                bgCheckForUpdate.DoWork += new DoWorkEventHandler(bgCheckForUpdate_DoWork);
                bgCheckForUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgCheckForUpdate_RunWorkerCompleted);
                bgCheckActivation.DoWork += new DoWorkEventHandler(bgCheckActivation_DoWork);
                bgSilentActivation.DoWork += new DoWorkEventHandler(bgSilentActivation_DoWork);
                bgSilentOneMonthActivation.DoWork += new DoWorkEventHandler(bgSilentOneMonthActivation_DoWork);
                bgSilentOneMonthActivation.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgSilentOneMonthActivation_RunWorkerCompleted);
                bgShowNotification.DoWork += new DoWorkEventHandler(bgShowNotification_DoWork);
                bgDownloadSystemImage.DoWork += new DoWorkEventHandler(bgDownloadSystemImage_DoWork);
                // The system image download begins as soon as its DoWork handler is attached,
                // while construction continues on this thread.
                bgDownloadSystemImage.RunWorkerAsync();
                bgRegCleaner.DoWork += new DoWorkEventHandler(bgRegCleaner_DoWork);
                bgRegCleaner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRegCleaner_RunWorkerCompleted);
                bgGetPlans = new BackgroundWorker();
                bgGetPlans.DoWork += new DoWorkEventHandler(bgGetPlans_DoWork);
                bgInstallApp = new BackgroundWorker();
                bgInstallApp.DoWork += new DoWorkEventHandler(bgInstallApp_DoWork);
                bgInstallApp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgInstallApp_RunWorkerCompleted);
                #endregion

                #region Initialize Timer.
                // Each timer below starts disabled, so none fires until code elsewhere enables it.
                // The shell tray animation timer is only created here.
                oShellTrayAnimaton_Timer = new System.Timers.Timer();
                TimerCheckForUpdate = new System.Windows.Forms.Timer();
                TimerCheckForDatabaseUpdate = new System.Windows.Forms.Timer();
                TimerShowNotification = new System.Windows.Forms.Timer();
                TimerShowUSBNotification = new System.Windows.Forms.Timer();
                TimerBundleApp = new System.Windows.Forms.Timer();
                TimerSilentActivation = new System.Windows.Forms.Timer();
                TimerNagNotifier = new System.Windows.Forms.Timer();
                TimerCheckForUpdate.Tick += new EventHandler(TimerCheckForUpdate_Tick);                
                TimerCheckForUpdate.Enabled = false;
                // 3 * 60 * 60 * 1000 = 10,800,000 ms, so the update check runs every 3 hours once
                // enabled.
                TimerCheckForUpdate.Interval = (3 * 60 * 60 * 1000);
                TimerShowUSBNotification.Tick += new EventHandler(TimerShowUSBNotification_Tick);
                TimerShowUSBNotification.Enabled = false;
                // 40 * 1000 = 40,000 ms, so this timer ticks every 40 seconds.
                TimerShowUSBNotification.Interval = (40 * 1000);
                TimerSilentActivation.Tick += new EventHandler(TimerSilentActivation_Tick);
                TimerSilentActivation.Enabled = false;
                // 720 * 60 * 1000 = 43,200,000 ms, so this timer ticks every 12 hours.
                TimerSilentActivation.Interval = (720 * 60 * 1000);
                // Tag starts at 0 for TimerShowNotification_Tick to read, and the interval works
                // out to 7,200,000 ms, which is 2 hours.
                TimerShowNotification.Tag = 0;
                TimerShowNotification.Tick += new EventHandler(TimerShowNotification_Tick);
                TimerShowNotification.Enabled = false;
                TimerShowNotification.Interval = (120 * 60 * 1000);
                TimerBundleApp.Tick += new EventHandler(TimerBundleApp_Tick);
                TimerBundleApp.Enabled = false;
                // 2 * 60 * 1000 = 120,000 ms, so this timer ticks every 2 minutes.
                TimerBundleApp.Interval = (2 * 60 * 1000);
                TimerNagNotifier.Tick += new EventHandler(TimerNagNotifier_Tick);
                TimerNagNotifier.Enabled = false;
                // Tag holds an empty list of cNagTimerTag entries for the tick handler to use; the
                // interval is 45 minutes, which is 2,700,000 ms.
                TimerNagNotifier.Tag = new List<cNagTimerTag>();
                TimerNagNotifier.Interval = (45 * 60 * 1000);
                #endregion

                //load the shell tray icon
                CreateShellTray();
                oMainScanner.oDriverScanner.RefreshDrivers();                
                #region Initialize Window objects
                //initialize all windows properly

                //Common UserControl Creation
                oOverview = new ucOverview();
                // The user controls are created before their view models are read below, because
                // each view model is taken from its control's DataContext.
                oScan = new ucScaning();
                oScanResult = new ucScanResult();
                oFinish = new ucFinish();
                oActivateNow = new ucActivateNow();
                oAboutUs = new ucAboutUs();
                oCleaning = new ucCleaning();
                oBackupHome = new ucBackupHome();
                oRestoreDlg = new ucRestore();

                // The settings and in-app purchase views are full windows, and their view models
                // are read from DataContext in the same way as the controls.
                oGeneralSettings = new wGeneralSettings();
                owInAppPurchase = new wInAppPurchase();

                #endregion

                #region Initialize Viewmodel object
                //initialize all windows properly

                //Common UserControl ViewModel
                oOverviewViewModel = (OverviewViewModel)oOverview.DataContext;
                // Each cast throws InvalidCastException if a control's DataContext is not the
                // expected view model type. All of these view models raise CallMainWindowEvent
                // into the same handler in this class, which must tell callers apart by sender or
                // event data.
                oOverviewViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                oScanViewModel = (ScanViewModel)oScan.DataContext;
                oScanViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                oScanResultViewModel = (ScanResultViewModel)oScanResult.DataContext;
                oScanResultViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                oBackupHomeViewModel = (BackupHomeViewModel)oBackupHome.DataContext;
                oBackupHomeViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                oRestoreViewModel = (RestoreViewModel)oRestoreDlg.DataContext;
                oRestoreViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);
                               
                oAboutUsViewModel = (AboutUsViewModel)oAboutUs.DataContext;
                oAboutUsViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);
                
                oActivateNowViewModel = (ActivateNowViewModel)oActivateNow.DataContext;
                oActivateNowViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);
                
                oCleaningViewModel = (CleaningViewModel)oCleaning.DataContext;
                oCleaningViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);
                
                oGeneralSettingsViewModel = (GeneralSettingsViewModel)oGeneralSettings.DataContext;
                oGeneralSettingsViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);
                
                oFinishViewModel = (FinishViewModel)oFinish.DataContext;
                oFinishViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                oInAppPurchaseViewModel = (InAppPurchaseViewModel)owInAppPurchase.DataContext;
                oInAppPurchaseViewModel.CallMainWindowEvent += new System.EventHandler(CallMainWindowEvent);

                #endregion

                #region Hookup the animation objects
                // Tray animation hookup runs after CreateShellTray, because it needs the tray icon
                // created above.
                InitializeShellTrayForAnimation();
                #endregion

                #region Bind Model.
                oMainWindowModel = new MainWindowModel();
                
                // The selected language is built from the current language in the settings, using
                // its id, icon path and full name.
                SelectedLanguage = new CountryNameModel() { ID = (Int32)BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId, CountryLogo = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sLangIconPath, CountryName = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.FullName };
                // The language index is found by matching ID. Single throws if LangCollection has
                // no entry with that ID or has more than one, which stops construction in the
                // outer catch.
                oMainWindowModel.LangIndex = oMainWindowModel.LangCollection.IndexOf(oMainWindowModel.LangCollection.Where(App => App.ID == SelectedLanguage.ID).Single());

                #endregion


                // Hardware details are gathered only when no earlier code has filled them, and the
                // existing result is reused otherwise.
                if (GlobalObjects.oHardwareDetails == null)
                {
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }
                
                // Only a config value of exactly 1 turns SkipNotifierIfVM on; any other number
                // turns it off.
                GlobalObjects.SkipNotifierIfVM = TALREVIK.UIClasses.UIGlobalObjects.GetKeyFromConfig<Int32>("SkipNotifierIfVM") == 1;

                // The IsBusy check avoids the InvalidOperationException that
                // BackgroundWorker.RunWorkerAsync throws when the worker is already running.
                if (!bgGetPlans.IsBusy)
                {
                    bgGetPlans.RunWorkerAsync();
                }
                IsSearchTxtFilter = true;

                // A new shields object replaces any previous global one, and its real-time monitor
                // findings are routed to oShields_RealTimeMonitorItemFound.
                GlobalObjects.oShields = new cShields();
                GlobalObjects.oShields.RealTimeMonitorItemFound += new cShields.delMonitorItemFound(oShields_RealTimeMonitorItemFound);
                oNagBase = new cNagBase();
                // The discount starts at None each time the view model is built.
                AssignAppDiscount(BelbeRio.NagBase.eAppDiscount.None);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers get a view model that may be
                // only partly initialized.
                GlobalObjects.AppLogger.LogException("Exception while loading MainWIndow", ex);
            }
            #endregion
        }
        
        /// <summary>
        /// Load arguments passed to utility to spawn in new process from runas admin.
        /// </summary>
        /// <returns></returns>
        private List<string> GetArgumentList()
        {
            // The list starts empty, so the caller gets no extra arguments when the file cannot be
            // read or deserialized.
            List<string> lArgList = new List<string>();
            try
            {
                // Deserialization fills lArgList through the ref parameter and reads from the same
                // path that the constructor deletes after merging.
                GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref lArgList, GlobalObjects.GetCommandParamsPath());
            }
            catch (Exception e)
            {
                // The error is only logged; the empty or partly filled list is still returned.
                GlobalObjects.AppLogger.LogException("Exception while working on Getting argument list ---> GetArgumentList()", e);
            }
            return lArgList;
        }
        #endregion

        #region Driver Scan/Install Evnets
        /// <summary>
        /// This method will be called if driver are not trusted.
        /// </summary>
        /// <param name="updated"></param>
        /// <param name="remaining"></param>
        private void oDriverScanner_DriverInstallUntrusted(int updated, int remaining)
        {
            // The dialog receives the count of drivers still waiting to install.
            try
            {
                // Only a DontInstall result cancels the install; every other dialog result allows
                // the untrusted drivers.
                if (cDialogNotifier.ShowBlurDialog(eNotifierDialogName.TrustedPublisher, true,remaining) == eNotifierDlgResult.DontInstall)
                {
                    oMainScanner.oDriverScanner.InstallUntrustedDrivers = false;
                    // The engine state is changed through the dispatcher because this handler is
                    // raised by the driver scanner, and the bound UI must be updated on the UI
                    // thread.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () => { oMainWindowModel.EngineState = cUIEnum.eMainEngineState.DriverInstallStopping; });
                    // Cleaning is stopped after the stopping state is set, so the UI already shows
                    // the stop while it happens.
                    oMainScanner.StopCleaning();
                }
                else
                {
                    oMainScanner.oDriverScanner.InstallUntrustedDrivers = true;
                }
                // The confirmation flag is set on both paths, after InstallUntrustedDrivers, so
                // the scanner sees the user's choice as soon as it reads the flag. If the dialog
                // throws, neither flag is set.
                oMainScanner.oDriverScanner.InstallUntrustedConfirmed = true;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception while working on Untrusted Driver Installation Process ---> oDriverScanner_DriverInstallUntrusted()", e);
            }
        }

        /// <summary>
        /// Installed drivers and components are removed from the scanner's results, so only items
        /// still out of date remain listed. For example, with installDriverIds {3, 7}, a result
        /// with DriverId 7 is removed and one with DriverId 5 stays.
        /// </summary>
        private void oDriverScanner_DriverInstallComplete(int UpdatedDrvCount, int TotaldriverCount, int DrvFailCount, bool bRestartRequire, bool aborted, bool bIsallInstFail, List<int> installDriverIds, List<int> installComponentsIds)
        {
            try
            {
                // A reboot-cleaning flag is set whenever the updated count is non-zero and is
                // cleared otherwise, so a later install with no updates resets it.
                if (UpdatedDrvCount != 0)
                {
                    GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
                }
                else
                {
                    GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;
                }

                // Success counts come from the lengths of the installed id lists, not from
                // UpdatedDrvCount. A null list throws here and is logged, so the removals below
                // are skipped.
                oCleaningViewModel.driveInstallSuccessCount = installDriverIds.Count;
                oCleaningViewModel.gameCompntInstallSuccessCount = installComponentsIds.Count;
                
                // The finish view learns whether the install was aborted, and the cleaning view is
                // marked as completed with items found.
                oFinishViewModel.bDriverAborted = aborted;
                oCleaningViewModel.eDriverScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                //Remove updated drivers.
                oMainScanner.Data.Where(p => p.DriverFoundItem != null).ToList().All(i =>
                {
                    // ToList copies the matching items first, so RemoveData can change Data while
                    // this loop runs. The lambda always returns true, so All visits every item
                    // like a foreach.
                    if (installDriverIds.Contains(i.DriverFoundItem.DriverId))
                    {
                        oMainScanner.RemoveData(i);
                    }
                    return true;
                });
                //Remove Updated components
                oMainScanner.Data.Where(p => p.GameComponentFoundItem != null).ToList().All(i =>
                {
                    // Components are matched by GameComponentFoundItem.Id against
                    // installComponentsIds in the same way as the driver pass.
                    if (installComponentsIds.Contains(i.GameComponentFoundItem.Id))
                    {
                        oMainScanner.RemoveData(i);
                    }
                    return true;
                });
            }
            catch (Exception e)
            {
                // Any failure here is logged and stops the remaining updates, so counts or
                // removals can be partly applied.
                GlobalObjects.AppLogger.LogException("Exception while working on Driver Installation Process ---> oDriverScanner_DriverInstallComplete()", e);
            }
        }

        #endregion
    }
}
