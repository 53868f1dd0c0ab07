/*
 * Static UI helpers that open product web pages, route a purchase to the web or to an in-app
 * window, shorten long messages and read typed config values; LCMWeb installs and rechecks an
 * activation key through a web service. The static constructor creates the shared LCMWeb and
 * notification manager once, on first use of UIGlobalObjects. A purchase starts in
 * DecidePaymentFlow, which hands off to OpenBuyNowUrl, Redirect_URL_Another_Browser or
 * cInAppPayment. LCMWeb reads and writes GlobalObjects.LicManager.regDetails through its
 * regDetails property, so its changes are seen by every other user of LicManager.
 * DecidePaymentFlow, Redirect_URL_Another_Browser and the LCMWeb methods log exceptions instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Security;
using System.ServiceModel;
using System.Speech.Synthesis;
using System.Web;
using System.Windows;
using System.Windows.Threading;

using TALREVIK.DUEngine.UIClasses;
using BelbeRio.Base;
using BelbeRio.Utility;

using TALREVIK.ViewModel;
using TALREVIK.ViewModel.Utils;

using System.Configuration;

namespace TALREVIK.UIClasses
{
    public static class UIGlobalObjects
    {
        public static cNotificationManager oNotificationManager;
        public static LCMWeb LicMWeb;
        
        /// <summary>
        /// Runs once before the first access to any UIGlobalObjects member, so LicMWeb and
        /// oNotificationManager are never null when read through this class.
        /// </summary>
        static UIGlobalObjects()
        {
            LicMWeb = new LCMWeb();
            oNotificationManager = new cNotificationManager();
        }

        /// <summary>
        /// Messages of 130 characters or fewer, and null or empty ones, come back unchanged.
        /// </summary>
        internal static string EllipseString(string sMessage)
        {
            if (!string.IsNullOrEmpty(sMessage))
            {
                if (sMessage.Length > 130)
                {
                    // Only the first space counts; a message that starts with a long word and then
                    // has spaces is treated by where that first space falls.
                    int positionOfSpace = sMessage.IndexOf(" ");
                                           
                    // With no space in the first 130 characters, the result keeps both ends: 65
                    // leading characters, the 10-character "       ..." marker and 55 trailing
                    // characters. A 200-character message therefore becomes 65 + 10 + 55 = 130
                    // characters.
                    if (positionOfSpace > 130 || positionOfSpace == -1)
                    {
                        int howmanyLastChars = 55;
                        string lastPart = sMessage.Substring(sMessage.Length - howmanyLastChars);
                        sMessage = sMessage.Substring(0, 65) + "       ..." + lastPart;
                    }
                    else
                    {
                        // Otherwise everything from the first space on is dropped. A message whose
                        // first space is at index 10 becomes its first 10 characters plus the
                        // marker, 20 characters in all.
                        sMessage = sMessage.Substring(0, positionOfSpace) + "       ...";
                    }
                }
            }
            return sMessage;
        }

        internal static void OpenBuyNowUrl(string BtnIdForTracking = "", eDiscount oDiscount = eDiscount.Unknown, eUtmContentType utmContent = eUtmContentType.Unknown, AppPurchasePlan oPlan = AppPurchasePlan.PremiumPlus)
        {
            // The discount always comes from App.oDiscountCoupon, whatever value the caller
            // passes.
            oDiscount = App.oDiscountCoupon;
            // When links must open in Internet Explorer, its executable is started with the URL as
            // an argument. Otherwise the URL itself is passed to Process.Start, and the shell
            // opens it with the registered default handler.
            if (GlobalObjects.oSSLTLSUtils.IsOpenInInternetExplorer())
            {
            // An expired registration gets the renew URL and any other state the buy-now URL. The
            // plan goes into the URL as its integer value in text form, and the content type as
            // its lower-cased enum name.
            string url = GlobalObjects.BuildUrl(GlobalObjects.LicManager.regDetails.IsExprired ? GlobalObjects.GetURLRenewNow() : GlobalObjects.GetURLBuyNow(), true, (int)oDiscount, utmContent.ToString().ToLower(), BtnIdForTracking, false, ((int)oPlan).ToString());
                    Process.Start(GlobalObjects.GetInternetExplorerExe(), url);
            return;
            }
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.LicManager.regDetails.IsExprired ? GlobalObjects.GetURLRenewNow() : GlobalObjects.GetURLBuyNow(), true, (int)oDiscount, utmContent.ToString().ToLower(), BtnIdForTracking, false, ((int)oPlan).ToString()));
        }
        internal static void OpenLearnMoreUrl()
        {
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetURLSupport(), false, 0,"" , "", false, ""));
        }

        internal static void OpenCompanyUrl()
        {
             Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetURLWeb(), false, 0, "", "", false, ""));
        }

        /// <summary>
        /// Follows the same browser choice as OpenBuyNowUrl, but always uses the recommended
        /// buy-now URL, passes the caller's discount unchanged and sends an empty plan value.
        /// </summary>
        internal static void OpenRecommendedUrl(string BtnIdForTracking = "", eDiscount oDiscount = eDiscount.Unknown, eUtmContentType utmContent = eUtmContentType.Unknown)
        {
            if (GlobalObjects.oSSLTLSUtils.IsOpenInInternetExplorer())
            {
                string url = GlobalObjects.BuildUrl(GlobalObjects.GetRecommendedBuyNow(), true, (int)oDiscount, utmContent.ToString().ToLower(), BtnIdForTracking, false, "");
                Process.Start(GlobalObjects.GetInternetExplorerExe(), url);
            }
            else
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetRecommendedBuyNow(), true, (int)oDiscount, utmContent.ToString().ToLower(), BtnIdForTracking, false, ""));
        }

        internal static void PlaySound(string FilePath)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("_audioPlayer.Play();  --> Disabled long back");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Play()", ex);
            }
        }
        internal static void OpenMoneyBackUrl(string BtnIdForTracking = "", eDiscount oDiscount = eDiscount.Unknown, eUtmContentType utmContent = eUtmContentType.Unknown)
        {
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetMoneyBackURL(), false, 0, "", "", false, ""));
        }
        internal static void OpenEULAUrl()
        {
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetLicenseAggrementURL(),false, 0, "", "", false, ""));
        }

        /// <summary>
        /// When bAppendParam is false, sURL goes to Process.Start as given. Unlike the other Open
        /// methods, a failure here is logged instead of being passed to the caller.
        /// </summary>
        internal static void OpenAnyUrl(string sURL, bool bAppendParam = false)
        {
            try
            {
                Process.Start((bAppendParam) ? GlobalObjects.BuildUrl(sURL, false, 0, "", "", false, "") : sURL);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("OpenAnyUrl", e);
            }
        }
        internal static void OpenUninstallInstructionUrl()
        {
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetUninstallInstructionUrl(), false, 0, "", "", false, ""));
        }
        internal static void OpenPrivacyPilicyUrl()
        {
            Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetPrivacyPolicyURL(), false, 0, "", "", false, ""));
        }

        /// <summary>
        /// Returns default(T) when the key is absent, for example 0 for int or null for string. A
        /// value that Convert.ChangeType cannot turn into T throws to the caller: a setting of "5"
        /// read as int gives 5, while "abc" read as int throws.
        /// </summary>
        internal static T GetKeyFromConfig<T>(string key)
        {
            T val = default(T);
            if (ConfigurationManager.AppSettings.AllKeys.Contains(key))
            {
                val = (T)Convert.ChangeType(ConfigurationManager.AppSettings[key], typeof(T));
            }
            return val;
        }

        internal static void DecidePaymentFlow( string BtnIdForTracking = "", eDiscount oDiscount = eDiscount.Unknown, eUtmContentType utmContent = eUtmContentType.Unknown, AppPurchasePlan oPlan = AppPurchasePlan.PremiumPlus)
        {
            try
            {
                // The caller's discount is replaced here as well, before any branch uses it.
                oDiscount = App.oDiscountCoupon;

                if (GlobalObjects.AppActivationFlow == cEnumsAll.eActivationFlow.CHECKOUTWEB)
                {
                    GlobalObjects.AppActivationFlow = cEnumsAll.eActivationFlow.CHECKOUTWEB;
                    // For the web checkout flow with this gateway and a browser engine of major
                    // version 10 or lower, the page is opened in another installed browser rather
                    // than through the usual buy-now path.
                    if (GlobalObjects.PaymentGetWay == cEnumsAll.ePaymentGetWay.STRIPE && GlobalObjects.IEVerion.Major <= 10)
                    {
                        Redirect_URL_Another_Browser(oDiscount, utmContent.ToString().ToLower(), BtnIdForTracking);
                    }
                    else 
                    {
                        UIGlobalObjects.OpenBuyNowUrl("", oDiscount, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                }
                else
                {
                    bool isWeb = true;

                    // Any flow value not listed in this switch leaves isWeb true, so it goes to
                    // the web buy-now page.
                    switch (GlobalObjects.AppActivationFlow)
                    {
                        case cEnumsAll.eActivationFlow.None:
                            oPlan = AppPurchasePlan.Premium;
                            break;

                        case cEnumsAll.eActivationFlow.CHECKOUTWEB:
                            oPlan = AppPurchasePlan.PremiumPlus;
                            break;

                        case cEnumsAll.eActivationFlow.CHECKOUTINAPP:
                            isWeb = false;
                            oPlan = AppPurchasePlan.PremiumPlus;
                            break;
                    }

                    if (isWeb)
                    {
                        UIGlobalObjects.OpenBuyNowUrl("", oDiscount, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else
                    {
                        // The in-app window opens only when the app is not busy; otherwise the
                        // request is dropped without a message. Other windows are closed first, as
                        // passed to CloseOtherWindows, so the checkout window does not stack on
                        // top of them.
                        if (!GlobalObjects.IsAppBusy())
                        {
                            cWindowsUtils.CloseOtherWindows("PremiumCheckoutChoiceView", true);
                            try
                            {
                                cInAppPayment iap = new cInAppPayment();
                                iap.ShowInApp(oDiscount);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Decide Payment", ex);
                            }
                        }
                    }
                }//not web
            }//Try End
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DecidePaymentFlow", ex); }
        }

        internal static void Redirect_URL_Another_Browser(eDiscount oDiscount, string utmContent, string BtnIdForTracking)
        {
            List<cInstalledBrowser> oBrowsers = null;
            List<cInstalledBrowser> oSortedBrowsers = null;
            try
            {
                cBrowsersInstalled oBrows = new cBrowsersInstalled();
                oBrowsers = oBrows.GetInstalledBrowsers();
                if (oBrowsers != null)
                {
                    string sSelectedBrowseType = string.Empty;
                    string sSelectedBrowseBinpath = string.Empty;

                    // Internet Explorer entries are removed. Ordering by IsDefaultBrowser puts
                    // false before true, so browsers that are not the default come first, and the
                    // default browser is reached only when no other one is installed.
                    oSortedBrowsers = oBrowsers.Where(s => s.BrowserType != cEnumsAll.eBrowserType.InternetExplorer).OrderBy(X => X.IsDefaultBrowser).ToList();
                    if (oSortedBrowsers != null)
                    {
                        foreach (var sBrowse in oSortedBrowsers)
                        {
                            if (sBrowse != null)
                            {
                                sSelectedBrowseType = sBrowse.BrowserType.ToString();
                                sSelectedBrowseBinpath = sBrowse.Path;
                                // Reaching the default browser means no other browser was found;
                                // OpenBuyNowUrl is then used instead of launching a path directly.
                                if(sBrowse.IsDefaultBrowser)
                                {
                                    UIGlobalObjects.OpenBuyNowUrl("", oDiscount, eUtmContentType.Unknown, AppPurchasePlan.None);
                                    break;
                                }
                                // Only the first browser in the sorted list is launched,
                                // maximized, with the buy-now URL; unlike OpenBuyNowUrl, this
                                // never uses the renew URL. For the one browser type in the check,
                                // -new-window goes before the URL; for every other type it is
                                // appended after it.
                                Process OpenUrl = new Process
                                {
                                    StartInfo =
                                                  {
                                                    FileName = sSelectedBrowseBinpath,
                                                   WindowStyle = ProcessWindowStyle.Maximized,
                                                   Arguments = (sBrowse.BrowserType == cEnumsAll.eBrowserType.Firefox)
                                                   ? "-new-window " + GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), true,
                                                                          (int) oDiscount,
                                                                          utmContent.ToString().ToLower(), BtnIdForTracking,
                                                                          false, "")
                                                   : GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), true,
                                                                          (int) oDiscount,
                                                                          utmContent.ToString().ToLower(), BtnIdForTracking,
                                                                          false, "") + " -new-window"

                                                  }
                                };
                                OpenUrl.Start();
                                break;//Browser found break
                            }
                        }
                    }
                    
                }
                return;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Redirect_URL_Another_Browser", ex);
                return;
            }
            finally
            {
                if (oBrowsers != null)
                    oBrowsers = null;
                if (oSortedBrowsers != null)
                    oSortedBrowsers = null;
            }
        }
    }
    public class LCMWeb : cActManager
    {
        /// <summary>
        /// Holds no state of its own: the getter and setter forward to
        /// GlobalObjects.LicManager.regDetails, so assigning here replaces the shared registration
        /// details.
        /// </summary>
        public RegDetails regDetails { get { return GlobalObjects.LicManager.regDetails; } set { GlobalObjects.LicManager.regDetails = value; } }

        /// <summary>
        /// Keeps only the last four characters for log output: "ABCDEFGH" becomes "****EFGH". Keys
        /// of four characters or fewer, and null or empty ones, become just "****".
        /// </summary>
        private static string MaskKey(string sKey)
        {
            if (string.IsNullOrEmpty(sKey) || sKey.Length <= 4)
                return "****";
            return "****" + sKey.Substring(sKey.Length - 4);
        }

        public CEnumServ.ESerialStats InstallActivationKey(string sKey, ePro Productid)
        {
            cRetModel cRet = null;
            CEnumServ.ESerialStats SSt = CEnumServ.ESerialStats.None;

            try
            {
                // With no connection, the service is not called and nothing is logged or changed.
                if (NativeWin32Calls.IsConnectionAvailable() == false)
                {
                    return CEnumServ.ESerialStats.NoConnection;
                }

                ServiceManager osrvcmngr = new ServiceManager();

                SSt = CEnumServ.ESerialStats.None;
                // The key is sent as entered, together with the number of days since install,
                // taken from the current registration details.
                if (osrvcmngr.InstallKey(ePro.WELRIVEL, sKey, this.regDetails.DaysInstalled, out cRet) == CEnumServ.eRetVal.Success)
                {
                    if (cRet != null)
                    {
                        SSt = (CEnumServ.ESerialStats)cRet.SerialInfo.SerialStatus;
                        // regDetails is read only after LicManager.GetActivationDetailsFromReg has
                        // been called, so the changes below start from whatever that call leaves
                        // in LicManager.regDetails.
                        GlobalObjects.LicManager.GetActivationDetailsFromReg();

                        if (regDetails == null)
                        {
                            regDetails = GlobalObjects.LicManager.GetRegDefaults();
                        }
                        else
                        {
                            regDetails = GlobalObjects.LicManager.regDetails;
                        }

                        // A missing activation date is stored as DateTime.MinValue. This changes
                        // the shared details in memory for every status, but only the active
                        // statuses below pass them to SetActivationDetailsFromReg.
                        regDetails.RegisterDate = cRet.SerialInfo.Actdate ?? DateTime.MinValue;
                            
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallActivationKey ---> Install key successful (key : {0}) and the status is {1} ", MaskKey(sKey), SSt.ToString());

                        switch (SSt)
                        {
                            case CEnumServ.ESerialStats.None:
                            case CEnumServ.ESerialStats.Unknown:
                                break;

                            // All three active statuses count as success: the registration is
                            // marked Registered, the validity is stored (0 when missing) along
                            // with the key, and the details are saved.
                            case CEnumServ.ESerialStats.SerialActive:
                            case CEnumServ.ESerialStats.SerialActiveSuccess:
                            case CEnumServ.ESerialStats.ActiveSerialAlrdyUsed:
                                regDetails.RegStatus = eRegStats.Registered;
                                regDetails.Validity = cRet.SerialInfo.ValidDays ?? 0;
                                regDetails.ActivationKey = sKey;
                                GlobalObjects.LicManager.SetActivationDetailsFromReg(regDetails);
                                break;
                        }
                    }
                }
                else
                {
                    // A failed service call is reported as Unknown, and the registration details
                    // are left untouched. An exception instead returns the status reached so far,
                    // None if it came before the response was read.
                    SSt = CEnumServ.ESerialStats.Unknown;
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallActivationKey ---> Install key un-successful (key : {0}) and the status is {1} ", MaskKey(sKey), SSt.ToString());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LCMWeb(InstallActivationKey)", ex);
            }
            return SSt;
        }

        public CEnumServ.ESerialStats CheckActivationStatus()
        {
           cRetModel cRet = null;
           CEnumServ.ESerialStats SSt = CEnumServ.ESerialStats.None;
           CEnumServ.ESerialStats SStRW = CEnumServ.ESerialStats.None;

            try
            {
                GlobalObjects.LicManager.GetActivationDetailsFromReg();

                // Without details, or when not registered, the method returns SerialActive without
                // any service call, so trial and expired users are not rechecked here.
                if (regDetails == null )
                {
                    SStRW = CEnumServ.ESerialStats.SerialActive;
                    return SStRW;
                }
                if (regDetails.RegStatus != eRegStats.Registered)
                {
                    SStRW = CEnumServ.ESerialStats.SerialActive;
                    return SStRW;
                }

                if (regDetails.LastValidityChecked != null)
                {
                    //have last valid check for reduce webservices calls
                    double tsDays = DateTime.Now.Subtract(regDetails.LastValidityChecked.Value).TotalDays;
                    // A check less than seven days old skips the service. A check made 3.5 days
                    // ago gives tsDays 3.5 and returns SerialActive; one made 7 days ago, or a
                    // timestamp in the future (negative tsDays), goes on to the service.
                    if (tsDays >= 0 && tsDays <= 6)
                    {
                        SStRW = CEnumServ.ESerialStats.SerialActive;
                        return SStRW;
                    }
                }

                if (NativeWin32Calls.IsConnectionAvailable() == false)
                {
                    SStRW = CEnumServ.ESerialStats.NoConnection;
                    return SStRW;
                }
                ServiceManager osrvcmngr = new ServiceManager();

                SSt = CEnumServ.ESerialStats.None;
                if (osrvcmngr.GetActivationStatus(ePro.WELRIVEL, regDetails.ActivationKey, out cRet) == CEnumServ.eRetVal.Success)
                {
                    if(cRet != null)
                    {
                        SSt = (CEnumServ.ESerialStats)cRet.SerialInfo.SerialStatus;
                        if (regDetails == null)
                        {
                            regDetails = GlobalObjects.LicManager.GetRegDefaults();
                        }

                        regDetails.RegisterDate = cRet.SerialInfo.Actdate ?? DateTime.MinValue;
                        // Invalid, blacklisted or over-limit keys put the registration back to
                        // Trial, and an expired key marks it SubscriptionExpired; every other
                        // status leaves RegStatus unchanged.
                        switch (SSt)
                        {
                            case CEnumServ.ESerialStats.InvalidSerial:
                            case CEnumServ.ESerialStats.PCLimitExceeded:
                            case CEnumServ.ESerialStats.SerialBlkListed:
                                regDetails.RegStatus = eRegStats.Trial;
                                regDetails.Validity = cRet.SerialInfo.ValidDays ?? 0;
                                break;

                            case CEnumServ.ESerialStats.ExpiredSerial:
                                regDetails.RegStatus = eRegStats.SubscriptionExpired;
                                regDetails.Validity = cRet.SerialInfo.ValidDays ?? 0;
                                break;
                            case CEnumServ.ESerialStats.None:
                            case CEnumServ.ESerialStats.SerialActive:
                            case CEnumServ.ESerialStats.SerialActiveSuccess:
                            case CEnumServ.ESerialStats.NoConnection:
                            case CEnumServ.ESerialStats.ActiveSerialAlrdyUsed:
                            case CEnumServ.ESerialStats.Unknown:
                                break;
                        }
                        // The timestamp is saved after every successful response, whatever the
                        // status, so the next six days skip the service. A failed call does not
                        // update it, so the next call retries.
                        regDetails.LastValidityChecked = DateTime.Now;
                        GlobalObjects.LicManager.SetActivationDetailsFromReg(regDetails);
                    }
                }
                else
                {
                    // Returned as Unknown; the registration details and last-check time stay as
                    // they were.
                    SSt = CEnumServ.ESerialStats.Unknown;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LCMWeb(CheckActivationStatus)", ex);
            }
            return SSt;
        }
    }
}
