#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Configuration;
using Microsoft.Win32;
using BelbeRio.Base;
using BelbeRio.Utility;
#endregion

namespace BelbeRio.Upgrader
{
    public class UpgradeManager
    {
        #region Event Declaration

        public delegate void delCheckUpgradeInitiated(bool bResult);
        public delegate void delCheckUpdateCompleted(bool bResult);
        public delegate void delTotalUpdatedDownloadInitiated(int updateCount);
        public delegate void delTotalUpdatedDownloadProgress(cProgressArgs CurrProgress);
        public delegate void delTotalUpdatedDownloadCompleted(bool bSuccess);
        public delegate void delUpdateInstallInitated();
        public delegate void delUpdateInstallComplete(bool bSucess);

        public event delCheckUpgradeInitiated CheckUpgradeInitiated;
        public event delCheckUpdateCompleted CheckUpgradeCompleted;
        public event delTotalUpdatedDownloadInitiated TotalDownloadInitiated;
        public event delTotalUpdatedDownloadProgress TotalDownloadProgress;
        public event delTotalUpdatedDownloadCompleted TotalDownloadComplete;
        public event DownloadManager.delDownloadInitiated DownloadInitiated;
        public event DownloadManager.delDownloadProgress DownloadProgress;
        public event DownloadManager.delDownloadCompleted DownloadCompleted;
        public event delUpdateInstallInitated InstallInitiated;
        public event delUpdateInstallComplete InstallComplete;

        #endregion

        #region Variables and Properties

        public List<cUpgrade> LsUpdatesToDownload;
        public DownloadManager fileDownloader;
        private bool _StopDownload, _PauseDownload;
        public cNotifyInfo oNotifyConfig;

        public bool StopDownload
        {
            get { return _StopDownload; }
            set { _StopDownload = value; fileDownloader.StopDownload = value; }
        }
        public bool PauseDownload
        {
            get { return _PauseDownload; }
            set { _PauseDownload = value; fileDownloader.PauseDownload = value; }
        }
      
        #endregion

        #region Constructor, EventFired

        public UpgradeManager()
        {
            LsUpdatesToDownload = new List<cUpgrade>();
            fileDownloader = new DownloadManager();
            fileDownloader.DownloadInitiated += new DownloadManager.delDownloadInitiated(fileDownloader_DownloadInitiated);
            fileDownloader.DownloadProgress += new DownloadManager.delDownloadProgress(fileDownloader_DownloadProgress);
            fileDownloader.DownloadCompleted += new DownloadManager.delDownloadCompleted(fileDownloader_DownloadCompleted);
        }

        private void fileDownloader_DownloadCompleted(cUpgrade oUpdate, eDownloadStatus DownloadStatus)
        {
            if (DownloadCompleted != null)
            {
                DownloadCompleted(oUpdate, DownloadStatus);
            }
        }

        private void fileDownloader_DownloadProgress(long totalFileSize, long downloadFileSize)
        {
            if (DownloadProgress != null)
            {
                DownloadProgress(totalFileSize, downloadFileSize);
            }
        }

        private void fileDownloader_DownloadInitiated(cUpgrade oUpdate)
        {
            if (DownloadInitiated != null)
            {
                DownloadInitiated(oUpdate);
            }
        }

        #endregion

        #region Actual Logic, Checking And Downloading Updates

        /// <summary>
        /// List of urls to get the actual upgrade list
        /// </summary>
        public List<string> GetUpdateUrlList()
        {
            List<string> lsUrls = null;
            try
            {
                lsUrls = new List<string>();
                if (ConfigurationManager.AppSettings.HasKeys())
                {
                    int iCount = Convert.ToInt32(GlobalObjects.GetKeyFromConfig<int>(CONSTANTS.STR_UPDATE_COUNT));
                    for (int i = 1; i <= iCount; i++)
                    {
                        string url = GlobalObjects.GetKeyFromConfig<string>(CONSTANTS.STR_UPDATE_URL_PREFIX + i);
                        if (Environment.OSVersion.Version.Major == 6 & Environment.OSVersion.Version.Minor == 1)
                        {
                            url = url.Replace(CONSTANTS.STR_OS_PRE_WIN7_REPLACE_URL, CONSTANTS.STR_OS_PRE_WIN7_URL);
                        }
                        lsUrls.Add(url);
                    }
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeFile.GetUpdateUrlList.", oEx);
            }
            return lsUrls;
        }

        /// <summary>
        /// Checks for the upgreades from web and downloads if exists and returns the upgrade status.
        /// </summary>
        public eUpgradeStats CheckForUpdates(bool bRaiseEvents = true, bool checkforActAlso = true)
        {
            eUpgradeStats enResult = eUpgradeStats.UptoDate;
            try
            {
                //Reset the stop and pause flags when a new check upgrades are called
                StopDownload = PauseDownload = false;
               
                List<string> lsUrls = GetUpdateUrlList();
                string strWebContent = string.Empty;
                foreach (string url in lsUrls)
                {
                    if (fileDownloader.DownloadWebPage(url, out strWebContent))
                        break;
                }
                if (string.IsNullOrEmpty(strWebContent))
                    return enResult;
                //parse the xml and fill the xml into the cUpgrade object.
                strWebContent = GlobalObjects.oHelper.ContentParser(strWebContent);
                GlobalObjects.AppLogger.WriteToFile(strWebContent, GlobalObjects.GetUpdateXMlPath(), false);

                cUpgradeDetails oUpgradeDetails = null;
                List<cUpgrade> lsUpgradeResult = null;
                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oUpgradeDetails, GlobalObjects.GetUpdateXMlPath()))
                    return eUpgradeStats.ErrorOccured;
                lsUpgradeResult = oUpgradeDetails.LsUpdates;
                oNotifyConfig = oUpgradeDetails.NotifyConfig;
                //if the upgrade is there then only go for downloading and the following logic
                cUpgrade oAppUpdate = (from cUpgrade x in lsUpgradeResult
                                       where x.UpdateType == eUpgradeType.ApplicationUpdate || x.UpdateType == eUpgradeType.AppMandatoryUpdate || x.UpdateType == eUpgradeType.AppOpenInUrl
                                       select x).FirstOrDefault();
                if (oAppUpdate != null)
                {
                    Version oAppVersion = new Version(GlobalObjects.GetApplicationVersion());
                    if ((new Version(string.IsNullOrEmpty(oAppUpdate.UpdateVersion) ? "0.0.0.0" : oAppUpdate.UpdateVersion) > oAppVersion)
                        && IsUpdateToShow(oAppUpdate))
                    {
                        oAppUpdate.LocalSavePath = Path.Combine(GlobalObjects.GetUpdateSavePath(), oAppUpdate.Key);
                        LsUpdatesToDownload.Add(oAppUpdate);
                        return eUpgradeStats.AppAvailable;
                    }
                }

                cUpgrade oDBVersion = (from cUpgrade x in lsUpgradeResult
                                       where x.UpdateType == eUpgradeType.DataBaseUpdate
                                       select x).FirstOrDefault();
                if (oDBVersion != null)
                {
                    //get the database version and compare it with the remote database to get the results 
                    cDataLoader oLoader = new cDataLoader();
                    int iVersion = oLoader.GetDatabaseVersion();
                    if (Convert.ToInt32(oDBVersion.UpdateVersion) > iVersion && IsUpdateToShow(oDBVersion))
                    {
                        //if app version upgrade is not available then we will show thte DB upgrade
                        oDBVersion.LocalSavePath = Path.Combine(GlobalObjects.GetUpdateSavePath(), oDBVersion.Key); ;
                        LsUpdatesToDownload.Add(oDBVersion);
                        enResult = eUpgradeStats.DBAvailable;
                    }
                }
                //save the notify object for later use
                cNotifyInfo oNotifyInfo = oUpgradeDetails.NotifyConfig;
                if (oNotifyInfo != null)
                {
                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(oNotifyInfo, GlobalObjects.GetAppPathNotificationPath(), true);
                }
                GetPhoneNumberfromWeb();
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.CheckForUpdates. ", oEx);
            }
            return enResult;
        }

        /// <summary>
        /// Checks whether the update is applicable for the current country and capping value
        /// </summary>
        private bool IsUpdateToShow(cUpgrade oUpgrade)
        {
            bool bResult = true;
            try
            {
                bResult = IsUpdateForCountry(oUpgrade);
                if (bResult)
                    bResult = IsUpdateForCapping(oUpgrade);
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("cUpgradeManager.IsUpdateToShow()", oEx);
            }
            return bResult;
        }

        /// <summary>
        /// Checks whether the upgrade is applicable for current country.
        /// </summary>
        private bool IsUpdateForCountry(cUpgrade oUpgrade)
        {
            bool bResult = true;
            try
            {
                //apply update only if the updating country list is there.
                if (oUpgrade.lstUpdateCountryList != null && oUpgrade.lstUpdateCountryList.Count > 0)
                {
                    string sCountryCode = GlobalObjects.GetCountryCode(false); //Get do not convert the code to the proper value.
                    if (string.IsNullOrEmpty(sCountryCode))
                        sCountryCode = GlobalObjects.GetCountryCodeForPrice(true);
                    bResult = (from string strCountry in oUpgrade.lstUpdateCountryList
                               where strCountry.Equals(sCountryCode, StringComparison.OrdinalIgnoreCase)
                               select strCountry).Count() > 0;
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("cUpgradeManager.IsUpdateForCountry()", oEx);
            }
            return bResult;
        }

        /// <summary>
        /// Checks whether the update is applicable for current distribution channel capping value.
        /// </summary>
        private bool IsUpdateForCapping(cUpgrade oUpgrade)
        {
            bool bResult = true;
            try
            {
                if (oUpgrade.oCapping != null && oUpgrade.oCapping.IsCapping)
                {
                    //instead of downloading the complete html page, we need to download the txt only to make download faster
                    DownloadManager oDownloader = null;
                    try
                    {
                        oDownloader = new DownloadManager();
                        bool bRes = false;
                        if (string.IsNullOrEmpty(oUpgrade.oCapping.CappingTXTURL))
                        {
                            bResult = false;
                        }
                        else
                        {
                            //get the date in yyyymmdd format with two digits for month and day.
                            string dtDateString = string.Format("{0}{1}{2}", DateTime.Now.Year, DateTime.Now.Month.ToString("d2"), DateTime.Now.Day.ToString("d2"));

                            string Url = string.Format(oUpgrade.oCapping.CappingTXTURL, dtDateString);
                            bRes = oDownloader.GetHttpStatusCode(Url) == HttpStatusCode.OK;
                        }
                        if (!bRes)
                        {
                            if (!string.IsNullOrEmpty(oUpgrade.oCapping.CappingURL) && !string.IsNullOrEmpty(oUpgrade.oCapping.StringToValidate))
                            {
                                string content = "";
                                oDownloader.DownloadWebPage(oUpgrade.oCapping.CappingURL, out content);
                                if (string.IsNullOrEmpty(content))
                                {
                                    bResult = false;
                                }
                                else
                                {
                                    string strippedText = GlobalObjects.StripHTML(content);
                                    if (oUpgrade.oCapping.IsExactString)
                                    {
                                        bResult = string.Equals(strippedText, oUpgrade.oCapping.StringToValidate, StringComparison.OrdinalIgnoreCase);
                                    }
                                    else
                                    {
                                        bResult = strippedText.ToLower().Contains(oUpgrade.oCapping.StringToValidate.ToLower());
                                    }
                                }
                            }
                            else
                            {
                                bResult = false;
                            }
                        }
                        else
                            bResult = false;
                    }
                    catch (Exception oEx)
                    {
                        GlobalObjects.AppLogger.LogException("Error occured", oEx);
                    }
                    finally
                    {
                        oDownloader = null;
                    }
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("UpgradeManager.IsUpdateForCapping", oEx);
            }
            return bResult;
        }

        /// <summary>
        /// Downloads all the upgrades available.
        /// </summary>
        public eDownloadStatus DownloadUpdates(bool verifyHash = false)
        {
            StopDownload = PauseDownload = false;
            if (LsUpdatesToDownload == null || LsUpdatesToDownload.Count == 0)
                return eDownloadStatus.Failed;

            if (TotalDownloadInitiated != null)
            {
                TotalDownloadInitiated(LsUpdatesToDownload.Count);
            }

            bool bAllDownloaded = true;
            LsUpdatesToDownload.ForEach(delegate(cUpgrade oUpdate)
            {
                try
                {
                    if (fileDownloader.DownloadResumableFile(oUpdate, true, verifyHash, false) != eDownloadStatus.Success)
                    {
                        bAllDownloaded = false;
                    }
                }
                catch (Exception ex)
                {
                    bAllDownloaded = false;
                    GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.DownloadUpdates", ex);
                }
            });
            return bAllDownloaded ? eDownloadStatus.Success : eDownloadStatus.Failed;
        }

        /// <summary>
        /// Installs all the updates.
        /// </summary>
        public bool InstallUpdates()
        {
            bool bRes = false;
            try
            {
                if (InstallInitiated != null)
                {
                    InstallInitiated();
                }

                LsUpdatesToDownload.ForEach(delegate(cUpgrade x)
                {
                    switch (x.UpdateType)
                    {
                        case eUpgradeType.AppMandatoryUpdate:
                        case eUpgradeType.ApplicationUpdate:
                        case eUpgradeType.AppOfferUpdate:
                            InstallApplicationUpdate(x);
                            break;
                        case eUpgradeType.AppOpenInUrl:
                            Process.Start(x.UpgradeUrl);
                            bRes = true;
                            break;
                        case eUpgradeType.DataBaseUpdate:
                            bRes = InstallDBUpdate(x);
                            break;
                        case eUpgradeType.OfferNotification:
                            bRes = true;
                            break;
                        case eUpgradeType.Phone:
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception occured", ex);
                bRes = false;
            }
            finally
            {
                if (InstallComplete != null)
                    InstallComplete(bRes);
            }

            return bRes;
        }

        public bool InstallUpdates(cUpgrade oUpgrade = null)
        {
            bool bRes = false;
            try
            {
                if (InstallInitiated != null)
                {
                    InstallInitiated();
                }

                (oUpgrade != null ? new List<cUpgrade> { oUpgrade } : LsUpdatesToDownload).ForEach(delegate(cUpgrade x)
                {
                    switch (x.UpdateType)
                    {
                        case eUpgradeType.AppMandatoryUpdate:
                        case eUpgradeType.ApplicationUpdate:
                        case eUpgradeType.AppOfferUpdate:
                            InstallApplicationUpdate(x);
                            break;
                        case eUpgradeType.AppOpenInUrl:
                            Process.Start(x.UpgradeUrl);
                            bRes = true;
                            break;
                        case eUpgradeType.DataBaseUpdate:
                            bRes = InstallDBUpdate(x);
                            break;
                        case eUpgradeType.OfferNotification:
                            bRes = true;
                            break;
                        case eUpgradeType.Phone:
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception occured", ex);
                bRes = false;
            }
            finally
            {
                if (InstallComplete != null)
                    InstallComplete(bRes);
            }

            return bRes;
        }

        /// <summary>
        /// Install the database update
        /// </summary>
        private bool InstallDBUpdate(cUpgrade oUpdate)
        {
            File.Copy(oUpdate.LocalSavePath, GlobalObjects.GetSecurityDBPath(), true);
            return true;
        }

        /// <summary>
        /// Installs the app update.
        /// </summary>
        public void InstallApplicationUpdate(cUpgrade oUpdate)
        {
            try
            {
                Process oProcess = new Process();
                oProcess.StartInfo.FileName = oUpdate.LocalSavePath;
                oProcess.StartInfo.Arguments = GlobalObjects.PrepaireExeParam(oUpdate.ExeParams);

                if (Environment.OSVersion.Version.Major > 5)
                {
                    oProcess.StartInfo.Verb = "runas";
                }
                oProcess.Start();

                //if the update is not offer update we need to kill the app after the 
                //spwan of the new update. because update depends on the app process deletion
                if (oUpdate.UpdateType != eUpgradeType.AppOfferUpdate)
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("UpgradeFile.InstallApplicationUpdate", oEx);
            }
        }

        #endregion

        #region Phone Number Setting
        
        /// <summary>
        /// Checks the web for the phone number and returns the phone number if available
        /// </summary>
        public string CheckPhoneNo(out bool bShowPhone)
        {
            string strPhone = string.Empty;
            bShowPhone = false;
            try
            {
                cUpgradeDetails oUpgradeDetails = null;
                cPhoneConfig oPhoneConfig = null;

                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oUpgradeDetails, GlobalObjects.GetUpdateXMlPath()))
                    return strPhone;

                if (oUpgradeDetails != null)
                {
                    oPhoneConfig = oUpgradeDetails.PhoneConfig;
                    if (oPhoneConfig == null)
                        return strPhone;
                    string sCurrentPhone = GlobalObjects.GetPhoneNo();
                    string sDefaultPhone = oPhoneConfig.DefaultPhone;
                    string sCurrentSource = GlobalObjects.GetUTMSource().ToLower();
                    string sCurrentCountry = GlobalObjects.GetCountryCodeForPrice(false);

                    // first checks the default phone
                    if (!string.IsNullOrEmpty(sDefaultPhone) && sCurrentPhone != sDefaultPhone)
                    {
                        strPhone = sDefaultPhone;
                    }

                    //check the source phones withthe current source
                    bool bPhoneFound = false;
                    if (oPhoneConfig.SourcePhones != null && oPhoneConfig.SourcePhones.Count > 0)
                    {
                        Phone oPhone = (from Phone x in oPhoneConfig.SourcePhones
                                        where x.sType.ToLower() == sCurrentSource
                                        select x).FirstOrDefault();
                        if (oPhone != null)
                        {
                            bShowPhone = oPhone.EnablePhone;
                            if (oPhone.phone != sCurrentPhone)
                            {
                                strPhone = oPhone.phone;
                                bPhoneFound = true;
                            }
                        }
                    }

                    //if no phone is there for source check the country phones.
                    if (!bPhoneFound && oPhoneConfig.CountryPhones != null && oPhoneConfig.CountryPhones.Count > 0)
                    {
                        //check the country phones within the country
                        Phone oPhone = (from Phone x in oPhoneConfig.CountryPhones
                                        where x.sType.ToLower() == sCurrentCountry
                                        select x).FirstOrDefault();
                        if (oPhone != null)
                        {
                            bShowPhone = oPhone.EnablePhone;
                            if (oPhone.phone != sCurrentPhone)
                            {
                                strPhone = oPhone.phone;
                                bPhoneFound = true;
                            }
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception occured.", oEx);
            }
            return strPhone;
        }

        #endregion

        #region Action Center Setting & Page

        /// <summary>
        /// Get the action center page data from web.
        /// </summary>
        public eDownloadStatus GetActionCenterDetailsfromWeb()
        {
            try
            {
                string sActUrl = GlobalObjects.GetKeyFromConfig<string>(CONSTANTS.STR_UPDATE_ACTCENTER_URL);
                string sActContent = string.Empty; 
                if (!fileDownloader.DownloadWebPage(sActUrl, out sActContent))
                    return eDownloadStatus.Failed;
                if (string.IsNullOrEmpty(sActContent))
                    return eDownloadStatus.Failed;
                //parse the xml and fill the xml into the cUpgrade object.
                sActContent = GlobalObjects.oHelper.ContentParser(sActContent);
                GlobalObjects.AppLogger.WriteToFile(sActContent, GlobalObjects.GetACTXMlPath(), false);
                return eDownloadStatus.Success;
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeFile.GetAppActionCenter ", oEx);
            }
            return eDownloadStatus.Failed;
        }

        /// <summary>
        /// Gets the downloaded Action Center Data
        /// </summary>
        public cActCenterDetails GetDownloadedActData()
        {
            cActCenterDetails oActCenterDetails = null;
            try
            {
                //check for the file existance and deserialize the xml
                if (File.Exists(GlobalObjects.GetACTXMlPath())
                    && GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cActCenterDetails>(ref oActCenterDetails, GlobalObjects.GetACTXMlPath()))
                {
                    return oActCenterDetails;
                }
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    if (GetActionCenterDetailsfromWeb() == eDownloadStatus.Success)
                    {
                        //deserialize the xml
                        GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cActCenterDetails>(ref oActCenterDetails, GlobalObjects.GetACTXMlPath());
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("UpgradeManager.GetDownloadedActData: action center details could not be downloaded.");
                    }
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("UpgradeManager.GetDownloadedActData: no internet connection available.");
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.GetDownloadedActData()", oEx);
            }
            return oActCenterDetails;
        }

        #endregion

        #region Phone Details

        /// <summary>
        /// Gets the phone number from the web
        /// </summary>
        public eDownloadStatus GetPhoneNumberfromWeb()
        {
            try
            {
                string sPhUrl = GlobalObjects.GetKeyFromConfig<string>(CONSTANTS.STR_UPDATE_PHONE_URL);
                string sPhContent = string.Empty;
                if (!fileDownloader.DownloadWebPage(sPhUrl, out sPhContent))
                    return eDownloadStatus.Failed;
                if (string.IsNullOrEmpty(sPhContent))
                    return eDownloadStatus.Failed;
                
                //save the content
                GlobalObjects.AppLogger.WriteToFile(sPhContent, GlobalObjects.GePhoneNoPath(), false);
                
                return eDownloadStatus.Success;
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.GetPhoneNumberfromWeb", oEx);
            }
            return eDownloadStatus.Failed;
        }

        #endregion

        #region Patch Application

        /// <summary>
        /// Patch the application with the settings from server.
        /// </summary>
        public void PatchApplication()
        {
            cUpgradeDetails oUpgradeDetails = null;
            try
            {
                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oUpgradeDetails, GlobalObjects.GetUpdateXMlPath()))
                    return;
                if (oUpgradeDetails.PatchConfig != null && oUpgradeDetails.PatchConfig.LSRegPatch != null
                    && oUpgradeDetails.PatchConfig.LSRegPatch.Count() > 0)
                {
                    oUpgradeDetails.PatchConfig.LSRegPatch.All(X =>
                        {
                            try
                            {
                                UpdateAppRegistry(X);
                            }
                            catch (Exception oEx)
                            {
                                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.PatchApplication", oEx);
                            }
                            return true;
                        });
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.PatchApplication", oEx);
            }
            finally
            {
                oUpgradeDetails = null;
            }
        }

        private void UpdateAppRegistry(cRegPatch oRegPatch)
        {
            RegistryKey key = null;
            try
            {
                RegistryExtensions.RegistryHiveType eType = oRegPatch.Is32BitView ? RegistryExtensions.RegistryHiveType.Bit32 : RegistryExtensions.RegistryHiveType.Bit64;
                key = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(oRegPatch.sRegHive), eType)
                    .OpenSubKey(oRegPatch.sRegKey, true);
                if (key != null)
                {
                    object oValue = key.GetValue(oRegPatch.sRegValueName);
                    if (oValue == null)
                    {
                        if (oRegPatch.IsCreateNew)
                            key.SetValue(oRegPatch.sRegValueName, oRegPatch.oRegValueData, oRegPatch.oRegistryValueKind);
                    }
                    else
                    {
                        if (oValue != oRegPatch.oRegValueData)
                            key.SetValue(oRegPatch.sRegValueName, oRegPatch.oRegValueData, oRegPatch.oRegistryValueKind);
                    }
                    key.Close();
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException("Exception in UpgradeManager.UpdateAppRegistry", oEx);
            }
            finally
            {
                key = null;
            }
        }
        #endregion
    }
}
