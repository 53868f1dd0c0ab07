/*
 * Fetches a country code and a set of runtime attribution and display parameters from web
 * endpoints and stores them as registry values. Most of these values go to both the common store
 * and the per-user store. DownloadAllRuntimeParams is the main path: it first runs
 * SetCountryCodeAndPhoneFromWeb, then asks one URL for the public IP and passes that IP to the
 * parameter URL. It saves the reply to a file and reads it back as INI sections. Both methods
 * share one DownloadManager, and all settings go through GlobalObjects. Exceptions are logged and
 * swallowed, and a finally block records the outcome and writes fallback values when the parameter
 * server was not reached.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelbeRio.Upgrader
{
    public class cParamManager
    {
        /// <summary>
        /// Created once in the constructor and shared by both methods, so every download on this
        /// instance goes through the same DownloadManager.
        /// </summary>
        private DownloadManager oFileDownloader;

        public cParamManager()
        {
            oFileDownloader = new DownloadManager();
        }

        /// <summary>
        /// Resolves a country code and, from it, the toll-free phone settings. A reply such as "FR"
        /// has the literal "TMP_DIR" removed and is lowercased to "fr", so the phone is then looked
        /// up under CountryPhone_fr. When the download fails, "us" is used for the lookup but
        /// App_CountryCode is left as it was.
        /// </summary>
        public void SetCountryCodeAndPhoneFromWeb()
        {
            try
            {
                // Fallback code, used both when the server is unreachable and when the length
                // check below rejects the reply.
                string countryCode = "us";
                string response = "";
                if (oFileDownloader.DownloadWebPage(GlobalObjects.GetCountryCodeUrl(), out response))
                {
                    response = response.Replace("TMP_DIR", "").ToLower();
                    // The comparison runs after lowercasing, so both "A2" and "a2" are replaced by
                    // "ko" before anything is stored.
                    if (response == ("a2"))
                    {
                        response = ("ko");
                    }
                    // Stored before validation; a rejected reply is then overwritten by the second
                    // write inside the check below.
                    GlobalObjects.SetCommonRegValue<string>("App_CountryCode", response, RegistryValueKind.String);
                    GlobalObjects.AppLogger.WriteLogVerbose("after getting country code online, new country code value is: '{0}'", response);
                    // Rejects empty replies and replies longer than four characters. Whitespace is
                    // not trimmed, so a trailing newline counts toward the length.
                    if (response.Length > 4 || string.IsNullOrEmpty(response))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("after getting country code online, country code value is unregconized: '{0}'. reset to default", response);
                        response = countryCode;
                        GlobalObjects.SetCommonRegValue<string>("App_CountryCode", response, RegistryValueKind.String);
                    }
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("after getting country code online, cannot connect to server. using default vलcountry code", new object[0]);
                    response = countryCode;
                }
                // The per-country phone value must already exist in the registry; this method only
                // reads CountryPhone_ keys. CountryPhone is overwritten even when the lookup
                // yields an empty string.
                string value = GlobalObjects.GetCommonRegValue<string>("CountryPhone_" + response, "");
                GlobalObjects.SetCommonRegValue<string>("CountryPhone", value, RegistryValueKind.String);
                // When a phone is found, the code that produced it is recorded; otherwise the
                // toll-free display is turned off. ShowTollFreePhone is only cleared here, never
                // set to 1.
                if (!string.IsNullOrEmpty(value))
                {
                    GlobalObjects.SetCommonRegValue<string>("App_TollFreePhoneCountryCode", response, RegistryValueKind.String);
                }
                else
                {
                    GlobalObjects.SetCommonRegValue<string>("App_TollFreePhoneCountryCode", "", RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<int>("ShowTollFreePhone", 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a registry write, ends the method here, so the
                // caller goes on to the parameter download even when this step fails partway.
                GlobalObjects.AppLogger.LogException("error in SetCountryCodeAndPhoneFromWeb(), notice it is not breaking anything", ex);
            }
        }
        
		/// <summary>
		/// Runs a two-step download in which the IP finder reply becomes the ip query argument of
		/// the param finder request. The four locals declared before the try feed the finally
		/// block, which reports the outcome from them, so each keeps its default until its step
		/// succeeds.
		/// </summary>
		public void DownloadAllRuntimeParams()
        {
            cParams runtimeParams = null;
            bool downloadedSuccessfully = false;
            string logIP = "";
            string logDatetime = "";
            // Set true only once the parameter server has answered. It alone decides whether the
            // finally block writes offline fallbacks, so an exception after that point, for
            // example while parsing, does not trigger them.
            bool hasInternetConenction = false;
            try
            {
		    	// Runs first and handles its own errors, so the country code is refreshed even
		    	// when the later queries fail.
		    	SetCountryCodeAndPhoneFromWeb();

                Dictionary<string, string> allKeys = new Dictionary<string, string>();
                string downloaded = string.Empty;
                string result = string.Empty;
                string query2Url;
                try
                {
                    //Query 1: get Ip address
                    if (oFileDownloader.DownloadWebPage(GlobalObjects.GetIpAddressFinderUrl(), out downloaded))
                    {
				        // Only Environment.NewLine sequences are removed; any other whitespace
				        // goes into the query string and the registry unchanged. If this download
				        // returns false, nothing is logged and logIP stays empty.
				        logIP = downloaded.Replace(System.Environment.NewLine, "");                        

                        //Query 2: get all other params
                        query2Url = string.Format("{0}?ip={1}", GlobalObjects.GetParamFinderUrl(), logIP);
                        if(!oFileDownloader.DownloadWebPage(query2Url, out result))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("DownloadAllRuntimeParams(): cannot connect to param server: " + query2Url);
                            // Returning here still runs the finally block. last_stat becomes "0",
                            // and last_config_received_dt stays empty because the timestamp line
                            // is skipped. Because hasInternetConenction is still false, the
                            // offline fallbacks are written even though the IP lookup succeeded.
                            return;
                        }
                        hasInternetConenction = true;
                        // The raw reply is written to the param save file and then parsed from
                        // that file, so the file is the hand-off between download and INI parsing.
                        GlobalObjects.AppLogger.WriteToFile(result, GlobalObjects.GetParamSaveFile(), false);
                        cIniReader iniReader = new cIniReader(GlobalObjects.GetParamSaveFile());
                        foreach (var section in iniReader.GetAllSections())
                        {
                            try
                            {
                                // Within a section, GroupBy keeps the first entry for each key.
                                // Union drops pairs already present with the same key and value,
                                // and ToDictionary rebuilds the map with a case-insensitive
                                // comparer. If a key reappears in a later section with a different
                                // value, or a section holds keys that differ only in case,
                                // ToDictionary throws. The catch below logs it, allKeys keeps its
                                // previous contents, and that whole section is skipped.
                                allKeys = allKeys
                                    .Union(iniReader.GetSectionKeyValList(section)
                                        .GroupBy(x => x.Key).Select(y => y.First()))
                                    .ToDictionary(item => item.Key.ToLower(),
                                                          item => item.Value,
                                                          StringComparer.OrdinalIgnoreCase);
                            }
                            catch(Exception e) {
                                GlobalObjects.AppLogger.LogException("DownloadAllRuntimeParams() error in section: " + section, e);
                            }
                        }

                        // Each HonorParam_ flag must equal exactly 1 for the matching server value
                        // to replace the stored one; a missing value reads as 0.
                        bool honorCampaign = GlobalObjects.GetCommonRegValue<int>("HonorParam_CAM", 0) == 1;
                        bool honorSource = GlobalObjects.GetCommonRegValue<int>("HonorParam_SRC", 0) == 1;
                        bool honorPixel = GlobalObjects.GetCommonRegValue<int>("HonorParam_PIXEL", 0) == 1;
                        bool honorPublisher = GlobalObjects.GetCommonRegValue<int>("HonorParam_PLT", 0) == 1;

                        // Lookups are case-insensitive, so mixed-case names such as X_at match the
                        // lowercased keys. Convert.ToInt32 throws on non-numeric text, and that
                        // exception lands in the inner catch: none of the registry writes below
                        // happen, downloadedSuccessfully stays false and logDatetime stays empty.
                        // The numeric defaults match the offline fallbacks: 1 for
                        // new_download_page and non_compliant_installer, 0 for
                        // hide_uninstall_page.
                        runtimeParams = new cParams()
                        {
                            Source = allKeys.GetValueOrDefault("utm_source", ""),
                            Campaign = allKeys.GetValueOrDefault("utm_campaign", ""),
                            Publisher = allKeys.GetValueOrDefault("utm_tmpi", ""),
                            Medium = allKeys.GetValueOrDefault("utm_medium", ""),
                            X_at = allKeys.GetValueOrDefault("X_at", ""),
                            X_context = allKeys.GetValueOrDefault("X_context", ""),
                            X_plt = allKeys.GetValueOrDefault("X_plt", ""),
                            X_var1 = allKeys.GetValueOrDefault("X_var1", ""),
                            X_lpid = allKeys.GetValueOrDefault("X_lpid", ""),
                            X_btnid = allKeys.GetValueOrDefault("X_btnid", ""),
                            X_var2 = allKeys.GetValueOrDefault("X_var2", ""),
                            X_var3 = allKeys.GetValueOrDefault("X_var3", ""),
                            X_referurl = allKeys.GetValueOrDefault("X_referurl", ""),
                            Pixel = allKeys.GetValueOrDefault("PIXEL", ""),
                            BundleIntallTime = Convert.ToInt32(allKeys.GetValueOrDefault("DrvInstTime", "0")),
                            DrvDownloadTime = Convert.ToInt32(allKeys.GetValueOrDefault("DrvDnldTime", "0")),
                            MSclkId = allKeys.GetValueOrDefault("MSclkId", ""),
                            GCLId = allKeys.GetValueOrDefault("GCLId", ""),
                            HideAfterInstallPage = Convert.ToInt32(allKeys.GetValueOrDefault("new_download_page", "1")),
                            HideAfterUnInstallPage = Convert.ToInt32(allKeys.GetValueOrDefault("hide_uninstall_page", "0")),
                            HideNonCompliantGUI = Convert.ToInt32(allKeys.GetValueOrDefault("non_compliant_installer", "1"))
                        };

                        // ["CAM"]==1
                        if (!string.IsNullOrEmpty(runtimeParams.Campaign) & honorCampaign)
                        { 
                            // The campaign is written to both stores only when the server sent a
                            // non-empty value and the honor flag is set; otherwise the stored
                            // campaign is left untouched. The same pattern repeats for source,
                            // pixel and publisher.
                            GlobalObjects.SetCommonRegValue<string>("utm_campaign", runtimeParams.Campaign, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>("utm_campaign", runtimeParams.Campaign, RegistryValueKind.String);                                
                        }

                        // ["SRC"]==1
                        if (!string.IsNullOrEmpty(runtimeParams.Source) & honorSource)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("password change source:" + runtimeParams.Source);
                            GlobalObjects.SetCommonRegValue<string>("utm_source", runtimeParams.Source, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>("utm_source", runtimeParams.Source, RegistryValueKind.String);
                        }

                        // ["PIXEL"]==1
                        if (!string.IsNullOrEmpty(runtimeParams.Pixel) & honorPixel)
                        {
                            GlobalObjects.SetCommonRegValue<string>("PIXEL", runtimeParams.Pixel, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>("PIXEL", runtimeParams.Pixel, RegistryValueKind.String);
                        }

                        // ["PLT"]==1
                        if (!string.IsNullOrEmpty(runtimeParams.Publisher) & honorPublisher)
                        {
                            GlobalObjects.SetCommonRegValue<string>("utm_tmpi", runtimeParams.Publisher, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>("utm_tmpi", runtimeParams.Publisher, RegistryValueKind.String);
                        }

                        // These values are written unconditionally, so a key absent from the reply
                        // overwrites the stored value with its default, which is an empty string
                        // for the text fields. The text values are repeated in the user store
                        // below; the three display flags go only to the common store.
                        GlobalObjects.SetCommonRegValue<int>("new_download_page", runtimeParams.HideAfterInstallPage, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>("hide_uninstall_page", runtimeParams.HideAfterUnInstallPage, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>("non_compliant_installer", runtimeParams.HideNonCompliantGUI, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<string>("utm_medium", runtimeParams.Medium, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_at", runtimeParams.X_at, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_context", runtimeParams.X_context, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_plt", runtimeParams.X_plt, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_var1", runtimeParams.X_var1, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_lpid", runtimeParams.X_lpid, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_btnid", runtimeParams.X_btnid, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_var2", runtimeParams.X_var2, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_var3", runtimeParams.X_var3, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("X_referurl", runtimeParams.X_referurl, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("utm_medium", runtimeParams.Medium, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_at", runtimeParams.X_at, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_context", runtimeParams.X_context, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_plt", runtimeParams.X_plt, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_var1", runtimeParams.X_var1, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_lpid", runtimeParams.X_lpid, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_btnid", runtimeParams.X_btnid, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_var2", runtimeParams.X_var2, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_var3", runtimeParams.X_var3, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("X_referurl", runtimeParams.X_referurl, RegistryValueKind.String);
                        // DrvInstTime goes only to the user store and is written even when it is
                        // 0. DrvDnldTime below goes only to the common store and only when
                        // positive, so a zero or missing value leaves the previous one in place.
                        GlobalObjects.SetUserRegValue<int>("DrvInstTime", runtimeParams.BundleIntallTime, RegistryValueKind.DWord);

                        if(runtimeParams.DrvDownloadTime > 0)
                        {
                            GlobalObjects.SetCommonRegValue<int>("DrvDnldTime", runtimeParams.DrvDownloadTime, RegistryValueKind.DWord);
                        }

                        // Click identifiers go only to the common store and are overwritten with
                        // an empty string when absent from the reply.
                        GlobalObjects.SetCommonRegValue<string>("MSclkId", runtimeParams.MSclkId, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("GCLId", runtimeParams.GCLId, RegistryValueKind.String);

                        // Reached only when every write above finished without an exception.
                        downloadedSuccessfully = true;
                    }
                    // Set after the IP branch, so it is filled in even when the IP lookup returns
                    // false. It is not set after the early return or an exception. It uses UTC
                    // with seven fractional-second digits.
                    logDatetime = DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss.fffffff");
                }
                catch (Exception e2)
                {
                    GlobalObjects.AppLogger.LogException("GetLatestParamsFromServer() inner handled exception", e2);
                }
            }
            catch (Exception e3)
            {
                GlobalObjects.AppLogger.LogException("GetLatestParamsFromServer() outer handled exception", e3);
            }
            finally
            {
                try
                {
                    // The three outcome values are written to both stores on every run; an empty
                    // logIP or logDatetime overwrites the earlier value.
                    GlobalObjects.SetCommonRegValue<string>("last_ip_address_received", logIP, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<string>("last_config_received_dt", logDatetime, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<string>("last_stat", downloadedSuccessfully ? "1" : "0", RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>("last_ip_address_received", logIP, RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>("last_config_received_dt", logDatetime, RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>("last_stat", downloadedSuccessfully ? "1" : "0", RegistryValueKind.String);

                    // Covers a failed IP lookup, an unreachable parameter server, and any
                    // exception raised before the server answered. It writes the GlobalObjects
                    // fallback attribution values and the same display defaults that are used when
                    // keys are missing.
                    if(!hasInternetConenction)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Device offline. Set random params for later reboot drv install");

                        GlobalObjects.SetCommonRegValue<string>("utm_source", GlobalObjects.GetUTMSource(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("utm_source", GlobalObjects.GetUTMSource(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("utm_campaign", GlobalObjects.GetUTMCAM(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("utm_campaign", GlobalObjects.GetUTMCAM(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("utm_medium", GlobalObjects.GetUTMMedium(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("utm_medium", GlobalObjects.GetUTMMedium(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>("PIXEL", GlobalObjects.GetPIXEL(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>("PIXEL", GlobalObjects.GetPIXEL(), RegistryValueKind.String);

                        GlobalObjects.SetCommonRegValue<int>("new_download_page", 1, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>("hide_uninstall_page", 0, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>("non_compliant_installer", 1, RegistryValueKind.DWord);

                        // Unlike the online path, DrvDnldTime is set here to the fixed 150 without
                        // a positive check.
                        GlobalObjects.SetCommonRegValue<int>("DrvDnldTime", 150, RegistryValueKind.DWord);                        
                    }
                }
                catch(Exception e4)
                {
                    // A failure here is only logged, and every fallback write after the failing
                    // call is skipped.
                    GlobalObjects.AppLogger.LogException("GetLatestParamsFromServer() finally error", e4);
                }
            }
        }
    }
}
