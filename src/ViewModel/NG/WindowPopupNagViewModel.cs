/*
 * Backs a set of WPF popup windows: a driver or game-component detail view, a 30-second install
 * countdown, troubleshooting views for device errors, unplugged devices and system information,
 * and activation or upgrade prompts. Callers fill the popup through SetDriverDetailsPopupData,
 * SetTrouble_DetectingProblem, ActivateNowCustom, StartTimer or UpdateNAGAfterScanData, and the
 * bound properties raise change notifications so the view refreshes. Commands either record a
 * result in oNotifierDlgResult and close the Window passed as their parameter, or reach the main
 * window's view model through App.oMainWindowReference to change screens or run driver scanner
 * operations. Three BackgroundWorkers move slow steps off the UI thread: one rolls back or
 * uninstalls the current driver, and two wait five seconds and then hand detection or repair work
 * back to the dispatcher. Repair depends on an earlier detection pass, because LoadRepairingErrors
 * returns at once when lstDriverErrorDetails is empty.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Settings;
using BelbeRio.Utility;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;

namespace TALREVIK.ViewModel.NG
{
    /// <summary>
    /// View model for the popup nag windows, built on cBaseWindowModel. Most setters call
    /// OnPropertyChanged with the property's own name, so a renamed property must also have its
    /// string updated or bindings stop refreshing.
    /// </summary>
    public class WindowPopupNagViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Set by Accept, InstallDriver, DontInstallDriver, UpdateDriverAll and OpenBuyNowDiscount
        /// just before they close the window, so whoever opened the popup can read it afterwards.
        /// Other close paths, such as RepairDriver's, leave whatever value it already held.
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult;

        /// <summary>
        /// Runs a driver rollback when its argument is true and an uninstall otherwise; its
        /// completion handler hides the loader again. RunWorkerAsync throws while the worker is
        /// still busy, and the calling command's catch block logs that.
        /// </summary>
        private BackgroundWorker bgDriverOperation;

        /// <summary>
        /// Has no completion handler: its DoWork pushes LoadTroubleDetectionErrors onto the
        /// dispatcher itself, once the five-second wait has ended.
        /// </summary>
        private BackgroundWorker bgTroubleShootError;

        /// <summary>
        /// Started by RepairDriver with TitleHeader as its argument; after five seconds its DoWork
        /// runs LoadRepairingErrors through the dispatcher.
        /// </summary>
        private BackgroundWorker bgTroubleShootRepair;

        /// <summary>
        /// Created anew on each StartTimer call and ticks once per second. Its Elapsed handler runs
        /// on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer _dontInstallTimer;

        /// <summary>
        /// Countdown still remaining. StartTimer sets it to 30 seconds and every tick takes one
        /// second off until it reaches zero.
        /// </summary>
        private TimeSpan _dontInstallInterval;

        /// <summary>
        /// The window handed to StartTimer; when the countdown ends it is passed to
        /// DontInstallDriver so that window closes.
        /// </summary>
        public Window oCurrentwindow;

        /// <summary>
        /// Looked up once in the constructor through cWindowsUtils.GetCorresponingWindow and never
        /// refreshed. It owns the rollback and uninstall confirmation dialogs.
        /// </summary>
        private Window oCurrentViewModelView;

        private string sManufacturerLogo = string.Empty;

        #region Properties

        private cUIEnum.ePopupNAGS _ePopupNagType;
        /// <summary>
        /// Selects which layout the popup shows. LoadTroubleDetectionErrors sets it to
        /// DetectingErrors or System_Information, RepairDriver to DetectingProblem, and
        /// LoadRepairingErrors back to DetectingErrors.
        /// </summary>
        public cUIEnum.ePopupNAGS ePopupNagType
        {
            get
            {
                return _ePopupNagType;
            }
            set
            {
                _ePopupNagType = value;
                this.OnPropertyChanged("ePopupNagType");
            }
        }

        private DriverInformation driverInformation;
        /// <summary>
        /// Its setter raises no change notification, so binding to it only sees the instance the
        /// constructor assigns.
        /// </summary>
        public DriverInformation oDriver
        {
            get
            {
                return driverInformation;
            }
            set
            {
                driverInformation = value;
            }
        }

        private cUIEnum.eDriverScanCompletedlevel _eDriverSeverityLevel;
        /// <summary>
        /// Filled from a driver result in SetDriverDetailsPopupData. Its value decides whether the
        /// cancel button is shown.
        /// </summary>
        public cUIEnum.eDriverScanCompletedlevel eDriverSeverityLevel
        {
            get
            {
                return _eDriverSeverityLevel;
            }
            set
            {
                _eDriverSeverityLevel = value;
                this.OnPropertyChanged("eDriverSeverityLevel");
            }
        }

        private bool _IsVisibleCancleButton;
        /// <summary>
        /// Set false for UptoDate and Ignored severities and true for Ancient; any other severity
        /// leaves the previous value in place.
        /// </summary>
        public bool IsVisibleCancleButton
        {
            get
            {
                return _IsVisibleCancleButton;
            }
            set
            {
                _IsVisibleCancleButton = value;
                this.OnPropertyChanged("IsVisibleCancleButton");
            }
        }

        private bool _IsCheckBoxDontShowAgain;
        /// <summary>
        /// Persists the choice at once: every assignment writes a DWORD under
        /// cEnumsAll.g_UpdateOnExit through GlobalObjects.SetCommonRegValue, 1 when checked and 0
        /// when cleared, even when the value is unchanged. Nothing here reads the stored value
        /// back, so the field starts false on each new view model.
        /// </summary>
        public bool IsCheckBoxDontShowAgain
        {
            get
            {
                return _IsCheckBoxDontShowAgain;
            }
            set
            {
                _IsCheckBoxDontShowAgain = value;
                if (_IsCheckBoxDontShowAgain == false)
                {
                    GlobalObjects.SetCommonRegValue<Int32>(cEnumsAll.g_UpdateOnExit, 0, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    GlobalObjects.SetCommonRegValue<Int32>(cEnumsAll.g_UpdateOnExit, 1, Microsoft.Win32.RegistryValueKind.DWord);

                }
                this.OnPropertyChanged("IsCheckBoxDontShowAgain");
            }
        }

        private int _ActivateCustomPopupHght;
        /// <summary>
        /// Set once in the constructor: 650 when GlobalObjects.IsHideNONCompliantGUI() is true, 450
        /// otherwise.
        /// </summary>
        public int ActivateCustomPopupHght
        {
            get
            {
                return _ActivateCustomPopupHght;
            }
            set
            {
                _ActivateCustomPopupHght = value;
                OnPropertyChanged("ActivateCustomPopupHght");
            }
        }

        private string _RemainingDriverCount;
        public string RemainingDriverCount
        {
            get
            {
                return _RemainingDriverCount;
            }
            set
            {
                _RemainingDriverCount = value;
                OnPropertyChanged("RemainingDriverCount");
            }
        }

        private string _strRestartLabel;
        /// <summary>
        /// Rebuilt by UpdateDontInstallTimercount. During the countdown it is assigned from the
        /// timer's thread-pool thread, not through the dispatcher.
        /// </summary>
        public string strRestartLabel
        {
            get
            {
                return _strRestartLabel;
            }
            set
            {
                _strRestartLabel = value;
                OnPropertyChanged("strRestartLabel");
            }
        }

        private string _Title;
        /// <summary>
        /// Set in the constructor to the text from GlobalObjects.GetProductNameDesc().
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }
        private string _DriverClassGuid;
        /// <summary>
        /// Along with the Driver* properties that follow, filled by SetDriverDetailsPopupData from
        /// either a driver result or a game-component result, so they show component data when
        /// isDriverUpdate is false.
        /// </summary>
        public string DriverClassGuid
        {
            get
            {
                return _DriverClassGuid;
            }
            set
            {
                _DriverClassGuid = value;
                this.OnPropertyChanged("DriverClassGuid");
            }
        }

        private string _DriverName;
        public string DriverName
        {
            get
            {
                return _DriverName;
            }
            set
            {
                _DriverName = value;
                this.OnPropertyChanged("DriverName");
            }
        }

        private string _DriverCategory;
        public string DriverCategory
        {
            get
            {
                return _DriverCategory;
            }
            set
            {
                _DriverCategory = value;
                this.OnPropertyChanged("DriverCategory");
            }
        }

        private string _DriverInstalledVersion;
        public string DriverInstalledVersion
        {
            get
            {
                return _DriverInstalledVersion;
            }
            set
            {
                _DriverInstalledVersion = value;
                this.OnPropertyChanged("DriverInstalledVersion");
            }
        }

        private string _DriverAvailableVersion;
        public string DriverAvailableVersion
        {
            get
            {
                return _DriverAvailableVersion;
            }
            set
            {
                _DriverAvailableVersion = value;
                this.OnPropertyChanged("DriverAvailableVersion");
            }
        }

        private string _DriverInstalledDate;
        public string DriverInstalledDate
        {
            get
            {
                return _DriverInstalledDate;
            }
            set
            {
                _DriverInstalledDate = value;
                this.OnPropertyChanged("DriverInstalledDate");
            }
        }

        private string _DriverAvailableDate;
        public string DriverAvailableDate
        {
            get
            {
                return _DriverAvailableDate;
            }
            set
            {
                _DriverAvailableDate = value;
                this.OnPropertyChanged("DriverAvailableDate");
            }
        }

        private string _DriverInstalledPublisher;
        public string DriverInstalledPublisher
        {
            get
            {
                return _DriverInstalledPublisher;
            }
            set
            {
                _DriverInstalledPublisher = value;
                this.OnPropertyChanged("DriverInstalledPublisher");
            }
        }

        private string _DriverAvailablePublisher;
        public string DriverAvailablePublisher
        {
            get
            {
                return _DriverAvailablePublisher;
            }
            set
            {
                _DriverAvailablePublisher = value;
                this.OnPropertyChanged("DriverAvailablePublisher");
            }
        }

        private string _DriverDeviceInstanceID;
        /// <summary>
        /// Has no change notification. bgDriverOperation passes it to RollbackDriver or
        /// UninstallDriver, so SetDriverDetailsPopupData must have loaded a driver before those
        /// commands can act on the right device.
        /// </summary>
        public string DriverDeviceInstanceID
        {
            get
            {
                return _DriverDeviceInstanceID;
            }
            set
            {
                _DriverDeviceInstanceID = value;
            }
        }

        private bool _IsVisibleLoader;
        /// <summary>
        /// Set true by RollBackDriver and UninstalDriver before the worker starts, and cleared by
        /// ShowHideLoader(false) once the worker completes.
        /// </summary>
        public bool IsVisibleLoader
        {
            get
            {
                return _IsVisibleLoader;
            }
            set
            {
                _IsVisibleLoader = value;
                this.OnPropertyChanged("IsVisibleLoader");
            }
        }

        private Effect _SettingsBlurEffect;
        /// <summary>
        /// Holds a new BlurEffect while the loader is shown and null once it is hidden, so bound
        /// content blurs only during a driver operation.
        /// </summary>
        public Effect SettingsBlurEffect
        {
            get
            {
                return _SettingsBlurEffect;
            }
            set
            {
                _SettingsBlurEffect = value;
                this.OnPropertyChanged("SettingsBlurEffect");
            }
        }

        private string _LoaderDisplayText;
        public string LoaderDisplayText
        {
            get
            {
                return _LoaderDisplayText;
            }
            set
            {
                _LoaderDisplayText = value;
                this.OnPropertyChanged("LoaderDisplayText");
            }
        }

        private int _iCurrentDriverId = -1;
        /// <summary>
        /// -1 means nothing has been loaded, and UpdateDriver does nothing while that is so. It
        /// holds DriverId for drivers and Id for components; isDriverUpdate says which collection
        /// the id belongs to.
        /// </summary>
        public int iCurrentDriverId
        {
            get
            {
                return _iCurrentDriverId;
            }
            set
            {
                _iCurrentDriverId = value;
            }
        }

        private string _ComponentIcon;
        public string ComponentIcon
        {
            get
            {
                return _ComponentIcon;
            }
            set
            {
                _ComponentIcon = value;
                this.OnPropertyChanged("ComponentIcon");
            }
        }

        private bool _isDriverUpdate = true;
        /// <summary>
        /// SetDriverDetailsPopupData resets it to true on every call and turns it false only for a
        /// component result. UpdateDriver uses it to pick driver or component entries to match.
        /// </summary>
        public bool isDriverUpdate
        {
            get
            {
                return _isDriverUpdate;
            }
            set
            {
                _isDriverUpdate = value;
                this.OnPropertyChanged("isDriverUpdate");
            }
        }


        public string _DefaultDate = "-";

        /// <summary>
        /// Icon key for the troubleshooting kind, taken from EnumHelper.GeneralOf in
        /// SetTrouble_DetectingProblem.
        /// </summary>
        public string strClassGuidIcon
        {
            get
            {
                return _strClassGuidIcon;
            }
            set
            {
                _strClassGuidIcon = value;
                this.OnPropertyChanged("strClassGuidIcon");
            }
        }
        /// <summary>
        /// Holds the text of the troubleshooting command parameter. RepairDriver passes it on to
        /// the repair worker, where it is compared again with the same localized titles, so it must
        /// stay unchanged between detection and repair.
        /// </summary>
        public string TitleHeader
        {
            get
            {
                return _TitleHeader;
            }
            set
            {
                _TitleHeader = value;
                this.OnPropertyChanged("TitleHeader");
            }
        }

        public string TitleProblems
        {
            get
            {
                return _TitleProblems;
            }
            set
            {
                _TitleProblems = value;
                this.OnPropertyChanged("TitleProblems");
            }
        }

        public string TitleProblemsDesc
        {
            get
            {
                return _TitleProblemsDesc;
            }
            set
            {
                _TitleProblemsDesc = value;
                this.OnPropertyChanged("TitleProblemsDesc");
            }
        }

        public string CancleReairButton
        {
            get
            {
                return _CancleReairButton;
            }
            set
            {
                _CancleReairButton = value;
                this.OnPropertyChanged("CancleReairButton");
            }
        }

        /// <summary>
        /// Along with the three progress values that follow, reset by SetTrouble_DetectingProblem
        /// to an indeterminate bar ranging from 0 to 100 and starting at 0.
        /// </summary>
        public bool bIsIndeterminate
        {
            get
            {
                return _bIsIndeterminate;
            }
            set
            {
                _bIsIndeterminate = value;
                this.OnPropertyChanged("bIsIndeterminate");
            }
        }

        public double MinProgressValue
        {
            get
            {
                return _MinProgressValue;
            }
            set
            {
                _MinProgressValue = value;
                this.OnPropertyChanged("MinProgressValue");
            }
        }

        public double MaxProgressValue
        {
            get
            {
                return _MaxProgressValue;
            }
            set
            {
                _MaxProgressValue = value;
                this.OnPropertyChanged("MaxProgressValue");
            }
        }

        public double ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                _ProgressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Replaced with a new list by LoadTroubleDetectionErrors. LoadRepairingErrors edits its
        /// entries in place without assigning the property again, so no list-level change
        /// notification follows a repair.
        /// </summary>
        public List<DriverErrorDetails> lstDriverErrorDetails
        {
            get
            {
                return _lstDriverErrorDetails;
            }
            set
            {
                _lstDriverErrorDetails = value;
                this.OnPropertyChanged("lstDriverErrorDetails");
            }
        }

        /// <summary>
        /// A bool: true while detected problems are listed and not yet repaired, false when none
        /// were found or once a repair has begun.
        /// </summary>
        public bool ProblemDetectedCount
        {
            get
            {
                return _ProblemDetectedCount;
            }
            set
            {
                _ProblemDetectedCount = value;
                this.OnPropertyChanged("ProblemDetectedCount");
            }
        }

        /// <summary>
        /// Caption of the repair button. RepairDriver compares the button's content with
        /// IDS_REPAIR_ALL to decide whether to start a repair or close the window. Changing this
        /// text therefore changes what the next click does.
        /// </summary>
        public string Repair_Finish
        {
            get
            {
                return _Repair_Finish;
            }
            set
            {
                _Repair_Finish = value;
                this.OnPropertyChanged("Repair_Finish");
            }
        }

        public bool IsEnableButton
        {
            get
            {
                return _IsEnableButton;
            }
            set
            {
                _IsEnableButton = value;
                this.OnPropertyChanged("IsEnableButton");
            }
        }

        public bool IsVisivleLabel
        {
            get
            {
                return _IsVisivleLabel;
            }
            set
            {
                _IsVisivleLabel = value;
                this.OnPropertyChanged("IsVisivleLabel");
            }
        }
        public string TotalDriver
        {
            get
            {
                return _TotalDriver;
            }
            set
            {
                _TotalDriver = value;
                this.OnPropertyChanged("TotalDriver");
            }
        }

        public string DriverImage
        {
            get
            {
                return _DriverImage;
            }
            set
            {
                _DriverImage = value;
                this.OnPropertyChanged("DriverImage");
            }
        }

        public string OsLoge
        {
            get
            {
                return _OsLoge;
            }
            set
            {
                _OsLoge = value;
                this.OnPropertyChanged("OsLoge");
            }
        }
        /// <summary>
        /// List NetworkCardDetails
        /// </summary>
        private List<cNetworkCardDetail> _LsNetworkCardDetails;
        public List<cNetworkCardDetail> LsNetworkCardDetails
        {
            get
            {
                return this._LsNetworkCardDetails;
            }
            set
            {
                this._LsNetworkCardDetails = value;
                this.OnPropertyChanged("LsNetworkCardDetails");
            }
        }

        private List<cVideoControllerDetails> _lscVideoControllerDetails;
        /// <summary>
        /// Along with oDriveInfoDetails and lstNetWorkingDetails, filled only by the
        /// system-information branch of LoadTroubleDetectionErrors.
        /// </summary>
        public List<cVideoControllerDetails> lscVideoControllerDetails
        {
            get
            {
                return this._lscVideoControllerDetails;
            }
            set
            {
                this._lscVideoControllerDetails = value;
                this.OnPropertyChanged("lscVideoControllerDetails");
            }
        }

        private List<cDriveDetails> _oDriveInfoDetails;
        public List<cDriveDetails> oDriveInfoDetails
        {
            get
            {
                return this._oDriveInfoDetails;
            }
            set
            {
                this._oDriveInfoDetails = value;
                this.OnPropertyChanged("oDriveInfoDetails");
            }
        }

        private List<cNetWorkingDetails> _lstNetWorkingDetails;
        public List<cNetWorkingDetails> lstNetWorkingDetails
        {
            get
            {
                return this._lstNetWorkingDetails;
            }
            set
            {
                this._lstNetWorkingDetails = value;
                this.OnPropertyChanged("lstNetWorkingDetails");
            }
        }

        public BitmapSource VendorImage
        {
            get
            {
                return this._VendorImage;
            }
            set
            {
                this._VendorImage = value;
                this.OnPropertyChanged("VendorImage");
            }
        }

        private string _NagScanCompleteTitleDesc;
        /// <summary>
        /// Summary text from UpdateNAGAfterScanData, which picks it from the outdated-driver count
        /// of the last scan.
        /// </summary>
        public string NagScanCompleteTitleDesc
        {
            get
            {
                return this._NagScanCompleteTitleDesc;
            }
            set
            {
                this._NagScanCompleteTitleDesc = value;
                this.OnPropertyChanged("NagScanCompleteTitleDesc");
            }
        }

        bool _bUptoDate;
        private string _oDiscountText;
        public bool bDiscountShow;

        /// <summary>
        /// Filled from IDS_AM_PUBLIC_DISCOUNT11 with App.oDiscountCoupon's integer value.
        /// UpdateNAGAfterScanData always sets it; the constructor sets it only when bDiscountShow
        /// is already true.
        /// </summary>
        public string oDiscountText
        {
            get
            {
                return this._oDiscountText;
            }
            set
            {
                this._oDiscountText = value;
                this.OnPropertyChanged("oDiscountText");
            }
        }

        /// <summary>
        /// True when no last-scan settings exist or the outdated-driver count is zero or less,
        /// false otherwise.
        /// </summary>
        public bool bUptoDate
        {
            get
            {
                return this._bUptoDate;
            }
            set
            {
                this._bUptoDate = value;
                this.OnPropertyChanged("bUptoDate");
            }
        }

        bool _bComplianceGUI;
        /// <summary>
        /// Set in the constructor from GlobalObjects.IsHideNONCompliantGUI(), the same call that
        /// decides ActivateCustomPopupHght.
        /// </summary>
        public bool bComplianceGUI
        {
            get
            {
                return this._bComplianceGUI;
            }
            set
            {
                this._bComplianceGUI = value;
                this.OnPropertyChanged("bComplianceGUI");
            }
        }

        /// <summary>
        /// Backing fields for the properties declared further up, whose setters raise the change
        /// notifications.
        /// </summary>
        private string _strClassGuidIcon;
        private string _TitleHeader;
        private string _TitleProblems;
        private string _TitleProblemsDesc;
        private string _CancleReairButton;
        private bool _bIsIndeterminate;
        private double _MinProgressValue;
        private double _MaxProgressValue;
        private double _ProgressValue;
        private List<DriverErrorDetails> _lstDriverErrorDetails;
        private bool _ProblemDetectedCount;
        private string _Repair_Finish;
        private bool _IsEnableButton;
        private bool _IsVisivleLabel;
        private string _TotalDriver;
        private string _DriverImage;
        private string _OsLoge;

        /// <summary>
        /// Load Details Trouble shoot
        /// </summary>
        /// <param name="oCommandParameter"></param>
        internal void SetTrouble_DetectingProblem(object oCommandParameter)
        {
            // The parameter's text picks the troubleshooting kind by exact comparison with
            // localized titles: device errors, unplugged devices, or system information for any
            // other text. The method then resets the progress bar and starts bgTroubleShootError
            // with the same text; five seconds later that worker runs LoadTroubleDetectionErrors
            // on the UI thread. A null parameter does nothing. If the worker is still busy,
            // RunWorkerAsync throws and the exception is logged.
            try
            {
                if (oCommandParameter != null)
                {
                    TitleHeader = oCommandParameter.ToString();

                    // Equality is ordinal and case-sensitive against the string loaded for the
                    // current language. A parameter built in another language, or one with changed
                    // wording, falls through to the system-information branch.
                    if (oCommandParameter.ToString() == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.FixDeviceError)))
                    {
                        strClassGuidIcon = EnumHelper.GeneralOf(cUIEnum.eTroubleShoot.FixDeviceError);
                        TitleProblems = StringLoader.GetString("IDS_ERROR_DETECTED_TITLE");
                        TitleProblemsDesc = StringLoader.GetString("IDS_ERROR_DETECTED_DES");
                    }
                    else if (oCommandParameter.ToString() == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.CleanUnplugged)))
                    {
                        strClassGuidIcon = EnumHelper.GeneralOf(cUIEnum.eTroubleShoot.CleanUnplugged);
                        TitleProblems = StringLoader.GetString("IDS_ERROR_DETECTED_TITLE");
                        TitleProblemsDesc = StringLoader.GetString("IDS_FIXDISCONNECTED_ERROR_HEADING1");
                    }
                    else
                    {
                        // Fallback for any text that matches neither troubleshooting title,
                        // including the system-information title itself.
                        strClassGuidIcon = EnumHelper.GeneralOf(cUIEnum.eTroubleShoot.SystemInformation);
                        TitleProblems = StringLoader.GetString("IDS_LOADING_SYSTEMINFO");
                        TitleProblemsDesc = StringLoader.GetString("IDS_LOADING_SYSTEMINFO_DES");
                    }

                    // The bar stays indeterminate while the worker waits, so the 0 to 100 range
                    // only matters if something later switches it off.
                    bIsIndeterminate = true;
                    MinProgressValue = 0.0;
                    MaxProgressValue = 100.0;
                    ProgressValue = 0.0;

                    // Enabled here; LoadTroubleDetectionErrors turns it off again if no device
                    // turns up.
                    IsEnableButton = true;
                    // Passed as a string so the worker can compare it again after the delay, even
                    // if the parameter object changes in the meantime.
                    bgTroubleShootError.RunWorkerAsync(oCommandParameter.ToString());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@SetTrouble_DetectingProblem", ex);
            }
        }

        public BitmapSource _VendorImage;
        private bool _IsTrialVersion;
        public bool IsTrialVersion
        {
            get
            {
                return this._IsTrialVersion;
            }
            set
            {
                this._IsTrialVersion = value;
                this.OnPropertyChanged("IsTrialVersion");
            }
        }
        private string _MoneyBackLogo;
        public string MoneyBackLogo
        {
            get
            {
                return this._MoneyBackLogo;
            }
            set
            {
                this._MoneyBackLogo = value;
                this.OnPropertyChanged("MoneyBackLogo");
            }
        }

        private string _ActivateNowCustomTitle;
        public string ActivateNowCustomTitle
        {
            get
            {
                return this._ActivateNowCustomTitle;
            }
            set
            {
                this._ActivateNowCustomTitle = value;
                this.OnPropertyChanged("ActivateNowCustomTitle");
            }
        }
        private string _ActivateNowCustomDesc;
        public string ActivateNowCustomDesc
        {
            get
            {
                return this._ActivateNowCustomDesc;
            }
            set
            {
                this._ActivateNowCustomDesc = value;
                this.OnPropertyChanged("ActivateNowCustomDesc");
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Public constructor
        /// </summary>
        public WindowPopupNagViewModel() : base()
        {
            // An exception at any step is caught and logged, and the steps after it are skipped.
            // For example, a failure before the workers are created leaves them null, so later
            // commands that start them throw and only log.
            try
            {
                // Default logo path. When the language abbreviation is set, it is lowered and
                // appended: "DE" gives "/Images/Add/RoundIcon-23_29_de.jpg".
                MoneyBackLogo = "/Images/Add/RoundIcon-23_29.jpg";
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    MoneyBackLogo = string.Format("/Images/Add/RoundIcon-23_29_{0}.jpg", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }

                bComplianceGUI = GlobalObjects.IsHideNONCompliantGUI();
                // IsHideNONCompliantGUI is called a second time here rather than reusing
                // bComplianceGUI, so both values come from separate calls.
                ActivateCustomPopupHght = GlobalObjects.IsHideNONCompliantGUI() ? 650 : 450;

                Title = GlobalObjects.GetProductNameDesc();
                // Resolved while the view model is being built. The confirmation dialogs later use
                // whatever this returned at that moment as their owner.
                oCurrentViewModelView = cWindowsUtils.GetCorresponingWindow(this);
                // Only this worker has a completion handler, which hides the loader after a
                // rollback or uninstall.
                bgDriverOperation = new BackgroundWorker();
                bgDriverOperation.DoWork += bgDriverOperation_DoWork;
                bgDriverOperation.RunWorkerCompleted += bgDriverOperation_RunWorkerCompleted;

                // No completion handler here or for the repair worker; their DoWork methods
                // marshal the follow-up work to the dispatcher themselves.
                bgTroubleShootError = new BackgroundWorker();
                bgTroubleShootError.DoWork += bgTroubleShootError_DoWork;

                bgTroubleShootRepair = new BackgroundWorker();
                bgTroubleShootRepair.DoWork += bgTroubleShootRepair_DoWork;

                oDriver = new DriverInformation();
                // At this point the field holds whatever value it had when the constructor reached
                // this line, so the text is built here only in that case. UpdateNAGAfterScanData
                // builds it unconditionally.
                if (bDiscountShow == true)
                {
                    oDiscountText = string.Format(StringLoader.GetString("IDS_AM_PUBLIC_DISCOUNT11"), Convert.ToString((int)App.oDiscountCoupon).ToString());
                }

                // Unregistered installs get the scan summary and discount text computed at
                // construction. Registered ones skip it, so NagScanCompleteTitleDesc stays null
                // unless a caller runs UpdateNAGAfterScanData.
                if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                    UpdateNAGAfterScanData();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@WindowPopupNagViewModel", ex);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of these expression-bodied properties builds a new DelegateCommand. The
        /// can-execute predicate ignores its argument and returns CanExecute, so every command here
        /// is enabled or disabled together.
        /// </summary>
        public ICommand AcceptCommand => new DelegateCommand(Accept, (object param) => CanExecute);

        public ICommand InstallCommand => new DelegateCommand(InstallDriver, (object param) => CanExecute);

        public ICommand DontInstallCommand => new DelegateCommand(DontInstallDriver, (object param) => CanExecute);

        public ICommand RollBackCommand => new DelegateCommand(RollBackDriver, (object param) => CanExecute);

        public ICommand UninstalDriverCommand => new DelegateCommand(UninstalDriver, (object param) => CanExecute);

        /// <summary>
        /// The lambda parameter named Window is only a parameter name, not the WPF type; like the
        /// others it is ignored.
        /// </summary>
        public ICommand UpdateDriverCommand => new DelegateCommand(UpdateDriver, Window => CanExecute);

        public ICommand UpdateAllDriverCommand => new DelegateCommand(UpdateDriverAll, Window => CanExecute);

        public ICommand RepairDriverCommand => new DelegateCommand(RepairDriver, Window => CanExecute);

        /// <summary>
        /// Custom Activate Now
        /// </summary>
        public ICommand ActivateNowCustomCommand => new DelegateCommand(ActivateNowCustomTab, (object param) => CanExecute);
        /// <summary>
        /// ActivateNowCommand forwards its parameter to the main view model, while
        /// UpgradeProCustomCommand starts the payment flow with App.oDiscountCoupon.
        /// </summary>
        public ICommand ActivateNowCommand => new DelegateCommand(ActivateNow, (object param) => CanExecute);
        public ICommand UpgradeProCustomCommand => new DelegateCommand(UpgradeProCustom, (object param) => CanExecute);

        #region  Driver upto date Commands
        /// <summary>
        /// Closes the popup with BuyNowWithDiscount as the recorded result, and does so only when
        /// the parameter is a Window.
        /// </summary>
        public ICommand OpenBuyNowDiscountCommand => new DelegateCommand(OpenBuyNowDiscount, (object param) => CanExecute);

        public ICommand ExportSystemInformationCommand => new DelegateCommand(ExportSystemInformation, (object param) => CanExecute);
        #endregion

        #endregion

        #region

        private void bgTroubleShootRepair_DoWork(object sender, DoWorkEventArgs e)
        {
            // The five-second sleep runs on the worker thread, so the UI stays responsive while
            // the progress view is shown. After it, LoadRepairingErrors is handed to the
            // dispatcher, so the repair calls themselves run there rather than on the worker. A
            // null argument ends the work after the sleep.
            try
            {
                System.Threading.Thread.Sleep(5000);

                if (e.Argument != null)
                {
                    string headerName = e.Argument.ToString();
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        LoadRepairingErrors(headerName);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@bgTroubleShootRepair_DoWork", ex);
            }
        }

        private void bgTroubleShootError_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same pattern as the repair worker: a five-second wait on the worker thread, then
            // LoadTroubleDetectionErrors runs through the dispatcher with the header text.
            try
            {
                System.Threading.Thread.Sleep(5000);

                if (e.Argument != null)
                {
                    string headerName = e.Argument.ToString();

                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        LoadTroubleDetectionErrors(headerName);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@bgTroubleShootError_DoWork", ex);
            }
        }

        /// <summary>
        /// Driver operation DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgDriverOperation_DoWork(object sender, DoWorkEventArgs e)
        {
            // The scanner calls are dispatched to the UI thread, so the worker mainly keeps the
            // command handler from blocking while the dispatcher queues the call.
            // DriverDeviceInstanceID is read inside the dispatched lambda, so it must still refer
            // to the intended device at that point.
            try
            {
                bool bRestartReq = false;

                var bInstall = false;
                // A missing argument leaves bInstall false, which takes the uninstall path. A
                // non-bool argument throws on the cast and is logged, and neither operation runs.
                if (e.Argument != null)
                {
                    bInstall = (bool)e.Argument;
                }
                bRestartReq = false;
                // True takes the rollback path and false the uninstall path, matching
                // RollBackDriver passing true and UninstalDriver passing false.
                if (bInstall == true)
                {
                    // Rollback driver
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.RollbackDriver(DriverDeviceInstanceID, ref bRestartReq);
                    });

                }
                else
                {
                    // Uninstall driver
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.UninstallDriver(DriverDeviceInstanceID, ref bRestartReq, false);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GlobalExceptionHandler@WindowPopupNagViewModel : bgDriverOperation_DoWork", ex);
            }
        }
        /// <summary>
        /// Driver operation Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgDriverOperation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised after DoWork returns, including when DoWork caught and logged an exception,
            // so the loader is always hidden and hit testing restored.
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    ShowHideLoader(false, "");
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@bgDriverOperation_RunWorkerCompleted", ex);
            }
        }
        #endregion

        #region Driver button events
        /// <summary>
        /// Update Driver Individual
        /// </summary>
        /// <param name="oCommandParameter"></param>                
        private void UpdateDriver(object oCommandParameter)
        {
            try
            {
                // With an item loaded, the method marks the matching outdated, non-ignored entry
                // in the main scanner's Data as checked, then switches the main window to the
                // Cleaning screen with PartialInstall. For id 42, only the entry whose id is 42 is
                // checked; other entries keep their current check state, since none is cleared.
                if (iCurrentDriverId != -1)
                {
                    List<int> DriverNameper = new List<int>();
                    DriverNameper.Add(iCurrentDriverId);

                    // Drivers are matched on DriverFoundItem.DriverId and components on
                    // GameComponentFoundItem.Id, because iCurrentDriverId holds whichever of the
                    // two the popup was filled from.
                    if (isDriverUpdate == true)
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.Data.Where(y => y.DriverFoundItem != null && !y.DriverFoundItem.IsIgnored && y.DriverFoundItem.IsOutdated).All(y =>
                        {
                            // All is used only to visit every filtered entry: the lambda always
                            // returns true, so the loop never stops early.
                            if (y.DriverFoundItem.DriverId == iCurrentDriverId)
                            {
                                y.DriverFoundItem.IsOutdateItemChecked = true;
                            }
                            return true;
                        });
                    }
                    else
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.Data.Where(y => y.GameComponentFoundItem != null && !y.GameComponentFoundItem.IsIgnored && y.GameComponentFoundItem.IsOutdated).All(y =>
                        {
                            // Entries filtered out because they are ignored or not outdated are
                            // never checked, even if their id matches.
                            if (y.GameComponentFoundItem.Id == iCurrentDriverId)
                            {
                                y.GameComponentFoundItem.IsOutdateItemComponentChecked = true;
                            }
                            return true;
                        });
                    }
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ChangeScreen(cEnumsAll.eMainScreen.Cleaning, cEventHandler.eResultChildScreen.Overview, false, eDriverInstallationType.PartialInstall);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@UpdateDriver", ex);
            }
        }

        /// <summary>
        /// Update Driver
        /// </summary>
        /// <param name="oCommandParameter"></param>                
        private void UpdateDriverAll(object oCommandParameter)
        {
            // Records where the upgrade came from, sets the Close result, closes the window, and
            // then starts the PremiumPlus payment flow without a discount.
            try
            {
                // Only the first source is kept: once oAppNagTracking is no longer None, later
                // popups do not overwrite it.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_SingleResultWindow;
                }
                // Set before the close so the opener sees Close when ShowDialog returns.
                oNotifierDlgResult = eNotifierDlgResult.Close;

                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }

                // Runs whether or not the parameter was a Window, so the payment flow starts even
                // when nothing was closed.
                UIGlobalObjects.DecidePaymentFlow("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@UpgradeProCustom", ex);
            }
        }

        /// <summary>
        /// Accept
        /// </summary>
        /// <param name="oCommandParameter"></param>        
        private void Accept(object oCommandParameter)
        {
            try
            {
                // The result is recorded even when the parameter is not a Window, in which case
                // the popup stays open.
                oNotifierDlgResult = eNotifierDlgResult.Continue;

                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@Accept", ex);
            }
        }

        /// <summary>
        /// Install Driver
        /// </summary>
        /// <param name="oCommandParameter"></param>        
        private void InstallDriver(object oCommandParameter)
        {
            try
            {
                // As with Accept, Install is recorded first; only a Window parameter is closed.
                oNotifierDlgResult = eNotifierDlgResult.Install;

                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@InstallDriver", ex);
            }
        }


        /// <summary>
        /// Dont Install Driver
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void DontInstallDriver(object oCommandParameter)
        {
            try
            {
                // Also reached from the countdown timer's thread-pool thread. Window.Close must
                // run on the UI thread, which is why the close goes through the dispatcher.
                oNotifierDlgResult = eNotifierDlgResult.DontInstall;

                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@DontInstallDriver", ex);
            }
        }

        /// <summary>
        /// Rollback Driver
        /// </summary>
        /// <param name="oCommandParameter"></param>        
        private void RollBackDriver(object oCommandParameter)
        {
            try
            {
                // Nothing happens unless the parameter is a Window. The confirmation dialog is
                // owned by oCurrentViewModelView, and only a Yes answer shows the loader and
                // starts the rollback.
                if (oCommandParameter is Window)
                {
                    //View the Confirm dialog
                    if (TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("IDS_ROLLBACK_DRIVER_CONFIM_HEADING"), StringLoader.GetString("IDS_ROLLBACK_DRIVER_CONFIM_TEXT"), TALREVIK.ViewModel.Dialogs.MessageDialogType.YesNo, oCurrentViewModelView) == TALREVIK.ViewModel.Dialogs.MessageDialogResult.Yes)
                    {
                        IsVisibleLoader = true;
                        // ShowHideLoader marshals its own property changes, so calling it here
                        // without the dispatcher is enough.
                        ShowHideLoader(IsVisibleLoader, StringLoader.GetString("IDS_DOWNLOAD_AND_INSTALLING_DIALOG_BODY"));
                        // True selects the rollback path in bgDriverOperation_DoWork.
                        bgDriverOperation.RunWorkerAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@RollBackDriver", ex);
            }
        }

        /// <summary>
        /// Uninstall driver
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void UninstalDriver(object oCommandParameter)
        {
            try
            {
                // Same flow as RollBackDriver with the uninstall texts. The loader call is wrapped
                // in the dispatcher here as well, although ShowHideLoader already marshals
                // internally.
                if (oCommandParameter is Window)
                {
                    //View the Confirm dialog
                    if (TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("IDS_UNINSTALL_DRIVER_CONFIM_HEADING"), StringLoader.GetString("IDS_UNINSTALL_DRIVER_CONFIM_TEXT"), TALREVIK.ViewModel.Dialogs.MessageDialogType.YesNo, oCurrentViewModelView) == TALREVIK.ViewModel.Dialogs.MessageDialogResult.Yes)
                    {
                        IsVisibleLoader = true;
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            ShowHideLoader(IsVisibleLoader, StringLoader.GetString("IDS_DOWNLOAD_AND_INSTALLING_DIALOG_BODY"));
                        });
                        // False selects the uninstall path, which calls UninstallDriver with its
                        // last argument set to false.
                        bgDriverOperation.RunWorkerAsync(false);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@UninstalDriver", ex);

            }
        }

        public void StartTimer(Window oObject)
        {
            oCurrentwindow = oObject;
            // 30 seconds countdown
            _dontInstallInterval = TimeSpan.FromSeconds(30);
            // Writes the label immediately so "30 seconds" shows before the first tick, one second
            // later.
            UpdateDontInstallTimercount();

            // Setting Enabled in the initializer already starts the timer; the later Start call
            // leaves it running.
            _dontInstallTimer = new System.Timers.Timer { Enabled = true, Interval = 1000 };
            _dontInstallTimer.Elapsed += _dontInstallTimer_Elapsed;
            _dontInstallTimer.Start();
        }

        /// <summary>
        /// Each tick takes one second off the countdown. Starting at 30, the first 30 ticks bring
        /// it to zero, and the 31st tick, about 31 seconds after StartTimer, stops the timer and
        /// closes the window with the DontInstall result.
        /// </summary>
        public void _dontInstallTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_dontInstallInterval > TimeSpan.Zero)
            {
                _dontInstallInterval = _dontInstallInterval.Subtract(TimeSpan.FromSeconds(1));
                UpdateDontInstallTimercount();
            }
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose("_dontInstallTimer_Elapsed @ ViewModel ");
                GlobalObjects.AppLogger.WriteLogVerbose("_dontInstallTimer_Elapsed Auto closed the restart window and restart Application ");
                // Stopping and unsubscribing keeps the zero branch from running again and closing
                // the window twice.
                _dontInstallTimer.Stop();
                _dontInstallTimer.Elapsed -= _dontInstallTimer_Elapsed;

                DontInstallDriver(oCurrentwindow);
            }
        }

        internal void UpdateDontInstallTimercount()
        {
            // The format from x2e4SAFyXo7xT4t2H1(238) receives the minutes and seconds parts, and
            // the result fills IDS_RESTART_TEXT_SUFFIX_1. At 30 seconds, Minutes is 0 and Seconds
            // is 30; Minutes only becomes non-zero for intervals of a minute or more.
            strRestartLabel = string.Format(StringLoader.GetString("IDS_RESTART_TEXT_SUFFIX_1"), string.Format(cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(238), _dontInstallInterval.Minutes, _dontInstallInterval.Seconds));

        }

        /// <summary>
        /// Load the driver detail
        /// </summary>
        /// <param name="driverData"></param>
        public void SetDriverDetailsPopupData(object driverData)
        {
            try
            {
                // Reset before the type check, so any call, even with an unrecognized object,
                // leaves the popup in driver mode.
                isDriverUpdate = true;
                // Accepts a driver result or, below, a component result. Null or any other type
                // changes nothing except isDriverUpdate, so the properties keep the previous
                // item's values.
                if (driverData != null && driverData is TALREVIK.Model.UC.ScanResultModel.ResultDriverItemModel)
                {
                    TALREVIK.Model.UC.ScanResultModel.ResultDriverItemModel resultDriverItem = driverData as TALREVIK.Model.UC.ScanResultModel.ResultDriverItemModel;

                    DriverClassGuid = resultDriverItem.strClassGuid;
                    DriverName = resultDriverItem.strDriverName;
                    DriverCategory = resultDriverItem.strCategoryName;
                    DriverInstalledVersion = resultDriverItem.strInstalledVersion;
                    DriverAvailableVersion = resultDriverItem.strAvailbleVersion;
                    // Both dates use the same format string from x2e4SAFyXo7xT4t2H1(4195), so
                    // installed and available dates display alike.
                    DriverInstalledDate = resultDriverItem.installedDate.ToString(cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(4195));
                    // no available date: show the available version instead
                    DriverAvailableDate = resultDriverItem.availableDate == DateTime.MinValue ? resultDriverItem.strAvailbleVersion : resultDriverItem.availableDate.ToString(cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(4195));
                    DriverInstalledPublisher = resultDriverItem.strInstalledPublisher;
                    DriverAvailablePublisher = resultDriverItem.strAvailblePublisher;
                    // Kept for rollback and uninstall, which act on this device instance id.
                    DriverDeviceInstanceID = resultDriverItem.strDeviceInstanceId;
                    eDriverSeverityLevel = resultDriverItem.eDriverSeverity;
                    // Kept for UpdateDriver, which matches it against DriverFoundItem.DriverId.
                    iCurrentDriverId = resultDriverItem.DriverId;

                    // Only three severities change the cancel button; for any other level the
                    // visibility stays as the previous item left it.
                    if (eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.UptoDate ||
                            eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.Ignored)
                    {
                        // Up to date & Ignored                        
                        IsVisibleCancleButton = false;
                    }
                    if (eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.Ancient)
                    {
                        IsVisibleCancleButton = true;
                    }

                }
                else if (driverData != null && driverData is TALREVIK.Model.UC.ScanResultModel.ResultComponentItemModel)
                {
                    // Component mode: UpdateDriver will match iCurrentDriverId against
                    // GameComponentFoundItem.Id.
                    isDriverUpdate = false;
                    TALREVIK.Model.UC.ScanResultModel.ResultComponentItemModel resultComponent = driverData as TALREVIK.Model.UC.ScanResultModel.ResultComponentItemModel;
                    DriverClassGuid = resultComponent.Guid;
                    DriverName = resultComponent.DisplayName;
                    DriverCategory = StringLoader.GetString("IDS_CB3_GAME_DETAIL_NAME");
                    // Fallback chain: the installed version when present; otherwise
                    // unknown-version text when ExcludeMd5Setup is set, else latest-version text.
                    // The installed date and publisher below follow the same chain.
                    DriverInstalledVersion = !string.IsNullOrEmpty(resultComponent.InstallVersion) ? resultComponent.InstallVersion : (!string.IsNullOrEmpty(resultComponent.ExcludeMd5Setup) ? StringLoader.GetString("IDS_UNKNOWN_VERSION") : StringLoader.GetString("IDS_LATEST_VERSION"));
                    DriverAvailableVersion = !string.IsNullOrEmpty(resultComponent.AvailableVersion) ? resultComponent.AvailableVersion : StringLoader.GetString("IDS_LATEST_VERSION");
                    // InstallDate is read as year, month and day packed in eight characters:
                    // characters 6-7, 4-5 and 0-3 are joined with the separator from
                    // x2e4SAFyXo7xT4t2H1(2500), reordering it to day, month, year. A non-empty
                    // string shorter than eight characters throws, which is logged, and the
                    // remaining component properties keep their old values.
                    if (!string.IsNullOrEmpty(resultComponent.InstallDate))
                        DriverInstalledDate = resultComponent.InstallDate.Substring(6, 2) + cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(2500) + resultComponent.InstallDate.Substring(4, 2) + cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(2500) + resultComponent.InstallDate.Substring(0, 4);
                    else
                        DriverInstalledDate = !string.IsNullOrEmpty(resultComponent.ExcludeMd5Setup) ? StringLoader.GetString("IDS_UNKNOWN_VERSION") : StringLoader.GetString("IDS_LATEST_VERSION");

                    DriverAvailableDate = !string.IsNullOrEmpty(resultComponent.Date.ToString()) ? resultComponent.Date.ToString() : StringLoader.GetString("IDS_LATEST_VERSION");
                    DriverInstalledPublisher = !string.IsNullOrEmpty(resultComponent.InstallPublisher) ? resultComponent.InstallPublisher : (!string.IsNullOrEmpty(resultComponent.ExcludeMd5Setup) ? StringLoader.GetString("IDS_UNKNOWN_VERSION") : StringLoader.GetString("IDS_LATEST_VERSION"));
                    DriverAvailablePublisher = !string.IsNullOrEmpty(resultComponent.Publisher) ? resultComponent.Publisher : StringLoader.GetString("IDS_LATEST_VERSION");
                    ComponentIcon = resultComponent.Icon;
                    iCurrentDriverId = resultComponent.Id;

                    // eDriverSeverityLevel is not assigned in this branch, so these checks read
                    // the value left by an earlier driver item, or the default.
                    if (eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.UptoDate ||
                            eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.Ignored)
                    {
                        // Up to date & Ignored                        
                        IsVisibleCancleButton = false;
                    }
                    if (eDriverSeverityLevel == cUIEnum.eDriverScanCompletedlevel.Ancient)
                    {
                        IsVisibleCancleButton = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@SetDriverDetailsPopupData", ex);
            }
        }

        /// <summary>
        /// Demostrate : To show to the loader image when Driver Operation
        /// </summary>
        /// <param name="bIsShow">if true then show loader </param>
        /// <param name="sLeaderText">Loader text</param>
        internal void ShowHideLoader(bool bIsShow, string sLeaderText = "")
        {
            try
            {
                // Showing applies the blur, text and visibility through the dispatcher, then turns
                // off hit testing. Hiding reverses those steps, also re-enables the slider through
                // cWindowsUtils.EnableDisableOnSlider, and sets the text to sLeaderText, which
                // defaults to empty.
                if (bIsShow)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        SettingsBlurEffect = new BlurEffect();
                        LoaderDisplayText = sLeaderText;
                        IsVisibleLoader = true;
                    });

                    // The hit-test calls run on the calling thread, outside the dispatcher, after
                    // the property changes have been queued.
                    cWindowsUtils.SetHitTestVisible(false);

                }
                else
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        SettingsBlurEffect = null;
                        LoaderDisplayText = sLeaderText;
                        IsVisibleLoader = false;
                    });

                    cWindowsUtils.SetHitTestVisible(true);
                    cWindowsUtils.EnableDisableOnSlider(true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ShowHideLoader", ex);
            }
        }

        /// <summary>
        /// Load Trouble Detection Errors
        /// </summary>
        /// <param name="headerName"></param>
        internal void LoadTroubleDetectionErrors(string headerName)
        {
            try
            {
                // A new list on every pass, so repeated detection replaces earlier results instead
                // of appending to them.
                lstDriverErrorDetails = new List<DriverErrorDetails>();
                ProblemDetectedCount = true;
                // Sets the repair button caption that RepairDriver later compares to decide
                // between starting a repair and closing.
                Repair_Finish = StringLoader.GetString("IDS_REPAIR_ALL");
                if (headerName == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.FixDeviceError)))
                {
                    ePopupNagType = cUIEnum.ePopupNAGS.DetectingErrors;
                    // This first scan only checks whether any device has an error. The list below
                    // is filled from a second ScanDeviceErrors call, so the scan runs twice and
                    // the rows shown come from the second run.
                    var devicesIds = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.ScanDeviceErrors();
                    if (devicesIds != null && devicesIds.Count > 0)
                    {
                        IsVisivleLabel = false;
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.ScanDeviceErrors().All(x =>
                        {
                            // Status is the node status followed by the IDS_STATE_DAERR text,
                            // through the "{0}" placeholder: a nodeStatus of 10 gives "10" plus
                            // that text. Each row starts with ProblemDetectedCount true and keeps
                            // InstallId for the repair step.
                            lstDriverErrorDetails.Add(new DriverErrorDetails { DriverName = x.DriverName, Status = string.Format("{0}" + StringLoader.GetString("IDS_STATE_DAERR"), x.nodeStatus), ProblemDetectedCount = true, DeviceInstanceId = x.InstallId });
                            return true;
                        });
                    }
                    else
                    {
                        // With no devices, the list stays empty, the repair button is disabled and
                        // the "nothing found" label is shown, so RepairDriver cannot start a
                        // repair.
                        ProblemDetectedCount = false;
                        IsEnableButton = false;
                        IsVisivleLabel = true;
                    }
                }
                else if (headerName == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.CleanUnplugged)))
                {
                    ePopupNagType = cUIEnum.ePopupNAGS.DetectingErrors;
                    // Same pattern for unplugged devices, using ScanDisconnectedDevices for both
                    // the check and the rows.
                    var devicesIds = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.ScanDisconnectedDevices();
                    if (devicesIds != null && devicesIds.Count > 0)
                    {
                        IsVisivleLabel = false;
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.ScanDisconnectedDevices().All(x =>
                        {
                            lstDriverErrorDetails.Add(new DriverErrorDetails { DriverName = x.DriverName, Status = string.Format("{0}" + StringLoader.GetString("IDS_STATE_DAERR"), x.nodeStatus), ProblemDetectedCount = true, DeviceInstanceId = x.InstallId });
                            return true;
                        });

                    }
                    else
                    {
                        ProblemDetectedCount = false;
                        IsEnableButton = false;
                        IsVisivleLabel = true;
                    }
                }

                else
                {
                    // for System Information
                    try
                    {
                        // System information calls LoadSystemInformation first, then reads the
                        // drive partitions from DTAdvanceHardwareDetails. The inner try logs any
                        // failure under the same tag without affecting the outer handler.
                        ePopupNagType = cUIEnum.ePopupNAGS.System_Information;
                        LoadSystemInformation();
                        oDriveInfoDetails = new List<cDriveDetails>();
                        ((BenchMarkHardwareDetails<List<cDriveDetails>>)DTAdvanceHardwareDetails[cEnumsAll.eSubSection.DrivePartition]).Value.ForEach(x =>
                        {
                            // Drive entries are copied with a localized caption. The image is
                            // x2e4SAFyXo7xT4t2H1(4532) when Caption equals
                            // x2e4SAFyXo7xT4t2H1(4422), otherwise x2e4SAFyXo7xT4t2H1(4430). The
                            // else branch is an assignment expression, so it also sets the view
                            // model's own DriverImage property.
                            oDriveInfoDetails.Add(new cDriveDetails
                            {
                                Caption = string.Format(StringLoader.GetString("IDS_THIS_PC_DRIVE_LBL"), x.Caption),
                                File_System = x.File_System,
                                Free_Space = x.Free_Space,
                                Total_Size = x.Total_Size,
                                Volume_Name = x.Volume_Name.ToString(),
                                DriverImage = x.Caption == cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(4422) ? cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(4532) : (DriverImage = cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(4430)),
                                ProgressValue = x.ProgressValue,
                            });
                        });
                        // The video list is rebuilt only when the hardware details have entries;
                        // otherwise the previous list, or null, stays bound.
                        if (GlobalObjects.oHardwareDetails.videoControllerDetails != null && GlobalObjects.oHardwareDetails.videoControllerDetails.Count > 0)
                        {
                            lscVideoControllerDetails = new List<cVideoControllerDetails>();
                            foreach (var ovideocarddetail in GlobalObjects.oHardwareDetails.videoControllerDetails)
                            {
                                lscVideoControllerDetails.Add(new cVideoControllerDetails
                                {
                                    VideoAdapterName = ovideocarddetail.VideoAdapterName,
                                    VideoProcessor = ovideocarddetail.VideoProcessor,
                                    Manufacturer = ovideocarddetail.Manufacturer,
                                    VideoArchitecture = ovideocarddetail.VideoArchitecture,
                                    AdapterDACType = ovideocarddetail.AdapterDACType,
                                    VideoMemoryType = ovideocarddetail.VideoMemoryType,
                                    VideoMode = ovideocarddetail.VideoMode,
                                    CurrentRefreshRate = ovideocarddetail.CurrentRefreshRate,
                                    DriverVersion = ovideocarddetail.DriverVersion,
                                    DriverDate = ovideocarddetail.DriverDate,
                                    Status = ovideocarddetail.Status
                                });
                            }
                        }
                        // Same rule for networking: an empty or null source keeps whatever list
                        // was bound before.
                        if (GlobalObjects.oHardwareDetails.netWorkingDetails != null && GlobalObjects.oHardwareDetails.netWorkingDetails.Count > 0)
                        {
                            lstNetWorkingDetails = new List<cNetWorkingDetails>();
                            foreach (var onetworkingdetail in GlobalObjects.oHardwareDetails.netWorkingDetails)
                            {
                                lstNetWorkingDetails.Add(new cNetWorkingDetails
                                {
                                    NetConnectionID = onetworkingdetail.NetConnectionID,
                                    ProductName = onetworkingdetail.ProductName,
                                    ServiceName = onetworkingdetail.ServiceName,
                                    Manufacturer = onetworkingdetail.Manufacturer,
                                    MAC_Address = onetworkingdetail.MAC_Address
                                });
                            }
                        }

                        if (!IsWindows7)
                            OsLoge = cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(26);
                        else
                            OsLoge = cUIClassPropertiesArrangements.WindowPopupNagViewModel.x2e4SAFyXo7xT4t2H1(41);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Err@LoadTroubleDetectionErrors", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@LoadTroubleDetectionErrors", ex);
            }
        }

        /// <summary>
        /// Repair Driver
        /// </summary>
        /// <param name="oCommandParameter"></param>        
        internal void RepairDriver(object oCommandParameter)
        {
            try
            {
                // The parameter is cast to the WindowPopupNag view; any other type throws and is
                // logged. While the button reads IDS_REPAIR_ALL, a click starts the repair. After
                // LoadRepairingErrors changes the caption, the next click closes the window
                // instead.
                if (((ContentControl)((TALREVIK.Views.NG.WindowPopupNag)oCommandParameter).btnFixRepair).Content.ToString() == StringLoader.GetString("IDS_REPAIR_ALL"))
                {
                    // The button is disabled and the layout changed right away, before the
                    // worker's five-second wait begins.
                    IsEnableButton = false;
                    ePopupNagType = cUIEnum.ePopupNAGS.DetectingProblem;
                    TitleProblems = StringLoader.GetString("IDS_TS_REPAIR_LABEL1");

                    // TitleHeader carries the troubleshooting kind so LoadRepairingErrors can pick
                    // the matching repair.
                    bgTroubleShootRepair.RunWorkerAsync(TitleHeader);
                }
                else if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@RepairDriver", ex);
            }
        }

        /// <summary>
        /// Load repairing errors
        /// </summary>
        /// <param name="headerName"></param>
        internal void LoadRepairingErrors(string headerName)
        {
            try
            {
                // With nothing detected it returns without touching any state, leaving the
                // DetectingProblem layout and the disabled button that RepairDriver set.
                if (lstDriverErrorDetails == null || lstDriverErrorDetails.Count() == 0)
                    return;


                ePopupNagType = cUIEnum.ePopupNAGS.DetectingErrors;
                ProblemDetectedCount = false;
                // Changing the caption away from IDS_REPAIR_ALL makes the next RepairDriver click
                // close the window.
                Repair_Finish = StringLoader.GetString("IDS_IGG_DIALOG_BACKUP_IN_PROGRESS_TEXT1");


                List<string> devicesIds = new List<string>();
                // Any header other than the two troubleshooting titles runs neither branch, though
                // the layout and caption above have already changed.
                if (headerName == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.FixDeviceError)))
                {
                    lstDriverErrorDetails.All(x =>
                    {
                        devicesIds.Add(x.DeviceInstanceId);
                        return true;
                    });
                    // All collected device ids go to RepairDisableDevices in one call, then the
                    // button is re-enabled.
                    if (devicesIds.Count > 0)
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.RepairDisableDevices(devicesIds);
                        IsEnableButton = true;
                    }

                    // Every row is then marked completed and cleared of its problem flag; no
                    // per-device result is read here.
                    lstDriverErrorDetails.All(x =>
                    {
                        x.Status = StringLoader.GetString("IDS_MSG_UPCT_ACTION_COMPLETED");
                        x.ProblemDetectedCount = false;
                        return true;
                    });
                }
                else if (headerName == StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eTroubleShoot.CleanUnplugged)))
                {
                    // bReboot is passed by reference to every UninstallDriver call in the loop
                    // below.
                    bool bReboot = false;
                    lstDriverErrorDetails.All(x =>
                    {
                        devicesIds.Add(x.DeviceInstanceId);
                        return true;
                    });

                    if (devicesIds.Count > 0)
                    {
                        // One UninstallDriver call per row, with its last argument set to true,
                        // where bgDriverOperation passes false.
                        lstDriverErrorDetails.All(x =>
                        {
                            ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.UninstallDriver(x.DeviceInstanceId, ref bReboot, true);
                            return true;
                        });

                        IsEnableButton = true;
                    }

                    // As in the device-error branch, every row is marked completed after the loop.
                    lstDriverErrorDetails.All(x =>
                    {
                        x.Status = StringLoader.GetString("IDS_MSG_UPCT_ACTION_COMPLETED");
                        x.ProblemDetectedCount = false;
                        return true;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@LoadRepairingErrors", ex);
            }
        }


        #endregion

        internal void ActivateNowCustom(object oCommandParameter)
        {
            // Fills the custom activation popup from the last scan details and the registration
            // state. A null parameter means ACTIVATION_SCREEN; a parameter that is not an
            // eCustomActivation throws on the cast, and the inner catch logs it.
            try
            {
                cLastScanSettings oSettings = null;
                try
                {
                    oSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                    // Reduces to "not Registered": any other registration status counts as a
                    // trial.
                    IsTrialVersion = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? 0 : 1) != 0;

                    ActivateNowCustomDesc = StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_BODY");
                    cEnumsAll.eCustomActivation eCustomActivationType = cEnumsAll.eCustomActivation.ACTIVATION_SCREEN;
                    if (oCommandParameter != null)
                    {
                        eCustomActivationType = (cEnumsAll.eCustomActivation)oCommandParameter;
                    }
                    switch (eCustomActivationType)
                    {
                        case cEnumsAll.eCustomActivation.ACTIVATION_SCREEN:
                            // TITLE3 is used when both counts are at least 1 and at least one of
                            // them exceeds 1, with the game count as its first argument and the
                            // driver count as its second. Drivers 3 and games 1 give TITLE3;
                            // drivers 1 and games 1, or drivers 5 and games 0, give TITLE4.
                            if (oSettings != null && ((oSettings.DriverOutdatedCount > 1 && oSettings.GameOutdatedCount > 1) || (oSettings.DriverOutdatedCount == 1 && oSettings.GameOutdatedCount > 1) || (oSettings.DriverOutdatedCount > 1 && oSettings.GameOutdatedCount == 1)))
                                ActivateNowCustomTitle = string.Format(StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE3"), oSettings.GameOutdatedCount, oSettings.DriverOutdatedCount);
                            else
                                ActivateNowCustomTitle = StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE4");
                            break;
                        case cEnumsAll.eCustomActivation.BACKUP_SCREEN:
                            ActivateNowCustomTitle = StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE1");
                            break;
                        case cEnumsAll.eCustomActivation.RESTORE_SCREEN:
                            ActivateNowCustomTitle = StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE2");
                            break;
                        default:
                            // Other activation kinds use TITLE3 with the driver count as its only
                            // argument when more than one driver is outdated, and TITLE4
                            // otherwise.
                            if (oSettings != null && oSettings.DriverOutdatedCount > 1)
                            {
                                ActivateNowCustomTitle = string.Format(StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE3"), oSettings.DriverOutdatedCount);
                            }
                            else
                            {
                                ActivateNowCustomTitle = StringLoader.GetString("IDS_UTAB_NEW_DAILOG_TAB_CUSTOM_TITLE4");
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Err@SetTrouble_DetectingProblem", ex);

                }
                finally
                {
                    oSettings = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ActivateNowCommand", ex);

            }
        }
        private void ActivateNowCustomTab(object obj)
        {
            // Switches the main window to the ActivateNow screen with the Overview child screen,
            // leaving this popup open.
            try
            {
                ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ChangeScreen(cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ActivateNowCustomTab", ex);
            }
        }

        internal void ActivateNow(object obj)
        {
            try
            {
                // Records this popup as the source only if no earlier source was stored, then
                // passes the command parameter on to the main view model's SearchTextDriverName.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CustomActivateWindow;
                }

                ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).SearchTextDriverName(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ActivateNow", ex);

            }
        }

        internal void UpgradeProCustom(object obj)
        {
            try
            {
                // Same first-source rule, then the PremiumPlus payment flow with
                // App.oDiscountCoupon, whereas UpdateDriverAll passes eDiscount.Unknown.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CustomActivateWindow;
                }

                UIGlobalObjects.DecidePaymentFlow("", App.oDiscountCoupon, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ActivateNow", ex);

            }
        }

        /// <summary>
        /// Export System Information
        /// </summary>
        /// <param name="obj"></param>
        internal void ExportSystemInformation(object obj)
        {

        }

        public void UpdateNAGAfterScanData()
        {

            try
            {
                cLastScanSettings oSettings = null;
                try
                {
                    oSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();


                    // A count above 1 gives the numbered text, zero gives the up-to-date text, and
                    // anything else, meaning one driver, a negative count or no settings, gives
                    // the generic outdated text.
                    if (oSettings != null && oSettings.DriverOutdatedCount > 1)
                    {
                        NagScanCompleteTitleDesc = string.Format(StringLoader.GetString("IDS_TS_OUTDATED_DRIVERS_1_N"), oSettings.DriverOutdatedCount);
                    }
                    else if (oSettings != null && oSettings.DriverOutdatedCount == 0)
                    {
                        NagScanCompleteTitleDesc = StringLoader.GetString("IDS_POPUPNAG_SCANCOMPLETED_UPTODATE");
                    }
                    else
                    {
                        NagScanCompleteTitleDesc = StringLoader.GetString("IDS_POPUPNAG_SCANCOMPLETED_OUTDATED");
                    }

                    // For missing settings the summary reads as outdated, yet this still becomes
                    // true; for a count of 1 it becomes false.
                    bUptoDate = (oSettings != null && oSettings.DriverOutdatedCount > 0) ? false : true;

                    // Rebuilt on every call, whatever bDiscountShow holds.
                    oDiscountText = string.Format(StringLoader.GetString("IDS_AM_PUBLIC_DISCOUNT11"), Convert.ToString((int)App.oDiscountCoupon).ToString());

                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Err@SetTrouble_DetectingProblem", ex);
                }
                finally
                {
                    oSettings = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@AbsBasePrivilegeViewModel : LoadUptoDateDrivers", ex);
            }
        }
        internal void OpenBuyNowDiscount(object oCommandParameter)
        {
            try
            {
                // Unlike Accept, the result is set only when the parameter is a Window, so a
                // non-Window parameter leaves oNotifierDlgResult unchanged.
                if (oCommandParameter is Window)
                {
                    oNotifierDlgResult = eNotifierDlgResult.BuyNowWithDiscount;
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Err@ActivateNow", ex);
            }
        }
    }
}
