using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using BelbeRio.DBObjects;
using BelbeRio.Utility;
using Newtonsoft.Json;

namespace BelbeRio.Base
{
    public class StringLoader
    {

        cIniReader oIniParser;
        public StringLoader()
        {
            oIniParser = new cIniReader();
        }
        public bool GetStringsFromDb()
        {
            DataSet ds = null;
            try
            {
                cSQliteCore oDbCore = new cSQliteCore();
                oDbCore.CreateConnection(GlobalObjects.GetLangDB(), true, true, true);                
                string sIniFile = string.Empty;
                if (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage!=null)
                    sIniFile = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.IniFileName;                
                ds = oDbCore.SelectCommand(Constants.SQLStrings.LOAD_STRINGS + GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.IniFileName);                                
                GlobalObjects.LOCAL_STRINGS = ds.Tables[0].AsEnumerable()
                                                          .GroupBy(t => t.Field<string>(Constants.STRING_LOADER.TITLE2))
                                                          .Select(g => g.First())
                                                          .ToDictionary(t => t.Field<string>(Constants.STRING_LOADER.TITLE2).ToUpper(), t => t.Field<string>(Constants.STRING_LOADER.TEXT2));

                var nPhone = GlobalObjects.GetPhoneNo();
                if (!String.IsNullOrEmpty(nPhone) && GlobalObjects.LOCAL_STRINGS.ContainsKey("PHONEVALUE"))
                {
                    GlobalObjects.LOCAL_STRINGS["PHONEVALUE"] = nPhone;
                    GlobalObjects.LOCAL_STRINGS["S481"] = Constants.SQLStrings.S481 + nPhone;
                }
                
                return true;
            }
            catch (Exception ee)
            {
                GlobalObjects.AppLogger.LogException("Loading strings from Database failed", ee);
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }
            }

            return false;
        }
        public bool GetStringsFromINI()
        {
            try
            {                
                List <string> liSections = oIniParser.GetAllSections();
                foreach (string sect in liSections)
                {
                    try
                    {
                        
                        GlobalObjects.LOCAL_STRINGS = GlobalObjects.LOCAL_STRINGS.Union (oIniParser.GetSectionKeyValList(sect) 
                                                        .GroupBy(t => t.Key)
                                                        .Select(g => g.First()))
                                                        .ToDictionary (t => t.Key.ToUpper(), t => t.Value); 
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error in Section = " + sect,ex);
                    }
                }
            }
            catch (Exception ee)
            {
                GlobalObjects.AppLogger.LogException("Loading strings from INI failed", ee);
            }
            return true;
        }
             
      
        public static Dictionary<string, string> FetchStringsFromINIOther(cIniReader oIniParser)
        {
            Dictionary<string, string> LOCAL_STRINGS = null;
            try
            {
                List<string> liSections = oIniParser.GetAllSections();
                LOCAL_STRINGS =  new Dictionary<string, string>();
                foreach (string sect in liSections)
                {
                    try
                    {                        
                        LOCAL_STRINGS = LOCAL_STRINGS.Union(oIniParser.GetSectionKeyValList(sect)
                                                        .GroupBy(t => t.Key)
                                                        .Select(g => g.First()))
                                                        .ToDictionary(t => t.Key.ToUpper(), t => t.Value);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error in Section = " + sect, ex);
                    }
                }
            }
            catch (Exception ee)
            {
                GlobalObjects.AppLogger.LogException("Loading strings from INI failed", ee);
            }
            return LOCAL_STRINGS;
        }
        public static Dictionary<string, string> FetchStringsFromINIOther(cIniReader oIniParser, string sSection)
        {
            Dictionary<string, string> LOCAL_STRINGS = null;
            try
            {                
                LOCAL_STRINGS = new Dictionary<string, string>();                
               LOCAL_STRINGS = LOCAL_STRINGS.Union(oIniParser.GetSectionKeyValList(sSection)
                                                .GroupBy(t => t.Key)
                                                .Select(g => g.First()))
                                                .ToDictionary(t => t.Key.ToUpper(), t => t.Value);
                
            }
            catch (Exception ee)
            {
                GlobalObjects.AppLogger.LogException("Loading strings from INI failed", ee);
            }
            return LOCAL_STRINGS;
        }

        public static string GetString(string Key)
        {
            if (Key == Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION)
                return GlobalObjects.GetProductNameDesc();
            if (Key.StartsWith("[[[") && Key.EndsWith("]]]") && !GlobalObjects.LOCAL_STRINGS.ContainsKey(Key.ToUpper()))
                return Key.Substring(3, Key.Length - 6).Trim();
            Key = Key.ToUpper();
            if (GlobalObjects.LOCAL_STRINGS.ContainsKey(Key))
            {
                string value = GlobalObjects.LOCAL_STRINGS[Key];
                if (value.Contains("PHONEVALUE"))
                {
                    value = value.Replace("PHONEVALUE", GlobalObjects.GetPhoneNo());
                }
                if (value.Contains(Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION))
                {
                    value = value.Replace(Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION, GlobalObjects.GetProductNameDesc());
                }
                if (value.Contains("URLEMAIl"))
                {
                    value = value.Replace("URLEMAIl", GlobalObjects.GetURLEmail());
                }
                if (value.Contains("OSDETAILS"))
                {
                    value = value.Replace("OSDETAILS", GlobalObjects.oHardwareDetails.OS ?? GlobalObjects.LOCAL_STRINGS["OSDETAILS"]);

                }
                return value.Trim();
            }
            Trace.WriteLine("**** Key Not Found ****" + Key);
            return Constants.SQLStrings.ERROR_NA;

        }

        private static string GetValue(string sKey)
        {
            string sValue = "";
            try
            {
                if (GlobalObjects.LOCAL_STRINGS.ContainsKey(sKey))
                {
                    sValue = GlobalObjects.LOCAL_STRINGS[sKey];
                }
            }
            catch (Exception)
            {
                Trace.WriteLine("**** Key Not Found ****" + sKey);
            }
            return sValue;
        }

        

        

        public bool GetDriverHistoryIntialize()
        {
            try
            {
                cSQliteCore oDbCore = new cSQliteCore();                
                oDbCore.CreateDatabaseFile();                
            }
            catch (Exception ee)
            {
                GlobalObjects.AppLogger.LogException(Constants.ERRORMSG.HISTORY_INITALIZE_FAILED, ee);
                return false;
            }
            return true;
        }
        #region Names the tray notifiers read (property names, string keys, formats, log texts)
        public const string s33377djmVuCCSAr = "Tag";
        public const string sKcPtQbBPrvy1xyX = "Tag";
        public const string s4oELQdlLUOZ724 = "DisplayMsgwitInfo";
        public const string sO3IlTAIvPfhmDGi4 = "IconBase64";
        public const string sKcPtcPN8ZaVD82Z = "AppCrashTitle";
        public const string sO3IlTRG2lZT5F1p7 = "AppCrashDesc";
        public const string sKcPtlcYscCujpFWd = "AppCrashDate";
        public const string sKcPtlF4ovAd2xpiw = "ProviderName";
        public const string sO3Il4YjMzZEsD3aL = "EventId";
        public const string sKcPtlm67uRmNX6Zp = "Logged";

        public const string object_model_WindowTrayActRemViewModel_display_removal_message_with_info = "IDS_ACTREM_DISPLAY_MSG";
        public const string s4oELVsprqXHGwyI9c = "IDS_ACTREM_DISPLAY_MSG_INFO";
        public const string KcPtRIajpJMMnLQr = "IDS_APPCRASH_TITLE";
        public const string KcPtRIajpJdSFMsC = "IDS_APPCRASH_DESC";

        public const string s4oELCilnjMW44h77 = "hh:mm tt";
        public const string KcPtRIajpJlyHtal = "dd MMM yyyy";

        /// <summary>Event Viewer opened on the Application log: eventvwr.exe /l:"C:\Windows\System32\winevt\Logs\Application.evtx"</summary>
        public const string O3ILxy3yolOraQV = "windir";
        public const string s4oEL7IxZ6LQbOdi = "\\";
        public const string KcPtRIajpJQHzYRe = "/l:\"{0}\\Windows\\System32\\winevt\\Logs\\{1}\"";
        public const string KcPtRIajpJWnCSPK = "Application.evtx";
        public const string KcPtRIajpJwmIJdH = "eventvwr.exe";

        public const string s4oELKzGuIsfjgsaKw = "InitializeTimer()";
        public const string s4oELPRcS2ltQdGFoR = "oCloseTimer_Tick()";
        public const string s4oELOaenf96ZfVPik = "WindowTrayActRemViewModel()";
        public const string s4oELDYOk09ZwljFwQ = "WindowTrayActRemViewModel.BindData()";
        public const string KcPtUZ3TrxUUJBZ3 = "WindowTrayDeviceDetectViewModel()";
        public const string KcPtUZ3TrxOzc2Zt = "WindowTrayDeviceDetectViewModel.AcceptClicked()";
        public const string KcPtUZ3TrxTZkDHCg = "WindowTrayDeviceDetectViewModel.BindData()";
        public const string KcPtUZ3TrxLaRHJj3YwHHMdYcTsyTTE0u7 = "WindowTrayDeviceDetectViewModel.CloseThis() closing the window";
        public const string KcPtUZ3TrxCloseThis = "WindowTrayDeviceDetectViewModel.CloseThis()";
        public const string KcPtRIajpJFhfWrL = "WindowTrayAppEventMonitorViewModel()";
        public const string KcPtRIajpJQNicDt = "WindowTrayAppEventMonitorViewModel.ViewEventLog()";
        public const string KcPtRIajRuXBsqFz = "WindowTrayAppEventMonitorViewModel.AcceptClicked()";
        public const string s4oELPRcS2BcGlXfW = "WindowTrayAppEventMonitorViewModel.ResetData()";
        public const string KcPtRIajZN3Cp9zDYPrHRqdqG3qzCA = "WindowTrayAppEventMonitorViewModel.CloseThis() closing the window";
        public const string KcPtRIajpJCloseThis = "WindowTrayAppEventMonitorViewModel.CloseThis()";
        #endregion
    }


    public class SystemRestoreInfo
    {
        private uint m_nSequenceNumber;
        private string m_sDescription;
        private string m_sDate;
        private string m_sType;

        public uint SequenceNumber { get => m_nSequenceNumber; set => m_nSequenceNumber = value; }
        public string Description { get => m_sDescription; set => m_sDescription = value; }
        public string Date { get => m_sDate; set => m_sDate = value; }
        public string Type { get => m_sType; set => m_sType = value; }
    }

}
