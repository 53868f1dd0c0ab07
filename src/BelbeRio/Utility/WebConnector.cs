/*
 * WebConnector wraps cWebClient to call REST endpoints, building URLs as
 * "{base}/{function}?{params}". It POSTs a TInput serialized to JSON, or sends a GET, and
 * deserializes a non-empty response body into TOutput with DataContractJsonSerializer. Two members
 * take the base from ServiceManager.ServiceUrl, so a ServiceManager must be constructed before
 * they are called; the others take an explicit base URL. Failures inside each request block are
 * caught and logged rather than rethrown. Callers learn the outcome from an out/ref status or from
 * a null or empty result. Every method logs a "Completed" line in its finally block.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.DUEngine.UIClasses;
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BelbeRio.Utility
{
    public class WebConnector<TInput, TOutput> where TOutput : class
    {
        /// <summary>
        /// Returns null when the body is empty or the call fails. eError is Success once the upload
        /// completes, even if the body was empty. It is NoInternet for any WebException and stays
        /// FailedUnknown for any other exception. bInternetFailureOccured is reset to false on
        /// entry and is set to true only by a WebException.
        /// </summary>
        public TOutput PostDataToWeb(eRESTFunctions FunctionName, TInput clsObj, string sOtherParams, out CEnumServ.eRetVal eError, ref bool bInternetFailureOccured)
        {
            TOutput toutput = default(TOutput);
            eError = CEnumServ.eRetVal.FailedUnknown;
            bInternetFailureOccured = false;
            try
            {
                // The runtime type is used, so a derived instance is serialized with its own
                // contract. A null clsObj throws here, outside the inner catches. The exception
                // then escapes to the caller after the finally block logs it.
                Type type = clsObj.GetType();
                using (cWebClient cWebClient = new cWebClient())
                {
                    try
                    {
                        // NoCacheNoStore makes every call reach the server and prevents the
                        // response from being cached.
                        HttpRequestCachePolicy requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        cWebClient.CachePolicy = (RequestCachePolicy)requestCachePolicy;
                        cWebClient.Headers["Content-Type"] = "application/json";
                        // 180000 ms is three minutes, which replaces cWebClient's default of
                        // 120000 ms for this request.
                        cWebClient.Timeout = 180000;
                        MemoryStream memoryStream = new MemoryStream();
                        new DataContractJsonSerializer(type).WriteObject((Stream)memoryStream, (object)clsObj);
                        // The request body is logged as ASCII, so any non-ASCII character appears
                        // as '?' in the log only. The bytes sent are unchanged.
                        GlobalObjects.AppLogger.WriteLogVerbose("Output {0}", new object[1]
            {
              (Encoding.ASCII.GetString(memoryStream.ToArray()))
            });
                        // For example, with base "B", FunctionName SerialInstallNew and
                        // sOtherParams "k=1", the URL is "B/SerialInstallNew?k=1". An empty
                        // sOtherParams still leaves a trailing "?".
                        byte[] bytes = cWebClient.UploadData(string.Format("{0}/{1}?{2}", ServiceManager.ServiceUrl, FunctionName, sOtherParams), "POST", (memoryStream.ToArray()));
                        MemoryStream memoryStream1 = (MemoryStream)null;
                        if (bytes.Length != 0)
                        {
                            memoryStream1 = new MemoryStream(bytes);
                            // The 'as' cast yields null instead of throwing on a type mismatch. A
                            // malformed body throws from ReadObject and falls into the general
                            // catch, leaving FailedUnknown.
                            toutput = new DataContractJsonSerializer(typeof(TOutput)).ReadObject((Stream)memoryStream1) as TOutput;
                        }
                        if (memoryStream != null)
                            memoryStream.Dispose();
                        eError = CEnumServ.eRetVal.Success;
                    }
                    catch (WebException ex)
                    {
                        bInternetFailureOccured = true;
                        // Both branches set NoInternet. An HTTP error status from the server
                        // (ProtocolError) is also written through LogException.
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.LogException("PostDataToWeb WebException = ProtocolError ", (Exception)ex);
                            eError = CEnumServ.eRetVal.NoInternet;
                        }
                        else
                            eError = CEnumServ.eRetVal.NoInternet;
                        GlobalObjects.AppLogger.WriteLogVerbose("WebException {0} = {1}", new object[2]
            {
              (ex.ToString()),
              ex.Status
            });
                    }
                    catch (Exception ex)
                    {
                        // Serialization and other non-web errors are not treated as connectivity
                        // failures, so the flag is false and eError stays FailedUnknown.
                        bInternetFailureOccured = false;
                        GlobalObjects.AppLogger.LogException("", ex);
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Completed  " + FunctionName + "  " + eError.ToString());
            }
            return toutput;
        }

        /// <summary>
        /// Sends a GET through the system proxy, with no Content-Type header and cWebClient's
        /// default 120000 ms timeout. The status values follow the POST overload: Success after any
        /// completed download, NoInternet on WebException, FailedUnknown otherwise.
        /// </summary>
        public TOutput GetDataFromWeb(eRESTFunctions FunctionName, string sOtherParams, out CEnumServ.eRetVal eError)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Invoking " + FunctionName + "  " + sOtherParams);
            TOutput toutput = default(TOutput);
            eError = CEnumServ.eRetVal.FailedUnknown;
            try
            {
                using (cWebClient cWebClient = new cWebClient())
                {
                    try
                    {
                        // Uses the proxy from the operating system's current user settings, which
                        // the POST methods do not set.
                        cWebClient.Proxy = WebRequest.GetSystemWebProxy();
                        HttpRequestCachePolicy requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        cWebClient.CachePolicy = (RequestCachePolicy)requestCachePolicy;
                        byte[] bytes = cWebClient.DownloadData(string.Format("{0}/{1}?{2}", ServiceManager.ServiceUrl, FunctionName, sOtherParams));
                        MemoryStream memoryStream = (MemoryStream)null;
                        if (bytes.Length != 0)
                        {
                            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(TOutput));
                            memoryStream = new MemoryStream(bytes);
                            toutput = jsonSerializer.ReadObject((Stream)memoryStream) as TOutput;
                        }
                        // ToArray returns the whole buffer even though ReadObject has moved the
                        // stream position to the end, so the full response is logged.
                        if (memoryStream != null)
                            GlobalObjects.AppLogger.WriteLogVerbose("Output {0}", new object[1]
              {
                (Encoding.ASCII.GetString(memoryStream.ToArray()))
              });
                        if (memoryStream != null)
                            memoryStream.Dispose();
                        eError = CEnumServ.eRetVal.Success;
                    }
                    catch (WebException ex)
                    {
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                            GlobalObjects.AppLogger.WriteLogVerbose("WebException {0} = {1}", new object[2]
              {
                (ex.ToString()),
                ex.Status
              });
                        // A WebException maps to NoInternet even when the server did answer with
                        // an HTTP error status.
                        eError = CEnumServ.eRetVal.NoInternet;
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, including a JSON parse failure, leaves eError
                        // FailedUnknown and the result at its default.
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Completed " + FunctionName + "  " + eError.ToString());
            }
            return toutput;
        }

        /// <summary>
        /// The base URL and function name are passed as strings, and there is no status output.
        /// Null therefore means either a failure or an empty body, and the caller cannot tell
        /// which. cPlanService calls this with an empty function name, producing "base/?params".
        /// </summary>
        public TOutput GetDataFromWeb(string sServiceURL, string sFunctionName, string sOtherParams)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Invoking " + sFunctionName + "  " + sOtherParams);
            TOutput toutput = default(TOutput);
            try
            {
                using (cWebClient cWebClient = new cWebClient())
                {
                    try
                    {
                        cWebClient.Proxy = WebRequest.GetSystemWebProxy();
                        HttpRequestCachePolicy requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        cWebClient.CachePolicy = (RequestCachePolicy)requestCachePolicy;
                        byte[] bytes = cWebClient.DownloadData(string.Format("{0}/{1}?{2}", (sServiceURL), (sFunctionName), (sOtherParams)));
                        MemoryStream memoryStream = (MemoryStream)null;
                        if (bytes.Length != 0)
                        {
                            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(TOutput));
                            memoryStream = new MemoryStream(bytes);
                            toutput = jsonSerializer.ReadObject((Stream)memoryStream) as TOutput;
                        }
                        if (memoryStream != null)
                            GlobalObjects.AppLogger.WriteLogVerbose("Output {0}", new object[1]
              {
                (Encoding.ASCII.GetString(memoryStream.ToArray()))
              });
                        if (memoryStream != null)
                            memoryStream.Dispose();
                    }
                    catch (WebException ex)
                    {
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                            GlobalObjects.AppLogger.WriteLogVerbose("WebException {0} = {1}", new object[2]
              {
                (ex.ToString()),
                ex.Status
              });
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Completed " + sFunctionName + "  ");
            }
            return toutput;
        }

        /// <summary>
        /// Returns the raw response text, leaving parsing to the caller, and returns string.Empty
        /// on any caught failure.
        /// </summary>
        public string GetDataFromWebJsonNet(string sServiceURL, string sFunctionName, string sOtherParams)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Invoking " + sFunctionName + "  " + sOtherParams);
            string str = string.Empty;
            try
            {
                using (cWebClient cWebClient = new cWebClient())
                {
                    try
                    {
                        cWebClient.Proxy = WebRequest.GetSystemWebProxy();
                        // CacheIfAvailable, unlike the other methods, lets a cached response
                        // satisfy the request without contacting the server.
                        HttpRequestCachePolicy requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.CacheIfAvailable);
                        cWebClient.CachePolicy = (RequestCachePolicy)requestCachePolicy;
                        str = cWebClient.DownloadString(string.Format("{0}/{1}?{2}", (sServiceURL), (sFunctionName), (sOtherParams)));
                    }
                    catch (WebException ex)
                    {
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                            GlobalObjects.AppLogger.WriteLogVerbose("WebException {0} = {1}", new object[2]
              {
                (ex.ToString()),
                ex.Status
              });
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Completed " + sFunctionName + "  ");
            }
            return str;
        }

        /// <summary>
        /// Reports through bStatus, which is true once the upload completes and false on any caught
        /// exception. bStatus is not reset on entry. If GetType throws on a null clsObj, the
        /// caller's value is left unchanged, that value is what gets logged, and the exception
        /// escapes.
        /// </summary>
        public TOutput PostDataToWeb(string sServiceURL, string sFunctionName, TInput clsObj, string sOtherParams, ref bool bStatus)
        {
            TOutput toutput = default(TOutput);
            try
            {
                Type type = clsObj.GetType();
                using (cWebClient cWebClient = new cWebClient())
                {
                    try
                    {
                        HttpRequestCachePolicy requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        cWebClient.CachePolicy = (RequestCachePolicy)requestCachePolicy;
                        cWebClient.Headers["Content-Type"] = "application/json";
                        cWebClient.Timeout = 180000;
                        MemoryStream memoryStream = new MemoryStream();
                        new DataContractJsonSerializer(type).WriteObject((Stream)memoryStream, (object)clsObj);
                        GlobalObjects.AppLogger.WriteLogVerbose("Output {0}", new object[1]
            {
              (Encoding.ASCII.GetString(memoryStream.ToArray()))
            });
                        byte[] bytes = cWebClient.UploadData(string.Format("{0}/{1}?{2}", (sServiceURL), (sFunctionName), (sOtherParams)), "POST", (memoryStream.ToArray()));
                        MemoryStream memoryStream1 = (MemoryStream)null;
                        if (bytes.Length != 0)
                        {
                            memoryStream1 = new MemoryStream(bytes);
                            toutput = new DataContractJsonSerializer(typeof(TOutput)).ReadObject((Stream)memoryStream1) as TOutput;
                        }
                        if (memoryStream != null)
                            memoryStream.Dispose();
                        bStatus = true;
                    }
                    catch (WebException ex)
                    {
                        bStatus = false;
                        // Protocol errors are not singled out here. Every WebException is logged
                        // the same way as a verbose line.
                        GlobalObjects.AppLogger.WriteLogVerbose("WebException {0} = {1}", new object[2]
            {
              (ex.ToString()),
              ex.Status
            });
                    }
                    catch (Exception ex)
                    {
                        bStatus = false;
                        GlobalObjects.AppLogger.LogException("", ex);
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Completed  " + sFunctionName + "  " + bStatus.ToString());
            }
            return toutput;
        }
    }
}
