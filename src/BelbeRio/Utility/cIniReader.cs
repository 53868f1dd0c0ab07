/*
 * Reads and writes Windows INI-format files through the kernel32 private profile functions,
 * defaulting to the current language file. Section lists and key lists are read into a large
 * buffer and split on NUL characters by ConvertPointerToStringArray. GetSectionKeyValList then
 * splits each raw line at its first equals sign, and GetSectionValues folds those pairs into a
 * dictionary. The list-reading methods swallow exceptions and return an empty list or null instead
 * of throwing.
 */
using BelbeRio.Base;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
namespace BelbeRio.Utility
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    public class cIniReader
    {
        /// <summary>
        /// Buffer capacity for whole-section and section-name reads; the CoTaskMem allocations use
        /// it as a byte count.
        /// </summary>
        public const int MAX_SECTION_SIZE = 2097152; // 2MB
        /// <summary>
        /// StringBuilder capacity for a single value read by IniReadValue.
        /// </summary>
        public const int MAX_VALUE_SIZE = 16384; // 16kb

        /// <summary>
        /// Path passed to every profile call, set by a constructor or by the FileName property.
        /// </summary>
        string m_FileName;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string sSection, string skey, string sVal, string sFilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string sSection, string skey, string def, StringBuilder retVal, int size, string sFilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern Int32 GetPrivateProfileString(String sAppName, String sKeyName, String sDefault, IntPtr nPtrReturnedString, UInt32 nSize, String sFileName);
        
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern Int32 GetPrivateProfileSectionNames(IntPtr nPtrReturnBuffer, UInt32 nSize, String sFileName);
        
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern Int32 GetPrivateProfileSectionNames2(byte[] lpszReturnBuffer, Int32 nSize, String sFileName);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern Int32 GetPrivateProfileSection(String sAppName, IntPtr nPtrReturnedString, UInt32 nSize, String sFileName);

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        public cIniReader()
        {
            // Uses the current language's ini file in the languages folder, or English.lng in that
            // folder when no language is set.
            if (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage != null)
                FileName = Path.Combine(GlobalObjects.GetLangugesPath(), GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.IniFileName);
            else
                FileName = Path.Combine(GlobalObjects.GetLangugesPath(), "English.lng");
        }
        public cIniReader(string sFileName)
        {
            FileName = sFileName;            
        }

        /// <summary>
        /// Decodes the byte buffer with Encoding.Default, splits it on NUL and drops empty pieces,
        /// so the zero padding after the names is discarded; returns null if anything throws.
        /// </summary>
        public List<string> xGetAllSections()
        {
            List<string> oResult = null;
            try
            {
                byte[] returnBytes = new byte[MAX_SECTION_SIZE];
                GetPrivateProfileSectionNames2(returnBytes, returnBytes.Length, FileName);
                string returnSections = Encoding.Default.GetString(returnBytes);
                oResult = returnSections.Split('\0').Where(x => !string.IsNullOrEmpty(x)).ToList();
            }
            catch (Exception)
            {               
            }

            return oResult;
        }


        /// <summary>
        /// Returns an empty list on failure; the buffer is always released in finally, and freeing
        /// IntPtr.Zero after a failed allocation does nothing.
        /// </summary>
        public List<string> GetAllSections()
        {
            var result = new List<string>();
            Int32 bytesReturned;
            IntPtr nPtrReturnBuffer = IntPtr.Zero;
            try
            {
                nPtrReturnBuffer = Marshal.AllocCoTaskMem(MAX_SECTION_SIZE);
                bytesReturned = GetPrivateProfileSectionNames(nPtrReturnBuffer, (uint)MAX_SECTION_SIZE, FileName);
                result = ConvertPointerToStringArray(nPtrReturnBuffer, bytesReturned);
            }
            catch (Exception)
            {                
            }
            finally
            {
                Marshal.FreeCoTaskMem(nPtrReturnBuffer);
            }

            return result;
        }

        public List<KeyValuePair<string, string>> GetAllIniStrings()
        {
            List<KeyValuePair<string, string>> result = null;

            try
            {
                var sections = this.GetAllSections();


                result = new List<KeyValuePair<string, string>>();
            }
            catch (Exception)
            {               
            }

            return result;
        }

        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <param name="Section"></param>
        /// Section name
        /// <param name="Key"></param>
        /// Key Name
        /// <param name="Value"></param>
        /// Value Name
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // As with the Windows API, a null Key removes the whole section and a null Value
            // removes the key.
            WritePrivateProfileString(Section, Key, Value, this.FileName);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(MAX_VALUE_SIZE);
            // Missing keys yield the empty default; the size passed is 32767/2 = 16383 characters,
            // one less than the builder's capacity, and the result is trimmed of surrounding
            // whitespace.
            GetPrivateProfileString(Section, Key, "", temp, 32767/2, this.FileName);
           
            return temp.ToString().Trim();

        }


        public List<string> IniReadSections(string sectionName)
        {
            int retVal;
            List<string> oResult = new List<string>();
            try
            {
                IntPtr pReturnedString = Marshal.AllocCoTaskMem(MAX_SECTION_SIZE);
                try
                {
                    // A null key name makes GetPrivateProfileString list every key name in the
                    // section, NUL-separated, instead of a single value.
                    retVal = GetPrivateProfileString(sectionName, null, null, pReturnedString, 
                        Convert.ToUInt32(MAX_SECTION_SIZE - 1), FileName);


                    oResult = ConvertPointerToStringArray(pReturnedString, retVal);
                }
                finally
                {
                    Marshal.FreeCoTaskMem(pReturnedString);
                }
            }
            catch (Exception )
            {                
            }
            

            return oResult;
        }

        /// <summary>
        /// Reads valLength - 1 UTF-16 characters and splits them on NUL. For a buffer holding a,
        /// NUL, b, NUL with valLength 4, the three characters a NUL b give [a, b]. A length of 0
        /// gives an empty list without touching the pointer.
        /// </summary>
        private List<string> ConvertPointerToStringArray(IntPtr ptr, int valLength)
        {
            List<string> oResult = new List<string>();
            if (valLength == 0)
                return oResult;

            string[] resultArray = Marshal.PtrToStringUni(ptr, valLength - 1).Split('\0');
            oResult = resultArray.ToList();

            return oResult;
        }

        public List<KeyValuePair<string,string>> GetSectionKeyValList(string sectionName)
        {
            var oResult = new List<KeyValuePair<string, string>>();
            string[] keyValArray = new string[0];
            try
            {

                // The throw is caught by the outer handler, so a null name gives an empty list
                // rather than an exception.
                if (sectionName == null)
                    throw new ArgumentNullException("sectionName");

                IntPtr pReturnedString = Marshal.AllocCoTaskMem(MAX_SECTION_SIZE);

                try
                {
                    int valLength = GetPrivateProfileSection(sectionName,
                                                      pReturnedString,
                                                      (uint)MAX_SECTION_SIZE,
                                                      FileName);

                    keyValArray = ConvertPointerToStringArray(pReturnedString, valLength).ToArray();

                    Marshal.FreeCoTaskMem(pReturnedString);
                }
                catch (Exception )
                {
                    // The buffer is freed on both the success and the error path; after an error
                    // keyValArray stays empty.
                    Marshal.FreeCoTaskMem(pReturnedString);
                }

                oResult = new List<KeyValuePair<string, string>>(keyValArray.Length);

                for (var i = 0; i < keyValArray.Length; i++)
                {
                    var currentLine = keyValArray[i];

                    // Splits at the first equals sign only, so a=b=c gives key a and value b=c;
                    // the key is not trimmed.
                    var indexOfEqualsSign = currentLine.IndexOf('=');
                    if (indexOfEqualsSign != -1)
                    {
                        var key = currentLine.Substring(0, indexOfEqualsSign);
                        var value = currentLine.Substring(indexOfEqualsSign + 1,
                                                          currentLine.Length - indexOfEqualsSign - 1);

                        // One leading and one trailing quote are stripped independently, so a
                        // quoted value "x" becomes x, and a lone leading quote is also dropped.
                        if (value.StartsWith("\""))
                        {
                            value = value.Substring(1);
                        }

                        if (value.EndsWith("\""))
                        {
                            value = value.Substring(0, value.Length - 1);
                        }

                        oResult.Add(new KeyValuePair<string, string>(key, value));
                    }
                    else
                    {
                        // A line without an equals sign becomes a key with an empty value.
                        var key = currentLine;
                        var value = "";

                        oResult.Add(new KeyValuePair<string, string>(key, value));
                    }
                }
            }
            catch (Exception )
            {                
            }
            
            // Pairs keep file order, and duplicate keys are kept.
            return oResult;
        }

        /// <summary>
        /// Builds a dictionary from GetSectionKeyValList in which the first occurrence of a
        /// repeated key wins; keys are compared case-sensitively by the default comparer, so Name
        /// and name stay separate.
        /// </summary>
        public Dictionary<string, string> GetSectionValues(string sectionName)
        {
            var keyVals = this.GetSectionKeyValList(sectionName);
            var values = new Dictionary<string, string>(keyVals.Count);

            foreach (var keyVal in keyVals)
            {
                if (!values.ContainsKey(keyVal.Key))
                {
                    values.Add(keyVal.Key, keyVal.Value);
                }
            }

            return values;
        }
    }

}
