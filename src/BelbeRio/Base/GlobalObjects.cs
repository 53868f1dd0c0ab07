using BelbeRio.Settings;
using BelbeRio.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace BelbeRio.Base
{
    /// <summary>
    /// The engine's shared state: service objects, the product's registry keys (HKLM "Common", HKCU "User"),
    /// its data folders, URLs built from app.config, product identity, runtime flags and constants.
    /// The service objects whose classes build elsewhere stand in the partial files GlobalObjects.*.cs.
    /// </summary>
    public static partial class GlobalObjects
    {
        #region Product identity
        private const string COMPANY_NAME = "BelbeRio";
        private const string PRODUCT_NAME = "BitDriver Updater";
        private const string PRODUCT_NAME_DESC = "BitDriver Updater";
        private const int PRODUCT_ID = 101;
        public const string PRODUCT_TYPE_SHORT_STRING = "BITDU";
        public static bool PREREGISTEREDBUILD = false;
        #endregion

        #region A. Service objects and plain values
        private static App_Log oAppLogger;

        /// <summary>The program's log (error log file), created on first use so the other objects can log while they start.</summary>
        public static App_Log AppLogger
        {
            get { return oAppLogger ?? (oAppLogger = new App_Log()); }
        }
        public static Dictionary<string, string> LOCAL_STRINGS = new Dictionary<string, string>();
        public static CultureInfo oCultureInfo = new CultureInfo("en-US");
        public static Version IEVerion = new Version(0, 0);
        public static List<string> CURARGS_LIST = new List<string>();
        public static cEnumsAll.eAppNagTracking oAppNagTracking;
        public static PlanInfo oPlanInfo;
        public static CryptographyHelper CryptographyHelper = new CryptographyHelper();
        public static cSSLTLSUtils oSSLTLSUtils = new cSSLTLSUtils();
        #endregion

        #region H. Runtime state flags
        public static bool SILENT_APP;
        public static bool APP_BUSY;
        public static bool SCAN_RUNNING;
        public static bool ISREBOOTCLEANINGREQUIRED;
        public static bool BACKUP_DRIVER;
        public static bool IS_SPLASH_CLOSE;
        public static bool AppMinimizedToShellTray;
        public static bool bIsWin10OperatingSys;
        public static bool SkipNotifierIfVM;
        public static ulong ulLastScanTotalIssue;
        public static cEnumsAll.eActivationFlow AppActivationFlow = cEnumsAll.eActivationFlow.CHECKOUTWEB;
        public static cEnumsAll.ePaymentGetWay PaymentGetWay;
        public static cEnumsAll.eCheckOutType CheckOutType;
        public static cEnumsAll.eAppModelType AppModelType;
        public static string sCountryNames = string.Empty;

        /// <summary>The package URL of a prorated upgrade (product key value "IsProratedSKey", set with "IsProrated").</summary>
        public static string sIsProratedSKey
        {
            get { return GetCommonRegValue<string>("IsProratedSKey", string.Empty); }
        }
        #endregion

        #region I/J/K/L. Constants
        public const int TRAY_NAG_CLOSE_TIME = 30000;
        /// <summary>Config key of the silent-activation timer (minutes).</summary>
        public const string TIMER_SILENTACTIVATION_INT = "bgSilentActivation";
        public const string sIsProrated = "IsProrated";
        public const string sUTM_CUSTOM = "utm_custom";
        public const string ExpressionKeyBase = @"^[A-Z0-9]{5}(-[A-Z0-9]{5}){4}$";
        public const string cActivationReminder = "ActivationReminder";

        public const string FLAG_FIRSTLAUNCH_1 = "/firstlaunch";
        public const string FLAG_FIRSTLAUNCH_2 = "-firstlaunch";
        public const string FLAG_SILENTACTIVATION = "/silentactivation";
        public const string FLAG_SILENTINSTALL = "/silentinstall";
        public const string FLAG_SHOWUNINSNOTIFIER = "/showuninsnotifier";
        public const string FLAG_AFTERACTIVATION = "/afteractivation";
        public const string FLAG_OVERVIEW_1 = "/overview";
        public const string FLAG_REBOOTREQUIRED = "/rebootrequired";

        public const string ClassRegistryStore = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class";
        public const string PnPRegistryStore = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum";
        public const string DriverInfPath = "InfPath";
        public const string DriverDateValue = "DriverDate";
        public const string DriverVersionValue = "DriverVersion";
        public const string DriverPublisherNode1 = "ProviderName";
        public const string DriverBootingValue = "BootCritical";
        public const string DriverHardwareID = "HardwareID";
        public const string DriverCompatibleID = "CompatibleIDs";
        public const string DateTimeShortFormatYMD = "M-d-yyyy";
        public const string DriverListTextFileName = "DriverList.txt";
        public const string UnknownDeviceCategoryName = "Unknown";
        public const string UnknownDeviceDescription = "UnknownDevice";
        public const string MouseCategoryName = "MouseCategory";
        public const string SoundCategoryName = "SoundCategory";
        public const string BluetoothCategoryName = "BluetoothCategory";
        public const string EXCEPTION_MESSAGE = "Exception occurred";
        public const string ENCRYPTION_KEY = "B3lb3R10";

        public const string APP_TRACK_EVTSRCURL = "evtsrc={0}&evtact={1}";
        public const string EVTSRCURL_INAPP = "inapp";
        public const string EVTSRCURL_INAPP_SKIP = "inappskip";
        public const string EVTSRCURL_IACV = "iacv";
        public const string EVTSRCURL_IACS = "iacs";

        public const string INT_TEXT_223 = "cNotificationManager::IsTurnOfNotification";
        public const string INT_TEXT_244 = "cNotificationManager::ShowPopup tray notifier";
        public const string INT_TEXT_245 = "cNotificationManager::ShowPopup nag";
        public const string INT_TEXT_246 = "cNotificationManager::ShowPopup tray nag";
        public const string INT_TEXT_247 = "cNotificationManager::ShowPopup";
        public const string INT_TEXT_248 = "cNotificationManager::ShowRegistrationPopup";
        public const string INT_TEXT_249 = "cNotificationManager::ShowPopup realtime monitor window";
        public const string INT_TEXT_251 = "cNotificationManager::ShowPopup realtime monitor type: ";
        public const string INT_TEXT_252 = "ShowOnlineNotification: {0}";
        public const string INT_TEXT_253 = "cNotificationManager::ShowOnlineNotification";
        public const string INT_TEXT_254 = "download.exe";
        public const string INT_TEXT_255 = "/";
        public const string INT_TEXT_256 = "DowloadFile: download failed: {0}";
        public const string INT_TEXT_257 = "cNotificationManager::DowloadFile";
        public const string INT_TEXT_258 = "offer.exe";
        public const string INT_TEXT_259 = "DowloadFile: offer click url: {0}";
        public const string INT_TEXT_260 = "cNotificationManager::DowloadFile offer";
        public const string INT_TEXT_261 = "nshown";
        public const string INT_TEXT_262 = "FirePixelInWeb: type {0}, url {1}";
        public const string INT_TEXT_263 = "cNotificationManager::FirePixelInWeb url: {0}";
        #endregion

        #region B. Registry / config / command line
        /// <summary>The product's key under HKEY_LOCAL_MACHINE.</summary>
        public static string GetCommonAppDataKey()
        {
            return string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\{0}\{1}", COMPANY_NAME, PRODUCT_NAME);
        }

        /// <summary>The product's key under HKEY_CURRENT_USER.</summary>
        public static string GetCommonVARAppDataKey()
        {
            return string.Format(@"HKEY_CURRENT_USER\Software\{0}\{1}", COMPANY_NAME, PRODUCT_NAME);
        }

        private static T ReadRegValue<T>(string sKey, string sValueName, T defaultVal)
        {
            try
            {
                object oValue = Registry.GetValue(sKey, sValueName, null);
                if (oValue == null)
                    return defaultVal;
                if (oValue is T)
                    return (T)oValue;
                return (T)Convert.ChangeType(oValue, typeof(T));
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects::ReadRegValue " + sValueName, ex);
            }
            return defaultVal;
        }

        public static T GetCommonRegValue<T>(string sValueName, T defaultVal)
        {
            return ReadRegValue(GetCommonAppDataKey(), sValueName, defaultVal);
        }

        public static void SetCommonRegValue<T>(string sValueName, T setVal, RegistryValueKind oKind)
        {
            Registry.SetValue(GetCommonAppDataKey(), sValueName, setVal, oKind);
        }

        public static T GetUserRegValue<T>(string sValueName, T defaultVal)
        {
            return ReadRegValue(GetCommonVARAppDataKey(), sValueName, defaultVal);
        }

        public static void SetUserRegValue<T>(string sValueName, T setVal, RegistryValueKind oKind)
        {
            Registry.SetValue(GetCommonVARAppDataKey(), sValueName, setVal, oKind);
        }

        public static object RegRead(string sKeyPath, string sValueName)
        {
            try
            {
                return Registry.GetValue(sKeyPath, sValueName, null);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects::RegRead " + sKeyPath, ex);
            }
            return null;
        }

        public static T GetKeyFromConfig<T>(string key)
        {
            T val = default(T);
            if (ConfigurationManager.AppSettings.AllKeys.Contains(key))
            {
                val = (T)Convert.ChangeType(ConfigurationManager.AppSettings[key], typeof(T));
            }
            return val;
        }

        public static List<string> GetCommandLineParams()
        {
            return CURARGS_LIST ?? (CURARGS_LIST = new List<string>());
        }

        public static void SaveCommandLineParams(List<string> lstParams)
        {
            CURARGS_LIST = lstParams == null ? new List<string>() : new List<string>(lstParams);
        }
        #endregion

        #region C. Paths
        private static string EnsureFolder(string sFolder)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                    Directory.CreateDirectory(sFolder);
            }
            catch (Exception)
            {
            }
            return sFolder;
        }

        /// <summary>ProgramData\Company\Product: the data shared by every user.</summary>
        private static string GetCommonAppData()
        {
            return EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), COMPANY_NAME, PRODUCT_NAME));
        }

        private static string GetCommonAppDataSub(string sFolder)
        {
            return EnsureFolder(Path.Combine(GetCommonAppData(), sFolder));
        }

        /// <summary>AppData\Roaming\Company\Product</summary>
        public static string GetUserAppData()
        {
            return EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), COMPANY_NAME, PRODUCT_NAME));
        }

        /// <summary>AppData\Local\Company\Product</summary>
        public static string GetAPP_USER_PATH()
        {
            return EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), COMPANY_NAME, PRODUCT_NAME));
        }

        public static string GetExecutablePath()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        public static string GetApplicationStartupPath()
        {
            return Path.GetDirectoryName(GetExecutablePath());
        }

        public static string GetErrorLogPath() { return Path.Combine(GetCommonAppDataSub("Logs"), "ErrorLog.log"); }
        public static string GetInstallLogPath() { return Path.Combine(GetCommonAppDataSub("Logs"), "InstallLog.log"); }
        public static string GetDriverErrorLogPath() { return Path.Combine(GetCommonAppDataSub("Logs"), "DriverErrorLog.log"); }
        public static string GetInstallRestoreLogPath() { return Path.Combine(GetCommonAppDataSub("Logs"), "InstallRestoreLog.log"); }
        public static string GetAppPathSettingsPath() { return Path.Combine(GetCommonAppData(), "ScanSettings.xml"); }
        public static string GetAppPathNotificationPath() { return Path.Combine(GetCommonAppData(), "Notification.xml"); }
        public static string GetCommandParamsPath() { return Path.Combine(GetCommonAppData(), "CommandParams.xml"); }
        public static string GetLastScanResultPath() { return Path.Combine(GetCommonAppData(), "LastScanResult.xml"); }
        public static string GetDriverScanResultPath() { return Path.Combine(GetCommonAppData(), "DriverScanResult.dat"); }
        public static string GetComponentScanResultPath() { return Path.Combine(GetCommonAppData(), "ComponentScanResult.dat"); }
        public static string GetParamSaveFile() { return Path.Combine(GetCommonAppData(), "Params.ini"); }
        public static string GePhoneNoPath() { return Path.Combine(GetCommonAppData(), "Phone.xml"); }
        public static string GetUpdateXMlPath() { return Path.Combine(GetCommonAppData(), "Update.xml"); }
        public static string GetACTXMlPath() { return Path.Combine(GetCommonAppData(), "ActionCenter.xml"); }
        public static string GetXmlA_P_MFile() { return Path.Combine(GetCommonAppData(), "PartnerUpgrades.xml"); }
        public static string GetRegNotifiationXMlPath() { return Path.Combine(GetCommonAppData(), "RegNotification.xml"); }
        public static string GetUpdateSavePath() { return GetCommonAppDataSub("Updates"); }
        public static string GetOffSavePath() { return GetCommonAppDataSub("Offers"); }
        public static string GetIconSavePath() { return GetCommonAppDataSub("Icons"); }
        public static string GetBackupStoreDir() { return GetCommonAppDataSub("RegBackup"); }
        public static string GetBackupListFile() { return Path.Combine(GetBackupStoreDir(), "BackupList.xml"); }
        public static string GetLastScanRegBackupPath() { return Path.Combine(GetBackupStoreDir(), "LastScan.reg"); }
        public static string GetDriverDownloadFolderDir() { return GetCommonAppDataSub("Downloads"); }
        public static string GetDriverBackupStoreDir() { return GetCommonAppDataSub("DriverBackup"); }
        public static string GetInstallTempPath() { return GetCommonAppDataSub("InstallTemp"); }
        public static string GetInstallTempExtractPath() { return GetCommonAppDataSub("InstallTemp"); }
        /// <summary>The folder that holds the driver history database (cSQliteCore adds the file name).</summary>
        public static string GetDriverDataBasePath() { return GetCommonAppDataSub("Database"); }
        public static string GetSecurityDBPath() { return Path.Combine(GetCommonAppDataSub("Database"), "Security.db"); }
        public static string GetLangugesPath() { return Path.Combine(GetApplicationStartupPath(), "Languages"); }
        public static string GetLangDB() { return Path.Combine(GetLangugesPath(), "Languages.db"); }
        public static string GetFontFilePath() { return Path.Combine(GetApplicationStartupPath(), "Fonts", "OpenSans-Regular.ttf"); }
        public static string GetDPInstallationPath() { return Path.Combine(GetApplicationStartupPath(), "DPInst.exe"); }

        /// <summary>Where DPInst.exe is copied before an install: the install folder, or the download folder.</summary>
        public static string GetDPDestinationPath(bool bInstallFolder, string sInstallPath)
        {
            return Path.Combine(bInstallFolder && !string.IsNullOrEmpty(sInstallPath) ? sInstallPath : GetDriverDownloadFolderDir(), "DPInst.exe");
        }

        public static string GetBoardManufactureAviPath(string sImageName)
        {
            return Path.Combine(GetCommonAppDataSub("Vendor"), sImageName);
        }

        public static string GetPNPDevicePath(string sFileName)
        {
            return Path.Combine(GetCommonAppDataSub("PnPDevices"), sFileName);
        }

        public static string IEExecutableName() { return "iexplore.exe"; }
        public static string ChromeExecutableName() { return "chrome.exe"; }
        public static string FirefoxExecutableName() { return "firefox.exe"; }

        public static string GetInternetExplorerExe()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Internet Explorer", IEExecutableName());
        }

        public static string GetGoogleCromeApplicationPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Google", "Chrome", "Application");
        }
        #endregion

        #region D. URLs and tracking
        private static string GetSiteUrl()
        {
            return (GetKeyFromConfig<string>("SiteUrl") ?? string.Empty).TrimEnd('/');
        }

        private static string GetSiteUrl(string sConfigKey, string sPage)
        {
            string sUrl = GetKeyFromConfig<string>(sConfigKey);
            return string.IsNullOrEmpty(sUrl) ? GetSiteUrl() + "/" + sPage : sUrl;
        }

        public static string GetURLBuyNow() { return GetSiteUrl("URLBuyNow", "buynow.aspx"); }
        public static string GetURLRenewNow() { return GetSiteUrl("URLRenewNow", "renew.aspx"); }
        public static string GetRecommendedBuyNow() { return GetSiteUrl("URLRecommendedBuyNow", "recommended.aspx"); }
        public static string GetURLSupport() { return GetSiteUrl("URLSupport", "support.aspx"); }
        public static string GetURLWeb() { return GetSiteUrl("URLWeb", string.Empty); }
        public static string GetURLEmail() { return GetKeyFromConfig<string>("URLEmail") ?? string.Empty; }
        public static string GetHelpURL() { return GetSiteUrl("URLHelp", "help.aspx"); }
        public static string GetFAQURL() { return GetSiteUrl("URLFAQ", "faq.aspx"); }
        public static string GetMoneyBackURL() { return GetSiteUrl("URLMoneyBack", "moneyback.aspx"); }
        public static string GetLicenseAggrementURL() { return GetSiteUrl("URLEula", "eula.aspx"); }
        public static string GetUninstallInstructionUrl() { return GetSiteUrl("URLUninstall", "uninstall.aspx"); }
        public static string GetPrivacyPolicyURL() { return GetSiteUrl("URLPrivacy", "privacy.aspx"); }
        public static string GetCountryCodeUrl() { return GetSiteUrl("CountryCodeUrl", "aserv/getcountry.aspx"); }
        public static string GetIpAddressFinderUrl() { return GetSiteUrl("IpAddressFinderUrl", "aserv/getip.aspx"); }
        public static string GetParamFinderUrl() { return GetSiteUrl("ParamFinderUrl", "aserv/getparams.aspx"); }
        public static string GetRegNotifiationFilePath() { return GetSiteUrl("RegNotificationUrl", "aserv/regnotification.xml"); }

        private static string GetTrackUrl(string sEvent)
        {
            return BuildUrl(GetSiteUrl("TrackUrl", "aserv/track.aspx"), false) + "&evt=" + sEvent;
        }

        public static string GetAliveTrackURL() { return GetTrackUrl("alive"); }
        public static string GetInstallTrackURL() { return GetTrackUrl("install"); }
        public static string GetUninstallTrackURL() { return GetTrackUrl("uninstall"); }
        public static string GetOneMonthAcceptTrackUrl() { return GetTrackUrl("onemonthaccept"); }
        public static string BuildOfferTrackingUrl(int nOfferId) { return GetTrackUrl("offer") + "&offerid=" + nOfferId; }

        /// <summary>
        /// Appends the product, version and campaign parameters to a site URL; purchase links also carry
        /// the discount, the utm content, the button id and the plan.
        /// </summary>
        public static string BuildUrl(string sUrl, bool bPurchaseLink = false, int nDiscount = 0, string sUtmContent = "", string sBtnId = "", bool bInApp = false, string sPlan = "")
        {
            StringBuilder sbUrl = new StringBuilder(sUrl ?? string.Empty);
            sbUrl.Append(sbUrl.ToString().Contains("?") ? "&" : "?");
            sbUrl.AppendFormat("pid={0}&ver={1}&utm_source={2}&utm_medium={3}&utm_campaign={4}&lic={5}",
                GetProductId(), Uri.EscapeDataString(GetApplicationVersion()), Uri.EscapeDataString(GetUTMSource()),
                Uri.EscapeDataString(GetUTMMedium()), Uri.EscapeDataString(GetUTMCAM()), PREREGISTEREDBUILD ? 1 : 0);
            if (!string.IsNullOrEmpty(sUtmContent))
                sbUrl.Append("&utm_content=").Append(Uri.EscapeDataString(sUtmContent));
            if (bPurchaseLink)
            {
                sbUrl.Append("&cc=").Append(Uri.EscapeDataString(GetCountryCodeForPrice(true)));
                if (nDiscount > 0)
                    sbUrl.Append("&disc=").Append(nDiscount);
                if (!string.IsNullOrEmpty(sBtnId))
                    sbUrl.Append("&btnid=").Append(Uri.EscapeDataString(sBtnId));
                if (!string.IsNullOrEmpty(sPlan))
                    sbUrl.Append("&plan=").Append(Uri.EscapeDataString(sPlan));
            }
            if (bInApp)
                sbUrl.Append("&inapp=1");
            return sbUrl.ToString();
        }
        #endregion

        #region E. Campaign / UTM / country / phone
        private static string GetUtmValue(string sValueName, string sDefault)
        {
            string sValue = GetCommonRegValue<string>(sValueName, null);
            if (string.IsNullOrEmpty(sValue))
                sValue = GetUserRegValue<string>(sValueName, sDefault);
            return sValue ?? sDefault;
        }

        public static string GetUTMSource() { return GetUtmValue("utm_source", "organic"); }
        public static string GetUTMMedium() { return GetUtmValue("utm_medium", string.Empty); }
        public static string GetUTMCAM() { return GetUtmValue("utm_campaign", string.Empty); }
        public static string GetPIXEL() { return GetUtmValue("PIXEL", string.Empty); }
        public static string GetUTMPUBLISHER() { return GetUtmValue("utm_tmpi", string.Empty); }
        public static string GetUTMXAT() { return GetUtmValue("X_at", string.Empty); }
        public static string GetUTMXCONTEXT() { return GetUtmValue("X_context", string.Empty); }
        public static string GetUTMXBASE() { return GetUtmValue("X_plt", string.Empty); }

        /// <summary>The country code found online (cParamManager), else the one of the system's region.</summary>
        public static string GetCountryCode(bool bDefaultIfEmpty)
        {
            string sCode = GetCommonRegValue<string>("App_CountryCode", string.Empty);
            if (string.IsNullOrEmpty(sCode) && bDefaultIfEmpty)
            {
                try { sCode = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower(); }
                catch (Exception) { sCode = "us"; }
            }
            return sCode ?? string.Empty;
        }

        public static string GetCountryCodeForPrice(bool bDefaultIfEmpty)
        {
            string sCode = GetCommonRegValue<string>("App_PriceCountryCode", string.Empty);
            return string.IsNullOrEmpty(sCode) ? GetCountryCode(bDefaultIfEmpty) : sCode;
        }

        public static string GetPhoneNo()
        {
            string sPhone = GetUserRegValue<string>("UpgradePhone", string.Empty);
            if (string.IsNullOrEmpty(sPhone))
                sPhone = GetCommonRegValue<string>("CountryPhone", string.Empty);
            return sPhone;
        }

        public static string GetPhoneInAppNo()
        {
            string sPhone = GetCommonRegValue<string>("PhoneInApp", string.Empty);
            return string.IsNullOrEmpty(sPhone) ? GetPhoneNo() : sPhone;
        }

        public static bool GetPhoneDisplayStatus()
        {
            return GetCommonRegValue<int>("ShowTollFreePhone", 0) == 1 && !string.IsNullOrEmpty(GetPhoneNo());
        }

        /// <summary>Replaces the campaign keywords of an offer's command line with this install's values.</summary>
        public static string PrepaireExeParam(string sParams)
        {
            if (string.IsNullOrEmpty(sParams))
                return string.Empty;
            return sParams.Replace("UTM_SOURCE", GetUTMSource())
                          .Replace("UTM_MEDIUM", GetUTMMedium())
                          .Replace("UTM_CAMPAIGN", GetUTMCAM())
                          .Replace("UTM_XPUB", GetUTMPUBLISHER())
                          .Replace("PIXEL", GetPIXEL())
                          .Replace("COUNTRY", GetCountryCode(true));
        }
        #endregion

        #region F. Product identity / version / OS
        public static string GetCompanyName() { return COMPANY_NAME; }
        public static string GetProductName() { return PRODUCT_NAME; }
        public static string GetProductNameDesc() { return PRODUCT_NAME_DESC; }
        public static int GetProductId() { return PRODUCT_ID; }

        public static string GetProductNameWihComputerName()
        {
            return string.Format("{0}_{1}", PRODUCT_NAME, Environment.MachineName);
        }

        public static string GetApplicationVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetOSVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        public static string GetOSFriendlyName()
        {
            string sName = RegRead(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName") as string;
            return string.IsNullOrEmpty(sName) ? Environment.OSVersion.VersionString : sName;
        }

        private static bool IsProductInstalled(string sDisplayName)
        {
            return GetInstalledProductValue(sDisplayName, "DisplayName") != null;
        }

        /// <summary>A value of the Uninstall entry whose DisplayName holds sDisplayName, or null when no such product is installed.</summary>
        public static string GetInstalledProductValue(string sDisplayName, string sValueName)
        {
            foreach (RegistryView oView in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                try
                {
                    using (RegistryKey oBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, oView))
                    using (RegistryKey oUninstall = oBase.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                    {
                        if (oUninstall == null)
                            continue;
                        foreach (string sSub in oUninstall.GetSubKeyNames())
                        {
                            using (RegistryKey oApp = oUninstall.OpenSubKey(sSub))
                            {
                                string sName = oApp == null ? null : oApp.GetValue("DisplayName") as string;
                                if (!string.IsNullOrEmpty(sName) && sName.IndexOf(sDisplayName, StringComparison.OrdinalIgnoreCase) >= 0)
                                    return oApp.GetValue(sValueName) as string ?? "";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.LogException("IsProductInstalled " + sDisplayName, ex);
                }
            }
            return null;
        }

        public static bool IsDTNInstalled() { return IsProductInstalled("Driver Tray Notifier"); }
        public static bool IsInstall_ITL_TS() { return IsProductInstalled("ITL Total Security"); }
        public static bool IsInstall_Bit_SafeAnti_Mlwr() { return IsProductInstalled("Bit Safe Anti-Malware"); }

        public static bool GetBundleAppInstalledStatus()
        {
            return GetCommonRegValue<int>("BundleAppInstalled", 0) == 1;
        }

        public static void SetBundleAppInstalledStatus()
        {
            SetCommonRegValue<int>("BundleAppInstalled", 1, RegistryValueKind.DWord);
        }
        #endregion

        #region G. Scheduled task names and commands
        public static string GetScheduleName() { return PRODUCT_NAME + " Scheduled Scan"; }
        public static string GetLogonScheduleName() { return PRODUCT_NAME + " Logon"; }
        public static string GetLogonScheduleSkipUAC() { return PRODUCT_NAME + " SkipUAC"; }
        public static string GetLogonScheduleSkipUACNormal() { return PRODUCT_NAME + " SkipUAC Normal"; }
        public static string GetLogonRebbotScheduleName() { return PRODUCT_NAME + " Reboot"; }
        public static string GetActivationScheduleName() { return PRODUCT_NAME + " Activation"; }
        public static string GetScheduleScanUICommand() { return "/schedulescan"; }
        public static string GetScheduleLogonUICommand() { return TALREVIK.Utils.cConstants.C_SILENT_PARAM; }
        #endregion

        #region H/I. State and feature toggles
        public static bool IsAppBusy()
        {
            return APP_BUSY || SCAN_RUNNING || BACKUP_DRIVER;
        }

        public static bool IsHideNONCompliantGUI() { return GetCommonRegValue<int>("non_compliant_installer", 1) == 1; }
        public static bool IsHideAfterInstallPage() { return GetCommonRegValue<int>("new_download_page", 1) == 1; }
        public static bool GetUninsNotifier() { return GetCommonRegValue<int>("hide_uninstall_page", 0) == 0; }
        public static bool GetCTAStatus() { return GetCommonRegValue<int>("CTAStatus", 0) == 1; }
        public static cEnumsAll.ePPINagType GetShowPPINagType() { return (cEnumsAll.ePPINagType)GetCommonRegValue<int>("PPINagType", 0); }
        public static int GetFreeCleanCount() { return GetCommonRegValue<int>("FreeCleanCount", 0); }
        public static int GetImpInstdlgValue() { return GetCommonRegValue<int>(cEnumsAll.g_UpdateOnExit, 0); }

        /// <summary>The pause between driver downloads for unregistered users (ms), set by the runtime params (DrvDnldTime).</summary>
        public static int GetDriverDownloadTime() { return GetCommonRegValue<int>("DrvDnldTime", 0); }
        #endregion

        #region M. Misc helpers
        public static string StripHTML(string sHtml)
        {
            if (string.IsNullOrEmpty(sHtml))
                return string.Empty;
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(sHtml, "<.*?>", string.Empty));
        }

        public static string GetLineNumber(Exception ex)
        {
            try
            {
                StackFrame oFrame = new StackTrace(ex, true).GetFrame(0);
                return oFrame == null ? string.Empty : "Line: " + oFrame.GetFileLineNumber();
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public static bool ExistsFileOrFolder(string sPath)
        {
            return !string.IsNullOrEmpty(sPath) && (File.Exists(sPath) || Directory.Exists(sPath));
        }
        #endregion
    }
}
