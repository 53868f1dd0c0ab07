/*
 * Posts data to HTTP endpoints through WebClientX and turns the reply into an object or string.
 * PostDataToWeb serializes its input with DataContractJsonSerializer, while both PostFileToWeb
 * overloads upload a file; the generic methods deserialize a non-empty JSON reply into TOutput.
 * Each method reports through an out ServiceReturnCode that starts as Error. It becomes Success
 * once the request and any parsing finish, and NoInternet on any WebException. The method returns
 * null when no object or text was produced.
 */
using BelbeRio.Base;
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BelbeRio.Utility
{
    public class NetHelper
    {
        /// <summary>
        /// Success with a null result means the server replied with an empty body. A reply that is
        /// not valid JSON for TOutput is caught by the general handler, leaving the code at Error.
        /// A null clsObj throws at GetType outside the inner handlers, so that exception leaves the
        /// method after the finally block logs.
        /// </summary>
        public TOutput PostDataToWeb<TInput, TOutput>(string url, TInput clsObj, out ServiceReturnCode returnCode) where TOutput : class
        {
            TOutput tObj = null;
            returnCode = ServiceReturnCode.Error;
            try
            {
                Type cobj = clsObj.GetType();
                using (WebClientX objWCX = new WebClientX())
                {
                    try
                    {
                        objWCX.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();
                        HttpRequestCachePolicy policyX = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        objWCX.CachePolicy = policyX;
                        objWCX.Headers["Content-Type"] = "application/json; charset=utf-8";
                        // 3 * 60000 = 180000 ms, three minutes, replacing the WebClientX default
                        // of two minutes.
                        objWCX.Timeout = (int)3 * (60 * 1000);
                        MemoryStream ms = new MemoryStream();
                        var serializer = new DataContractJsonSerializer(cobj);
                        serializer.WriteObject(ms, clsObj);
                        // ASCII decoding turns any non-ASCII byte into '?', but only in this log
                        // line, not in the bytes that are sent.
                        GlobalObjects.AppLogger.WriteLogVerbose("NetHelper.PostDataToWeb:json=", new string[] { Encoding.ASCII.GetString(ms.ToArray()) });
                        byte[] result = objWCX.UploadData(url, "POST", ms.ToArray());
                        MemoryStream stream = null;
                        if (result.Length > 0)
                        {
                            stream = new MemoryStream(result);
                            var deserializer = new DataContractJsonSerializer(typeof(TOutput));
                            // The 'as' cast yields null instead of throwing if the deserialized
                            // object is not a TOutput.
                            tObj = deserializer.ReadObject(stream) as TOutput;
                        }
                        if (ms != null) ms.Dispose();
                        stream = null;
                        policyX = null;
                        returnCode = ServiceReturnCode.Success;

                    }
                    catch (WebException wex)
                    {
                        returnCode = ServiceReturnCode.NoInternet;
                        // Every WebException, including HTTP error statuses, is reported as
                        // NoInternet. Only ProtocolError cases, where the server did answer, are
                        // also logged as exceptions.
                        if (wex.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.LogException("เรียก Server ผิดพลาด", wex);
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("NetHelper.PostDataToWeb {0} Status={1}", new object[] { wex.ToString(), wex.Status });
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("", ex);
                    }
                }
            }
            finally
            {
                // Runs whether the request succeeded, failed or threw, and records the final
                // return code.
                GlobalObjects.AppLogger.WriteLogVerbose("NetHelper.PostDataToWeb: url= " + url + " ReturnCode=" + returnCode.ToString());
            }

            return tObj;
        }
        /// <summary>
        /// Follows the same flow as PostDataToWeb, but the body is the file at the given path, sent
        /// by UploadFile as multipart form data. The timeout is 10 * 60000 = 600000 ms, ten
        /// minutes.
        /// </summary>
        public TOutput PostFileToWeb<TOutput>(string url, string file, out ServiceReturnCode returnCode) where TOutput : class
        {
            TOutput tObj = null;
            returnCode = ServiceReturnCode.Error;
            try
            {
                using (WebClientX objWCX = new WebClientX())
                {
                    try
                    {
                        objWCX.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();
                        HttpRequestCachePolicy policyX = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        objWCX.CachePolicy = policyX;
                        objWCX.Timeout = (int)10 * (60 * 1000);
                        byte[] result = objWCX.UploadFile(url, "POST", file);
                        MemoryStream stream = null;
                        if (result.Length > 0)
                        {
                            stream = new MemoryStream(result);
                            var deserializer = new DataContractJsonSerializer(typeof(TOutput));
                            tObj = deserializer.ReadObject(stream) as TOutput;
                        }
                        policyX = null;
                        returnCode = ServiceReturnCode.Success;
                    }
                    catch (WebException wex)
                    {
                        returnCode = ServiceReturnCode.NoInternet;
                        if (wex.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.LogException("เรียก Server ผิดพลาด", wex);
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("NetHelper.PostDataToWeb {0} Status={1}", new object[] { wex.ToString(), wex.Status });
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("", ex);
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("NetHelper.PostDataToWeb: url= " + url + " ReturnCode=" + returnCode.ToString());
            }

            return tObj;
        }
        /// <summary>
        /// Returns the raw reply as text instead of deserializing it; an empty reply gives null
        /// with Success. Errors are appended to FtpError.txt, relative to the current working
        /// directory, instead of going to the application logger. The outer catch also covers
        /// failures while disposing the client.
        /// </summary>
        public string PostFileToWeb(string url, string file, out ServiceReturnCode returnCode)
        {
            string result = null;
            returnCode = ServiceReturnCode.Error;
            try
            {
                using (WebClientX objWCX = new WebClientX())
                {
                    try
                    {

                        HttpRequestCachePolicy policyX = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        objWCX.CachePolicy = policyX;
                        objWCX.Timeout = (int)10 * (60 * 1000);
                        byte[] rs = objWCX.UploadFile(url, "POST", file);
                        if (rs.Length > 0)
                        {
                            // StreamReader detects a byte order mark and otherwise decodes as
                            // UTF-8.
                            using (StreamReader reder = new StreamReader(new MemoryStream(rs)))
                            {
                                result = reder.ReadToEnd();
                            }
                        }
                        policyX = null;
                        returnCode = ServiceReturnCode.Success;
                    }
                    catch (WebException wex)
                    {
                        returnCode = ServiceReturnCode.NoInternet;
                        System.IO.File.AppendAllText("FtpError.txt", string.Format("NetHelper.PostDataToWeb {0} Status={1}", wex.ToString(), wex.Status));
                    }
                    catch (Exception ex)
                    {
                        System.IO.File.AppendAllText("FtpError.txt", string.Format("NetHelper.PostDataToWeb {0}", ex.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("FtpError.txt", string.Format("NetHelper.PostDataToWeb {0}", ex.ToString()));
            }

            return result;
        }
    }
}
