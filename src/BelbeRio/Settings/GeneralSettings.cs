/*
 * Loads and saves the application's settings, mostly as registry values. Simple flags and folder
 * paths are kept as DWORD or string values. The update, driver and last-scan objects are stored as
 * binary values turned into bytes by ControlExtensions, and the scan-type list is kept as an XML
 * file under the settings path. Each Get method fills the public properties or objects that the
 * matching Set method later writes back. GetAllSettings runs the loaders in a fixed order. Every
 * method catches and logs its own exceptions instead of throwing, so callers learn of failure only
 * through the returned bool or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Win32;
using BelbeRio.Utility;
using BelbeRio.Base;
using System.Windows.Forms;
using System.Management;
using ICSharpCode.SharpZipLib;

namespace BelbeRio.Settings
{
    public  partial class GeneralSettings
	{
        #region Private Members
        private LanguageSettings _CurrentLanguage;
        private List<LanguageSettings> _LsLanguageSettings;
        /// <summary>
        /// Holds the retry option currently picked from _LsRetryDownloadSettings.
        /// </summary>
        private RetrydownloadSettings _iCurrentRetrySett;
        /// <summary>
        /// Offset of the stored retry count from the lowest offered option (3), worked out in
        /// LoadNetworkSettings.
        /// </summary>
        private int _iRetryDwnload;
        private List<RetrydownloadSettings> _LsRetryDownloadSettings;
        #endregion
        #region Public Members
        public List<Scan_Type_Results> LsScanSettings { get; set; }
		public bool AutoLaunch { get; set; }
		public bool AutoUpdate { get; set; }
		public bool AutoScan { get; set; }
		/// <summary>
		/// Read from and written to the per-user registry hive, unlike the other flags, which use
		/// the common key.
		/// </summary>
		public bool  SkipUAC { get; set; }
		/// <summary>
		/// Kept in the registry under the value name "DoNotCloseToTray", not under its own name.
		/// </summary>
		public bool CloseOnExist { get; set; }
		public bool ScanCompressFile { get; set; }
		public bool UnknownFileType { get; set; }
		public bool ScanRegistry { get; set; }
		public bool ScanStartup { get; set; }
        public bool ScanSecurity { get; set; }
        public bool ScanDriver { get; set; }
        public bool PlaySound { get; set; }
		public bool TurnOffNotification { get; set; }
        public int LangID { get; set; }
		public string LangAbv { get; set; }
        /// <summary>
        /// Filled by GetDriverSettings from the registry, or from
        /// GlobalObjects.GetDriverDownloadFolderDir() when the value is absent.
        /// </summary>
        public string urlDriverDownloadFolder { get; set; }
        public string urlDriverBackupFolder { get; set; }
        public bool  AutoRestorePoint { get; set; }
        /// <summary>
        /// These three flags are separate from the same-named flags on ocDriverSetting;
        /// GetDriverSettingsDetails sets only the ones on ocDriverSetting.
        /// </summary>
        public bool AccelerateDownload { get; set; }
        public bool AutoDriverUpdate { get; set; }
        public bool CreateFullDrivers { get; set; }
        public LanguageSettings CurrentLanguage { get { return _CurrentLanguage; } set { _CurrentLanguage = value; } }
		public List<LanguageSettings> LsLanguageSettings { get { return _LsLanguageSettings; } set { _LsLanguageSettings = value; } }
        public RetrydownloadSettings iCurrentRetrySett { get { return _iCurrentRetrySett; } set { _iCurrentRetrySett = value; } }
        public int iRetryDwnload { get { return _iRetryDwnload; } set { _iRetryDwnload = value; } }
        public List<RetrydownloadSettings> LsRetryDownloadSettings { get { return _LsRetryDownloadSettings; } set { _LsRetryDownloadSettings = value; } }
		/// <summary>
		/// GetUpdateSettings sets this to null first and then to the stored or default object, so
		/// it stays null only if the registry read itself throws.
		/// </summary>
		public cUpdateSettings oUpdateSettings;
        public cDriverSetting ocDriverSetting;
        #endregion
        #region Constructor 
        /// <summary>
        /// The collections are created before LoadNetworkSettings, because that method adds entries
        /// to LsRetryDownloadSettings. Registry values are not read here; GetAllSettings does that.
        /// </summary>
        public GeneralSettings()
		{	
            CurrentLanguage = new LanguageSettings();
			LsLanguageSettings = new List<LanguageSettings>();
			oUpdateSettings = new cUpdateSettings();
			LsRetryDownloadSettings = new List<RetrydownloadSettings>();
            ocDriverSetting = new cDriverSetting();
            LoadNetworkSettings();
        }
		#endregion
		#region Methods-Public
		/// <summary>
		/// Load All the General Settings 
		/// </summary>
		public void GetAllSettings()
		{
            // Order matters: GetLastScanDetails also updates GlobalObjects.ulLastScanTotalIssue,
            // and LoadScanSettings both rebuilds LsScanSettings and reads ScanDriver. Each loader
            // catches its own errors, so a failure in one does not stop the ones after it.
            try
            {
                // Result
                GetLastScanDetails();
                // set All General Settings
                GetGeneralSettings();
                GetDriverSettings();
                GetDriverSettingsDetails();
                // Set Update Settings
                GetUpdateSettings();
                LoadScanSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetAllSettings", ex);
            }
		}
		/// <summary>
        ///  Load All Network related things here 
        /// </summary>
        public void LoadNetworkSettings()
        {
            try
            {
                // The retry options are added only when a global settings instance already exists,
                // because the offset below is read from that instance's update settings and not
                // from this object's. Otherwise the list stays empty and iRetryDwnload stays 0.
                if (GlobalObjects.GENERAL_SETTINGS!=null)
                {
                    // Five options, for 3 to 7 retries, each labelled with the localized format
                    // string "i400f" filled with its count.
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 3, retryText = string.Format(StringLoader.GetString("i400f"), 3) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 4, retryText = string.Format(StringLoader.GetString("i400f"), 4) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 5, retryText = string.Format(StringLoader.GetString("i400f"), 5) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 6, retryText = string.Format(StringLoader.GetString("i400f"), 6) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 7, retryText = string.Format(StringLoader.GetString("i400f"), 7) });
                    // Subtracting 3 makes the offset match the list position: a stored
                    // m_FailedRetry of 5 gives 2, the position of the 5-retry entry.
                    iRetryDwnload=GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.m_FailedRetry-3;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error While Loading Network Settingss", ex);
            }
        }
		/// <summary>
		///  Load All ScanSettings 
		/// </summary>
        public bool LoadScanSettings()
		{	
            // The result is the deserializer's own success flag. An exception leaves it false and
            // leaves LsScanSettings and ScanDriver unchanged.
            bool bReturn=false;
            try
            {
                List<Scan_Type_Results> lstScanSettings = new List<Scan_Type_Results>();
                // The list is passed by ref so the deserializer can replace it.
                // GetAppPathSettingsPath() names the XML file that SetScanSettings writes.
                bReturn = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<Scan_Type_Results>>(ref lstScanSettings, GlobalObjects.GetAppPathSettingsPath());
                // LsScanSettings gets a fresh copy, so it shares no list instance with the
                // deserializer.
                LsScanSettings = new List<Scan_Type_Results>(lstScanSettings);
                lstScanSettings = null;
                // Defaults to 1, so driver scanning is on when the value has never been saved. Any
                // non-zero DWORD counts as true.
                ScanDriver = Convert.ToBoolean( GlobalObjects.GetCommonRegValue<int>("ScanDriver",1));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error While Loading Scan Settings", ex);
            }
            return bReturn;
		}
		/// <summary>
		///  Get Update Setting 
		/// </summary>
		/// <returns></returns>
        public bool GetUpdateSettings()
		{
			bool bReturn = false;
			// Clearing the field first means that bytes which are missing or fail to deserialize
			// both end up in the default branch below.
			oUpdateSettings = null;
			try
			{
                byte[] bytes = GlobalObjects.GetCommonRegValue<byte[]>("UpdateSettings", null);
                if (bytes != null)
                {
                    try
                    {
                        // A deserialization failure is logged here and not rethrown, so the
                        // defaults are still applied and the method still returns true.
                        oUpdateSettings = (cUpdateSettings)ControlExtensions.ByteArrayToObject(bytes);
                    }
                    catch(Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("ControlExtensions.ByteArrayToObject()", ex);
                    }
                }
				// Defaults: no auto update, no manual proxy, auto-detected proxy settings on,
				// empty credentials and address, and port 0.
				if (oUpdateSettings == null)
				{
					oUpdateSettings = new cUpdateSettings();
					oUpdateSettings.AutoUpdate = false;
					oUpdateSettings.AutoDetectIESettings = true;
					oUpdateSettings.UseProxy = false;
					oUpdateSettings.UserName= oUpdateSettings.Passoword = oUpdateSettings.IPAddress = string.Empty;
					oUpdateSettings.Port = 0;
				}
				// True whenever a usable object was left in oUpdateSettings, either stored or
				// default. Only a failure of the registry read itself leaves it false.
				bReturn = true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.ByteArrayToObject()", ex);
			}
			return bReturn;
		}
		
		/// <summary>
        /// Save the Update Settings
		/// </summary>
		/// <returns></returns>
		public bool SetUpdateSettings(cUpdateSettings oUpdateSettings)
		{
			bool bReturn = false;
			try
			{
                // A null argument writes nothing and returns false. Note that the parameter hides
                // the field, so the field oUpdateSettings is not changed by a save.
                if (oUpdateSettings == null)
                    return bReturn;
                byte[] settingData = ControlExtensions.ObjectToByteArray(oUpdateSettings);
                GlobalObjects.SetCommonRegValue("UpdateSettings", settingData, RegistryValueKind.Binary);
				bReturn = true;
			}
			catch(Exception ex)
			{
				GlobalObjects.AppLogger.LogException("SetScanSettings",ex);
			}
			return bReturn;
		}
        /// <summary>
        /// Save Scan Settings 
        /// </summary>
        /// <param name="lsSettings"></param>
        /// <returns></returns>
        public bool SetScanSettings(List<Scan_Type_Results> lsSettings)
        {
            bool bReturn = false;
            try
            {
                //Registry
                GlobalObjects.SetCommonRegValue("ScanDriver", Convert.ToInt32(ScanDriver), RegistryValueKind.DWord);
                // The final true is passed through to the serializer together with the settings
                // path shared with LoadScanSettings.
                bReturn = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<Scan_Type_Results>>(lsSettings, GlobalObjects.GetAppPathSettingsPath(),true);
                // Reloading after a successful save makes LsScanSettings a copy of what is now in
                // the file. It also rereads ScanDriver from the registry.
                if(bReturn)
                    LoadScanSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetScanSettings()", ex);
            }
            return bReturn;
        }

		#endregion

		#region Methods-Private

        /// <summary>
        /// Always returns an object: a default cLastScanSettings when nothing is stored or
        /// deserialization throws, otherwise the stored one.
        /// </summary>
        public cLastScanSettings GetLastScanDetails()
        {
            cLastScanSettings oLastScanDetails = new cLastScanSettings();
            try
            {
                byte[] bytes;
                // The value is read as a byte array and then checked with as, so a missing value,
                // with its null default, skips deserialization.
                Object settingData = GlobalObjects.GetCommonRegValue<byte[]>("LastScanDetails", null);
                bytes = settingData as byte[];
                if (bytes != null)
                {
                    oLastScanDetails = (cLastScanSettings)ControlExtensions.ByteArrayToObject(bytes);
                }
                // Publishes the total error count globally as a side effect. If deserialization
                // throws, this line is skipped and the global keeps its previous value.
                GlobalObjects.ulLastScanTotalIssue = (ulong)oLastScanDetails.TotalErrorCount;
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetLastScanDetails()", ex);
            }
            return oLastScanDetails;
        }

        /// <summary>
        /// Save the Last Scan Details
        /// </summary>
        /// <returns></returns>
        public bool SetLastScanDetails(cLastScanSettings oLastScanDetails)
        {
            bool bReturn = false;
            try
            {
                // A null argument leaves the registry untouched and returns false.
                if (oLastScanDetails != null)
                {
                    byte[] settingData;
                    settingData = ControlExtensions.ObjectToByteArray(oLastScanDetails);
                    GlobalObjects.SetCommonRegValue("LastScanDetails", settingData, RegistryValueKind.Binary);
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetLastScanDetails()", ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Returns the highest issue percentage of the last scan and its total error count
        /// </summary>
        public int GetTotalIssuesFound(out int IssueCount)
        {
            cLastScanSettings oScanSetting = null;
            // Set before the try, so IssueCount is 0 and not unassigned when reading fails.
            IssueCount = 0;
            try
            {
                
                oScanSetting = GetLastScanDetails();
                IssueCount = oScanSetting.TotalErrorCount;
                // The list holds only DriverPercent, so Max returns that value: DriverPercent 40
                // gives 40. Adding more percentages to the list makes the highest one win.
                return new List<int>
				{
					oScanSetting.DriverPercent
				}.Max();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetTotalIssuesFound()", ex);
            }
            finally
            {
                oScanSetting = null;
            }
            // Reached only after an exception; both the result and IssueCount are then 0.
            return 0;
        }

        /// <summary>
        /// GetDriverSettings 
        /// </summary>
        /// <returns></returns>
        public bool GetDriverSettings()
        {
            // Never set to true, so the result is false whether or not the reads succeed. Callers
            // cannot use it to detect failure.
            bool breturn=false;
            try
            {
                // Defaults to 1: a restore point is created when the value has never been saved.
                AutoRestorePoint = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("AutoRestorePoint", 1));
                // When the value is missing, the default folders come from GlobalObjects helpers,
                // so they are worked out again on each load until a value is saved.
                urlDriverBackupFolder = GlobalObjects.GetCommonRegValue<string>("urlDriverBackupFolder", GlobalObjects.GetDriverBackupStoreDir());
                urlDriverDownloadFolder = GlobalObjects.GetCommonRegValue<string>("urlDriverDownloadFolder", GlobalObjects.GetDriverDownloadFolderDir());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetDriverSettings", ex);
            }
            return breturn;
        }

        /// <summary>
        /// SetDriverSettings
        /// </summary>
        /// <returns></returns>
        public bool SetDriverSettings()
        {
            bool bResult = false;
            try
            {
                GlobalObjects.SetCommonRegValue("urlDriverDownloadFolder", urlDriverDownloadFolder, RegistryValueKind.String);
                GlobalObjects.SetCommonRegValue("urlDriverBackupFolder", urlDriverBackupFolder, RegistryValueKind.String);
                GlobalObjects.SetCommonRegValue("AutoRestorePoint", Convert.ToInt32(AutoRestorePoint), RegistryValueKind.DWord);
                bResult = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetDriverSettings", ex);
            }
            return bResult;
        }

        /// <summary>
        /// GetDriverSettingsDetails
        /// </summary>
        /// <returns></returns>
        public bool GetDriverSettingsDetails()
        {
            bool bReturn = false;
            // Cleared first, as in GetUpdateSettings, so missing or corrupt bytes fall through to
            // the defaults below.
            ocDriverSetting = null;
            try
            {
                //Get cDriverSetting class from registry, otherwise configure the defaults
                byte[] objBytes = GlobalObjects.GetCommonRegValue<byte[]>("cDriverSetting", null);
                if (objBytes != null)
                {
                    try
                    {
                        ocDriverSetting = (cDriverSetting)ControlExtensions.ByteArrayToObject(objBytes);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("ControlExtensions.ByteArrayToObject()", ex);
                    }
                }
                if (ocDriverSetting == null)
                {
                    ocDriverSetting = new cDriverSetting();
                    // Defaults depend on the licence: all three flags are true only when RegStatus
                    // is Registered, and false for any other status.
                    ocDriverSetting.AccelerateDownload = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? true : false;
                    ocDriverSetting.AutoDriverUpdate = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? true : false;
                    ocDriverSetting.CreateFullDrivers = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? true : false;
                }
                // True when ocDriverSetting ends up holding either the stored object or the
                // defaults.
                bReturn = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ControlExtensions.ByteArrayToObject()", ex);
            }
            return bReturn;
        }

        /// <summary>
		/// SetDriverSettings
		/// </summary>
		/// <returns></returns>
        public bool SetDriverSettings(cDriverSetting ocDriverSetting)
        {
            bool bReturn = false;
            try
            {
                // A null argument writes nothing and returns false. The parameter hides the field
                // of the same name, which is left unchanged.
                if (ocDriverSetting == null)
                    return bReturn;
                byte[] settingData = ControlExtensions.ObjectToByteArray(ocDriverSetting);
                GlobalObjects.SetCommonRegValue("cDriverSetting", settingData, RegistryValueKind.Binary);
                bReturn = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetScanSettings", ex);
            }
            return bReturn;
        }
		

		/// <summary>
		/// Get Settings From Registry 
		/// </summary>
		/// <returns></returns>
		public bool GetGeneralSettings()
		{
			// Never set to true, so the result is false even when every value was read.
			bool bReturn=false;
			try
			{
				// Each flag is stored as a DWORD. Convert.ToBoolean turns 0 into false and
				// anything else into true, and the second argument is the default used when the
				// value is missing.
				AutoLaunch =  Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("AutoLaunch", 1));
				AutoScan = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("AutoScan", 0));
                SkipUAC = Convert.ToBoolean(GlobalObjects.GetUserRegValue<int>("SkipUAC", 1));
                CloseOnExist = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("DoNotCloseToTray", 0));
                ScanCompressFile = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("ScanCompressFile", 0));
                UnknownFileType = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("UnknownFileType", 0));
                PlaySound = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("PlaySound", 1));
                TurnOffNotification = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>("TurnOffNotification", 0));
                // LangID and LangAbv hold only what was read. SetGeneralSettings saves the
                // language from CurrentLanguage instead, so changing these two properties has no
                // effect on a save.
                LangID = GlobalObjects.GetCommonRegValue<int>("LangID", 33);
                LangAbv =GlobalObjects.GetCommonRegValue<string>("LangABV", "En");
			}
			catch(Exception ex)
			{
                GlobalObjects.AppLogger.LogException("GetGeneralSettings", ex);
			}
			return bReturn;
		}

		/// <summary>
		/// SetGeneralSettings : Set the General Settings of the  Application Ixnolia Driver Updater
		/// </summary>
		/// <returns></returns>
		public bool SetGeneralSettings()
		{
			bool bReturn = false;
            try
            {
                // The property values are written back under the same names and hives that
                // GetGeneralSettings reads, including SkipUAC in the user hive and CloseOnExist as
                // "DoNotCloseToTray".
                GlobalObjects.SetCommonRegValue("AutoLaunch", Convert.ToInt32(AutoLaunch), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("AutoScan", Convert.ToInt32(AutoScan), RegistryValueKind.DWord);
                GlobalObjects.SetUserRegValue("SkipUAC", Convert.ToInt32(SkipUAC), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("DoNotCloseToTray", Convert.ToInt32(CloseOnExist), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("ScanCompressFile", Convert.ToInt32(ScanCompressFile), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("UnknownFileType", Convert.ToInt32(UnknownFileType), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("PlaySound", Convert.ToInt32(PlaySound), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue("TurnOffNotification", Convert.ToInt32(TurnOffNotification), RegistryValueKind.DWord);
                // The language is taken from CurrentLanguage, so CurrentLanguage must be set
                // before calling, or the values of the default-constructed LanguageSettings are
                // written.
                GlobalObjects.SetCommonRegValue("LangABV", CurrentLanguage.ShortNameAbv, RegistryValueKind.String);
                GlobalObjects.SetCommonRegValue("LangID", Convert.ToInt32(CurrentLanguage.eLangId), RegistryValueKind.DWord); 
                // Writes LangABV a second time, under the key path from GetCommonVARAppDataKey.
                // Registry.SetValue creates that key when it does not exist.
                Registry.SetValue(GlobalObjects.GetCommonVARAppDataKey(), "LangABV", CurrentLanguage.ShortNameAbv, RegistryValueKind.String); 
                bReturn = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetGeneralSettings", ex);
            }
			return bReturn;
		}

		/// <summary>
		/// LoadProxySettings 
		/// </summary>
		/// <returns></returns>
		public IWebProxy LoadProxySettings()
		{	
			IWebProxy ServerProxySettings = null;
			try
			{
				// Reloads the update settings first, so the proxy reflects what is saved now and
				// not an earlier copy.
				GetUpdateSettings();
				// With auto-detect off, a manual proxy is built from the saved address and port.
				// Credentials are attached only when UseAuthenication is set.
				if(!oUpdateSettings.AutoDetectIESettings)
				{
					ServerProxySettings = new WebProxy(oUpdateSettings.IPAddress, oUpdateSettings.Port);
					if(oUpdateSettings.UseAuthenication)
					{
						NetworkCredential myProxyCredentials = new NetworkCredential(oUpdateSettings.UserName, oUpdateSettings.Passoword);
						ServerProxySettings.Credentials = myProxyCredentials;
					}
				}
				else
				{
					// With auto-detect on, the system proxy is used only when the default proxy
					// has a non-empty address. Otherwise null is returned, so no proxy is applied.
					if (WebProxy.GetDefaultProxy()!=null && WebProxy.GetDefaultProxy().Address!=null && !string.IsNullOrEmpty(WebProxy.GetDefaultProxy().Address.AbsoluteUri))
					{
						ServerProxySettings = WebRequest.GetSystemWebProxy();
					}
					else
					{
						GlobalObjects.AppLogger.WriteLogVerbose("Unable to Load the Proxy Settings");
                        ServerProxySettings=null;
					}
				}
			}
			catch(Exception ex)
			{
                GlobalObjects.AppLogger.LogException("GetGeneralSettings", ex);
			}
			// Also null after any exception.
			return ServerProxySettings;
		}

        /// <summary>
        /// Rebuilds the scan status from separate registry values, each defaulting to 0 or null
        /// when missing. Null is returned only when a read or conversion throws.
        /// </summary>
        public ScanStatus GetLastScanStaus()
        {
            try
            {
                return new ScanStatus
                {
                    OldMissingDrivers = GlobalObjects.GetCommonRegValue<int>("OldMissingDrivers", 0),
                    IgnoredDrivers = GlobalObjects.GetCommonRegValue<int>("IgnoredDrivers", 0),
                    UpToDateDrivers = GlobalObjects.GetCommonRegValue<int>("UpToDateDrivers", 0),
                    DevicesScanned = GlobalObjects.GetCommonRegValue<int>("DevicesScanned", 0),
                    ScanDate = ControlExtensions.GetStringToDateTime( GlobalObjects.GetCommonRegValue<string>("ScanDate", null)),
                    DriverUpdateStatus = (cEnumsAll.DriverUpdateStatus)GlobalObjects.GetCommonRegValue<int>("DriverUpdateStatus", 0),
                    UpdateDate = ControlExtensions.GetStringToDateTime(GlobalObjects.GetCommonRegValue<string>("UpdateDate", null)),
                    Rescan = GlobalObjects.GetCommonRegValue<int>("Rescan", 0)
                };
               
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetLastScanStaus", ex);
            }
            return null;
        }

        public bool SetLastScanStatus(ScanStatus scanStatus)
        {
            bool breturn;
            try
            {
                if (scanStatus != null)
                {
                    // The dates are turned into strings before any value is written, in the form
                    // GetStringToDateTime reads back.
                    string ScanDateTime=scanStatus.ScanDate.GetNullDateTimeToString();
                    string UpdateDateTime = scanStatus.UpdateDate.GetNullDateTimeToString();
                    GlobalObjects.SetCommonRegValue("OldMissingDrivers", scanStatus.OldMissingDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue("IgnoredDrivers", scanStatus.IgnoredDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue("UpToDateDrivers", scanStatus.UpToDateDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue("DevicesScanned", scanStatus.DevicesScanned, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue("ScanDate",ScanDateTime , RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue("DriverUpdateStatus", (int)scanStatus.DriverUpdateStatus, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue("UpdateDate", UpdateDateTime, RegistryValueKind.String);
                    // The same eight value names as in GetLastScanStaus, so a save followed by a
                    // load round-trips the status.
                    GlobalObjects.SetCommonRegValue("Rescan", scanStatus.Rescan, RegistryValueKind.DWord);
                    
                }
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetLastScanStaus", ex);
            }
            // Set after the try, so the method returns true for a null argument and after a caught
            // exception as well as on success.
            breturn = true;
            return breturn;
        }
		#endregion
	}
}
