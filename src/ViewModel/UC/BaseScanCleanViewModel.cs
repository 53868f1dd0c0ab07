/*
 * Holds the bindable state of a scan-and-clean screen: progress counters, the path being scanned,
 * section labels, a status for each scan area and a severity level for each result group. Almost
 * every setter stores its value and then raises OnPropertyChanged with the property's name, so
 * bound controls refresh. Setting the driver or game-component totals also recomputes that group's
 * level through GetThreatLevel, and the two selected-count setters work out their own levels
 * directly. ResetToScan clears counters, statuses and texts through the application dispatcher
 * before a new scan, while the constructor starts every level at Low.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Utils;
using TALREVIK.View;
using TALREVIK.Utils;
using System.Windows.Threading;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.UC
{
    public class BaseScanCleanViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Starts all eight levels at Low, so a view bound before any result arrives shows the
        /// lowest level. This differs from GetThreatLevel, whose starting value is None.
        /// </summary>
        public BaseScanCleanViewModel()
        {
            _RegFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _TotalFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _SecurityFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _WebFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _DriverFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _GameComponentFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _SelectedDriverFoundPercent = cUIEnum.eScanCompletedlevel.Low;
            _SelectedGameFoundPercent = cUIEnum.eScanCompletedlevel.Low;
        }
        #region Properties

        #region Publics
        private string _Time_Elapsed;
        public string Time_Elapsed
        {
            get { return _Time_Elapsed; }
            set
            {
                _Time_Elapsed = value;
                this.OnPropertyChanged(nameof(Time_Elapsed));
            }
        }

        /// <summary>
        /// Neither this setter nor the one for CurrentProgressValue checks range, so the caller
        /// decides how the current value relates to the total.
        /// </summary>
        private Int64 _TotalProgressValue;
        public Int64 TotalProgressValue
        {
            get { return _TotalProgressValue; }
            set
            {
                _TotalProgressValue = value;
                this.OnPropertyChanged(nameof(TotalProgressValue));
            }
        }

        private Int64 _CurrentProgressValue;
        public Int64 CurrentProgressValue
        {
            get { return _CurrentProgressValue; }
            set
            {
                _CurrentProgressValue = value;
                this.OnPropertyChanged(nameof(CurrentProgressValue));
            }
        }

        private string _CurrentScanPath;
        public string CurrentScanPath
        {
            get { return _CurrentScanPath; }
            set
            {
                // Stores what UIGlobalObjects.EllipseString returns for the value, not the value
                // itself, so reading the property back may not give exactly what was assigned.
                _CurrentScanPath = UIGlobalObjects.EllipseString(value);
                this.OnPropertyChanged(nameof(CurrentScanPath));
            }
        }

        private eSubTypes _ScanSubSection;
        public eSubTypes ScanSubSection
        {
            get { return _ScanSubSection; }
            set
            {
                _ScanSubSection = value;
                this.OnPropertyChanged(nameof(ScanSubSection));
            }
        }

        private eBaseSections _MainScanSection;
        public eBaseSections MainScanSection
        {
            get { return _MainScanSection; }
            set
            {
                _MainScanSection = value;
                this.OnPropertyChanged(nameof(MainScanSection));
            }
        }

        private string _MainScanSectionText;
        public string MainScanSectionText
        {
            get { return _MainScanSectionText; }
            set
            {
                _MainScanSectionText = value;
                this.OnPropertyChanged(nameof(MainScanSectionText));
            }
        }

        private string _SuperScanSectionText;
        public string SuperScanSectionText
        {
            get { return _SuperScanSectionText; }
            set
            {
                _SuperScanSectionText = value;
                this.OnPropertyChanged(nameof(SuperScanSectionText));
            }
        }

        /// <summary>
        /// Unlike its neighbours, this setter raises no change notification, so a binding sees a
        /// new value only when it reads the property again for some other reason.
        /// </summary>
        private int _TotalItemsScanned;
        public int TotalItemsScanned
        {
            get { return _TotalItemsScanned; }
            set
            {
                _TotalItemsScanned = value;
            }
        }

        private int _CurrentSectionItemFound;
        public int CurrentSectionItemFound
        {
            get { return _CurrentSectionItemFound; }
            set
            {
                _CurrentSectionItemFound = value;
                this.OnPropertyChanged(nameof(CurrentSectionItemFound));
            }
        }

        private int _DriverOutdateTotalValue;
        public int DriverOutdateTotalValue
        {
            get { return _DriverOutdateTotalValue; }
            set
            {
                _DriverOutdateTotalValue = value;
                // The field is written first so GetThreatLevel reads the new total. Severity is
                // read at this moment, so OutdatedDriverSeverity must be set before the total;
                // changing it later does not recompute the level. For example, with severity true,
                // a total of 3 gives High, and a total of 0 gives Low.
                DriverFoundPercent = GetThreatLevel(eSuperSections.DriverUpdater);
                this.OnPropertyChanged(nameof(DriverOutdateTotalValue));
            }
        }

        private int _GameComponentTotalValue;
        public int GameComponentTotalValue
        {
            get { return _GameComponentTotalValue; }
            set
            {
                _GameComponentTotalValue = value;
                // As with drivers, the field is written before GetThreatLevel reads it. Any
                // nonzero total, such as 1, gives High, and 0 gives Low; there is no Moderate case
                // here.
                GameComponentFoundPercent = GetThreatLevel(eSuperSections.Game_Components);
                this.OnPropertyChanged(nameof(GameComponentTotalValue));
            }
        }

        private int _SelectedOutdatedDriverCount;
        public int SelectedOutdatedDriverCount
        {
            get { return _SelectedOutdatedDriverCount; }
            set
            {
                _SelectedOutdatedDriverCount = value;
                // The property already holds the new value here. Zero gives Low, and any other
                // value, negative ones included, gives Moderate; this level never reaches High.
                SelectedDriverFoundPercent = (SelectedOutdatedDriverCount == 0) ? cUIEnum.eScanCompletedlevel.Low : cUIEnum.eScanCompletedlevel.Moderate;
                this.OnPropertyChanged(nameof(SelectedOutdatedDriverCount));
            }
        }

        private int _SelectedOutdatedGameCount;
        public int SelectedOutdatedGameCount
        {
            get { return _SelectedOutdatedGameCount; }
            set
            {
                _SelectedOutdatedGameCount = value;
                // Same rule as for drivers: 0 gives Low and anything else gives Moderate.
                SelectedGameFoundPercent = (SelectedOutdatedGameCount == 0) ? cUIEnum.eScanCompletedlevel.Low : cUIEnum.eScanCompletedlevel.Moderate;
                this.OnPropertyChanged(nameof(SelectedOutdatedGameCount));
            }
        }

        private int _TotalCleanValue;
        public int TotalCleanValue
        {
            get { return _TotalCleanValue; }
            set
            {
                _TotalCleanValue = value;
                this.OnPropertyChanged(nameof(TotalCleanValue));
            }
        }

        /// <summary>
        /// Read only when the driver level is computed, that is, when DriverOutdateTotalValue is
        /// set. Changing it alone raises its own notification but leaves DriverFoundPercent as it
        /// was.
        /// </summary>
        private bool _OutdatedDriverSeverity;
        public bool OutdatedDriverSeverity
        {
            get { return _OutdatedDriverSeverity; }
            set
            {
                _OutdatedDriverSeverity = value;
                this.OnPropertyChanged(nameof(OutdatedDriverSeverity));
            }
        }

        

        private cUIEnum.eScanStatus _eSecurityScanStatus;
        public cUIEnum.eScanStatus eSecurityScanStatus
        {
            get { return _eSecurityScanStatus; }
            set
            {
                _eSecurityScanStatus = value;
                this.OnPropertyChanged(nameof(eSecurityScanStatus));
            }
        }

        private cUIEnum.eScanStatus _eRegScanStatus;
        public cUIEnum.eScanStatus eRegScanStatus
        {
            get { return _eRegScanStatus; }
            set
            {
                _eRegScanStatus = value;
                this.OnPropertyChanged(nameof(eRegScanStatus));
            }
        }

        private cUIEnum.eScanStatus _eWebScanStatus;
        public cUIEnum.eScanStatus eWebScanStatus
        {
            get { return _eWebScanStatus; }
            set
            {
                _eWebScanStatus = value;
                this.OnPropertyChanged(nameof(eWebScanStatus));
            }
        }

        private cUIEnum.eScanStatus _eDriverScanStatus;
        public cUIEnum.eScanStatus eDriverScanStatus
        {
            get { return _eDriverScanStatus; }
            set
            {
                _eDriverScanStatus = value;
                this.OnPropertyChanged(nameof(eDriverScanStatus));
            }
        }

        #region Threat Level due to scan

        /// <summary>
        /// Maps a section's found total to a level. Only DriverUpdater and Game_Components are
        /// handled, so any other section returns None. Any exception is logged, and the value
        /// reached so far is returned.
        /// </summary>
        public cUIEnum.eScanCompletedlevel GetThreatLevel(eSuperSections oSection)
        {
            cUIEnum.eScanCompletedlevel ret = cUIEnum.eScanCompletedlevel.None;
            try
            {
                switch (oSection)
                {
                    case eSuperSections.DriverUpdater:
                        // Traced: total 0 gives Low; total 5 with severity false gives Moderate;
                        // total 5 with severity true gives High.
                        if (DriverOutdateTotalValue == 0)
                            ret = cUIEnum.eScanCompletedlevel.Low;
                        else
                        {
                            if (!OutdatedDriverSeverity)
                                ret = cUIEnum.eScanCompletedlevel.Moderate;
                            else
                                ret = cUIEnum.eScanCompletedlevel.High;
                        }
                        break;
                    case eSuperSections.Game_Components:
                        if (GameComponentTotalValue == 0)
                            ret = cUIEnum.eScanCompletedlevel.Low;
                        else
                        {
                            ret = cUIEnum.eScanCompletedlevel.High;
                        }
                        break;
                }
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("e4pDYD4nExlvyV0BAO", ex); }
            return ret;
        }

        /// <summary>
        /// Holds a level value, not a number. Within this class only the constructor sets the Reg,
        /// Total, Security and Web levels, and ResetToScan leaves them unchanged.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _RegFoundPercent;
        public cUIEnum.eScanCompletedlevel RegFoundPercent
        {
            get { return _RegFoundPercent; }
            set
            {
                _RegFoundPercent = value;
                this.OnPropertyChanged(nameof(RegFoundPercent));
            }
        }

        private cUIEnum.eScanCompletedlevel _TotalFoundPercent;
        public cUIEnum.eScanCompletedlevel TotalFoundPercent
        {
            get { return _TotalFoundPercent; }
            set
            {
                _TotalFoundPercent = value;
                this.OnPropertyChanged(nameof(TotalFoundPercent));
            }
        }

        private cUIEnum.eScanCompletedlevel _SecurityFoundPercent;
        public cUIEnum.eScanCompletedlevel SecurityFoundPercent
        {
            get { return _SecurityFoundPercent; }
            set
            {
                _SecurityFoundPercent = value;
                this.OnPropertyChanged(nameof(SecurityFoundPercent));
            }
        }

        private cUIEnum.eScanCompletedlevel _WebFoundPercent;
        public cUIEnum.eScanCompletedlevel WebFoundPercent
        {
            get { return _WebFoundPercent; }
            set
            {
                _WebFoundPercent = value;
                this.OnPropertyChanged(nameof(WebFoundPercent));
            }
        }

        /// <summary>
        /// Set from the DriverOutdateTotalValue setter through GetThreatLevel, so it follows the
        /// driver total and the severity flag as they stood at that time.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _DriverFoundPercent;
        public cUIEnum.eScanCompletedlevel DriverFoundPercent
        {
            get { return _DriverFoundPercent; }
            set
            {
                _DriverFoundPercent = value;
                this.OnPropertyChanged(nameof(DriverFoundPercent));
            }
        }

        private cUIEnum.eScanCompletedlevel _GameComponentFoundPercent;
        public cUIEnum.eScanCompletedlevel GameComponentFoundPercent
        {
            get { return _GameComponentFoundPercent; }
            set
            {
                _GameComponentFoundPercent = value;
                this.OnPropertyChanged(nameof(GameComponentFoundPercent));
            }
        }

        /// <summary>
        /// Set only from the SelectedOutdatedDriverCount setter, outside the constructor, and can
        /// be Low or Moderate but never High.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _SelectedDriverFoundPercent;
        public cUIEnum.eScanCompletedlevel SelectedDriverFoundPercent
        {
            get { return _SelectedDriverFoundPercent; }
            set
            {
                _SelectedDriverFoundPercent = value;
                this.OnPropertyChanged(nameof(SelectedDriverFoundPercent));
            }
        }

        private cUIEnum.eScanCompletedlevel _SelectedGameFoundPercent;
        public cUIEnum.eScanCompletedlevel SelectedGameFoundPercent
        {
            get { return _SelectedGameFoundPercent; }
            set
            {
                _SelectedGameFoundPercent = value;
                this.OnPropertyChanged(nameof(SelectedGameFoundPercent));
            }
        }

        private eColorType _ColorType;
        public eColorType ColorType
        {
            get { return _ColorType; }
            set
            {
                _ColorType = value;
                this.OnPropertyChanged(nameof(ColorType));
            }
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Prepares the bound state for a new scan by handing the dispatcher of the running
        /// application and a reset action to cUIThread.UIThread. Selected counts,
        /// TotalProgressValue, TotalItemsScanned, TotalCleanValue, Time_Elapsed,
        /// OutdatedDriverSeverity, ColorType and the section enums are not touched.
        /// </summary>
        internal void ResetToScan()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    eDriverScanStatus = eWebScanStatus = eRegScanStatus = eSecurityScanStatus = cUIEnum.eScanStatus.ToDO;
                    CurrentSectionItemFound = 0;
                    // Setting both totals to zero also runs their setters' level logic, which
                    // returns the driver and game-component levels to Low.
                    DriverOutdateTotalValue = 0;
                    GameComponentTotalValue = 0;
                    CurrentProgressValue = 0;
                    // Goes through the same EllipseString step as any other path assignment.
                    CurrentScanPath = string.Empty;
                    MainScanSectionText = SuperScanSectionText = string.Empty;
                });
            }
            catch (Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("ZKqNVkW1ggHmFhtZ3c", ex); }
        }
    }
}
