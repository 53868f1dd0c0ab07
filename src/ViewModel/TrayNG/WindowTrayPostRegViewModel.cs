/*
 * View model for a tray popup shown after registration or purchase. It exposes bindable texts and
 * dates plus an accept action, and closes itself after a delay. Construction marks the purchase as
 * direct, starts the close timer and sets a default description. Assigning a non-null Tag then
 * runs BindData, which fills the description, email, gateway descriptor, activation date and
 * purchase date. The timer closes the matching window once, found through cWindowsUtils. Accept
 * either opens the main window on the scan screen, runs the inherited ShowApplicationCommand, or
 * closes the popup and shows the main window, depending on whether the app is busy and on the last
 * scan's status.
 */
#region Using Directives

using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Forms;

using TALREVIK.Model;
using TALREVIK.ViewModel.Utils;
using AppLit = BelbeRio.Base.StringLoader;
using BelbeRio.Base;
using TALREVIK.ViewModel.FRMS;
using BelbeRio.Settings;

#endregion //Using Directives

namespace TALREVIK.ViewModel.TrayNG
{
    public class WindowTrayPostRegViewModel : cBaseNotifierModel
    {
        #region Constructor

        public WindowTrayPostRegViewModel()
        {
            try
            {
                // The backing field is set directly, so no change notification is raised during
                // construction. Nothing else in this class changes it afterwards.
                _IsDirectPurchase=true;
                // The countdown starts at construction, before Tag is assigned, so the delay runs
                // from creation and not from when data arrives.
                InitializeTimer();
                strDescription = AppLit.GetString("M_LOC_TRAY_NAG_DESC_PPJZJ2F5WKKE_Text");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayPostRegViewModel : WindowTrayPostRegViewModel", ex);
            }
        }

        #endregion

        #region Public Properties

        #region Tag
        private cCdnOrderParam _Tag;
        public cCdnOrderParam Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
                // BindData runs before the Tag notification is raised. A null Tag skips binding
                // and leaves any earlier texts in place.
                if (_Tag != null)
                {
                    BindData();

                }
                OnPropertyChanged("Tag");
            }
        }
        #endregion

        #region IsDirectPurchase
        private bool _IsDirectPurchase;
        public bool IsDirectPurchase
        {
            get
            {
                return _IsDirectPurchase;
            }
            set
            {
                _IsDirectPurchase = value;
                OnPropertyChanged("IsDirectPurchase");
            }
        }
        #endregion

        #region bManualReg
        /// <summary>
        /// Read only inside BindData. It must therefore be set before Tag is assigned; changing it
        /// later does not refresh strDescription.
        /// </summary>
        private bool _bManualReg;
        public bool bManualReg
        {
            get
            {
                return _bManualReg;
            }
            set
            {
                _bManualReg = value;
                OnPropertyChanged("bManualReg");
            }
        }
        #endregion

        #region strDescription
        private string _strDescription;
        public string strDescription
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
                OnPropertyChanged("strDescription");
            }
        }
        #endregion

        #region strPurchaseDate
        private string _strPurchaseDate;
        public string strPurchaseDate
        {
            get
            {
                return _strPurchaseDate;
            }
            set
            {
                _strPurchaseDate = value;
                OnPropertyChanged("strPurchaseDate");
            }
        }
        #endregion

        #region strActivationDate
        private string _strActivationDate;
        public string strActivationDate
        {
            get
            {
                return _strActivationDate;
            }
            set
            {
                _strActivationDate = value;
                OnPropertyChanged("strActivationDate");
            }
        }
        #endregion

        #region strEmailID
        private string _strEmailID;
        public string strEmailID
        {
            get
            {
                return _strEmailID;
            }
            set
            {
                _strEmailID = value;
                OnPropertyChanged("strEmailID");
            }
        }
        #endregion

        #region strGatewayDescriptor
        private string _strGatewayDescriptor;
        public string strGatewayDescriptor
        {
            get
            {
                return _strGatewayDescriptor;
            }
            set
            {
                _strGatewayDescriptor = value;
                OnPropertyChanged("strGatewayDescriptor");
            }
        }
        #endregion public

        #region AcceptCommand
        public ICommand AcceptCommand
        {
            get
            {
                // Each read of the property builds a new DelegateCommand that wraps AcceptClicked.
                return new DelegateCommand(AcceptClicked);
            }
        }
        #endregion

        #endregion

        #region Public Method

        /// <summary>
        /// Picks the description by bManualReg: true reuses the constructor's key, false uses a
        /// different one. Both dates are formatted with the culture's general "G" pattern. The
        /// activation date is the current local time. The purchase date is Tag.OrderDate passed
        /// through ToLocalTime, so a UTC 10:00 order shows as 12:00 on a +02:00 machine. An
        /// Unspecified kind is also treated as UTC, and a Local kind is left unchanged.
        /// </summary>
        public void BindData()
        {
            try
            {
                strDescription = AppLit.GetString(bManualReg ? "M_LOC_TRAY_NAG_DESC_PPJZJ2F5WKKE_Text" : "M_LOC_TRAY_NAG_DESC_THANKYOU_132681204376618312");
                DateTime now = DateTime.Now;
                strActivationDate = now.ToString("G");
                // Tag must be non-null. If BindData is called directly with no Tag, this throws
                // after strDescription and strActivationDate have already been updated, and the
                // remaining fields keep their old values.
                strEmailID = Tag.Email;
                // BillDescriptor is substituted into {0} of the localized format.
                strGatewayDescriptor =  string.Format(AppLit.GetString("M_LOC_TRAY_NAG_DESC_GWDESCRIPTOR_132681204376624043"), Tag.BillDescriptor);
                now = Tag.OrderDate;
                now=now.ToLocalTime();
                strPurchaseDate = now.ToString("G");
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayPostRegViewModel : BindData", ex);
            }
        }

        #endregion

        #region private Methods

        #region InitializeTimer
        /// <summary>
        /// Any earlier timer is unhooked and stopped before the replacement is created, so only one
        /// Tick handler is ever attached.
        /// </summary>
        private void InitializeTimer()
        {
            try
            {
                if (oCloseTimer != null)
                {
                    oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                    oCloseTimer.Stop();
                }

                oCloseTimer = new System.Windows.Forms.Timer();
                oCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oCloseTimer.Tick += new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayPostRegViewModel : InitializeTimer", ex);
            }
        }
        #endregion

        /// <summary>
        /// Stops the timer before closing, so it fires at most once. If the window lookup returns
        /// null, the Name access throws and the error is only logged.
        /// </summary>
        private void oCloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                oCloseTimer.Tick -= new EventHandler(oCloseTimer_Tick);
                oCloseTimer.Stop();

                String name = ((FrameworkElement)cWindowsUtils.GetCorresponingWindow<WindowTrayPostRegViewModel>(this)).Name;
                cWindowsUtils.CloseSpecificWindow(name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayPostRegViewModel : oCloseTimer_Tick", ex);
            }
        }

        /// <summary>
        /// Three outcomes. If the app is not busy and the last scan status is NotScanned, the popup
        /// closes, the main window is shown and switched to the Scan screen's Overview. If the app
        /// is not busy otherwise, the inherited ShowApplicationCommand runs. If the app is busy,
        /// the popup closes and the main window is shown with no screen change. A DataContext that
        /// is not a MainWindowViewModel causes an InvalidCastException, which is logged.
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                // Fetched before the busy check, although it is only consulted when the app is
                // idle.
                cLastScanSettings oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                if (!GlobalObjects.IsAppBusy())
                {
                    // A null settings object falls to the else branch, so ShowApplicationCommand
                    // runs rather than the scan screen.
                    if (oLastScanSettings != null &&
                       oLastScanSettings.CleanStatus == BelbeRio.Base.cEnumsAll.eCleanStatus.NotScanned)
                    {
                        // The popup is closed before the main window is shown and redirected.
                        CloseCommand.Execute(oCommandParameter);
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ShowMainWindow();
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ChangeScreen(
                            BelbeRio.Base.cEnumsAll.eMainScreen.Scan,
                            cEventHandler.eResultChildScreen.Overview, false, null, false);
                    }
                    else
                    {
                        ShowApplicationCommand.Execute(oCommandParameter);
                    }
                }
                else
                {
                    // When busy, only ShowMainWindow is called and no ChangeScreen is requested.
                    CloseCommand.Execute(oCommandParameter);
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ShowMainWindow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayPostRegViewModel : AcceptClicked", ex);
            }
        }
        #endregion


        #region [# Private Variables]

        /// <summary>
        /// Created anew by each InitializeTimer call; set once by the constructor and read by the
        /// Tick handler.
        /// </summary>
        private System.Windows.Forms.Timer oCloseTimer;

        #endregion
    }
}
