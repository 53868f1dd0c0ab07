/*
 * Turns a Chrome user-data folder into the list of its profile folders. GetGoogleProfilePath reads
 * the "Local State" JSON file in that folder and decodes it with cJSONParser. It then walks the
 * profile and info_cache levels through HashTableValueOfKey, which returns null whenever a level
 * is absent, so each step can end the walk. Every key under info_cache becomes a path joined onto
 * the input folder, and errors are logged through GlobalObjects.AppLogger instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using BelbeRio.Base;
using System.IO;
using CPaths = System.IO.Path;

namespace BelbeRio.Utility
{
    class cBrowserUtils
    {
        /// <summary>
        /// To read child HashTable of given key
        /// </summary>
        /// <param name="htInput"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Hashtable HashTableValueOfKey(Hashtable htInput, string sKey)
        {
            // Returns null when the parent table is null or the key is absent; a value that is not
            // a Hashtable makes the cast throw, which is logged and also yields null.
            Hashtable htResult = null;
            try
            {
                if (htInput != null && htInput[sKey] != null)
                {
                    htResult = (Hashtable)htInput[sKey];
                }

                return htResult;
            }
            catch (Exception EX)
            {
                GlobalObjects.AppLogger.LogException("Error in accessing Child Hash values of Given key. Key Name " + sKey + " : ", EX);
                return htResult;
            }
            finally
            {
                // Clearing the local here does not change the result, because the return value is
                // already taken before finally runs.
                htResult = null;
            }
        }

        /// <summary>
        /// To Read Google Chrom profile Id from google chrome preferance file
        /// </summary>
        /// <param name="sProfilePath"> path to google chrom preference folder.</param>
        /// <returns> returns List<string> conatin all profileID</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<string> GetGoogleProfilePath(string sProfilePath)
        {
            List<string> lstResult = null;
            try
            {
                // The list is created first so the catch also returns a list; a missing file or a
                // missing JSON level leaves it empty.
                lstResult = new List<string>();
                string sProfileFilePath = CPaths.Combine(sProfilePath, @"Local State");
                if (File.Exists(sProfileFilePath))
                {
                    object jsonData = cJSONParser.JsonDecode(File.ReadAllText(sProfileFilePath));
                    if (jsonData != null)
                    {
                        // The root is expected to be a JSON object; if the decoder returns another
                        // type the cast throws and the catch returns the list gathered so far.
                        Hashtable hProfileConf = (Hashtable)jsonData;
                        if (hProfileConf != null)
                        {
                            hProfileConf = HashTableValueOfKey(hProfileConf, "profile");
                            if (hProfileConf != null)
                            {
                                hProfileConf = HashTableValueOfKey(hProfileConf, "info_cache");
                                if (hProfileConf != null)
                                {
                                    IEnumerable<string> ProfileFolderName = hProfileConf.Keys.Cast<string>();
                                    if (ProfileFolderName != null)
                                    {
                                        // Example: sProfilePath C:\Data with info_cache keys
                                        // Default and Profile 1 gives C:\Data\Default and
                                        // C:\Data\Profile 1.
                                        ProfileFolderName.ToList().ForEach(X => lstResult.Add(CPaths.Combine(sProfilePath, X)));
                                    }
                                }

                            }
                        }
                    }
                }
                return lstResult;

            }
            catch (Exception EX)
            {
                GlobalObjects.AppLogger.LogException(@"Error while reading Google Chrome profile configuration.", EX);
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }
    }
}
