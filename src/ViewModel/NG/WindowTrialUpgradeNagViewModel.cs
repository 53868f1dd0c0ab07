/*
 * Backs a trial-upgrade dialog. The constructor fills six bindable properties from the last scan
 * result, the hardware details, a registry partner value, the current language and the main
 * window's state, and three commands drive the dialog's buttons. Every setter raises change
 * notification under the property's own name. The blur flag worked out at construction is read
 * again later by ShowSettings to decide whether the main window must be brought up. An exception
 * during construction is logged, and every property not yet set keeps its default.
 */
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using System.Runtime.CompilerServices;

namespace TALREVIK.ViewModel.NG
{
    public class WindowTrialUpgradeNagViewModel : cBaseWindowModel
    {
        private bool _bIsImgShield;
        /// <summary>
        /// Holds the last scan's total percent reinterpreted as an enum member; there is no range
        /// check, so a percent with no matching member is stored as it is.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _eFinalLevel;
        private string _MoneyBackLogo;
        private string _strVendorImage;
        private string _strBoardManufacturer;
        /// <summary>
        /// Decided once in the constructor; ShowSettings later reads this snapshot, not the main
        /// window's current state.
        /// </summary>
        private bool _bBlurEffectRequired;

        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set

            {
                _bIsImgShield = value;
                OnPropertyChanged("bIsImgShield");
            }
        }
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return _eFinalLevel; }
            set
            {
                _eFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }
        public string MoneyBackLogo
        {
            get { return _MoneyBackLogo; }
            set
            {
                _MoneyBackLogo = value;
                OnPropertyChanged("MoneyBackLogo");
            }
        }
        public string strVendorImage
        {
            get { return _strVendorImage; }
            set
            {
                _strVendorImage = value;
                OnPropertyChanged("strVendorImage");
            }
        }
        public string strBoardManufacturer
        {
            get { return _strBoardManufacturer; }
            set
            {
                _strBoardManufacturer = value;
                OnPropertyChanged("strBoardManufacturer");
            }
        }
        public bool bBlurEffectRequired
        {
            get { return _bBlurEffectRequired; }
            set
            {
                _bBlurEffectRequired = value;
                OnPropertyChanged("bBlurEffectRequired");
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new DelegateCommand; no instance is
        /// cached.
        /// </summary>
        public System.Windows.Input.ICommand AcceptBuyNowCommand { [MethodImpl(MethodImplOptions.NoInlining)] get { return new DelegateCommand(AcceptClicked); } }
        public System.Windows.Input.ICommand OpenMoneyBackLogoURLCommand { [MethodImpl(MethodImplOptions.NoInlining)] get { return new DelegateCommand(OpenMoneyBackLogoURL); } }
        /// <summary>
        /// Only ShowSettingsCommand has a can-execute predicate, and it defers to the base
        /// CanExecute.
        /// </summary>
        public System.Windows.Input.ICommand ShowSettingsCommand { [MethodImpl(MethodImplOptions.NoInlining)] get { return new DelegateCommand(ShowSettings, CanShowSettings); } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowTrialUpgradeNagViewModel()
        {
            // Declared outside the try so the finally block can reach it.
            BelbeRio.Settings.cLastScanSettings stLastScanResult = null;

            try
            {
                LoadLanguageStrings(null);
                bIsImgShield = false;
                // If this returns null, the next line throws and the exception is logged. The blur
                // flag then stays false, and the logo, image and label strings stay null.
                stLastScanResult = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                EFinalLevel = (cUIEnum.eScanCompletedlevel)stLastScanResult.TotalPercent;
                // Joining maker and details with a newline gives a two-line label.
                strBoardManufacturer = GlobalObjects.oHardwareDetails.BoardMaker + "\n" + GlobalObjects.oHardwareDetails.BoardDetails;
                // Dots are stripped from the registry partner value to form a resource key, for
                // example "a.b" gives "row_left_ab". A null value throws here and is caught below,
                // leaving the logo and blur at their defaults.
                strVendorImage = string.Format("row_left_{0}", GlobalObjects.GetCommonRegValue<string>("SEUploadInfo", "DefaultPartner").Replace(".", ""));
                // Default logo key, replaced just below when the current language has a short
                // name.
                MoneyBackLogo = "row_left_bitdefender";

                // A short name of "EN" yields "ro_left_en"; a null or empty one keeps the default
                // key.
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                    MoneyBackLogo = string.Format("ro_left_{0}", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());

                // Both branches come down to one rule: blur only when the main window is visible
                // and not minimized. Whether it is active never changes the result.
                if (App.oMainWindowReference.IsActive && App.oMainWindowReference.IsVisible)
                {
                    if (App.oMainWindowReference.WindowState == System.Windows.WindowState.Minimized)
                        bBlurEffectRequired = false;
                    else
                        bBlurEffectRequired = true;
                }
                else if (App.oMainWindowReference.WindowState != System.Windows.WindowState.Minimized && App.oMainWindowReference.IsVisible)
                    bBlurEffectRequired = true;
                else
                    bBlurEffectRequired = false;
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("Upgrade required ", ex_);
            }
            finally
            {
                stLastScanResult = null;
            }
        }

        /// <summary>
        /// Tags the nag source only when none is recorded yet, so an earlier tag wins, then passes
        /// the parameter on to the base buy-now-and-close command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterUpgradeNow;

                BuyNowCommandWithClose.Execute(oCommandParameter);
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("AcceptClicked", ex_);
            }
        }

        /// <summary>
        /// Lowers the dialog's Topmost so the page opened on the UI thread can show above it, waits
        /// five seconds, then raises it again. Both steps happen only when the parameter is a
        /// Window. Being async void, it returns to its caller at the await, and the try still
        /// catches exceptions thrown after the delay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OpenMoneyBackLogoURL(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is System.Windows.Window)
                    (oCommandParameter as System.Windows.Window).Topmost = false;

                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    UIClasses.UIGlobalObjects.OpenMoneyBackUrl("", eDiscount.Unknown, eUtmContentType.Unknown);
                });
                await System.Threading.Tasks.Task.Delay(5000);

                if (oCommandParameter is System.Windows.Window)
                    (oCommandParameter as System.Windows.Window).Topmost = true;
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("OpenMoneyBackLogoURL", ex_);
            }
        }

        /// <summary>
        /// On the UI thread this closes the dialog, shows the main window only when no blur was
        /// needed (the main window was hidden or minimized at construction), then switches the main
        /// view model to Settings with the Overview child screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSettings(object oCommandParameter)
        {
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    if (oCommandParameter is System.Windows.Window)
                        (oCommandParameter as System.Windows.Window).Close();

                    if (!bBlurEffectRequired)
                        cWindowsUtils.ShowMainWindow();

                    (App.oMainWindowReference.DataContext as TALREVIK.ViewModel.FRMS.MainWindowViewModel).
                        ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Settings, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                });
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("ShowSettings ", ex_);
            }
        }

        /// <summary>
        /// Ignores its argument and returns the base CanExecute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanShowSettings(object Window) { return CanExecute; }
    }
}
