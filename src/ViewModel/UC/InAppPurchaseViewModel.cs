/*
 * Runs an in-app purchase window: it opens on the purchase screen with a small loader showing, and
 * asks the main window to load the purchase page. When the page reports it has loaded, the cart is
 * shown; if it fails, the window closes with an error dialog. BuildInAppURL builds the checkout
 * address from the first plan in the shared plan info, the country, language, discount and a
 * Base64 tracking string. When order details come back as Base64 JSON, a completed order fills the
 * thank-you screen with the licence key and support text; any other outcome shows a processing
 * dialog and closes the window. Closing always raises CartSkip, closes the window by name and
 * clears the shared GlobalObjects.APP_BUSY flag.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using System.Runtime.CompilerServices;

using BelbeRio.Base;
using TALREVIK.ViewModel.Utils;
using TALREVIK.ViewModel.Dialogs;
using BelbeRio.Utility;

using Newtonsoft.Json;
using BelbeRio.Settings;
using BelbeRio;
using static TALREVIK.ViewModel.Utils.cEventHandler;

namespace TALREVIK.ViewModel.UC
{
    public class InAppPurchaseViewModel : cBaseWindowModel
    {

        #region : : Field Variable : :

        /// <summary>
        /// Taken from GlobalObjects.oPlanInfo once, in the constructor, so if the global is later
        /// given a new object this field still holds the old one; BuildInAppURL reads its first
        /// plan.
        /// </summary>
        private PlanInfo oPlanInfo;
        private BelbeRio.Base.cEnumsAll.eInAppPurchasePaddleSreen _InAppPurchasePaddleSreen;
        /// <summary>
        /// Public field with no change notification; callers set it before BuildInAppURL, which
        /// turns it into both the discount and the months query values.
        /// </summary>
        public eDiscount eDiscount;
        private bool _IsShowLoaderSmall;

        private string _sPurchaseTitle;
        private string _sCopyLicense;
        private bool _bIsShowPhone;
        /// <summary>
        /// Set true only for a completed order, so the licence key box appears only when there is a
        /// key to show.
        /// </summary>
        private bool _bIsKeyTextBox;
        private string _sCallUS;
        private string _sActiveNowTitle;
        private string _sLicenseKey;
        private string _sActiveNowDesc;
        private string _sPhoneNumber;

        private bool _IsVisibleBackButton;

        #endregion : : Field Variable : :



        #region : : Public Properties : :

        public cEnumsAll.eInAppPurchasePaddleSreen InAppPurchasePaddleSreen
        {
            get { return _InAppPurchasePaddleSreen; }
            set
            {
                _InAppPurchasePaddleSreen = value;
                OnPropertyChanged("InAppPurchasePaddleSreen");

                switch (value)
                {
                    case cEnumsAll.eInAppPurchasePaddleSreen.None:
                        break;
                    case cEnumsAll.eInAppPurchasePaddleSreen.PlanScreen:
                        break;
                    case cEnumsAll.eInAppPurchasePaddleSreen.InAppScreen:
                        break;
                    case cEnumsAll.eInAppPurchasePaddleSreen.ThankYouScreen:
                        break;
                }
            }
        }

        public bool IsShowLoaderSmall
        {
            get { return _IsShowLoaderSmall; }
            set
            {
                _IsShowLoaderSmall = value;
                OnPropertyChanged("IsShowLoaderSmall");
            }
        }

        public string sPurchaseTitle
        {
            get { return _sPurchaseTitle; }
            set
            {
                _sPurchaseTitle = value;
                OnPropertyChanged("sPurchaseTitle");
            }
        }

        public string sCopyLicense
        {
            get { return _sCopyLicense; }
            set
            {
                _sCopyLicense = value;
                OnPropertyChanged("sCopyLicense");
            }
        }

        public bool bIsShowPhone
        {
            get { return _bIsShowPhone; }
            set
            {
                _bIsShowPhone = value;
                OnPropertyChanged("bIsShowPhone");
            }
        }

        public bool bIsKeyTextBox
        {
            get { return _bIsKeyTextBox; }
            set
            {
                _bIsKeyTextBox = value;
                OnPropertyChanged("bIsKeyTextBox");
            }
        }

        public string sCallUS
        {
            get { return _sCallUS; }
            set
            {
                _sCallUS = value;
                OnPropertyChanged("sCallUS");
            }
        }

        public string sActiveNowTitle
        {
            get { return _sActiveNowTitle; }
            set
            {
                _sActiveNowTitle = value;
                OnPropertyChanged("sActiveNowTitle");
            }
        }

        public string sLicenseKey
        {
            get { return _sLicenseKey; }
            set
            {
                _sLicenseKey = value;
                OnPropertyChanged("sLicenseKey");
            }
        }

        public string sActiveNowDesc
        {
            get { return _sActiveNowDesc; }
            set
            {
                _sActiveNowDesc = value;
                OnPropertyChanged("sActiveNowDesc");
            }
        }

        public string sPhoneNumber
        {
            get { return _sPhoneNumber; }
            set
            {
                _sPhoneNumber = value;
                OnPropertyChanged("sPhoneNumber");
            }
        }

        public bool IsVisibleBackButton
        {
            get { return _IsVisibleBackButton; }
            set
            {
                _IsVisibleBackButton = value;
                OnPropertyChanged("IsVisibleBackButton");
            }
        }

        /// <summary>
        /// Each read creates a new command object; it copies sLicenseKey to the clipboard.
        /// </summary>
        public ICommand CopyFromClipBoardCommand
        {
            get
            {
                return new DelegateCommand(CopyFromClipBoard);
            }
        }

        /// <summary>
        /// Bound close action; it runs the same teardown as the internal failure paths, which call
        /// CloseNag(null) directly.
        /// </summary>
        public ICommand CloseNagCommand
        {
            get
            {
                return new DelegateCommand(CloseNag);
            }
        }


        #endregion : : Public Propeties : :



        #region : : Constructor : :

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InAppPurchaseViewModel()
        {
            try
            {
                oPlanInfo = GlobalObjects.oPlanInfo;
                // Setting this through the property raises its change notification, so the view
                // starts on the purchase screen.
                InAppPurchasePaddleSreen = cEnumsAll.eInAppPurchasePaddleSreen.InAppScreen;
                // The loader stays visible until cInAppLoaded reports success and hides it.
                IsShowLoaderSmall = true;
            }
            catch (Exception ex)
            {
                // The constructor never throws; a failure is logged and the object is left partly
                // set up, for example with a null oPlanInfo.
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
        }

        #endregion : : Constructor : :



        #region : : Loader : :

        private string _LoaderText;

        public string LoaderText
        {
            get { return _LoaderText; }
            set
            {
                _LoaderText = value;
                OnPropertyChanged("LoaderText");
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadinAppSDK()
        {
            try
            {
                // Only asks the main window to load; the outcome comes back later through
                // cInAppLoaded.
                OnCallMainWindowEvent(eInAppAction.LoadStatus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void cInAppSubmit(bool isLoaded)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void cInAppLoaded(bool isLoaded)
        {

            try
            {
                // Success moves on to the cart view and hides the loader. Failure closes the
                // window first and then shows the installation error dialog, so the dialog is not
                // shown over the purchase window.
                if (isLoaded)
                {
                    OnCallMainWindowEvent(eInAppAction.CartView);
                    IsShowLoaderSmall = false;
                }
                else
                {
                    CloseNag(null);
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("InstallationError"), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void cHtmlInteropInternalTestClass_delsendInAppDataEve(string sItem)
        {
            cOrderDetails obj = null;
            try
            {
                // Cleared first so the app is no longer busy whatever path the order data takes.
                GlobalObjects.APP_BUSY = false;
                // Reset to true on each call, because the text chosen below depends on whether a
                // phone number is available, and a false value from an earlier call must not carry
                // over.
                bIsShowPhone = true;
                // The payload is Base64 text that holds JSON; a null result goes to the else
                // branch, while bad Base64 or JSON throws and is only logged.
                obj = JsonConvert.DeserializeObject<cOrderDetails>(Convert.ToString(sItem.Base64Decode()));
                if (obj != null)
                {
                    string _no = string.Empty;

                    _no = GlobalObjects.GetPhoneInAppNo();

                    // With no configured phone number, a stock resource string is shown instead,
                    // and the "manually" versions of the activation text are picked below.
                    if (string.IsNullOrEmpty(_no))
                    {
                        _no = StringLoader.GetString("IDS_PHONENUMBER");
                        bIsShowPhone = false;
                    }


                    sPhoneNumber = _no;
                    // Compared in lower case, so "Completed" and "COMPLETED" also count; a null
                    // order_status throws here and the screen is not switched.
                    if (obj.order_status.ToLower() == "completed")
                    {
                        sLicenseKey = obj.licence_key;
                        sPurchaseTitle = StringLoader.GetString("IDS_ACTIVATION_SUCCESS_TITLE");
                        bIsKeyTextBox = true;
                        sCopyLicense = StringLoader.GetString("IDS_COPY_LICENSE_KEY");
                        sActiveNowTitle = bIsShowPhone ? StringLoader.GetString("IDS_IS_NOW_ACTIVATED") : StringLoader.GetString("IDS_IS_NOW_ACTIVATED_MANUALLY");
                        sActiveNowDesc = bIsShowPhone ? StringLoader.GetString("IDS_IS_NOW_ACTIVATED_DESC") : StringLoader.GetString("IDS_IS_NOW_ACTIVATED_MANUALLY_DESC");
                        sCallUS = bIsShowPhone ? StringLoader.GetString("IDS_CALL_US_ANYTIME") : StringLoader.GetString("IDS_CALL_US_ANYTIME_MANUALLY");
                    }
                    else
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("IDS_ORDERPROCESSING"), MessageDialogType.OK);
                        CloseNag(null);
                    }
                    // Runs for completed and non-completed orders alike, after CloseNag in the
                    // non-completed case.
                    InAppPurchasePaddleSreen = cEnumsAll.eInAppPurchasePaddleSreen.ThankYouScreen;
                    IsVisibleBackButton = true;
                }
                else
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("IDS_ORDERPROCESSING"), MessageDialogType.OK);
                    CloseNag(null);
                }
            }catch(Exception ex)
            {                
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
        }

        #endregion



        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string BuildInAppURL()
        {
            string _Result = string.Empty;
            string _CountryCode = string.Empty;
            try
            {
                // Lower-cased before the check, so both "GB" and "gb" become "uk".
                _CountryCode = GlobalObjects.GetCountryCodeForPrice(true);
                _CountryCode = _CountryCode.ToLower();
                if (_CountryCode == "gb")
                {
                    _CountryCode = "uk";
                }
                string sBaseFreePkgUrl = string.Empty;
                // Assumes at least one plan; an empty or null plan list throws, and the method
                // logs it and returns an empty string.
                sBaseFreePkgUrl = oPlanInfo.plan[0].url;
                string skey1 = oPlanInfo.plan[0].planskey;

                if (string.IsNullOrEmpty(sBaseFreePkgUrl))
                {
                    sBaseFreePkgUrl = oPlanInfo.plan[0].url;
                }

                // The type parameter is "2" by default and becomes "3" when the prorated registry
                // flag is set. In that case the URL from the GlobalObjects.sIsProratedSKey setting
                // replaces the plan URL.
                string strProratedInfo = "2";

                //Reg Check

                if (GlobalObjects.GetCommonRegValue<bool>(GlobalObjects.sIsProrated, false))
                {
                    sBaseFreePkgUrl = GlobalObjects.sIsProratedSKey;
                    strProratedInfo = "3";
                }

                cEnumsAll.eAppNagTracking nT = GlobalObjects.oAppNagTracking;
                string productUtilityTitle = EnumHelper.TitleOf(nT);
                // Twelve values joined by '|': two literal 1s, the product id, a CRC of the MAC
                // address, UTM and pixel values, a custom UTM registry value, the publisher and
                // the title of the current nag-tracking enum. The joined string is sent
                // Base64-encoded as one query value.
                string sEncodedstr = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", 1, 1, GlobalObjects.GetProductId(), NativeWin32Calls.GetMACAddress().GetCrcInt64(), GlobalObjects.GetUTMSource(),
                                     GlobalObjects.GetUTMCAM(), GlobalObjects.GetUTMMedium(), GlobalObjects.GetPIXEL(), GlobalObjects.GetUTMXBASE(), GlobalObjects.GetCommonRegValue<string>(GlobalObjects.sUTM_CUSTOM, string.Empty),
                                     GlobalObjects.GetUTMPUBLISHER(), productUtilityTitle);

                // The Uri constructor throws on an empty or relative address; this is caught below
                // and leads to an empty result.
                Uri uri = new Uri(sBaseFreePkgUrl);
                uri = uri.AddQuery(cInAppPurchaseViewModel_Internal.sCUSTOM_Qstring_Param, Convert.ToString(GlobalObjects.GetProductId()))
               .AddQuery(cInAppPurchaseViewModel_Internal.sLANG_Qstring_Param, GlobalObjects.GENERAL_SETTINGS.LangAbv)
               .AddQuery(cInAppPurchaseViewModel_Internal.sType, strProratedInfo)
               .AddQuery(cInAppPurchaseViewModel_Internal.sCountry_Qstring_Param, _CountryCode)
               .AddQuery(cInAppPurchaseViewModel_Internal.sDISCOUNT_Qstring_Param, "1" + (Convert.ToInt32(this.eDiscount)))
               .AddQuery(cInAppPurchaseViewModel_Internal.sMONTHS_Qstring_Param, Convert.ToString((int)this.eDiscount))
               .AddQuery(cInAppPurchaseViewModel_Internal.sAdd_Info, sEncodedstr.Base64Encode());

                // The full URL, with its encoded tracking data, is written to the verbose log.
                GlobalObjects.AppLogger.WriteLogVerbose(MethodBase.GetCurrentMethod().DeclaringType.FullName, Convert.ToString(uri));
                _Result = Convert.ToString(uri);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
            // Empty whenever any step above failed, so callers should check for an empty string
            // before navigating.
            return _Result;
        }

        #region : : Private Method : :


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyFromClipBoard(object oCommandParameter)
        {
            try
            {
                // WPF's Clipboard.SetText throws on null, so before a completed order sets
                // sLicenseKey this only logs an exception.
                System.Windows.Clipboard.SetText(this.sLicenseKey);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseNag(object oCommand)
        {
            try
            {
                // Order matters: the main window is told the cart was skipped before the window
                // named "WndInAppPurchase" is closed. The busy flag is cleared last. The command
                // parameter is ignored.
                OnCallMainWindowEvent(eInAppAction.CartSkip);
                cWindowsUtils.CloseSpecificWindow("WndInAppPurchase");
                GlobalObjects.APP_BUSY = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.FullName, ex);
            }
        }

        #endregion : : Private Method : :


    }
}
