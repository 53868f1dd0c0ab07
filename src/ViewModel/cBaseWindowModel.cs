/*
 * Backs the application's windows, dialogs and slider panels with bindable state and click
 * commands. The constructor loads the last scan result, phone display settings, registration
 * status and a per-language grid width. LoadLanguageStrings and LoadSystemInformation fill the
 * system fields from a shared hardware record held in GlobalObjects. Each command property hands a
 * click handler and a predicate to DelegateCommand. Dialog handlers record a choice in
 * oNotifierDlgResults before closing the window passed as the command parameter, and purchase
 * handlers pass licence type and discount to the payment flow.
 */
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using TALREVIK.ViewsModel.Utils;
using TALREVIK.Views.Themes.Windows;
using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static BelbeRio.Base.cEnumsAll;
using static TALREVIK.ViewModel.Utils.cUIEnum;

namespace TALREVIK.ViewModel
{
	/// <summary>
	/// Every property setter raises OnPropertyChanged with its own name, so bound views refresh.
	/// Writing a public backing field directly, as the constructor does, raises no notification.
	/// </summary>
	public class cBaseWindowModel : BaseNotifyViewModel
	{
		#region "Public Enums"

		/// <summary>
		/// Records which choice closed a notifier dialog or slider. The click handlers below store
		/// a value here in oNotifierDlgResults before they close the window or slider.
		/// </summary>
		public enum eNotifierDlgResults
		{
			Unknown = 0,
			BuyNow = 1,
			AlreadyPurchased = 2,
			Close = 3,
			Cancel = 4,
			Continue = 5,
            Retry = 6,
            ShieldAllow = 7,
            ShieldBlock = 8,
        }

		#endregion

		#region "Public Fields"

		/// <summary>
		/// Public backing field for LastScanSettings; assigning it directly does not notify
		/// bindings.
		/// </summary>
		public cLastScanSettings _LastScanSettings = null;
		/// <summary>
		/// Public backing field for EFinalLevel. It starts as WeakCompleted and keeps that value
		/// whenever no last-scan record is found.
		/// </summary>
		public cUIEnum.eScanCompletedlevel _EFinalLevel = cUIEnum.eScanCompletedlevel.WeakCompleted;
        private bool _IsRegisteredVersion;

        #endregion

        #region "Public Property"

        public bool IsRegisteredVersion
		{
			set
			{
				_IsRegisteredVersion = value;
				OnPropertyChanged("IsRegisteredVersion");
			}

			get { return _IsRegisteredVersion; }
		}

		private bool _IsShowOSEdition = false;

		public bool IsShowOSEdition
		{
			set
			{
				_IsShowOSEdition = value;
				OnPropertyChanged("IsShowOSEdition");
			}

			get { return _IsShowOSEdition; }
		}

		private string _DisplayOS = null;

		public string DisplayOS
		{
			set
			{
				_DisplayOS = value;
				OnPropertyChanged("DisplayOS");
			}

			get { return _DisplayOS; }
		}

		private string _OSEdition = null;

		public string OSEdition
		{
			set
			{
				_OSEdition = value;
				OnPropertyChanged("OSEdition");
			}

			get { return _OSEdition; }
		}

		private string _OS = "";

		public string OS
		{
			set
			{
				_OS = value;
				OnPropertyChanged("OS");
			}

			get { return _OS; }
		}

		private string _OS1 = "";

		public string OS1
		{
			set
			{
				_OS1 = value;
				OnPropertyChanged("OS1");
			}

			get { return _OS1; }
		}

		private string _ComputerName = "";

		public string ComputerName
		{
			set
			{
				_ComputerName = value;
				OnPropertyChanged("ComputerName");
			}

			get { return _ComputerName; }
		}

		private string _BoardMaker = null;

		public string BoardMaker
		{
			set
			{
				_BoardMaker = value;
				OnPropertyChanged("BoardMaker");
			}

			get { return _BoardMaker; }
		}

		private string _ProcessorName = null;

		public string ProcessorName
		{
			set
			{
				_ProcessorName = value;
				OnPropertyChanged("ProcessorName");
			}

			get { return _ProcessorName; }
		}

		private string _PhysicalMemory = null;

		public string PhysicalMemory
		{
			set
			{
				_PhysicalMemory = value;
				OnPropertyChanged("PhysicalMemory");
			}

			get { return _PhysicalMemory; }
		}

		private string _GraphicsCardInfo = null;

		public string GraphicsCardInfo
		{
			set
			{
				_GraphicsCardInfo = value;
				OnPropertyChanged("GraphicsCardInfo");
			}

			get { return _GraphicsCardInfo; }
		}

		private string _SystemImage = null;

		public string SystemImage
		{
			set
			{
				_SystemImage = value;
				OnPropertyChanged("SystemImage");
			}

			get { return _SystemImage; }
		}

		private string _VenderLogo = null;

		public string VenderLogo
		{
			set
			{
				_VenderLogo = value;
				OnPropertyChanged("VenderLogo");
			}

			get { return _VenderLogo; }
		}

		private string _SystemType = null;

		public string SystemType
		{
			set
			{
				_SystemType = value;
				OnPropertyChanged("SystemType");
			}

			get { return _SystemType; }
		}

		/// <summary>
		/// Computed on each read from the running OS version, with no stored field. It is true only
		/// for major version 6 with minor version 1, so 6.2 or 10.0 give false.
		/// </summary>
		public bool IsWindows7
		{
			get { return Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1; }

		}

		private bool _IsShowPhoneNumber=false;
		public bool IsShowPhoneNumber
		{
			set
			{
				_IsShowPhoneNumber = value;
				OnPropertyChanged("IsShowPhoneNumber");
			}

			get { return _IsShowPhoneNumber; }
		}

		/// <summary>
		/// The constructor also writes this field and the two that follow directly, so their
		/// starting values are set without raising change notifications.
		/// </summary>
		public Visibility _IsSuportVisible = Visibility.Collapsed;
		public Visibility IsSuportVisible
		{
			set
			{
				_IsSuportVisible = value;
				OnPropertyChanged("IsSuportVisible");
			}

			get { return _IsSuportVisible; }
		}

		public bool _IsVisibleTelephoneDesc = true;

		public bool IsVisibleTelephoneDesc
		{
			set
			{
				_IsVisibleTelephoneDesc = value;
				OnPropertyChanged("IsVisibleTelephoneDesc");
			}

			get { return _IsVisibleTelephoneDesc; }
		}

		public Thickness _IsThickness = new Thickness(0, 0, 0, 81);
		public Thickness IsThickness
		{
			set
			{
				_IsThickness = value;
				OnPropertyChanged("IsThickness");
			}

			get { return _IsThickness; }
		}

		private string _TelephoneNumber = "";

		public string TelephoneNumber
		{
			set
			{
				_TelephoneNumber = value;
				OnPropertyChanged("TelephoneNumber");
			}

			get { return _TelephoneNumber; }
		}

		private FluidDesignUtils _oFluidDesignUtils;

		public FluidDesignUtils oFluidDesignUtils
		{
			set
			{
				_oFluidDesignUtils = value;
				OnPropertyChanged("oFluidDesignUtils");
			}

			get { return _oFluidDesignUtils; }
		}

		private cHardwareDetails _oHardwareDetails;

		public cHardwareDetails oHardwareDetails
		{
			set
			{
				_oHardwareDetails = value;
				OnPropertyChanged("oHardwareDetails");
			}

			get { return _oHardwareDetails; }
		}

		private Dictionary<BelbeRio.Base.cEnumsAll.eSubSection, IBenchMarkHardwareDetails> _DTAdvanceHardwareDetails;

		public Dictionary<BelbeRio.Base.cEnumsAll.eSubSection, IBenchMarkHardwareDetails> DTAdvanceHardwareDetails
		{
			set
			{
				_DTAdvanceHardwareDetails = value;
				OnPropertyChanged("DTAdvanceHardwareDetails");
			}

			get { return _DTAdvanceHardwareDetails; }
		}

		private string _CpuUsages;

		public string CpuUsages
		{
			set
			{
				_CpuUsages = value;
				OnPropertyChanged("CpuUsages");
			}

			get { return _CpuUsages; }
		}

		private int _SetOverViewResultGridWidth;

		public int SetOverViewResultGridWidth
		{
			set
			{
				_SetOverViewResultGridWidth = value;
				OnPropertyChanged("SetOverViewResultGridWidth");
			}

			get { return _SetOverViewResultGridWidth; }
		}


		PerformanceCounter cpuCounter;
		private bool _IsVisisbleClose = false;

		public bool IsVisisbleClose
		{
			set
			{
				_IsVisisbleClose = value;
				OnPropertyChanged("IsVisisbleClose");
			}

			get { return _IsVisisbleClose; }
		}

		/// <summary>
		/// Holds the last choice made through a dialog or slider command. It starts at Unknown, and
		/// each handler overwrites it just before it closes or hides its view.
		/// </summary>
		internal eNotifierDlgResults oNotifierDlgResults = eNotifierDlgResults.Unknown;


		public cLastScanSettings LastScanSettings
		{
			set
			{
                _LastScanSettings = value;
                OnPropertyChanged("LastScanSettings");
			}

			get { return _LastScanSettings; }
		}

		/// <summary>
		/// Set from the last scan's TotalPercent in the constructor, so the enum takes whatever
		/// number that property holds.
		/// </summary>
		public cUIEnum.eScanCompletedlevel EFinalLevel
		{
			set
			{
				_EFinalLevel = value;
				OnPropertyChanged("EFinalLevel");
			}

			get { return _EFinalLevel; }
		}

        #endregion

        /// <summary>
        /// Every step after the field setup runs inside one try block. If any call throws, for
        /// example GetLastScanDetails, the remaining steps are skipped and the exception is only
        /// logged, so phone, registration and width values keep their defaults.
        /// </summary>
        public cBaseWindowModel()
        {
            _IsSuportVisible = Visibility.Collapsed;
            _IsVisibleTelephoneDesc = true;
            _IsThickness = new Thickness(0, 0, 0, 81);
            try
            {
                oFluidDesignUtils = new FluidDesignUtils();
               
                // May return null, in which case EFinalLevel keeps its WeakCompleted default.
                LastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // The numeric TotalPercent is cast straight to the enum. A value of 2 becomes
                // whichever member has the underlying value 2, and a number with no matching
                // member is still stored.
                if (LastScanSettings != null)
                    EFinalLevel = (cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;


                IsWindows7.ToString();

                IsShowPhoneNumber = GlobalObjects.GetPhoneDisplayStatus();
                TelephoneNumber = GlobalObjects.GetPhoneNo();
                // True only when the licence manager reports exactly Registered; every other
                // status gives false.
                IsRegisteredVersion = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered);
                // Picks the overview result grid width for the current UI language. For example,
                // German_Standard gives 143 and Spanish_Spain gives 230. Languages with no case of
                // their own fall to the default of 170.
                switch (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId)
                {
                    case LangId.Danish:
                        SetOverViewResultGridWidth = 160;
                        break;
                    case LangId.Dutch_Standard:
                        SetOverViewResultGridWidth = 218;
                        break;
                    case LangId.French_Standard:
                        SetOverViewResultGridWidth = 168;
                        break;
                    case LangId.English:
                        SetOverViewResultGridWidth = 160;
                        break;
                    case LangId.Finnish:
                        SetOverViewResultGridWidth = 160;
                        break;
                    case LangId.German_Standard:
                        SetOverViewResultGridWidth = 143;
                        break;
                    case LangId.Italian_Standard:
                        SetOverViewResultGridWidth = 160;
                        break;
                    case LangId.Japanese:
                        SetOverViewResultGridWidth = 135;
                        break;
                    case LangId.Norwegian_Nynorsk:
                    case LangId.Norwegian_Bokmal:
                        SetOverViewResultGridWidth = 160;
                        break;
                    case LangId.Portuguese_Portugal:
                    case LangId.Portuguese_Brazil:
                        SetOverViewResultGridWidth = 165;
                        break;
                    case LangId.Russian:
                        SetOverViewResultGridWidth = 195;
                        break;
                    case LangId.Spanish_Spain:
                        SetOverViewResultGridWidth = 230;
                        break;
                    case LangId.Swedish:
                    case LangId.Swedish_Finland:
                        SetOverViewResultGridWidth = 180;
                        break;
                    // The Chinese, Korean and Polish cases set nothing. The width keeps its
                    // current value, which is 0 for a new instance because the int field starts at
                    // 0.
                    case LangId.Chinese_PRC:
                    case LangId.Chinese_Hong_Kong_SAR:
                        break;
                    case LangId.Korean:
                        break;
                    case LangId.Polish:
                        break;
                    default:
                        SetOverViewResultGridWidth = 170;
                        break;
                }
            }
            catch(Exception ex)
            {
                // Failures are logged under the label "ctor" and never rethrown, so construction
                // always completes.
                GlobalObjects.AppLogger.LogException("ctor", ex);
            }
        }

		#region ICommands


		/// <summary>
		/// Each read of a command property builds a new DelegateCommand. The view gets a fresh
		/// instance on every binding evaluation, and each one is paired with a predicate that
		/// returns CanExecute.
		/// </summary>
		public ICommand GoToHomePageCommand
		{
			get { return new DelegateCommand(GoToHomes, wc); }
		}

		public ICommand GoToActivateNowPageCommand
		{
			get { return new DelegateCommand(GoToActivateNow, wd); }
		}

        public ICommand BuyNowCommand
		{
			get { return new DelegateCommand(BuyNowClicked, we); }
		}

		public ICommand BuyNowCommandWithClose
		{
			get { return new DelegateCommand(BuyNowWithCloseClicked, wf); }
		}

		public ICommand AlreadyPurchasedCommand
		{
			get { return new DelegateCommand(AlreadyPurchasedClicked, wg); }
		}

		public ICommand CloseCommand
		{
			get { return new DelegateCommand(CloseClicked, wh); }
		}

		public ICommand CancelCommand
		{
			get { return new DelegateCommand(CancelClicked, wi); }
		}

		public ICommand ContinueCommand
		{
			get { return new DelegateCommand(ContinueClicked, wj); }
		}

		public ICommand RetryCommand
        {
            get { return new DelegateCommand(RetryClicked, wk); }
        }

		public ICommand ShowApplicationCommand
		{
			get { return new DelegateCommand(ShowApplicationClicked, wl); }
		}

		public ICommand UninstallBuyNowCommand
		{
			get { return new DelegateCommand(UninstallBuyNowClicked, wm); }
		}

		public ICommand UninstallCloseCommand
		{
			get { return new DelegateCommand(UninstallCloseClicked, wn); }
		}

		public ICommand UninstallApplicationCommand
		{
			get { return new DelegateCommand(UninstallApplicationClicked, wo); }
		}

		public ICommand OpneWebsiteCommand
		{
			get { return new DelegateCommand(OpneWebsiteClicked, wp); }
		}

		public ICommand OpneEULACommand
		{
			get { return new DelegateCommand(EULAClicked, wq); }
		}

		public ICommand OpnePrivacyPolicyCommand
		{
			get { return new DelegateCommand(PrivacyPolicyClicked, wr); }
		}

		public ICommand OpneCancelPolicyCommand
		{
			get { return new DelegateCommand(CancelPolicyClicked, ws); }
		}

		public ICommand OpneUninstallInstructionCommand
		{
			get { return new DelegateCommand(UninstallInstructionClicked, wt); }
		}

        public ICommand OpenMoneyBackURLCommand
        {
            get { return new DelegateCommand(OpenMoneyBackURL, wu); }
        }

        /// <summary>
        /// Runs the same BuyNowClicked handler as BuyNowCommand, but with its own predicate.
        /// </summary>
        public ICommand BuyNowSliderCommand
		{
			get { return new DelegateCommand(BuyNowClicked, wv); }
		}

		public ICommand AlreadyPurchasedSliderCommand
		{
			get { return new DelegateCommand(AlreadyPurchasedSliderClicked, ww); }
		}

		public ICommand CloseSliderCommand
		{
			get { return new DelegateCommand(CloseSliderClicked, wx); }
		}

		public ICommand CloseApplicationCommand
		{
			get { return new DelegateCommand(CloseApplication, wy); }
		}


		#endregion ICommands

        #region METHODS

        /// <summary>
        /// load Language string of UI
        /// </summary>
        public void LoadLanguageStrings(cLastScanSettings oLastScanSettings = null)
        {
            // All steps share one try block. If the hardware lookup or any property access throws,
            // the exception is logged and the remaining fields keep their earlier values.
            try
            {
                // The hardware record is gathered only when no other call has filled the shared
                // GlobalObjects copy. A second call reuses the cached data rather than querying
                // again.
                if (GlobalObjects.oHardwareDetails == null)
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();

                OS = GlobalObjects.oHardwareDetails.OS;
                BoardMaker = string.Format("{0}", StringLoader.GetString("MotherBoard") + ":   ", GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker + " " + GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails);
                OS1 = string.Format("{0}", StringLoader.GetString("OperatingSystem") + ":   ", GlobalObjects.oHardwareDetails.OS);
                ComputerName = string.Format("{0} {1}", StringLoader.GetString("ComputerName"), GlobalObjects.oHardwareDetails.ComputerName);
                ProcessorName = string.Format("{0}", StringLoader.GetString("Processor"), GlobalObjects.oHardwareDetails.processorDetails.ProcessorName);
                PhysicalMemory = string.Format("{0}", StringLoader.GetString("PhysicalMemory"), GlobalObjects.oHardwareDetails.PhysicalMemory);
                SystemType = GlobalObjects.oHardwareDetails.systemType;
                GraphicsCardInfo = string.Format("{0}", StringLoader.GetString("GraphicsCard") + ":   ", GlobalObjects.oHardwareDetails.GraphicCard.CardDescription);
                // Falls back to the plain OS string when DisplayOS is null or empty.
                DisplayOS = string.IsNullOrEmpty(GlobalObjects.oHardwareDetails.DisplayOS) ? GlobalObjects.oHardwareDetails.OS : GlobalObjects.oHardwareDetails.DisplayOS;
                OSEdition = GlobalObjects.oHardwareDetails.OSEdition;
                // The OS edition row is shown only when an edition string is present, so null and
                // "" both hide it.
                IsShowOSEdition = !string.IsNullOrEmpty(OSEdition);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadLanguageStrings", ex);
            }
        }

        /// <summary>
        /// Unlike LoadLanguageStrings, this always queries the hardware again and replaces the
        /// shared GlobalObjects record. It then exposes that same record and the manager's
        /// benchmark list to bindings. It fills the board, memory and type fields with raw values,
        /// without localized labels.
        /// </summary>
        public void LoadSystemInformation()
        {
            cHardwareManager HardwareDetails = null;            
            try
            {
                HardwareDetails = new cHardwareManager();

                // The global record is replaced before any field is read, so every later line uses
                // the new data.
                GlobalObjects.oHardwareDetails = HardwareDetails.GetAllSystemDetails();

                BoardMaker = GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker + " " + GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails;
                PhysicalMemory = GlobalObjects.oHardwareDetails.PhysicalMemory;
                SystemType = GlobalObjects.oHardwareDetails.systemType;
                DisplayOS = string.IsNullOrEmpty(GlobalObjects.oHardwareDetails.DisplayOS) ? GlobalObjects.oHardwareDetails.OS : GlobalObjects.oHardwareDetails.DisplayOS;
                OSEdition = GlobalObjects.oHardwareDetails.OSEdition;
                IsShowOSEdition = !string.IsNullOrEmpty(OSEdition);
                // Points at the same object stored in GlobalObjects, so later changes to the
                // shared record affect what this property returns.
                oHardwareDetails = GlobalObjects.oHardwareDetails;
                // Takes the manager's DTBenchMarkHardwareList after GetAllSystemDetails has run on
                // the same manager instance.
                DTAdvanceHardwareDetails = HardwareDetails.DTBenchMarkHardwareList;
			}
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadLanguageStrings", ex);
            }
            finally
            {
                HardwareDetails = null;
            }
        }

        /// <summary>
        /// Reads VENDORINFO from the common registry values, with "" as the default. A failed read
        /// is logged and returns "".
        /// </summary>
        private string GetVenderLogo()
        {
            string venderName = "";
            try
            {
                venderName = GlobalObjects.GetCommonRegValue<string>("VENDORINFO", "");
                if (string.IsNullOrEmpty(venderName))
                    venderName = "";
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetVenderLogo Win7MainWindow", ex);
            }
            return venderName;
        }

        #endregion

        #region "Launch click events"

        /// <summary>
        /// Asks the main window, through OnCallMainWindowEvent, to switch to the Overview screen.
        /// The command parameter is ignored.
        /// </summary>
        private void GoToHomes(object oCommandParameter)
        {
            try
            {
                OnCallMainWindowEvent(eMainScreen.Overview);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GoToHomePage", ex);
            }
        }

        /// <summary>
        /// Same as GoToHomes, but requests the ActivateNow screen.
        /// </summary>
        private void GoToActivateNow(object oCommandParameter)
        {
            try
            {
                OnCallMainWindowEvent(eMainScreen.ActivateNow);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GoToHomePage", ex);
            }
        }

        /// <summary>
        /// Opens the buy URL before shutting the application down. If Process.Start throws, the
        /// shutdown call is skipped and the exception is only logged.
        /// </summary>
        private void UninstallBuyNowClicked(object oCommandParameter)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLBuyNow());
                UninstallApplicationClicked(null);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallBuyNowClicked", ex);
            }
        }

        /// <summary>
        /// Shuts the application down through UninstallApplicationClicked; the parameter is
        /// ignored.
        /// </summary>
        private void UninstallCloseClicked(object oCommandParameter)
        {
            try
            {
                UninstallApplicationClicked(null);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallCloseClicked", ex);
            }
        }

        /// <summary>
        /// Does nothing unless the parameter is a Window. It first shows the main window, then
        /// hands the closing of the passed window to cUIThread.UIThread with the application
        /// dispatcher.
        /// </summary>
        private void ShowApplicationClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cWindowsUtils.ShowMainWindowWithResult();
                    cUIThread.UIThread(Application.Current.Dispatcher, () => {
                        (oCommandParameter as Window).Close();
                    });
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallCloseClicked", ex);
            }
        }

        /// <summary>
        /// Closes the main window, then calls Shutdown with exit code 0. If MainWindow is null, the
        /// first call throws, so Shutdown is never reached and only a log entry is written.
        /// </summary>
        private void UninstallApplicationClicked(object oCommandParameter)
        {
            try
            {
                Application.Current.MainWindow.Close();
                Application.Current.Shutdown(0);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallApplication", ex);
            }
        }

        /// <summary>
        /// Used by dialogs that pass themselves as the command parameter. It records
        /// AlreadyPurchased, then closes the window through cUIThread.UIThread; any other parameter
        /// type is ignored.
        /// </summary>
        private void AlreadyPurchasedClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // The result is stored before the close is dispatched, so it is already set
                    // when the window closes.
                    oNotifierDlgResults = eNotifierDlgResults.AlreadyPurchased;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { (oCommandParameter as Window).Close(); });
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AlreadyPurchasedClicked", ex);
            }
        }

        /// <summary>
        /// Same pattern as AlreadyPurchasedClicked, but records Close. It is public, so other code
        /// can trigger it with a Window parameter.
        /// </summary>
        public void CloseClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oNotifierDlgResults = eNotifierDlgResults.Close;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { (oCommandParameter as Window).Close(); });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseClicked", ex);
            }
        }

        /// <summary>
        /// Records Cancel and closes the passed Window; any parameter that is not a Window is
        /// ignored.
        /// </summary>
        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oNotifierDlgResults = eNotifierDlgResults.Cancel;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { (oCommandParameter as Window).Close(); });
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CancelClicked", ex);
            }
        }

        /// <summary>
        /// Records Continue and closes the passed Window; any other parameter is ignored.
        /// </summary>
        private void ContinueClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oNotifierDlgResults = eNotifierDlgResults.Continue;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { (oCommandParameter as Window).Close(); });
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ContinueClicked", ex);
            }
        }

        /// <summary>
        /// Records Retry and closes the passed Window; any other parameter is ignored.
        /// </summary>
        private void RetryClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oNotifierDlgResults = eNotifierDlgResults.Retry;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { (oCommandParameter as Window).Close(); });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RetryClicked", ex);
            }
        }

        /// <summary>
        /// Opens the company website through UIGlobalObjects, ignoring the parameter. Failures are
        /// logged.
        /// </summary>
        private void OpneWebsiteClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenCompanyUrl();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OpneWebsiteClicked", ex);
            }
        }

        /// <summary>
        /// Opens the EULA link through UIGlobalObjects; failures are logged.
        /// </summary>
        private void EULAClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenEULAUrl();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("EULAClicked", ex);
            }
        }

        /// <summary>
        /// Opens the privacy policy link through UIGlobalObjects; failures are logged.
        /// </summary>
        private void PrivacyPolicyClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenPrivacyPilicyUrl();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PrivacyPolicyClicked", ex);
            }
        }

        /// <summary>
        /// Opens the uninstall instructions link through UIGlobalObjects; failures are logged.
        /// </summary>
        private void UninstallInstructionClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenUninstallInstructionUrl();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallInstructionClicked", ex);
            }
        }

        /// <summary>
        /// Calls the same OpenMoneyBackUrl as OpenMoneyBackURL, but directly rather than through
        /// cUIThread.UIThread.
        /// </summary>
        private void CancelPolicyClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenMoneyBackUrl();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CancelPolicyClicked", ex);
            }
        }

        /// <summary>
        /// Wraps OpenMoneyBackUrl in a cUIThread.UIThread call with the application dispatcher.
        /// </summary>
        private void OpenMoneyBackURL(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    UIGlobalObjects.OpenMoneyBackUrl();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OpenMoneyBackURL", ex);
            }
        }

        /// <summary>
        /// Decides how to start a purchase from the command parameter. A List&lt;object&gt;
        /// supplies a licence type and an optional discount. A bare eDiscount opens the buy URL
        /// with that discount. Null or any other type falls through to the default payment flow
        /// with no licence type and an Unknown discount.
        /// </summary>
        public void BuyNowClicked(object oCommandParameter)
        {
            List<object> DBData = null;
            try
            {
                if (oCommandParameter != null)
                {
                    // Element 0 is turned into a string as the licence type. Element 1, when
                    // present, must be a boxed eDiscount. For example, { "Annual", eDiscount value
                    // } passes "Annual" and that discount, while a one-item list keeps Unknown.
                    if (oCommandParameter is List<object>)
                    {
                        DBData = oCommandParameter as List<object>;
                        // An empty list throws here, and a second element of another type throws
                        // at the cast below. Either way the purchase call is skipped and the
                        // failure is logged.
                        object licenceType = DBData[0];
                        eDiscount eDiscountPercent = eDiscount.Unknown;
                        if (DBData.Count > 1)
                        {
                            eDiscountPercent = (eDiscount)DBData[1];
                        }
                        UIGlobalObjects.DecidePaymentFlow(licenceType.ToString(), eDiscountPercent, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                        return;
                    }
                    // This path calls OpenBuyNowUrl directly with an empty licence type, not
                    // DecidePaymentFlow.
                    if (oCommandParameter is eDiscount)
                    {
                        UIGlobalObjects.OpenBuyNowUrl("", (eDiscount)oCommandParameter, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                        return;
                    }
                }
                // Reached only when the parameter is null or neither a list nor an eDiscount.
                UIGlobalObjects.DecidePaymentFlow("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BuyNowClicked", ex);
            }finally
            {
                DBData = null;
            }
        }

        /// <summary>
        /// Used from a slider UserControl. It records AlreadyPurchased, switches the main window to
        /// ActivateNow with the Overview child screen, then hides the close control. If the main
        /// window's DataContext is not a MainWindowViewModel, the cast throws and the later steps
        /// are skipped.
        /// </summary>
        public void AlreadyPurchasedSliderClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is UserControl)
                {
                    oNotifierDlgResults = eNotifierDlgResults.AlreadyPurchased;
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(eMainScreen.ActivateNow,
                            cEventHandler.eResultChildScreen.Overview);
                    // Reset only after the screen change succeeds; a throw in ChangeScreen leaves
                    // IsVisisbleClose unchanged.
                    IsVisisbleClose = false;
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AlreadyPurchasedClicked", ex);
            }
        }

        /// <summary>
        /// Records Close, then calls OpenCloseSliderNag with the UserControl and true, and hides
        /// the close control. Any parameter that is not a UserControl does nothing.
        /// </summary>
        private void CloseSliderClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is UserControl)
                {
                    oNotifierDlgResults = eNotifierDlgResults.Close;
                    cSliderUtils.OpenCloseSliderNag((oCommandParameter as UserControl), true);
					IsVisisbleClose = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseClicked", ex);
            }
        }

        /// <summary>
        /// Closes the slider like CloseSliderClicked, then either exits or minimizes depending on
        /// the registry value HideApplicationExit, which defaults to 0.
        /// </summary>
        private void CloseApplication(object oCommandParameter)
        {
            try
            {
				if (oCommandParameter is UserControl)
				{
					oNotifierDlgResults = eNotifierDlgResults.Close;
					cSliderUtils.OpenCloseSliderNag((oCommandParameter as UserControl), true);

					// Convert.ToBoolean treats any non-zero int as true. A stored value of 1 shuts
					// the application down, while 0 or a missing value minimizes the main window
					// to the system tray instead.
					if (Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("HideApplicationExit", 0)))
					{
						cUIThread.UIThread(Application.Current.Dispatcher, () =>
						{
							Application.Current.Shutdown();
						});
					}
					else
					{
						((MainWindowViewModel)App.oMainWindowReference.DataContext).MinimizeToSystemTray(true);
					}

					// Reset after both branches. If the DataContext cast in the minimize branch
					// throws, this line is skipped.
					IsVisisbleClose = false;
				}
			}
			catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseApplication", ex);
            }
        }

        /// <summary>
        /// Like BuyNowClicked, but also accepts a Window. The window's close is handed to
        /// cUIThread.UIThread, and the default payment flow then starts. The eDiscount case here
        /// goes through DecidePaymentFlow rather than OpenBuyNowUrl. A non-null parameter of any
        /// other type does nothing.
        /// </summary>
        public void BuyNowWithCloseClicked(object oCommandParameter)
        {
            List<object> DBData = null;
            try
            {
                if (oCommandParameter != null)
                {
                    // The Window case always uses an empty licence type and an Unknown discount,
                    // whatever the dialog shows.
                    if (oCommandParameter is Window)
                    {
                        if (oCommandParameter is Window)
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                (oCommandParameter as Window).Close();
                            });
                        }
                        UIGlobalObjects.DecidePaymentFlow("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                    }
                    else
                    {
                        // Handled as in BuyNowClicked: element 0 gives the licence type and an
                        // optional element 1 gives the eDiscount. An empty list or a second
                        // element of another type throws, and the failure is logged.
                        if(oCommandParameter is List<object>)
                        {
                            DBData = oCommandParameter as List<object>;
                            object licenceType = DBData[0];
                            eDiscount eDiscountPercent = eDiscount.Unknown;
                            if (DBData.Count > 1)
                            {
                                eDiscountPercent = (eDiscount)DBData[1];
                            }
                            UIGlobalObjects.DecidePaymentFlow(licenceType.ToString(), eDiscountPercent, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                        }
                        else if (oCommandParameter is eDiscount)
                        {
                            UIGlobalObjects.DecidePaymentFlow("", (eDiscount)oCommandParameter, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                        }
                    }
                }
                else
                {
                    // Null takes the default flow, but a non-null parameter that is not a Window,
                    // list or eDiscount starts no purchase at all.
                    UIGlobalObjects.DecidePaymentFlow("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BuyNowClicked", ex);
            }finally
            {
                DBData = null;
            }
        }
        #endregion

        #region ICommands Predicate

        /// <summary>
        /// This predicate and each one below ignore their parameter and return the inherited
        /// CanExecute. Every command is enabled or disabled together, based on that one value.
        /// </summary>
        private bool wc(object param)
        {
            return this.CanExecute;
        }

        private bool wd(object param)
        {
            return this.CanExecute;
        }

        private bool we(object Window)
        {
            return this.CanExecute;
        }

        private bool wf(object Window)
        {
            return this.CanExecute;
        }

        private bool wg(object Window)
        {
            return this.CanExecute;
        }

        private bool wh(object Window)
        {
            return this.CanExecute;
        }

        private bool wi(object Window)
        {
            return this.CanExecute;
        }

        private bool wj(object Window)
        {
            return this.CanExecute;
        }

        private bool wk(object Window)
        {
            return this.CanExecute;
        }

        private bool wl(object Window)
        {
            return this.CanExecute;
        }

        private bool wm(object Window)
        {
            return this.CanExecute;
        }

        private bool wn(object Window)
        {
            return this.CanExecute;
        }

        private bool wo(object Window)
        {
            return this.CanExecute;
        }

        private bool wp(object Window)
        {
            return this.CanExecute;
        }

        private bool wq(object Window)
        {
            return this.CanExecute;
        }

        private bool wr(object Window)
        {
            return this.CanExecute;
        }

        private bool ws(object Window)
        {
            return this.CanExecute;
        }

        private bool wt(object Window)
        {
            return this.CanExecute;
        }

        private bool wu(object Window)
        {
            return this.CanExecute;
        }

        private bool wv(object Window)
        {
            return this.CanExecute;
        }

        private bool ww(object Window)
        {
            return this.CanExecute;
        }

        private bool wx(object Window)
        {
            return this.CanExecute;
        }

        /// <summary>
        /// Same as the predicates above: it returns CanExecute for CloseApplicationCommand.
        /// </summary>
        private bool wy(object Window)
        {
            return this.CanExecute;
        }
        #endregion
    }
}
