/*
 * Defines the fixed text names under which the application's settings, activation data, campaign
 * parameters, scan results and server-driven flags are stored and looked up. Everything here is a
 * public const string, so callers read them as RegistrySettings.NAME and the compiler copies each
 * value into the calling code. The class has no methods or state of its own, and nothing in it
 * reads or writes storage.
 */
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace BelbeRio.Settings
{
    /// <summary>
    /// Works only as a namespace for constants: it has no members other than const strings and is
    /// never meant to hold data. Because const values are copied into callers at compile time, any
    /// assembly that references a changed value must be rebuilt to see it. Changing a value also
    /// means data already saved under the old text is no longer found under the new one.
    /// </summary>
    public class RegistrySettings
    {
        #region REG SETTING
        /// <summary>
        /// A base phone-number name plus one variant per region suffix (_us, _uk, _au, _de, _fr).
        /// All six strings differ, so a number kept for one region never overwrites another's.
        /// </summary>
        public const string REG_PHONE_NO = "PhNo";
        public const string REG_PHONE_NO_US = "PhNo_us";
        public const string REG_PHONE_NO_UK = "PhNo_uk";
        public const string REG_PHONE_NO_AU = "PhNo_au";
        public const string REG_PHONE_NO_DE = "PhNo_de";
        public const string REG_PHONE_NO_FR = "PhNo_fr";
        //added new key for Phone number in OPT.1 Pop-up
        public const string REG_PHONE_NOINAPP = "PhNo_INAPP";
        /// <summary>
        /// Short values such as "cd" are used exactly as written; look them up in callers rather
        /// than assuming a meaning.
        /// </summary>
        public const string REG_X_CCODE = "cd";
        public const string REG_DELAY = "delay";
        public const string REG_AFINSTALL = "afterInstallUrl";
        /// <summary>
        /// Pairs with REG_AFINSTALL: one name holds the after-install address and this one holds a
        /// separate marker, so the two can be read and reset on their own.
        /// </summary>
        public const string REG_AFINSTALLFIRED = "affired";

        public const string REG_FIRE_AFINSTALL_PAGE = "rafinst";

        public const string REG_SHOWBKPOFFER = "cbkpoff";
        public const string REG_CTA = "cta";
        public const string REG_SHOWUNINS = "showunins";
        public const string REG_ISPHONEENABLED = "IsPhnEnb";

        public const string REG_AUTOLAUNCH = "autolaunch";
        public const string REG_AUTOSCAN = "autoscan";
        public const string REG_CLOSEONEXIT = "closeonexit";
        public const string REG_PLAYSOUND = "playsound";
        public const string REG_TURN_OFF_NOTIFY = "offnotify";

        public const string REG_COMPRESS = "scncomprs";
        public const string REG_UNKNOWN_FILE_TYPE_ = "unkfiletype";
        public const string REG_SKIPUAC = "skipuac";
        public const string REG_DOWNLOADURL = "downloadurl";
        public const string REG_RESTOREURL = "restoreurl";

        public const string REG_AUTORESTORE = "autorestore";
        public const string REG_AUTO_DRIVER_UPDATE = "autoDriverUpdate";

        /// <summary>
        /// Registry-scan and security-scan counts use two distinct names, so each scan type keeps
        /// its own last count.
        /// </summary>
        public const string REG_LSTREG_SCANCOUNT = "lstregscancount";
        public const string REG_LSTSEC_SCANCOUNT = "lstsecscancount";

        /// <summary>
        /// The stored text is "lstscanstat" even though the constant's name mentions cleaning;
        /// callers go by the string.
        /// </summary>
        public const string REG_LSTCLEANSTAT = "lstscanstat";

        /// <summary>
        /// The scan date and the clean date are separate values and can be updated on their own.
        /// </summary>
        public const string REG_LSTSCANDATE = "lstscandate";
        public const string REG_LSTCLEANDATE = "lstcleandate";

        public const string REG_COUNTRYCODE = "country";

        /// <summary>
        /// Driver-scan results: counts, date and status. These "last…" strings ("lastscandate",
        /// "lastscanstatus") differ from the "lst…" strings above, so driver results and
        /// registry-scan results never share a value.
        /// </summary>
        public const string REG_SCANDRIVER = "scandriver";
        public const string REG_OLDMISSINGDRIVERCOUNT = "oldmissingdrivercount";
        public const string REG_IGNOREDDRIVERCOUNT = "ignoreddrivercount";
        public const string REG_UPTODATEDRIVERCOUNT = "uptodatedrivercount";
        public const string REG_DEVICESSCANNED = "devicesscanned";
        public const string REG_LASTSCANDATE = "lastscandate";
        public const string REG_LASTSCANSTATUS = "lastscanstatus";
        public const string REG_LASTUPDATEDATE = "lastupdatedate";

        public const string REG_RESCAN = "rescan";
        public const string REG_NO_INTERNET_DRIVERUPDATE = "nointernetdrvrslt";

        /// <summary>
        /// Two separate names for the language, one for a code and one for an id, so both forms can
        /// be stored side by side.
        /// </summary>
        public const string REG_LANGCODE = "langcode";
        public const string REG_LANGID = "langid";

        #region Registry value

        //activation data reg.
        public const string REG_ACT_DATA = "data";

        //hardware details to install activation data reg.
        public const string REG_HARDWARE_DETAILS = "hdata";

        /// <summary>
        /// Sits beside the activation ("data") and hardware ("hdata") names; all three strings are
        /// distinct.
        /// </summary>
        public const string REG_OFFER_HISTORY = "ofdata";

        /// <summary>
        /// "reg" differs from REG_ASHINET_ACTIVATION's "regKey" further down, so the two never
        /// refer to the same value.
        /// </summary>
        public const string REG_ISREG = "reg";

        public const string REG_ISEXPIRED = "expired";

        public const string REG_SUPPURL = "supporturl";

        public const string REG_URLWEB = "weburl";

        /// <summary>
        /// The URL names in this group keep their mixed-case text ("PurchaseURL", "RenewURL",
        /// "RecURL"); callers must use the constants rather than retyping the strings.
        /// </summary>
        public const string REG_BUYNOW = "PurchaseURL";

        public const string REG_RENEWNOW = "RenewURL";

        public const string REG_EMAIL = "emailurl";

        public const string REG_IPADDRURL = "ipaddrurl";

        public const string REG_COUNTRYURL = "countryurl";

        public const string REG_PARAMURL = "paramurl";

        public const string REG_RECBUYNOW = "RecURL";

        public const string REG_DLLLIST = "dlllist";
        #endregion
        //utm_campaign for Google analytics
        public const string REG_UTMSOURCE = "utm_source";
        /// <summary>
        /// The utm_-prefixed names match the common campaign query-parameter names, so the same
        /// text can serve as both a stored name and a query key.
        /// </summary>
        public const string REG_UTMCAM = "utm_campaign";
        public const string REG_UTMMEDIUM = "utm_medium";
        public const string REG_UTMPUBLISHER = "utm_pubid";
        public const string REG_UTMAFFID = "affiliateid";
        //X cookie for web trends    
        public const string REG_PIXEL = "p";
        /// <summary>
        /// Very short names in this group ("at", "ctx", "va", "vb", "vc") must stay unique across
        /// the whole class; none of them repeats another constant's text.
        /// </summary>
        public const string REG_UTMXAT = "at";
        public const string REG_UTMXCONTEXT = "ctx";
        public const string REG_UTMXPLT = "plt";
        public const string REG_UTMXVAR1 = "va";
        public const string REG_UTMXLPID = "lpid";
        public const string REG_UTMXBTNID = "btnid";
        public const string REG_UTMXVAR2 = "vb";
        public const string REG_UTMXVAR3 = "vc";
        public const string REG_UTMXREFERURL = "referurl";

        //appinfo.cs
        public const string REG_RUNCAM = "runcam";
        /// <summary>
        /// "Run" counterparts of the campaign, source, publisher and pixel names, kept under their
        /// own distinct strings.
        /// </summary>
        public const string REG_RUNSOURCE = "runsrc";
        public const string REG_RUNPUBID = "runpub";
        public const string REG_RUNPIXEL = "runpixel";

        /// <summary>
        /// The backup-offer flags all start with "cbk", apart from REG_MSLOGO.
        /// </summary>
        public const string REG_BKPINSTALLED = "cbkp";
        public const string REG_BKPSIGNSUCCESS = "cbkpsign";
        public const string REG_BCKPBIN = "cbkbin";
        public const string REG_BKPDAYSIGNSHOWN = "cbkpsignshw";
        public const string REG_BKPDAYSHOWN = "cbkpshw";
        public const string REG_MSLOGO = "msl";

        public const string REG_TEMPOFFSHOW = "tempoff";
        //settings from server reg. value
        public const string REG_UPDATE_SETTINGS = "updtsett";
        public const string REG_SCAN_SETTINGS = "scnsett";
        public const string REG_POSTREGNIFIERSEEN = "postregngseen";
        public const string REG_AROVIEW = "aroview";
        public const string REG_BOARD_VENDOR_LOGO_IMAGE = "vendorLogo";
        public const string REG_BOARD_VENDOR_ANIMATED_PC = "vendorMachineAvi";

        //last scan & uninstall settings
        public const string REG_LAST_SCAN_SETTINGS = "lstscnsett";
        public const string REG_IGNORE_LIST = "ignorelst";
        public const string REG_SHIELD_SETTINGS = "shieldsett";

        public const string REG_NXTTOASTER = "nxttoastrep";
        //Notification key in reg
        public const string regnotificationkey = "regnotification";
        /// <summary>
        /// Short names prefixed with "x" or "ftc"; as with "cd", their content is set by callers.
        /// </summary>
        public const string REG_X_DATETIME = "xdt";
        public const string REG_X_IPADDRESS = "xip";
        public const string REG_X_FETCH = "ftc";
        public const string REG_IS_INSTALL_FONT = "isinstfont";
        public const string REG_EULA_URL = "eulaurl";
        //privacy url from localised cfg returned by CGI
        public const string REG_PRIVACY_POLICY_URL = "ppurl";
        public const string REG_CANCEL_POLICY_URL = "cancelurl";
        /// <summary>
        /// The value "regKey" is the stored name even though the constant's name is longer.
        /// </summary>
        public const string REG_ASHINET_ACTIVATION = "regKey";
        public const string REG_BAKUPDETAILS = "bakupDetails";

        public const string REG_SHOWIMPINSTDLG = "showii";

        //MSCLKID
        public const string REG_MSCLKID = "msclkid";
        //GCLID
        public const string REG_GCLID = "gclid";
        public const string REG_UTMXBASE = "bs";
        //added on 2-5-18
        public const string REG_DRIVER_DOWNLOAD_TIME = "ddtime";

        /// <summary>
        /// Policy Service to run bundled apps
        /// </summary>
        public const string REG_INSTALL_BUNDLE_APP = "instbndlapp";
        /// <summary>
        /// Per-app install flags that sit alongside the general REG_INSTALL_BUNDLE_APP flag, each
        /// under its own name.
        /// </summary>
        public const string REG_INSTALL_AVAST_APP = "instavast";
        public const string REG_INSTALL_WEBDISCOVER_APP = "instwdsc";
        /// <summary>
        /// Reg Key to hold SSL protocol 
        /// </summary>
        public const string REG_SECUREPROTOCOLS = "SecureProtocols";
        /// <summary>
        /// Separate hide flags for the after-install page, the after-uninstall page and one GUI, so
        /// each can be turned on or off alone.
        /// </summary>
        public const string REG_HIDE_AFTER_INSTALL_PAGE = "hdinstpg";
        public const string REG_HIDE_AFTER_UNINSTALL_PAGE = "hdunistpg";
        public const string REG_HIDE_NON_COMPLIANT_GUI = "hdncmpgui";
        public const string REG_SHOW_PPINAG = "ppinag";
        public const string REG_PLANDETAILS = "plandtls";
        public const string REG_IEVERSION = "iever";

        /// <summary>
        /// Adding for server key with key: bdlinstm (bundle installed time)
        /// </summary>
        public const string REG_BUNDLE_INSTALL_TIME = "bdlinstm";
        /// <summary>
        /// More per-app install flags of the same kind as REG_INSTALL_BUNDLE_APP.
        /// </summary>
        public const string REG_INSTALL_ITL_TS_APP = "institlts";
        public const string REG_INSTALL_BIT_SAFEANTI_MLWR_APP = "instbtmlwr";
        public const string REG_INSTALL_BIT_WIN_GUARDIAN_APP = "instbtwingrdn";

        /// <summary>
        /// Is Trial Registration Activated - 1 Year trial
        /// </summary>
        public const string REG_IS_TRIAL_REGISTER_ACTIVATED = "istrialactiv";

        #endregion
    }
}
