using System;
using System.IO;
using System.Net;
using BelbeRio.Base;
using System.Windows.Threading;
using System.Threading;
using BelbeRio.Utility;

namespace BelbeRio.Upgrader
{
    public class DownloadManager
    {
        #region Delegates

        public delegate void delDownloadInitiated(cUpgrade oUpdate);
        public delegate void delDownloadProgress(Int64 totalFileSize, Int64 downloadFileSize);
        public delegate void delDownloadCompleted(cUpgrade oUpdate, eDownloadStatus DownloadStatus);
        public delegate void delDownloadRetry(cUpgrade oUpdate, eDownloadStatus DownloadStatus, int retryCount);

        #endregion

        #region Events

        public event delDownloadInitiated DownloadInitiated;
        public event delDownloadProgress DownloadProgress;
        public event delDownloadCompleted DownloadCompleted;
        public event delDownloadRetry DownloadRetry;

        #endregion

        #region Public Properties

        public bool StopDownload { get; set; }     
        public bool PauseDownload { get; set; }     

        #endregion

        #region HTTP Web Request methods

        /// <summary>
        /// Gets the Webresponse for a given URI, amd sets the cache policy to NoCacheNoStore to
        /// FORCE new download, we dont want to accept previously downloaded files from proxy servers.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="nMilliSecTimeOut"></param>
        /// <returns></returns>
        public WebResponse GetWebResponseNoCache(Uri uri, int nMilliSecTimeOut)
        {
            WebRequest request = WebRequest.Create(uri);
            request.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();

            if (nMilliSecTimeOut > 0)
            {
                request.Timeout = nMilliSecTimeOut;
            }

            System.Net.Cache.HttpRequestCachePolicy noCachePolicy =
                new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            request.CachePolicy = noCachePolicy;

            return request.GetResponse();
        }

        /// <summary>
        /// Downloads the Internet webResource into given string
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="PageContent"></param>
        /// <returns>returns true on success, false on failure</returns>
        public bool DownloadWebPage(string Url, out string PageContent)
        {
            PageContent = string.Empty;
            WebResponse response = null;
            Stream stream = null;
            StreamReader sr = null;
            try
            {
                response = GetWebResponseNoCache(new Uri(Url), 0);
                stream = response.GetResponseStream();
                sr = new StreamReader(stream);
                PageContent = sr.ReadToEnd();
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Unable to downloadWebPage from " + Url, ex);
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Downloads the given cUpgrade object file with a retry logic. Default value ensures that is at least
        /// downloads the given upgrade, Between every retry waits for 5s if failure is due to connectivity or some
        /// IOException(DriverData directory issue due to access permissions
        /// </summary>
        /// <param name="oUpdate"></param>
        /// <param name="bRaiseEvents"></param>
        /// <param name="bVerifyHash"></param>
        /// <returns></returns>
        public eDownloadStatus DownloadResumableFileWithRetry(cUpgrade oUpdate, bool bRaiseEvents = true, bool bVerifyHash = true, bool bDriverUpdate = false)
        {
            eDownloadStatus DownloadStatus = eDownloadStatus.NotStarted;
            int nTotalTryCount = 0;
            int nMaxRetryCount=GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.m_FailedRetry;
            if (null == oUpdate)
            {
                DownloadStatus = eDownloadStatus.Failed;
                return eDownloadStatus.Failed;
            }
            try
            {
                nTotalTryCount = 0;
                for (nTotalTryCount = 0; nTotalTryCount <= nMaxRetryCount; nTotalTryCount++)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Try No: {0} , URL: {1}", nTotalTryCount, oUpdate.UpgradeUrl);
                    bool bRetryOnError = true;
                    DownloadStatus = DownloadResumableFile(oUpdate, bRaiseEvents, bVerifyHash, bDriverUpdate);
                    switch (DownloadStatus)
                    {
                        case eDownloadStatus.NotStarted:
                        case eDownloadStatus.Success:
                        case eDownloadStatus.Failed:
                        case eDownloadStatus.DownloadAborted:
                            bRetryOnError = false;
                            break;

                        case eDownloadStatus.PartialDownload:
                        case eDownloadStatus.FailedNoInternet:
                        case eDownloadStatus.FailedNoInternetProtocalErr:
                        case eDownloadStatus.FailedInternetTimedOut:
                        case eDownloadStatus.FailedNoInternetUnknown:
                        case eDownloadStatus.IOErr:
                            bRetryOnError = true;
                            Thread.Sleep(5000);
                            break;

                        default:
                            bRetryOnError = false;
                            break;
                    }

                    if (((bRetryOnError == false) || (StopDownload == true)) && (nTotalTryCount < nMaxRetryCount))
                    {
                        break;
                    }
                    if (null != DownloadRetry)
                    {
                        DownloadRetry(oUpdate, DownloadStatus, nTotalTryCount + 1);
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("Try No: {0} , URL: {1},  Result: {2}", nTotalTryCount, oUpdate.UpgradeUrl, DownloadStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("Try No: {0} , URL: {1}", nTotalTryCount, oUpdate.UpgradeUrl), ex);
            }
            return DownloadStatus;
        }

        /// <summary>
        /// Downloads the given cUpgrade file, resuming a partially downloaded destination file when the
        /// server reports a larger size. With bVerifyHash set, an existing file whose md5hash matches
        /// is taken as downloaded, and the downloaded file is checked against the md5hash.
        /// </summary>
        /// <param name="oUpdate"></param>
        /// <param name="bRaiseEvents"></param>
        /// <param name="bVerifyHash"></param>
        /// <returns></returns>
        public eDownloadStatus DownloadResumableFile(cUpgrade oUpdate, bool bRaiseEvents=true, bool bVerifyHash = false, bool bDriverUpdate = false)
        {
            if (true == bRaiseEvents)
            {
                if (null != DownloadInitiated)
                {
                    DownloadInitiated(oUpdate);
                }
            }
 
            eDownloadStatus DownloadStatus=eDownloadStatus.NotStarted;
            Int64 totalFileSize = 0;
           
            int nChunkSize = 1024;
            nChunkSize = nChunkSize * 1000;
            Int64 initialFileSize=0;
            FileStream destFileStream = null;
            HttpWebResponse httpWebResponse = null;

            try
            {
                if (File.Exists(oUpdate.LocalSavePath) == true)
                {
                    FileInfo destFileInfo = new FileInfo(oUpdate.LocalSavePath);
                    initialFileSize = destFileInfo.Length;
                    if (true==bVerifyHash)
                    {
                        DownloadStatus = ((ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ?
                                                             eDownloadStatus.Success : eDownloadStatus.PartialDownload);
                    }
                }

                if (eDownloadStatus.Success == DownloadStatus)
                {
                    if (bRaiseEvents == true)
                    {
                        if (null != DownloadProgress)
                        {
                            DownloadProgress(totalFileSize, totalFileSize);
                        }
                    }
                    return DownloadStatus;
                }
                else
                {
                    try
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Driver download speed" + GlobalObjects.GetDriverDownloadTime().ToString());
                    }
                    catch (Exception) { }
                    IWebProxy proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();
                    if ((initialFileSize > 0) && (initialFileSize < (Int64)GetResumableFileSize(oUpdate.UpgradeUrl, proxy)))
                    {
                        //Resume download of this file and append to end to the existing file.
                        destFileStream = new FileStream(oUpdate.LocalSavePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    }
                    else
                    {
                        destFileStream = new FileStream(oUpdate.LocalSavePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        initialFileSize = 0;
                    }

                    HttpWebRequest srcReq = (HttpWebRequest)WebRequest.Create(oUpdate.UpgradeUrl);
                    srcReq.Proxy = proxy;
                    srcReq.AddRange((int)initialFileSize);
                    httpWebResponse = (HttpWebResponse)srcReq.GetResponse();
                    Stream srcStream = httpWebResponse.GetResponseStream();
                    totalFileSize = httpWebResponse.ContentLength + initialFileSize;
                    int read;
                    byte[] buffer = new byte[nChunkSize];
                    Int64 downloadedSoFar = initialFileSize;
                    while ((read = srcStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if(bDriverUpdate)
                        {
                            if(GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)//User is not registered
                            {
                                System.Threading.Thread.Sleep(GlobalObjects.GetDriverDownloadTime());
                            }
                            else if (GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AccelerateDownload == false)//Enable accelerate slider not enabled
                            {
                                System.Threading.Thread.Sleep(GlobalObjects.GetDriverDownloadTime());
                            }
                        }
                        
                        destFileStream.Write(buffer, 0, read);
                        downloadedSoFar += read;
                        if ((bRaiseEvents == true) && (null != DownloadProgress))
                        {
                            DownloadProgress(totalFileSize, downloadedSoFar);
                        }
                        while (PauseDownload == true)
                        {
                            Thread.Sleep(250);
                        }

                        //Check the Stop Download boolean, if set close down the connection
                        if (StopDownload == true)
                        {
                            break;
                        }
                    }
                    destFileStream.Close();
                    httpWebResponse.Close();

                    #region Update DownloadStatus

                    if (true == bVerifyHash)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(
                            "DownloadedHash: {0}, expectedHash: {1}, localSavePath: {2}, DownloadStatus: {3} ", 
                            ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(),
                            oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);

                        DownloadStatus = ((ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ?
                                                             eDownloadStatus.Success : eDownloadStatus.PartialDownload);
                        if (eDownloadStatus.PartialDownload == DownloadStatus)
                        {                            
                            GlobalObjects.AppLogger.WriteLogVerbose(
                                "expectedHash: {0}, expectedHash: {1}, localSavePath: {2}, DownloadStatus: {3} ",
                                ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(),
                                oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);

                            DownloadStatus = ((ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ?
                                                             eDownloadStatus.Success : eDownloadStatus.PartialDownload);
                        }
                    }
                    else
                    {
                        DownloadStatus = (StopDownload == true) ? eDownloadStatus.DownloadAborted : eDownloadStatus.Success;
                    }
                    #endregion
                    
                    if (bRaiseEvents == true)
                    {
                        if (null != DownloadProgress)
                        {
                            DownloadProgress(totalFileSize, totalFileSize);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    DownloadStatus = eDownloadStatus.FailedNoInternetProtocalErr;
                }
                else
                {
                    switch (ex.Status)
                    {
                        case WebExceptionStatus.ConnectFailure:
                        case WebExceptionStatus.CacheEntryNotFound:
                        case WebExceptionStatus.NameResolutionFailure:
                        case WebExceptionStatus.ReceiveFailure:
                        case WebExceptionStatus.ConnectionClosed:
                            DownloadStatus = eDownloadStatus.FailedNoInternet;
                            break;
                        case WebExceptionStatus.Timeout:
                            DownloadStatus = eDownloadStatus.FailedInternetTimedOut;
                            break;
                        case WebExceptionStatus.UnknownError:
                            DownloadStatus = eDownloadStatus.FailedNoInternetUnknown;
                            break;
                        default:
                            break;
                    }
                }
                GlobalObjects.AppLogger.LogException("Unable to DownloadResumableFile", ex);
            }
            catch (IOException IOEx)
            {
                GlobalObjects.AppLogger.LogException("IOException occurred handle before download", IOEx);
                DownloadStatus = eDownloadStatus.IOErr;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Unable to DownloadResumableFile", ex);                
                DownloadStatus = eDownloadStatus.Failed;
            }
            finally
            {
                if (destFileStream != null)
                {
                    destFileStream.Close();
                }
                if (null != DownloadCompleted)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(
                                "DownloadedHash: {0}, expectedHash: {1}, localSavePath: {2}, DownloadStatus: {3} ",
                                ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(),
                                oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                    DownloadCompleted(oUpdate, DownloadStatus);
                }

                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
            return DownloadStatus;
        }

        /// <summary>
        /// Returns returns size of the webURL, which can then be compared to evaluate http partial download
        /// reliability
        /// </summary>
        /// <param name="url"></param>
        /// <param name="proxy"></param>
        /// <returns></returns>
        public int GetResumableFileSize(string url, IWebProxy proxy)
        {
            int sizeInBytes = 0;

            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("GetResumableFileSize for: {0}");
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Proxy = proxy;
                req.Method = "HEAD";

                using (System.Net.WebResponse resp = req.GetResponse())
                {
                    int contentLength;
                    if (int.TryParse(resp.Headers.Get("Content-Length"), out contentLength))
                    {
                        sizeInBytes = contentLength;
                    }
                }
                GlobalObjects.AppLogger.WriteLogVerbose("Exiting from GetResumableFileSize.");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetResumableFileSize, failed", ex);
            }

            return sizeInBytes;
        }

        public HttpStatusCode GetHttpStatusCode(string sWebURL)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(sWebURL)).GetResponse())
                {
                    return response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Unable to GetHttpStatusCode for " + sWebURL, ex);
                return HttpStatusCode.NotFound;
            }
        }

        #endregion
    }
}
