/*
 * Holds the bindable state of a driver scan screen: progress value and text, driver counts,
 * current driver name, vendor image, scanned driver list and last scan details. Setting
 * ProgressValueText also feeds the circular progress bar view model, and InitializeProgressValue
 * goes through that same setter. Elapsed-time text is written through cUIThread.UIThread with the
 * application dispatcher, from the stopwatch callback and from ScanCompleted. A stop request is
 * only passed on as a main-window event. Each method catches its own exceptions and logs them
 * under its own name.
 */
using TALREVIK.ViewModel.Utils;
using BelbeRio.DriverLib;
using System;
using System.ComponentModel;
using System.Windows;

namespace TALREVIK.ViewModel.UC
{
    public class ScanViewModel : BaseScanCleanViewModel
    {
        /// <summary>
        /// Created in the constructor after the reset, so progress writes made before then do not
        /// reach it.
        /// </summary>
        public Views.Controls.CircularProgressBar.CircularProgressBarViewModel oCircularProgressBarViewModel;
        /// <summary>
        /// ResetScanStatus detaches ShowTimer and drops this reference.
        /// </summary>
        private cStopWatch oStopWatch;
        private double _progressValueText;
        private string _ProgressText;
        private double _InitializeProgressValue;
        private string _TotalDriver;
        private string _ScannedDriver;
        private string _TotalOutdateDriver;
        private string _DriverName;
        private System.Windows.Media.Imaging.BitmapSource _VendorImage;
        private BindingList<ScanListDrivers> _lstItems;
        private BelbeRio.Settings.cLastScanSettings _LastScanDetails;

        public double ProgressValueText
        {
            get 
            { 
                return _progressValueText; 
            }
            set
            {
                _progressValueText = value;
                OnPropertyChanged("ProgressValueText");
                // ProgressText is announced too, although its field is untouched, so bindings on
                // it re-read after each progress change.
                OnPropertyChanged("ProgressText");
                // The progress bar view model may not exist yet, for example during construction.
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
                return _ProgressText; 
            }
            set
            {
                _ProgressText = value;
                OnPropertyChanged("ProgressText");
            }
        }
        public double InitializeProgressValue
        {
            get { return _InitializeProgressValue; }
            set 
            { 
                _InitializeProgressValue = value;
                // Going through the ProgressValueText setter gives the initial value both
                // notifications and passes it to the progress bar.
                ProgressValueText = _InitializeProgressValue;
                OnPropertyChanged("InitializeProgressValue");
            }
        }
        public string TotalDriver
        {
            get { return _TotalDriver; }
            set 
            { 
                _TotalDriver = value;
                OnPropertyChanged("TotalDriver");
            }
        }
        public string ScannedDriver
        {
            get { return _ScannedDriver; }
            set 
            { 
                _ScannedDriver = value;
                OnPropertyChanged("ScannedDriver");
            }
        }
        public string TotalOutdateDriver
        {
            get { return _TotalOutdateDriver; }
            set 
            { 
                _TotalOutdateDriver = value;
                OnPropertyChanged("TotalOutdateDriver");
            }
        }
        public string DriverName
        {
            get { return _DriverName; }
            set 
            { 
                _DriverName = value;
                OnPropertyChanged("DriverName");
            }
        }
        public System.Windows.Media.Imaging.BitmapSource VendorImage
        {
            get { return _VendorImage; }
            set { _VendorImage = value; OnPropertyChanged("VendorImage"); }
        }
        public BindingList<ScanListDrivers> lstItems
        {
            get { return _lstItems; }
            set { _lstItems = value; OnPropertyChanged("lstItems"); }
        }
        public BelbeRio.Settings.cLastScanSettings LastScanDetails
        {
            get { return _LastScanDetails; }
            set { _LastScanDetails = value; OnPropertyChanged("LastScanDetails"); }
        }

        public ScanViewModel()
        {
            // The field is set without a notification and before the try block, so it reads "0"
            // even if a later step throws.
            _TotalOutdateDriver = "0";

            // If any of the three steps throws, the exception is logged as "ScanViewModel" and the
            // remaining steps are skipped. For example, if the reset fails, the progress bar and
            // the last scan details stay null.
            try
            {
                Scan_Visibility_Controls();
                oCircularProgressBarViewModel = new Views.Controls.CircularProgressBar.CircularProgressBarViewModel();                
                LastScanDetails = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("ScanViewModel", ex); }
        }

        #region ICommand
        public System.Windows.Input.ICommand StopScanCommand
        { 
            // Each read builds a new DelegateCommand bound to StopScan.
            get { return new DelegateCommand(StopScan); }
        }
        #endregion

        #region ICommand Events

        /// <summary>
        /// Stop Scanning Command Click Event
        /// System.Windows.Input.ICommand StopScanCommand
        /// </summary>
        /// <param name="oCommandParameter">Command Parameter</param>
        void StopScan(object oCommandParameter)
        {
            try
            {
                // Raises eScan.StopScan to the main window with no argument. This view model does
                // not stop anything itself.
                OnCallMainWindowEvent(cEventHandler.eScan.StopScan, null);
                System.Diagnostics.Trace.Write("");
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("StopScan", ex); }
        }
        #endregion

        #region User Defined Methods

        /// <summary>
        /// Implement the Scan UI Specific Controls Visibility
        /// </summary>
        internal void Scan_Visibility_Controls()
        {
            try
            {
                // Scan_Visibility_Controls only wraps ResetScanStatus under its own log label.
                ResetScanStatus();
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("Scan_Visibility_Controls", ex); }
        }

        /// <summary>
        /// Reset Scanning Page status.
        /// </summary>
        internal void ResetScanStatus()
        {
            try
            {
                // Resets the inherited scan state before the stopwatch is released.
                ResetToScan();
                
                if(oStopWatch != null)
                {
                    // Unsubscribing before the reference is cleared means later ShowTimer events
                    // no longer run oStopWatch_ShowTimer on this instance.
                    oStopWatch.ShowTimer -= oStopWatch_ShowTimer;
                    oStopWatch = null;
                }
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("ResetScanStatus", ex); }
        }

        internal void ScanCompleted()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {                        
                        // The literal "completed" replaces the last time shown by the stopwatch
                        // handler.
                        Time_Elapsed = "completed";
                    }
                );
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("ScanCompleted", ex); }
        }

        /// <summary>
        /// Receives total and current time, but only the current time is shown.
        /// </summary>
        void oStopWatch_ShowTimer(string sTotalTime, string sCurrentTime)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () => 
                    {
                        Time_Elapsed = sCurrentTime;
                    }
                );
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("oStopWatch_ShowTimer", ex); }
        }
        #endregion
    }

    /// <summary>
    /// Wraps one DriverInformation for the scan list. The constructor creates an empty one, so
    /// oDriver starts non-null.
    /// </summary>
    public class ScanListDrivers
    {
        private BelbeRio.DriverLib.DriverInformation _oDriver;

        public BelbeRio.DriverLib.DriverInformation oDriver
        {
            get { return _oDriver; }
            set { _oDriver = value; }
        }

        public ScanListDrivers()
        {
            oDriver = new BelbeRio.DriverLib.DriverInformation();
        }
    }
}
