/*
 * A tray notification window that offers a discount is backed by this view model. The constructor
 * fills OS and processor text from the shared hardware details, loading them first if they are
 * absent. ResetCoundownTime is the entry point for each showing: it stores the discount, builds
 * the offer text, calls LoadData to fill the heading and up to two item names from the main
 * window's last scan (outdated games take priority over drivers), and then starts a new countdown
 * timer. Timer ticks update CountDownTime, and the timer's close event closes the window found for
 * this view model. The commands open the main window's scan result overview, and the buy command
 * also starts the payment flow with the stored discount.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.TrayNG
{
    public class WindowTrayNotifierDiscountViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// ResetCoundownTime replaces this timer on every call; its ShowTimer event feeds
        /// CountDownTime and its CloseThis event closes the window.
        /// </summary>
        private cCountdownTimer oCountdownTimer;
        /// <summary>
        /// The constructor sets this to true, but LoadData clears it and sets it back only when the
        /// game branch runs, so it ends up true only when outdated games were counted and the main
        /// view model exists.
        /// </summary>
        private bool _IsGameNAG;
        /// <summary>
        /// this is to get the IsGameNAG 
        /// </summary>
        public bool IsGameNAG
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsGameNAG; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsGameNAG = value; OnPropertyChanged("IsGameNAG"); }
        }
        /// <summary>
        /// LoadData fills this with the display name of the first outdated, non-ignored game item
        /// in the scanner data; strGameElement2Name takes the last such item.
        /// </summary>
        private string _strGameElement1Name;
        public string strGameElement1Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strGameElement1Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strGameElement1Name = value; OnPropertyChanged("strGameElement1Name"); }
        }
        /// <summary>
        /// LoadData sets this to true only when more than one outdated game is counted.
        /// </summary>
        private bool _IsSecondGameElementVisible;
        public bool IsSecondGameElementVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsSecondGameElementVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsSecondGameElementVisible = value; OnPropertyChanged("IsSecondGameElementVisible"); }
        }
        private string _strGameElement2Name;
        public string strGameElement2Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strGameElement2Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strGameElement2Name = value; OnPropertyChanged("strGameElement2Name"); }
        }

        private string _GameDiscountText;
        public string GameDiscountText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _GameDiscountText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _GameDiscountText = value; OnPropertyChanged("GameDiscountText"); }
        }

        /// <summary>
        /// ResetCoundownTime sets this, and BuyNowWithDiscount passes it to the payment flow.
        /// </summary>
        private eDiscount _oOfferDiscount;
        public eDiscount oOfferDiscount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _oOfferDiscount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _oOfferDiscount = value; OnPropertyChanged("oOfferDiscount"); }
        }
        private string _DisplayOS;
        /// <summary>
        /// this is to get the DisplayOS 
        /// </summary>
        public string DisplayOS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _DisplayOS; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _DisplayOS = value; OnPropertyChanged("DisplayOS"); }
        }
        private string _ProcessorName;
        /// <summary>
        /// this is to get the ProcessorName 
        /// </summary>
        public string ProcessorName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ProcessorName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ProcessorName = value; OnPropertyChanged("ProcessorName"); }
        }
        private string _strVendorImage;
        public string strVendorImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strVendorImage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strVendorImage = value; OnPropertyChanged("strVendorImage"); }
        }
        private string _strClassGuid;
        /// <summary>
        /// this is to get the strClassGuid 
        /// </summary>
        public string strClassGuid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strClassGuid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strClassGuid = value; OnPropertyChanged("strClassGuid"); }
        }
        /// <summary>
        /// LoadData fills this with the ClassGUID of the first outdated, non-ignored driver item;
        /// strDriver2Guid takes the last such item.
        /// </summary>
        private string _strDriver1Guid;
        /// <summary>
        /// this is to get the strDriver1Guid 
        /// </summary>
        public string strDriver1Guid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strDriver1Guid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strDriver1Guid = value; OnPropertyChanged("strDriver1Guid"); }
        }
        private string _strElement1Name;
        /// <summary>
        /// this is to get the strElement1Name 
        /// </summary>
        public string strElement1Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strElement1Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strElement1Name = value; OnPropertyChanged("strElement1Name"); }
        }
        private bool _IsSecondElementVisible;
        /// <summary>
        /// this is to get the IsSecondElementVisible 
        /// </summary>
        public bool IsSecondElementVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsSecondElementVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsSecondElementVisible = value; OnPropertyChanged("IsSecondElementVisible"); }
        }
        /// <summary>
        /// Both LoadData branches share this flag, which is true when more than two items of the
        /// chosen kind are outdated.
        /// </summary>
        private bool _IsViewMoreVisible;
        /// <summary>
        /// this is to get the IsViewMoreVisible 
        /// </summary>
        public bool IsViewMoreVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsViewMoreVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsViewMoreVisible = value; OnPropertyChanged("IsViewMoreVisible"); }
        }
        private string _strDriver2Guid;
        /// <summary>
        /// this is to get the strDriver2Guid 
        /// </summary>
        public string strDriver2Guid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strDriver2Guid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strDriver2Guid = value; OnPropertyChanged("strDriver2Guid"); }
        }
        private string _strElement2Name;
        /// <summary>
        /// this is to get the strElement2Name 
        /// </summary>
        public string strElement2Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _strElement2Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _strElement2Name = value; OnPropertyChanged("strElement2Name"); }
        }
        /// <summary>
        /// LoadData formats this from a resource string, using the count of items that are not
        /// listed by name.
        /// </summary>
        private string _HeadingText;
        public string HeadingText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _HeadingText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _HeadingText = value; OnPropertyChanged("HeadingText"); }
        }
        /// <summary>
        /// The constructor starts this at "15:00", and each timer tick replaces it with the string
        /// the timer supplies.
        /// </summary>
        private string _CountDownTime;
        public string CountDownTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CountDownTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CountDownTime = value; OnPropertyChanged("CountDownTime"); }
        }
        /// <summary>
        /// ResetCoundownTime builds this from the str_GetOffer resource and the discount's integer
        /// value.
        /// </summary>
        private string _DiscountText;
        public string DiscountText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _DiscountText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _DiscountText = value; OnPropertyChanged("DiscountText"); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowTrayNotifierDiscountViewModel()
        {
            // The backing fields are assigned directly here, so no change notifications are raised
            // while the object is being built.
            _IsGameNAG = true;
            _strVendorImage = "";
            try
            {
                // The hardware details live in a shared global object, so they are queried once
                // and reused by later instances.
                if (BelbeRio.Base.GlobalObjects.oHardwareDetails == null)
                {
                    BelbeRio.Base.GlobalObjects.oHardwareDetails = new BelbeRio.Utility.cHardwareManager().GetAllSystemDetails();
                }
                // If the hardware query throws, the catch below logs it and CountDownTime,
                // DisplayOS and ProcessorName all stay null.
                this.CountDownTime = "15:00";
                this.DisplayOS = GlobalObjects.oHardwareDetails.DisplayOS;
                this.ProcessorName = GlobalObjects.oHardwareDetails.processorDetails.ProcessorName;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->WindowTrayNotifierDiscountViewModel", ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadData()
        {
            try
            {
                // A null DataContext gives a null oMainView, which both branches check. A
                // DataContext of another type makes the cast throw, and the catch at the end logs
                // that.
                MainWindowViewModel oMainView = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                // IsGameNAG is cleared first so the game layout does not stay on when this call
                // takes the driver branch or neither branch. If neither branch runs, the heading
                // and the item names keep their earlier values.
                IsGameNAG = false;
                if ((LastScanSettings.GameOutdatedCount > 0) && (oMainView != null))
                {
                    IsGameNAG = true;
                    int iGameTotalCount = LastScanSettings.GameOutdatedCount;
                    // The first two items are named in the window, so the heading counts only the
                    // rest. For example, 5 outdated games give 3 in the heading. Counts of 1 or 2
                    // are shown unchanged.
                    if (iGameTotalCount > 2)
                    {
                        iGameTotalCount = iGameTotalCount - 2;
                    }
                    HeadingText = string.Format(StringLoader.GetString("str_BuyExclusiveOfferHeading"), iGameTotalCount);
                    var GameResult = oMainView.oMainScanner.Data;
                    if (GameResult != null)
                    {
                        // Only items that have a game component that is outdated and not ignored
                        // qualify. If none match, strGameElement1Name keeps its earlier value.
                        var oFirstGameObject = ((from x in GameResult where ((x.GameComponentFoundItem != null) && (x.GameComponentFoundItem.IsIgnored == false) && (x.GameComponentFoundItem.IsOutdated == true)) select x).FirstOrDefault());
                        if (oFirstGameObject != null)
                        {
                            this.strGameElement1Name = oFirstGameObject.GameComponentFoundItem.DisplayName;
                        }
                        // The branch depends on the stored count rather than on the matches found
                        // in the data, so the two can disagree. If only one item matches, the
                        // first and last lookups return that same item.
                        if (LastScanSettings.GameOutdatedCount > 1)
                        {
                            this.IsSecondGameElementVisible = true;
                            var oLastGameObject = ((from x in GameResult where ((x.GameComponentFoundItem != null) && (x.GameComponentFoundItem.IsIgnored == false) && (x.GameComponentFoundItem.IsOutdated == true)) select x).LastOrDefault());
                            if (oLastGameObject != null)
                            {
                                this.strGameElement2Name = oLastGameObject.GameComponentFoundItem.DisplayName;
                            }
                        }
                        else
                        {
                            this.IsSecondGameElementVisible = false;
                        }
                        if (LastScanSettings.GameOutdatedCount > 2)
                        {
                            this.IsViewMoreVisible = true;
                        }
                        else
                        {
                            IsViewMoreVisible = false;
                        }

                    }
                }
                else if ((LastScanSettings.DriverOutdatedCount > 0) && (oMainView != null))
                {
                    int iDriverTotalCount = LastScanSettings.DriverOutdatedCount;
                    // The rule is the same as for games: 4 outdated drivers give 2 in the heading,
                    // and 1 or 2 are shown as is.
                    if (iDriverTotalCount > 2)
                    {
                        iDriverTotalCount = iDriverTotalCount - 2;
                    }
                    HeadingText = string.Format(StringLoader.GetString("str_BuyDiscountDriverText"), iDriverTotalCount);
                    var DriverResult = oMainView.oMainScanner.Data;
                    if (DriverResult != null)
                    {

                        // The first outdated, non-ignored driver supplies both the GUID and the
                        // name for the first row.
                        var oFirstObject = ((from x in DriverResult where ((x.DriverFoundItem != null) && (x.DriverFoundItem.IsIgnored == false) && (x.DriverFoundItem.IsOutdated == true)) select x).FirstOrDefault());
                        if (oFirstObject != null)
                        {
                            this.strDriver1Guid = oFirstObject.DriverFoundItem.ClassGUID;
                            this.strElement1Name = oFirstObject.DriverFoundItem.DriverName;
                        }
                        if (LastScanSettings.DriverOutdatedCount > 1)
                        {
                            this.IsSecondElementVisible = true;
                            // LastOrDefault scans the same filter from the other end. With exactly
                            // one match, the second row repeats the first row's driver.
                            var oLastObject = ((from x in DriverResult where ((x.DriverFoundItem != null) && (x.DriverFoundItem.IsIgnored == false) && (x.DriverFoundItem.IsOutdated == true)) select x).LastOrDefault());
                            if (oLastObject != null)
                            {
                                this.strDriver2Guid = oLastObject.DriverFoundItem.ClassGUID;
                                this.strElement2Name = oLastObject.DriverFoundItem.DriverName;
                            }
                        }
                        else
                        {
                            this.IsSecondElementVisible = false;
                        }
                        if (LastScanSettings.DriverOutdatedCount > 2)
                        {
                            this.IsViewMoreVisible = true;
                        }
                        else
                        {
                            IsViewMoreVisible = false;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->LoadData", ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetCoundownTime(eDiscount oDiscount)
        {
            try
            {
                oOfferDiscount = oDiscount;
                // The discount enum is cast to int and inserted as text into the offer string.
                this.DiscountText = string.Format(StringLoader.GetString("str_GetOffer"), ((int)oDiscount).ToString());
                // The texts are refreshed before the timer starts, so the window shows current
                // scan data from the first tick.
                LoadData();
                // Detaching ShowTimer from the previous timer stops its ticks from overwriting
                // CountDownTime once the new timer runs.
                if (oCountdownTimer != null)
                {
                    oCountdownTimer.ShowTimer -= oCountdownTimer_ShowTimer;
                    oCountdownTimer = null;
                }
                oCountdownTimer = new cCountdownTimer();
                oCountdownTimer.ShowTimer += oCountdownTimer_ShowTimer;
                oCountdownTimer.CloseThis += oCountdownTimer_CloseThis;
                // From here the timer raises ShowTimer with the remaining time and raises
                // CloseThis when it decides to close.
                oCountdownTimer.StartStopWatch();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->WindowTrayNotifierDiscountViewModel", ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oCountdownTimer_CloseThis()
        {
            try
            {
                // The stopwatch is reset before the window is closed. The window is found by
                // asking cWindowsUtils for the window tied to this view model and closing it by
                // name.
                oCountdownTimer.ResetStopWatch();
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowTrayNotifierDiscountViewModel>(this).Name);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->oCountdownTimer_CloseThis", ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oCountdownTimer_ShowTimer(string sCountdownTime)
        {
            try
            {
                // The timer's string is passed straight through, and the property setter raises
                // the change notification for the binding.
                this.CountDownTime = sCountdownTime;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->oCountdownTimer_ShowTimer", ex);
            }
        }
        /// <summary>
        /// Each read of this property builds a new DelegateCommand, whose can-execute check returns
        /// the inherited CanExecute value.
        /// </summary>
        public ICommand ScanResultItemCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new DelegateCommand(ResultItemCommand, (param) => { return CanExecute; }); }
        }
        public ICommand BuyNowWithDiscountCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new DelegateCommand(BuyNowWithDiscount); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResultItemCommand(object oCommandParameter)
        {
            // The screen change is routed through the application dispatcher because it touches
            // the main window's view model.
            cUIThread.UIThread(Application.Current.Dispatcher, () =>
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview);
            });
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuyNowWithDiscount(object oCommandParameter)
        {
            try
            {
                // This inner try lets a failure while setting tracking or closing the window be
                // logged, so the main window and the payment flow still proceed.
                try
                {
                    // The purchase is tagged as coming from this tray discount notification before
                    // anything else happens.
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierDiscountNag;
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        // The command parameter is expected to be the notification window itself.
                        // Any other value leaves it open.
                        if (oCommandParameter is System.Windows.Window)
                        {
                            ((System.Windows.Window)oCommandParameter).Close();
                        }
                    });

                }
                catch (Exception exception)
                {
                    GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->BuyNowWithDiscount", exception);
                }
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ShowMainWindow();
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview);
                });
                // The payment flow gets an empty first argument, the stored discount, an unknown
                // UTM content type and the PremiumPlus plan. It is called after the main window
                // and the result screen have been requested on the dispatcher.
                UIClasses.UIGlobalObjects.DecidePaymentFlow("", oOfferDiscount, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDiscountViewModel->BuyNowWithDiscount", ex);
            }
        }
    }
}
