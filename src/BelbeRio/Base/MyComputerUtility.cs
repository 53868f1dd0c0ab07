/*
 * Keeps dated backups of the Windows uninstall registry keys, from both the native and the
 * Wow6432Node views, as compressed files in the backup store directory, and records them in an XML
 * index. TakeRegistryBackup exports both keys with reg.exe, joins them with cmd's copy /b,
 * compresses the result and appends a RegBackupDetails entry to the index.
 * GetEsixtingBackupDetails reads the index back and keeps only entries whose compressed file still
 * exists. RestoreBackup first saves the application's own key to the last-scan path, then
 * decompresses and imports the chosen backup, then re-imports the saved key and deletes it.
 * DeleteBackup removes a compressed file and rewrites the index from the filtered list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Management;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Serialization;
using BelbeRio.Utility;

namespace BelbeRio.Base
{
    /// <summary>
    /// The XML names are short codes, and existing index files deserialize only while these names
    /// stay the same.
    /// </summary>
    [XmlType("RBD")]
    public class RegBackupDetails
    {
        [XmlElement("BN")]
        public string BackupName { get; set; }

        [XmlElement("BP")]
        public string BackupPath { get; set; }

        [XmlElement("BD")]
        public DateTime BackupDate { get; set; }

        [XmlElement("CFP")]
        public string CompressedFileName { get; set; }

        /// <summary>
        /// This is the path of the uncompressed .dat file and is derived on every read. A null path
        /// or name counts as empty, so building it never fails on unset values.
        /// </summary>
        [XmlIgnore]
        public string BackupFullPath { get { return Path.Combine(BackupPath ?? "", BackupName ?? ""); } }

        [XmlIgnore]
        public string BackupCompressedFullPath { get { return Path.Combine(BackupPath ?? "", CompressedFileName ?? ""); } }
    }

    public class cRegBackup
    {
        /// <summary>
        /// Entries whose .bdz file is gone from disk are dropped here, so any caller that saves
        /// this list back also prunes those entries from the index. The result is sorted newest
        /// first.
        /// </summary>
        public List<RegBackupDetails> GetEsixtingBackupDetails()
        {
            List<RegBackupDetails> backupObjs = new List<RegBackupDetails>();

            try
            {
                string sBackupListFile = GlobalObjects.GetBackupListFile();
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<RegBackupDetails>>(ref backupObjs, sBackupListFile))
                {
                    backupObjs = backupObjs.Where(x => File.Exists(x.BackupCompressedFullPath)).ToList();

                    if (backupObjs != null)
                    {
                        backupObjs = backupObjs.OrderByDescending(x => x.BackupDate).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetEsixtingBackupDetails => ", ex);
            }

            return backupObjs;
        }

        public bool TakeRegistryBackup()
        {
            bool bIsSuccess = false;
            string sBackupRegFilePathNormal = string.Empty;
            string sBackupRegFilePathWow = string.Empty;

            try
            {
                // The .dat and .bdz names share this timestamp, which is how the two files of one
                // backup pair up.
                string strTimestamp = DateTime.Now.ToString("yyyy-MM-dd--hh-mm-ss");

                RegBackupDetails oBackup = new RegBackupDetails();
                oBackup.BackupPath = GlobalObjects.GetBackupStoreDir();
                oBackup.BackupName = string.Format("RegBackup_{0}.dat", strTimestamp);
                oBackup.CompressedFileName = string.Format("RegBackup_{0}.bdz", strTimestamp);
                oBackup.BackupDate = DateTime.Now;

                if (!Directory.Exists(oBackup.BackupPath))
                {
                    Directory.CreateDirectory(oBackup.BackupPath);
                }

                // The temporary exports are named after the final .dat path, with a suffix added.
                sBackupRegFilePathNormal = oBackup.BackupFullPath + "_temp";
                sBackupRegFilePathWow = oBackup.BackupFullPath + "_wow_temp";

                string arp32Exe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                string sShaExe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "cmd.exe ");

                // The native view is exported first and the Wow6432Node view second; /y lets
                // reg.exe overwrite an existing file without prompting.
                GlobalObjects.oHelper.RunProcess(arp32Exe, string.Format("export HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall {0} /y", sBackupRegFilePathNormal), true, true, true);
                GlobalObjects.oHelper.RunProcess(arp32Exe, string.Format("export HKLM\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall {0} /y", sBackupRegFilePathWow), true, true, true);

                // copy /b joins the two exports byte for byte into the .dat file, with the
                // Wow6432Node export placed before the native one.
                GlobalObjects.oHelper.RunProcess(sShaExe, string.Format("/c copy /b {0} + {1} \"{2}\"", sBackupRegFilePathWow, sBackupRegFilePathNormal, oBackup.BackupFullPath), true, true, true);

                //Now start the compression of the single file
                cGzipCompression.CompressSingleFile(oBackup.BackupPath, oBackup.BackupName, oBackup.CompressedFileName);
                // The index is read again before the new entry is appended, so stale entries are
                // dropped from the saved list as well.
                List<RegBackupDetails> backupObjs = GetEsixtingBackupDetails();

                if (backupObjs == null)
                {
                    backupObjs = new List<RegBackupDetails>();
                }

                backupObjs.Add(oBackup);

                // The result depends only on whether the index is written; the process runs and
                // the compression step report nothing back here.
                bIsSuccess = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<RegBackupDetails>>(backupObjs, GlobalObjects.GetBackupListFile(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("TakeRegistryBackup", ex);
            }
            finally
            {
                //Remove the temp files created
                DeleteTempFiles();
            }

            return bIsSuccess;
        }

        /// <summary>
        /// Returns true only when the decompressed .dat file exists and its import was started; an
        /// exception leaves the result false.
        /// </summary>
        public bool RestoreBackup(RegBackupDetails oldBackup)
        {
            bool blnIsRestored = false;

            try
            {
                ApplicationRegistryBackRestore();

                // The archive is unpacked into the backup store directory, and the next check
                // expects it to produce the .dat file at BackupFullPath.
                cGzipCompression.DecompressToDirectory(oldBackup.BackupCompressedFullPath, GlobalObjects.GetBackupStoreDir(), null);

                if (File.Exists(oldBackup.BackupFullPath))
                {
                    string arp32Exe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                    GlobalObjects.oHelper.RunProcess(arp32Exe, string.Format("import \"{0}\"", oldBackup.BackupFullPath), true, true, true);
                    blnIsRestored = true;
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("RestoreBackup file not found => " + oldBackup.BackupCompressedFullPath);
                }

                // This runs whether or not the backup was found, so the application's key is put
                // back in both cases.
                ApplicationRegistryBackRestore(true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RestoreBackup", ex);
            }
            finally
            {
                DeleteTempFiles();
            }

            return blnIsRestored;
        }

        /// <summary>
        /// With false, the application's key is exported to the last-scan path; with true, that
        /// file is imported and then deleted. RestoreBackup therefore has to call it with false
        /// before calling it with true.
        /// </summary>
        private void ApplicationRegistryBackRestore(bool bIsRestore = false)
        {
            try
            {
                if (bIsRestore)
                {
                    //Restore the last reg backup taken when scanning
                    RestoreSpecificBackup(GlobalObjects.GetLastScanRegBackupPath());
                    File.Delete(GlobalObjects.GetLastScanRegBackupPath());
                }
                else
                {
                    TakeSpecificRegistryBackup(GlobalObjects.GetCommonAppDataKey(), GlobalObjects.GetLastScanRegBackupPath());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ApplicationRegistryBackRestore", ex);
            }
        }

        /// <summary>
        /// Returns true unless an exception is thrown, since the result of reg.exe is not examined.
        /// The key is passed as given and the file path is quoted.
        /// </summary>
        public bool TakeSpecificRegistryBackup(string sRegistryKey, string sBackupPath)
        {
            bool bIsSuccess = true;

            try
            {
                string arp32Exe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                string sShaExe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "cmd.exe ");

                GlobalObjects.oHelper.RunProcess(arp32Exe, string.Format("export {0} \"{1}\" /y", sRegistryKey, sBackupPath), true, true, true);
                return bIsSuccess;
            }
            catch (Exception ex)
            {
                bIsSuccess = false;
                GlobalObjects.AppLogger.LogException("TakeSpecificRegistryBackup", ex);
                return bIsSuccess;
            }
        }

        /// <summary>
        /// Returns false only when the file is missing or an exception is thrown.
        /// </summary>
        public bool RestoreSpecificBackup(string sBackupPath)
        {
            bool bIsSuccess = true;

            try
            {
                if (File.Exists(sBackupPath))
                {
                    string arp32Exe = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                    GlobalObjects.oHelper.RunProcess(arp32Exe, string.Format("import \"{0}\"", sBackupPath), true, true, true);
                    bIsSuccess = true;
                }
                else
                {
                    bIsSuccess = false;
                    GlobalObjects.AppLogger.WriteLogVerbose("RestoreSpecificBackup file not found => " + sBackupPath);
                }

                return bIsSuccess;
            }
            catch (Exception ex)
            {
                bIsSuccess = false;
                GlobalObjects.AppLogger.LogException("RestoreSpecificBackup", ex);
                return bIsSuccess;
            }
        }

        public void DeleteTempFiles()
        {
            try
            {
                // All is used only to visit each file. The lambda always returns true, so a failed
                // delete is logged and the loop moves on to the next file.
                Directory.GetFiles(GlobalObjects.GetBackupStoreDir(), "*.redzip").All(x =>
                {
                    try { File.Delete(x); }
                    catch (Exception ex) { GlobalObjects.AppLogger.LogException("DeleteTempFiles => " + x, ex); }
                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteTempFiles => ", ex);
            }
        }

        /// <summary>
        /// Only the .bdz file is deleted. The index is then rewritten from
        /// GetEsixtingBackupDetails, which leaves out this entry because its file is gone. If the
        /// delete throws, the index is left as it was and false is returned.
        /// </summary>
        public bool DeleteBackup(RegBackupDetails oldBackup)
        {
            bool blnIsDeleted = false;

            try
            {
                File.Delete(oldBackup.BackupCompressedFullPath);
                blnIsDeleted = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<RegBackupDetails>>(GetEsixtingBackupDetails(), GlobalObjects.GetBackupListFile(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteTempFiles => ", ex);
            }

            return blnIsDeleted;
        }
    }
}
