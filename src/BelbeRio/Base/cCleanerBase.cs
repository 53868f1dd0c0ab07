/*
 * Provides the shared deletion routines cleaners use: removing a Windows service with the sc tool,
 * deleting single files and folders, and emptying a folder tree from the bottom up. File and
 * folder deletes retry after clearing attributes. When that still fails, they call
 * MoveFileExForRebootClean, log the path and set the global ISREBOOTCLEANINGREQUIRED flag.
 * InitBaseForRecentScan loads the last clean date that IgnoreAddingIfRecentScan compares against.
 */
using BelbeRio.Settings;
using BelbeRio.Utility;
using System;
using System.IO;
using System.Linq;

namespace BelbeRio.Base
{
    public class cCleanerBase
    {
        /// <summary>
        /// Starts at MinValue, so the 24-hour check never passes until a scan with a clean date has
        /// been loaded.
        /// </summary>
        private DateTime dtLastCleanDate = DateTime.MinValue;

        public cLastScanSettings oLastScanResults;
        public void InitBaseForRecentScan()
        {
            try
            {
                oLastScanResults = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // A null CleanDate keeps MinValue. If loading throws, the previous date is kept.
                dtLastCleanDate = oLastScanResults.CleanDate ?? DateTime.MinValue;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("InitBaseForRecentScan", exp);
            }
        }
        /// <summary>
        /// Returns true when the last clean was at most 24 hours ago. For example, 23.5 hours gives
        /// true and 25 hours gives false. By default this applies only to registered licenses; any
        /// other status returns false.
        /// </summary>
        public bool IgnoreAddingIfRecentScan(bool bCheckforRegistered = true)
        {
            //Check this Only if Registerd
            if (bCheckforRegistered)
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    if (DateTime.Now.Subtract(dtLastCleanDate).TotalHours <= 24.0)
                        return true;
                }
            }
            else
            {
                if (DateTime.Now.Subtract(dtLastCleanDate).TotalHours <= 24.0)
                    return true;
            }

            return false;
        }
        public bool DeleteService(ScanResult oData)
        {
            bool bReturn = false;
            try
            {
                // Quotes are stripped so the name can sit inside the quoted sc argument, and a
                // null name becomes empty.
                string sServiceName = (oData.Name ?? string.Empty).Replace("\"", string.Empty);
                GlobalObjects.oHelper.RunProcess("sc", string.Format("delete \"{0}\"", sServiceName), true, true, true);
                // True only means the call did not throw; the exit status of sc is not checked
                // here.
                bReturn = true;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("DeleteService:" + oData.SubCategory, exp);
            }
            return bReturn;
        }
        public bool DeleteMainFile(ScanResult oData, bool CanbeafolderAlso = false)
        {
            bool bReturn = false;
            try
            {
                // If the folder attempt fails or is skipped, the code falls through to deleting
                // Directory plus FileName as a file.
                if (CanbeafolderAlso && cFileSystemHelper.DirectoryExists(oData.FullPath))
                    bReturn = TryDeleteFolder(oData.FullPath);

                if (bReturn == false)
                    bReturn = TryDeleteFile(oData.Directory, oData.FileName);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("DeleteMainFile:" + oData.SubCategory, exp);
            }
            return bReturn;
        }
        public bool TryDeleteFile(string sFullPath)
        {
            return TryDeleteFile(Path.GetDirectoryName(sFullPath), Path.GetFileName(sFullPath));
        }
        public bool TryDeleteFile(string sDirectory, string FileName)
        {
            bool bReturn = false;
            string sFName = string.Empty;
            try
            {
                sFName = Path.Combine(sDirectory, FileName);

                // A file that does not exist still reaches the true result below, so missing
                // counts as deleted.
                if (cFileSystemHelper.FileExists(sFName))
                {
                    // Stops a process matching the file name first, so a running executable does
                    // not hold the file open.
                    GlobalObjects.oHelper.KillProcess(FileName);
                    try
                    {
                        File.Delete(sFName);
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        GlobalObjects.AppLogger.LogException("Delete " + sFName, exp);
                        // Clears read-only and similar attributes before the retry; if the retry
                        // throws, the outer catch handles it.
                        File.SetAttributes(sFName, FileAttributes.Normal);
                        File.Delete(sFName);
                    }
                }
                bReturn = true;
            }
            catch (Exception exp)
            {
                // Any failure, including a null directory in Path.Combine, queues the path for
                // reboot deletion and returns false.
                NativeWin32Calls.MoveFileExForRebootClean(sFName);
                GlobalObjects.AppLogger.WriteToFile(sFName, "DeleteFile", true);
                GlobalObjects.AppLogger.LogException("Delete " + sFName, exp);
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            return bReturn;
        }
        private bool TryDeleteFolder(string sPath)
        {
            bool bReturn = false;
            try
            {
                if (cFileSystemHelper.DirectoryExists(sPath))
                {
                    try
                    {
                        Directory.Delete(sPath, true);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // The retry is non-recursive, so it only succeeds on an empty folder.
                        File.SetAttributes(sPath, FileAttributes.Normal);
                        Directory.Delete(sPath);
                    }
                }
                bReturn = true;
            }
            catch (UnauthorizedAccessException exp)
            {
                // Only access-denied failures are queued for reboot; other errors are just logged.
                // Both cases return false.
                NativeWin32Calls.MoveFileExForRebootClean(sPath);
                GlobalObjects.AppLogger.WriteToFile(sPath, "DeleteFile", true);
                GlobalObjects.AppLogger.LogException("Delete " + sPath, exp);
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("Delete " + sPath, exp);
            }
            return bReturn;
        }

        public bool DeleteMainFolder(ScanResult oData)
        {
            bool bReturn = false;

            try
            {
                //Delete All Files Inside
                Directory.GetFiles(oData.FullPath, "*", SearchOption.AllDirectories).ToList().ForEach(x =>
                {
                    // Failures are handled inside TryDeleteFile, so one locked file does not stop
                    // the loop.
                    TryDeleteFile(Path.GetDirectoryName(x), Path.GetFileName(x));
                });

                //Delete All Folders Except root
                Directory.GetDirectories(oData.FullPath, "*", SearchOption.AllDirectories).OrderByDescending(x => x.Length).ToList().ForEach(x =>
                {
                    // Longer paths come first, so deeper folders go before their parents. For
                    // example, C:\a\b\c (8 chars) is deleted before C:\a\b (6 chars).
                    TryDeleteFolder(x);
                });

                //Lastly Try Del RootFolder
                bReturn = TryDeleteFolder(oData.FullPath);
            }
            catch (UnauthorizedAccessException exp)
            {
                // This is reached when listing the tree is denied, so the whole root is queued for
                // reboot deletion.
                NativeWin32Calls.MoveFileExForRebootClean(oData.FullPath);
                GlobalObjects.AppLogger.WriteToFile(oData.FullPath, "DeleteFile", true);
                GlobalObjects.AppLogger.LogException("Deleting Folder" , exp);
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("Deleting Folder", exp);
            }
            // The result reflects only whether the root folder was removed, not the individual
            // files.
            return bReturn;
        }
    }
}
