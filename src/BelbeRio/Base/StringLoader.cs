/*
 * Loads localized UI strings into the shared GlobalObjects.LOCAL_STRINGS dictionary, keyed by
 * upper-cased title, and resolves lookups against it with placeholder substitution.
 * GetStringsFromDb replaces the dictionary wholesale from the SQLite language database.
 * GetStringsFromINI merges INI sections on top of whatever is already there, so the database load
 * must come first or the INI values are lost. The static FetchStringsFromINIOther overloads build
 * separate dictionaries from a caller's reader without touching the shared one.
 */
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
    public partial class StringLoader
    {

        /// <summary>
        /// Reader created once per loader and used only by GetStringsFromINI.
        /// </summary>
        cIniReader oIniParser;
        public StringLoader()
        {
            oIniParser = new cIniReader();
        }
        /// <summary>
        /// Appends the current language's INI file name to the load query, or an empty name when no
        /// language is set. Rows are deduplicated by exact title, keeping the first, before keys
        /// are upper-cased. Titles differing only in case, such as "Ok" and "OK", collide in
        /// ToDictionary and throw. The exception is logged, LOCAL_STRINGS is left as it was, and
        /// the method returns false.
        /// </summary>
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
                ds = oDbCore.SelectCommand(Constants.SQLStrings.LOAD_STRINGS + sIniFile);
                GlobalObjects.LOCAL_STRINGS = ds.Tables[0].AsEnumerable()
                                                          .GroupBy(t => t.Field<string>(Constants.STRING_LOADER.TITLE2))
                                                          .Select(g => g.First())
                                                          .ToDictionary(t => t.Field<string>(Constants.STRING_LOADER.TITLE2).ToUpper(), t => t.Field<string>(Constants.STRING_LOADER.TEXT2));

                // Overrides the stored phone text only when a phone number is known and the table
                // already defines PHONEVALUE. S481 is rebuilt as its constant prefix followed by
                // the number.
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
                // Runs on success and failure alike, so the DataSet is always released.
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }
            }

            return false;
        }
        /// <summary>
        /// Each section is unioned with the current dictionary after deduplicating its own keys by
        /// exact match. The result is then grouped by upper-cased key, keeping the last value, so
        /// INI text overrides earlier entries. For example, existing "TITLE"-&gt;"A" plus section
        /// "title"-&gt;"B" yields "TITLE"-&gt;"B". A failing section is logged and skipped, and the
        /// method returns true even when every section fails.
        /// </summary>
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
                                                        .GroupBy(t => t.Key.ToUpper())
                                                        .ToDictionary (g => g.Key, g => g.Last().Value); 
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
             
      
        /// <summary>
        /// Same merge as GetStringsFromINI but keeps the first value per upper-cased key, so
        /// earlier sections win over later ones. Returns an empty dictionary when there are no
        /// sections, and null if listing the sections throws.
        /// </summary>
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
                                                        .GroupBy(t => t.Key.ToUpper())
                                                        .ToDictionary(g => g.Key, g => g.First().Value);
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
        /// <summary>
        /// Reads one section only and upper-cases keys directly in ToDictionary. Keys differing
        /// only by case therefore throw; the exception is logged and the empty dictionary created
        /// beforehand is returned.
        /// </summary>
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

        /// <summary>
        /// Lookup is case-insensitive through upper-casing, and missing keys return ERROR_NA after
        /// a trace line.
        /// </summary>
        public static string GetString(string Key)
        {
            if (Key == Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION)
                return GlobalObjects.GetProductNameDesc();
            // Literal text wrapped in triple brackets is shown as-is when no entry matches it. For
            // example, "[[[ Hello ]]]" returns "Hello".
            if (Key.StartsWith("[[[") && Key.EndsWith("]]]") && !GlobalObjects.LOCAL_STRINGS.ContainsKey(Key.ToUpper()))
                return Key.Substring(3, Key.Length - 6).Trim();
            Key = Key.ToUpper();
            if (GlobalObjects.LOCAL_STRINGS.ContainsKey(Key))
            {
                string value = GlobalObjects.LOCAL_STRINGS[Key];
                // Each token is replaced in turn with live values, and the finished text is
                // trimmed.
                if (value.Contains("PHONEVALUE"))
                {
                    value = value.Replace("PHONEVALUE", GlobalObjects.GetPhoneNo());
                }
                if (value.Contains(Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION))
                {
                    value = value.Replace(Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION, GlobalObjects.GetProductNameDesc());
                }
                // Contains and Replace are case-sensitive, so stored text must use this exact
                // spelling, including the lowercase final letter.
                if (value.Contains("URLEMAIl"))
                {
                    value = value.Replace("URLEMAIl", GlobalObjects.GetURLEmail());
                }
                if (value.Contains("OSDETAILS"))
                {
                    // When no OS is detected, the dictionary's own OSDETAILS entry is substituted
                    // instead.
                    value = value.Replace("OSDETAILS", GlobalObjects.oHardwareDetails.OS ?? GlobalObjects.LOCAL_STRINGS["OSDETAILS"]);

                }
                return value.Trim();
            }
            Trace.WriteLine("**** Key Not Found ****" + Key);
            return Constants.SQLStrings.ERROR_NA;

        }

        /// <summary>
        /// Unlike GetString, uses the key exactly as given, with no upper-casing or placeholder
        /// substitution, and returns an empty string when it is absent.
        /// </summary>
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

        

        

        /// <summary>
        /// Creates the SQLite database file. It returns false after logging if creation throws.
        /// </summary>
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
        public const string object_model_WindowTrayActRemViewModel_display_removal_message_with_info = "IDS_ACTREM_DISPLAY_MSG";
    }

    /// <summary>
    /// Plain holder for one restore point's sequence number, description, date and type, with the
    /// date and type kept as strings.
    /// </summary>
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
