/*
 * Builds a name-to-value table from global settings, hardware details, the network adapter's MAC
 * address, common registry values and the last scan's counts. The constructor fills it once, and
 * calling FillKeywordList again clears and rebuilds the same dictionary instance, so anything
 * holding KeywordList sees the refreshed entries.
 */
using System.Collections.Generic;
using BelbeRio.Base;
using BelbeRio.Settings;

namespace BelbeRio.Utility
{
    public class KeywordManager
    {
        /// <summary>
        /// Values are object-typed: most entries are strings, while ERRORSCOUNT and DRIVERSUPETOD
        /// hold either the last scan counts or the integer 0.
        /// </summary>
        public Dictionary<string, object> KeywordList { get; set; }

        public KeywordManager()
        {
            FillKeywordList();
        }

        public void FillKeywordList()
        {
            try
            {
                // Reuses the existing dictionary rather than replacing it; Add throws on a
                // repeated key, so each key below must stay unique.
                if (KeywordList == null)
                    KeywordList = new Dictionary<string, object>();
                else
                    KeywordList.Clear();

                // This may be null when no scan details exist, and the count entries then fall
                // back to 0.
                cLastScanSettings oCloud = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                KeywordList.Add("OSVERSION", GlobalObjects.oHardwareDetails.OS);
                KeywordList.Add("ALLCOUNTRY", GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                KeywordList.Add("ALLLANG", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                KeywordList.Add("COMPUTERNAME", GlobalObjects.oHardwareDetails.ComputerName);
                KeywordList.Add("UTM_CAMPAIGN", GlobalObjects.GetUTMSource());
                KeywordList.Add("UTM_SOURCE", GlobalObjects.GetUTMSource());
                KeywordList.Add("UTM_MEDIUM", GlobalObjects.GetUTMMedium());
                KeywordList.Add("UTM_XAT", GlobalObjects.GetUTMXAT());
                KeywordList.Add("UTM_XCTX", GlobalObjects.GetUTMXCONTEXT());
                KeywordList.Add("UTM_XPUB", GlobalObjects.GetUTMPUBLISHER());
                // The MAC address is reduced to a 64-bit CRC and stored as its decimal text.
                KeywordList.Add("FIXTMID", NativeWin32Calls.GetMACAddress().GetCrcInt64().ToString());
                KeywordList.Add("KEYTOOLS1", GlobalObjects.GetCommonRegValue("keytool1", string.Empty));
                KeywordList.Add("KEYTOOLS2", GlobalObjects.GetCommonRegValue("keytool2", string.Empty));
                KeywordList.Add("KEYTOOLS3", GlobalObjects.GetCommonRegValue("keytool3", string.Empty));
                KeywordList.Add("KEYTOOLS4", GlobalObjects.GetCommonRegValue("keytool4", string.Empty));
                KeywordList.Add("KEYTOOLS5", GlobalObjects.GetCommonRegValue("keytool5", string.Empty));
                KeywordList.Add("KEYTOOLS6", GlobalObjects.GetCommonRegValue("keytool6", string.Empty));
                
                if (oCloud != null)
                {
                    KeywordList.Add("ERRORSCOUNT", oCloud.TotalErrorCount);
                    KeywordList.Add("DRIVERSUPETOD", oCloud.DriverOutdatedCount);
                }
                else
                { 
                   KeywordList.Add("ERRORSCOUNT", 0);
                   KeywordList.Add("DRIVERSUPETOD", 0);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is logged and the method returns with only the entries added before
                // it, so later keys such as the counts can be missing.
                GlobalObjects.AppLogger.LogException("KeyWord list filling went terribly wrong..", ex);
            }
        }
    }
}
