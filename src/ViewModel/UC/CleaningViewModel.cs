/*
 * Drives the cleaning screen: the constructor resets cleaning status, then fills hardware caption
 * strings from a globally cached hardware snapshot and sets trial and in-app-purchase flags from
 * license state. A cStopWatch feeds elapsed time into Time_Elapsed on the UI dispatcher;
 * ResetScanStatus starts a fresh one and CLeanCompleted detaches it and shows zero. Progress flows
 * one way: InitializeProgressValue sets ProgressValueText, which raises change notices and pushes
 * the value into the attached circular progress bar. StopClean asks for confirmation before
 * disabling the cancel button and telling the main scanner to stop. Every method catches and logs
 * its own exceptions rather than rethrowing.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.Controls.CircularProgressBar;
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using BelbeRio.DriverLib;
using System.ComponentModel;
using System.Timers;

namespace TALREVIK.ViewModel.UC
{
    public class CleaningViewModel : BaseScanCleanViewModel 
    {     
        #region Variables
        private bool _IsEnableCancelCleanBtn;
        /// <summary>
        /// Within this class only StopClean assigns it, setting 2 once the user confirms
        /// cancelling.
        /// </summary>
        private int _IsBackupStart;
        /// <summary>
        /// These are public fields; writing them directly skips the change notification that the
        /// matching properties raise.
        /// </summary>
        public string _SecCleanText, _RegCleanText, _WebCleanText;
        private System.Windows.Media.Imaging.BitmapSource _VendorImage;
        private string _DiscountTitle;
        private bool _bIsTrialVersion;
        /// <summary>
        /// Public and possibly null; ProgressValueText writes into it only when it is attached.
        /// </summary>
        public CircularProgressBarViewModel oCircularProgressBarViewModel;
        private double _progressValueText ;
        private string _ProgressText;
        private double _InitializeProgressValue;        
        /// <summary>
        /// Plain counters whose properties raise no change notification, so bound views do not
        /// refresh when they change.
        /// </summary>
        private int _driverSelectedCount, _gameSelectedCount, _driveInstallSuccessCount, _gameCompntInstallSuccessCount;
        private string _TotalDriver, _ScannedDriver, _DriverName;
        private BindingList<CleaningListDrivers> _lstItems;
        private bool _InAppPurchase = false;
        /// <summary>
        /// Null until ResetScanStatus creates one; replaced on every reset and set back to null by
        /// CLeanCompleted.
        /// </summary>
        private cStopWatch oStopWatch =null;
        #endregion

        #region properties
        /// <summary>
        /// StopClean sets this to false through the UI dispatcher once a cancel is confirmed.
        /// </summary>
        public bool IsEnableCancelCleanBtn
        {
            get { return _IsEnableCancelCleanBtn; }
            set 
            { 
                _IsEnableCancelCleanBtn = value;
                OnPropertyChanged(nameof(IsEnableCancelCleanBtn));
            }
        }
        public int IsBackupStart
        {
            get { return _IsBackupStart; }
            set
            {
                _IsBackupStart = value;
                OnPropertyChanged(nameof(IsBackupStart));
            }
        }
        public string SecCleanText
        {
            get { return _SecCleanText; }
            set
            {
                _SecCleanText = value;
                OnPropertyChanged(nameof(SecCleanText));
            }
        }
        public string RegCleanText
        {
            get { return _RegCleanText; }
            set
            {
                _RegCleanText = value;
                OnPropertyChanged(nameof(RegCleanText));
            }
        }
        public string WebCleanText
        {
            get { return _WebCleanText; }
            set
            {
                _WebCleanText = value;
                OnPropertyChanged(nameof(WebCleanText));
            }
        }
        public System.Windows.Media.Imaging.BitmapSource VendorImage
        {
            get { return _VendorImage; }
            set
            {
                _VendorImage = value;
                OnPropertyChanged(nameof(VendorImage));
            }
        }
        public string DiscountTitle
        {
            get { return _DiscountTitle; }
            set
            {
                _DiscountTitle = value;
                OnPropertyChanged(nameof(DiscountTitle));
            }
        }
        /// <summary>
        /// True for any registration status other than Registered.
        /// </summary>
        public bool bIsTrialVersion
        {
            get { return _bIsTrialVersion; }
            set
            {
                _bIsTrialVersion = value;
                OnPropertyChanged(nameof(bIsTrialVersion));
            }
        }
        #endregion

        #region constructor
        public CleaningViewModel()
        {
            // Any exception in this block is logged and not rethrown, and the assignments after
            // the failing line are skipped, leaving those properties at their defaults.
            try {                
                // Runs before the hardware lookup, so texts are cleared and the elapsed-time
                // stopwatch is running even if a later step throws.
                FullResetScanstatus();

                // The snapshot is cached globally, so it is collected only when no earlier code
                // has filled it, and later instances reuse it.
                if (GlobalObjects.oHardwareDetails == null)
                {
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }
                OS = GlobalObjects.oHardwareDetails.OS;
                // Each label is a localized caption plus value; with a caption "Board" this yields
                // "Board   : Maker  Details", since two spaces are appended to the caption and
                // placed between maker and details.
                BoardMaker = string.Format("{0} : {1}", StringLoader.GetString("str_motherboardMaker") + "  ",
                    GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker + "  " + GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails);

                OS1 = string.Format("{0} : {1}", StringLoader.GetString("str_OSDetails") + "  ",
                    GlobalObjects.oHardwareDetails.OS);

                ComputerName = string.Format("{0} : {1}", StringLoader.GetString("str_ComputerName"),
                    GlobalObjects.oHardwareDetails.ComputerName);

                ProcessorName = string.Format("{0} : {1}", StringLoader.GetString("str_procName"),
                    GlobalObjects.oHardwareDetails.processorDetails.ProcessorName);

                PhysicalMemory = string.Format("{0} : {1}", StringLoader.GetString("str_physicalRAM"),
                    GlobalObjects.oHardwareDetails.PhysicalMemory);

                // The value placed after the caption is the card's AdapterRam field.
                GraphicsCardInfo = string.Format("{0} : {1}", StringLoader.GetString("str_videoGraphCrdName") + "  ",
                    GlobalObjects.oHardwareDetails.GraphicCard.AdapterRam);

                // Falls back to OS when DisplayOS is null or empty.
                DisplayOS = string.IsNullOrEmpty(GlobalObjects.oHardwareDetails.DisplayOS) ? GlobalObjects.oHardwareDetails.OS : GlobalObjects.oHardwareDetails.DisplayOS;

                OSEdition = GlobalObjects.oHardwareDetails.OSEdition;
                // True only when an edition string is present.
                IsShowOSEdition = string.IsNullOrEmpty(OSEdition) ? false : true;

                bIsTrialVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? false : true;

                // True only when the activation flow is CHECKOUTINAPP.
                InAppPurchase = GlobalObjects.AppActivationFlow == cEnumsAll.eActivationFlow.CHECKOUTINAPP;
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("CleaningViewModel Constructor", ex); }
        }
        /// <summary>
        /// Recomputes the trial flag, clears the three clean texts, rebuilds the discount title,
        /// then restarts the stopwatch through ResetScanStatus.
        /// </summary>
        public void FullResetScanstatus()
        {
            bIsTrialVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? false : true;
            SecCleanText = RegCleanText = WebCleanText = string.Empty;
            // The coupon is cast to int before formatting, so a coupon value of 30 puts "30" into
            // the localized template.
            DiscountTitle = string.Format(StringLoader.GetString("str_PerDiscounAppliedCleaningNote"), Convert.ToString((int)App.oDiscountCoupon).ToString());
            ResetScanStatus();
        }
        #endregion
        #region Properties
        
        /// <summary>
        /// The setter notifies "ProgressValue" and "ProgressText" so the computed ProgressText
        /// refreshes, then mirrors the value into the circular bar when one is attached.
        /// </summary>
        public double ProgressValueText
        {
            get
            {
                return _progressValueText;
            }
            set
            {
                _progressValueText = value;
                OnPropertyChanged("ProgressValue");
                OnPropertyChanged("ProgressText");
                if (oCircularProgressBarViewModel != null)
                {
                    oCircularProgressBarViewModel.ProgressValue = _progressValueText;
                }
            }
        }

        public string ProgressText
        {
            get
            {
                // Math.Round uses round-half-to-even by default, so 42.6 shows as 43 and 42.5 as
                // 42.
                return string.Format(StringLoader.GetString("str_UC_Cleaning_Completed"), Math.Round(_progressValueText));
            }
            set
            {
                // The getter above does not read this field; the shown text always follows
                // _progressValueText, and this setter only raises the notification.
                _ProgressText = value;
                OnPropertyChanged("ProgressText");
            }
        }
        /// <summary>
        /// initilizing busyindicator circular progress bar value from 0 to 100
        /// </summary>
        public double InitializeProgressValue
        {
            get
            {
                return _InitializeProgressValue;
            }
            set
            {
                // One assignment here updates the stored value, ProgressValueText, its text and
                // the circular bar.
                _InitializeProgressValue = value;
                ProgressValueText = _InitializeProgressValue;
                OnPropertyChanged("InitializeProgressValue");
            }
        }        
        public int driverSelectedCount
        {
            get { return _driverSelectedCount; }
            set { _driverSelectedCount = value; }
        }
        public int gameSelectedCount
        {
            get { return _gameSelectedCount; }
            set { _gameSelectedCount = value; }
        }
        public int driveInstallSuccessCount
        {
            get { return _driveInstallSuccessCount; }
            set { _driveInstallSuccessCount = value; }
        }
        public int gameCompntInstallSuccessCount
        {
            get { return _gameCompntInstallSuccessCount; }
            set { _gameCompntInstallSuccessCount = value; }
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
                OnPropertyChanged("TotalDriver");
            }
        }
        public string ScannedDriver
        {
            get
            {
                return _ScannedDriver;
            }
            set
            {
                _ScannedDriver = value;
                OnPropertyChanged("ScannedDriver");
            }
        }
        public string DriverName
        {
            get
            {
                return _DriverName;
            }
            set
            {
                _DriverName = value;
                OnPropertyChanged("DriverName");
            }
        }
        /// <summary>
        /// Replacing the list raises a notification; changes to items inside an existing
        /// BindingList are reported by the list itself.
        /// </summary>
        public BindingList<CleaningListDrivers> lstItems
        {
            get { return _lstItems; }
            set
            {
                _lstItems = value;
                OnPropertyChanged("lstItems");
            }
        }
        public bool InAppPurchase
        {
            get { return _InAppPurchase; }
            set
            {
                _InAppPurchase = value;
                OnPropertyChanged("InAppPurchase");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read creates a new DelegateCommand wrapping StopClean; the same holds for the
        /// discount command below.
        /// </summary>
        public ICommand StopCleanCommand
        {
            get
            {
                return new DelegateCommand(StopClean);
            }
        }
        public ICommand OpenBuyNowInstallDiscountCommand
        {
            get
            {
                return new DelegateCommand(OpenBuyNowInstallDiscount);
            }
        }
        #endregion

        #region Implemented Methods and Functions
        #region Start Scan
        /// <summary>
        /// Stop cleaning
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void StopClean(object oCommandParameter)
        {
            try
            {
                // Requires the main window's DataContext to be a MainWindowViewModel; a failed
                // cast is caught and logged, and no dialog is shown.
                MainScanner oMainscanner = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner;
                // Only a Yes answer proceeds; any other result leaves cleaning running and the
                // button enabled.
                if (cDialogNotifier.ShowDialog(StringLoader.GetString("str_UC_Cleaning_Cancel_msg"), 
                    StringLoader.GetString("str_UC_Cleaning_Cancel_Title"), MessageDialogType.YesNo, null) == MessageDialogResult.Yes)
                {
                    // The button flag goes through the dispatcher helper so its binding update
                    // happens on the UI thread.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                    {
                        IsEnableCancelCleanBtn = false;
                    });

                    // The backup state is set to 2 before StopCleaning is called on the scanner.
                    IsBackupStart = 2;
                    oMainscanner.StopCleaning();
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("StopClean1", ex); }
        }
        /// <summary>
        /// Reset Scan status
        /// </summary>
        internal void ResetScanStatus()
        {
            try
            {
                
                // ResetToScan runs first, then the stopwatch is rebuilt.
                ResetToScan();
                // Detaching the handler before dropping the old stopwatch keeps its ticks from
                // still writing Time_Elapsed alongside the new one.
                if (oStopWatch != null)
                {
                    oStopWatch.ShowTimer -= new cStopWatch.detShowTimer(oStopWatch_ShowTimer);
                    oStopWatch = null;
                }
                // A new stopwatch on every reset makes the elapsed time start again from its
                // beginning.
                oStopWatch = new cStopWatch();
                oStopWatch.ShowTimer += new cStopWatch.detShowTimer(oStopWatch_ShowTimer);
                oStopWatch.StartStopWatch();
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("ResetScanStatus", ex); }
        }
        /// <summary>
        /// On Clean Completion
        /// </summary>
        internal void CLeanCompleted()
        {
            try
            {
                // The handler is removed first so no further tick can overwrite the zero display
                // set below; the field is then cleared, so a second call does nothing but reset
                // the display.
                if (oStopWatch != null)
                {
                    oStopWatch.ShowTimer -= new cStopWatch.detShowTimer(oStopWatch_ShowTimer);
                    oStopWatch.StartStopWatch();
                    oStopWatch = null;
                }
                // The reset text is assigned on the UI thread like every other Time_Elapsed
                // update.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                {
                    Time_Elapsed = "00:00:00";
                });
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("CLeanCompleted", ex); }
        }
        /// <summary>
        /// update elapsed time for scanning and cleaning
        /// </summary>
        /// <param name="sTotalTime"></param>
        /// <param name="sCurrentTime"></param>
        private void oStopWatch_ShowTimer(string sTotalTime, string sCurrentTime)
        {
            try
            {
                // Only the current time is shown; sTotalTime is ignored, and the assignment is
                // marshalled through the dispatcher helper.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                {
                    Time_Elapsed = sCurrentTime;
                });
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("oStopWatch_ShowTimer", ex); }
        }
        #endregion
        #region Install Discounts
        /// <summary>
        /// Open Buy now from install driver discount
        /// </summary>
        /// <param name="oCommandParameter">Command Parameters that need to be passed</param>
        internal void OpenBuyNowInstallDiscount(Object oCommandParameter)
        {
            try
            {
                // The nag-tracking source is recorded before the payment flow starts, so that flow
                // runs with it already set.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_DriverInstallWindow;
                // Starts payment with an empty first argument, the current discount coupon, an
                // Unknown UTM content type and the PremiumPlus plan.
                UIGlobalObjects.DecidePaymentFlow("",App.oDiscountCoupon,TALREVIK.ViewModel.eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("OpenBuyNowInstallDiscount", ex); }
        }
        #endregion       
        #endregion 
    }
}
