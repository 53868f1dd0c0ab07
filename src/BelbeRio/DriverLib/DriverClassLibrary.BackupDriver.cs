/*
 * Backs up one installed driver into its own folder under a backup root. It takes the files from
 * one of two places: a repository folder, or the files named by the installed INF. The repository
 * folder comes from an online INF path, or from a Windows DriverStore subfolder found through
 * registry SourcePath values or by matching INF date and version. BackupDriver picks the source
 * and keeps a keep-awake timer running until it returns. For the INF route it calls
 * ParseInfBackup, which copies the INF, its source disk files, its catalog and its install
 * sections. The two methods share the bIsCurrBkpfileMissing field: BackupDriver clears it before
 * the call and reads it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DriverLib.InfParser;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Linq;
using System.Reflection;
using System.Management;
using hw;
using System.Timers;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// This library will act as a wrapper for the driver modules
    /// </summary>
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Returns the per-driver backup folder path, or null when no INF can be found to back up.
        /// Because the catch block only logs, a failure still returns a path: the combined
        /// per-driver folder if the failure came after the name was sanitised, else the original
        /// root. drivercount only controls whether progress is reported, which happens when it is 1
        /// or less.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BackupDriver(DriverInformation driverInformation, string driverBackUpPath, int drivercount, string drvRepositoryPathINFFile)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("driver information Driver Id = {0}, Driver Name {1}", driverInformation.DriverId, driverInformation.DriverName);

                // Every exit, including the early null returns and exceptions, reaches the finally
                // block that stops this timer.
                StartKeepAwakeTimer();
                // True selects the route that parses the installed INF. It turns false once a
                // repository folder is chosen, and is forced back to true later if that folder is
                // null or missing.
                bool primary = true;
                // Set when the installed INF's file name starts with the NTF constant. On this
                // route the INF is copied on its own and repository files whose names contain NTF
                // are skipped in the copy loop.
                bool backupFromRepository = false;
                string drvRepositoryPath = null;

                // The sanitised name is written back into driverInformation, so later log lines
                // and progress calls use it too. Forward slashes and colons are then replaced with
                // the HYPEN constant so the name forms one folder segment.
                driverInformation.DriverName = RemoveSpecialChar(driverInformation.DriverName, driverInformation.DriverId.ToString());
                driverBackUpPath = Path.Combine(driverBackUpPath, driverInformation.DriverName.Replace(Constants.FORWARD_SLASH, Constants.HYPEN).Replace(Constants.COLON, Constants.HYPEN));

                // The folder is created before any source is chosen, and it stays in place even
                // when the method later returns null.
                if (!Directory.Exists(driverBackUpPath))
                    Directory.CreateDirectory(driverBackUpPath);

                GlobalObjects.AppLogger.WriteLogVerbose("OS Major version {0} Minor version {1}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);
                // Below major version 6, every repository lookup is skipped and primary stays
                // true, so only the installed INF is parsed.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Device Installed INF File {0}", Path.GetFileName(driverInformation.InstalledInf));

                    if (!String.IsNullOrEmpty(drvRepositoryPathINFFile))
                    {
                        primary = false;
                        // Keeps everything before the last separator, giving the folder that holds
                        // the online INF. That folder is later copied recursively.
                        drvRepositoryPath = drvRepositoryPathINFFile.Substring(0, drvRepositoryPathINFFile.LastIndexOf(Constants.BACKSLASH));
                        GlobalObjects.AppLogger.WriteLogVerbose("Path found in online mode{0}", drvRepositoryPath);
                        if (Path.GetFileName(driverInformation.InstalledInf).StartsWith(Constants.NTF))
                        {
                            backupFromRepository = true;
                        }
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Path not found for online repository, try looking in Driver Store folder");

                        // The DriverStore folder under the System directory is searched only when
                        // no online INF path was given.
                        string repositoryPath = Path.Combine(driverHelper.GetDirectoryPath((int)SpecialDirectories.System), Constants.DRIVER_STORE_FOLDER_NAME);
                        if (!Path.GetFileName(driverInformation.InstalledInf).StartsWith(Constants.NTF))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Device Installed INF file does not contains ntf. {0}", driverInformation.InstalledInf);

                            // search in driver store repository for the driver
                            if (Directory.Exists(repositoryPath))
                            {
                                // Each DriverStore subfolder is kept when the part of its name
                                // before the first underscore matches UsefulDirRegex. Because the
                                // result is lazy, each later Count() and FirstOrDefault() runs the
                                // filter again over the array read here.
                                var usefulDirectories = new DirectoryInfo(repositoryPath).GetDirectories().Where(di => hw.Helper.UsefulDirRegex.IsMatch(di.Name.Split('_')[0]));
                                if (usefulDirectories != null)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Search in driver store repository for the driver Directory count = {0}", usefulDirectories.Count());

                                    // With one candidate folder it is used directly. With none,
                                    // the path stays null and the final check falls back to the
                                    // installed INF.
                                    if (usefulDirectories.Count() > 1)
                                    {
                                        bool useVerDate = false;
                                        // For example, version 6.2 tries the registry lookups
                                        // first, while 6.1 goes straight to date and version
                                        // matching.
                                        if ((Environment.OSVersion.Version.Major >= 6) && Environment.OSVersion.Version.Minor > 1)
                                        {
                                            string SetupPath = Path.Combine(Constants.HKLM_SW_MICROSOFT_WINDOWS_CURRENT_VERSION + "\\Setup", Path.GetFileName(driverInformation.InstalledInf));
                                            GlobalObjects.AppLogger.WriteLogVerbose("SetupPath ={0}", SetupPath);

                                            // Registry.GetValue returns the given default, null
                                            // here, when the value is absent, and null when the
                                            // key does not exist.
                                            object sourcePath = Microsoft.Win32.Registry.GetValue(SetupPath, Constants.SOURCE_PATH, null);
                                            GlobalObjects.AppLogger.WriteLogVerbose("SetupPath Source ={0}", sourcePath == null ? String.Empty : sourcePath.ToString());


                                            if (sourcePath != null)
                                            {
                                                // A SourcePath taken from the Setup key is treated
                                                // as relative to the DriverStore folder. The
                                                // Win16Inf value below is used unchanged as a full
                                                // path.
                                                drvRepositoryPath = Path.Combine(repositoryPath, sourcePath.ToString());
                                                GlobalObjects.AppLogger.WriteLogVerbose("Driver store repository = {0}", drvRepositoryPath);
                                            }
                                            else
                                            {
                                                SetupPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Win16Inf", Path.GetFileName(driverInformation.InstalledInf));
                                                GlobalObjects.AppLogger.WriteLogVerbose("SetupPath ={0}", SetupPath);
                                                sourcePath = Microsoft.Win32.Registry.GetValue(SetupPath, Constants.SOURCE_PATH, null);
                                                GlobalObjects.AppLogger.WriteLogVerbose("SetupPath Source ={0}", sourcePath == null ? String.Empty : sourcePath.ToString());


                                                if (sourcePath != null)
                                                {
                                                    drvRepositoryPath = sourcePath.ToString();
                                                    GlobalObjects.AppLogger.WriteLogVerbose("Driver store repository = {0}", drvRepositoryPath);
                                                }
                                                else
                                                {
                                                    // Neither registry key supplied a source, so the
                                                    // folder is chosen by comparing INF date and version
                                                    // instead.
                                                    useVerDate = true;
                                                }
                                            }

                                            if (!String.IsNullOrEmpty(drvRepositoryPath))
                                            {
                                                // When the registry points at a folder that is not
                                                // on disk, the first candidate folder is used
                                                // instead.
                                                if (!Directory.Exists(drvRepositoryPath))
                                                {
                                                    if (usefulDirectories.FirstOrDefault() != null)
                                                    {
                                                        drvRepositoryPath = usefulDirectories.FirstOrDefault().FullName;
                                                        GlobalObjects.AppLogger.WriteLogVerbose("Driver store repository = {0}", drvRepositoryPath);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            useVerDate = true;
                                        }
                                        if (useVerDate)
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose("use Version and date from installed");
                                            // The step counter only advances for candidate folders
                                            // that contain a copy of the installed INF.
                                            int strStep = 0;

                                            foreach (DirectoryInfo directory in usefulDirectories)
                                            {
                                                string fullInfPath = Path.Combine(directory.FullName, Path.GetFileName(driverInformation.InstalledInf));

                                                if (System.IO.File.Exists(fullInfPath))
                                                {
                                                    string version = string.Empty;
                                                    // GetInfDateVer returns the INF's date and passes
                                                    // its version back through the ref argument.
                                                    DateTime drvFileDate = InfFileParser.GetInfDateVer(fullInfPath, ref version);

                                                    GlobalObjects.AppLogger.WriteLogVerbose("INF File {0}, Date {1}, Version {2}", fullInfPath, drvFileDate.ToShortDateString(), version);

                                                    // Progress per candidate folder is shown only when a
                                                    // single driver is being backed up.
                                                    if (drivercount <= 1)
                                                    {
                                                        backupProgress(strStep++, drivercount, driverInformation.DriverName);
                                                    }
                                                    // A folder matches only when its INF date equals
                                                    // InstalledDate and its version equals
                                                    // InstalledVersion, ignoring case. The first match
                                                    // ends the search.
                                                    if (drvFileDate == driverInformation.InstalledDate && String.Compare(version, driverInformation.InstalledVersion, true) == 0)
                                                    {
                                                        drvRepositoryPath = directory.FullName;
                                                        break;
                                                    }
                                                }
                                            }
                                            // When no folder matches, the first candidate folder
                                            // is used.
                                            if (String.IsNullOrEmpty(drvRepositoryPath))
                                            {
                                                drvRepositoryPath = usefulDirectories.FirstOrDefault().FullName;
                                            }
                                        }
                                    }
                                    else if (usefulDirectories.FirstOrDefault() != null)
                                    {
                                        drvRepositoryPath = usefulDirectories.FirstOrDefault().FullName;
                                    }
                                    // This is cleared whenever the filter ran, even with zero
                                    // candidates. The final check restores primary when no folder
                                    // was chosen.
                                    primary = false; //backup from online
                                }
                            }
                        }
                        else if ((Environment.OSVersion.Version.Major >= 6) && Environment.OSVersion.Version.Minor > 1)
                        {
                            //first search in windows Setup
                            object objSourcePath = Microsoft.Win32.Registry.GetValue(Path.Combine(Constants.HKLM_SW_MICROSOFT_WINDOWS_CURRENT_VERSION + "\\Setup", Path.GetFileName(driverInformation.InstalledInf)),
                                                                                     Constants.SOURCE_PATH,
                                                                                     null);

                            // The installed INF's name starts with NTF here. The same two registry
                            // keys are read, but both SourcePath values are joined to the
                            // DriverStore path, and the INF is marked to be copied on its own.
                            string sourcePath = String.Empty;
                            if (objSourcePath != null)
                            {
                                sourcePath = objSourcePath.ToString();
                            }
                            else
                            {
                                //search in win16inf
                                objSourcePath = Microsoft.Win32.Registry.GetValue(Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Win16Inf", Path.GetFileName(driverInformation.InstalledInf)),
                                                                                Constants.SOURCE_PATH,
                                                                                null);
                                sourcePath = String.Empty;
                                if (objSourcePath != null)
                                {
                                    sourcePath = objSourcePath.ToString();
                                }
                            }

                            // With no SourcePath the path stays null, so the check below switches
                            // back to the installed-INF route.
                            drvRepositoryPath = String.IsNullOrEmpty(sourcePath) ? null : Path.Combine(repositoryPath, sourcePath);
                            backupFromRepository = true;
                            primary = false;
                            if (drivercount <= 1)
                            {
                                // Progress is reported once, as step 1, because no folder search
                                // happens on this branch.
                                backupProgress(1, drivercount, driverInformation.DriverName);
                            }
                        }

                    }
                    // Covers the online path too: a missing online folder falls back to parsing
                    // the installed INF. It also guarantees that drvRepositoryPath is an existing
                    // folder whenever the repository route runs below.
                    if (String.IsNullOrEmpty(drvRepositoryPath) || !Directory.Exists(drvRepositoryPath))
                    {
                        primary = true; //backupon System 
                    }
                }

                if (primary)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Primary is true");

                    if (System.IO.File.Exists(driverInformation.InstalledInf))
                    {
                        // ParseInfBackup sets this flag when the INF file is missing, so it must
                        // be reset first to avoid a stale value from an earlier driver.
                        bIsCurrBkpfileMissing = false;
                        ParseInfBackup(driverInformation.InstalledInf, driverInformation.InstalledInfSection, driverBackUpPath);
                        GlobalObjects.AppLogger.WriteLogVerbose("ParseInfBackup end");

                        // A missing INF aborts with null only when the device status is not OK.
                        // Otherwise the backup folder path is still returned.
                        if (bIsCurrBkpfileMissing && driverInformation.nodeStatus != DeviceStatus.OK)
                        {
                            return null;
                        }

                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Installed Inf {0} file not found", driverInformation.InstalledInf);

                        GlobalObjects.AppLogger.WriteLogVerbose("Driver Backup End");
                        return null;
                    }

                    GlobalObjects.AppLogger.WriteLogVerbose("Driver Backup 595");


                }
                else
                {
                    // Repository route. When backupFromRepository is set, the INF is copied here
                    // and repository files containing NTF are skipped in the loop below.
                    if (backupFromRepository)
                    {
                        //Copy the Driver INF from System to Repository Directory  
                        if (System.IO.File.Exists(driverInformation.InstalledInf))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("copy to backup location, driver installed inf");
                            // The installed INF keeps its own file name in the backup folder.
                            CopyFileWithPermission(driverInformation.InstalledInf, Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Installed Inf {0} file not found", driverInformation.InstalledInf);

                            if (System.IO.File.Exists(drvRepositoryPathINFFile))
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("copy to backup location, driver repository path inf");
                                // The repository INF is stored under the installed INF's file
                                // name, so the backup always holds that name.
                                CopyFileWithPermission(drvRepositoryPathINFFile, Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("driver inf file not found");
                                GlobalObjects.AppLogger.WriteLogVerbose("Driver Backup End");
                                return null;
                            }

                        }

                    }
                    else if (!String.IsNullOrEmpty(drvRepositoryPathINFFile))
                    {
                        // If the online INF file is gone, the installed INF is copied in its
                        // place. The rest of the repository folder is still copied below.
                        if (!File.Exists(drvRepositoryPathINFFile))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Device Repository Inf {0} file not found", drvRepositoryPathINFFile);

                            if (System.IO.File.Exists(driverInformation.InstalledInf))
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Installed Inf {0} file found copy to backup location", driverInformation.InstalledInf);
                                CopyFileWithPermission(driverInformation.InstalledInf, Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("driver installed Inf and repo file not found");
                                GlobalObjects.AppLogger.WriteLogVerbose("Driver Backup End");
                                return null;
                            }

                        }

                    }

                    // The extra 1 skips the separator after the root so that Substring gives a
                    // relative path. For example, root C:\R (length 4) and file C:\R\sub\a.sys
                    // give sub\a.sys and subfolder sub, while C:\R\a.sys gives no subfolder and
                    // goes to the backup root.
                    int lengthStart = drvRepositoryPath.Length + 1;


                    //Copy the Other Files provided under the INF file
                    foreach (var file in Directory.GetFiles(drvRepositoryPath, "*.*", SearchOption.AllDirectories))
                    {
                        // Files are copied recursively, keeping their subfolder layout under the
                        // per-driver folder.
                        if (!backupFromRepository || !(Path.GetFileName(file).ToLowerInvariant().Contains(Constants.NTF)))
                        {
                            string destinationDir = driverBackUpPath; ;

                            string subdir = file.Substring(lengthStart);
                            // Removing the part after the last backslash leaves only the relative
                            // folder, or null for files directly in the root.
                            subdir = subdir.LastIndexOf('\\') == -1 ? null : subdir.Remove(subdir.LastIndexOf('\\'));

                            if (!String.IsNullOrEmpty(subdir))
                            {
                                destinationDir = Path.Combine(driverBackUpPath, subdir);

                                if (!Directory.Exists(destinationDir))
                                {
                                    Directory.CreateDirectory(destinationDir);
                                }
                            }

                            // sourceFile only decides the destination file name. The bytes always
                            // come from the file being enumerated.
                            string sourceFile = file;
                            // check if actual installed inf is copied or repository inf file is to be copied
                            if (!String.IsNullOrEmpty(drvRepositoryPathINFFile) && !File.Exists(drvRepositoryPathINFFile))
                            {
                                // When the online INF path is missing, any repository file whose
                                // name contains that INF's file name is saved under exactly that
                                // name. For example, a.inf.old would be saved as a.inf.
                                if (Path.GetFileName(sourceFile).Contains(Path.GetFileName(drvRepositoryPathINFFile)))
                                {
                                    sourceFile = Path.Combine(Path.GetDirectoryName(sourceFile), Path.GetFileName(drvRepositoryPathINFFile));
                                }

                            }
                            CopyFileWithPermission(file, Path.Combine(destinationDir, Path.GetFileName(sourceFile)));
                            GlobalObjects.AppLogger.WriteLogVerbose("Copied file {0}", file);
                        }
                    }

                }

                GlobalObjects.AppLogger.WriteLogVerbose("driver backup end {0}, {1}", driverInformation.DriverId, driverInformation.DriverName);

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Execution falls through to return the
                // backup path.
                GlobalObjects.AppLogger.LogException(String.Format("Driver backup for DriverId={0} and DriverName={1}", driverInformation.DriverId, driverInformation.DriverName), ex);
            }
            finally
            {
                // Runs on every exit, balancing the StartKeepAwakeTimer call above.
                StopKeepAwakeTimer();
            }

            return driverBackUpPath;
        }

        /// <summary>
        /// Copies the INF at infPath and the files it references into backupPath. The primary
        /// argument only controls the last fallback that copies all source disk files. Any
        /// exception is logged and swallowed, so the caller sees bIsCurrBkpfileMissing unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseInfBackup(string infPath, string infSectionName, string backupPath, bool primary = true)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(String.Format("Parse INF: {0}, SectionName: {1}", infPath, infSectionName));
            try
            {
                // This flag is the only way a missing INF is reported to BackupDriver, which reads
                // it after the call.
                if (File.Exists(infPath) == false)
                {
                    bIsCurrBkpfileMissing = true;
                    GlobalObjects.AppLogger.WriteLogVerbose(String.Format("File (1) {0} doesn't exist!", infPath));
                    return;
                }

                CopyToBackup(infPath, Path.Combine(backupPath, Path.GetFileName(infPath)));
                InfFile file = InfFileParser.ParseInfFile(infPath);
                // The section is matched on its trimmed, lowercased name against
                // STR_SOURCEDISKFILES.
                InfSection sourceDisksSection = file.InfSections.FirstOrDefault(sec => sec.Name.Trim().ToLowerInvariant() == Constants.STR_SOURCEDISKFILES);
                // Only entries with exactly seven values are treated as files. Their first value
                // is used as the file name.
                IEnumerable<InfEntry> sourceDiskFileEntries = sourceDisksSection == null ? Enumerable.Empty<InfEntry>() : sourceDisksSection.InfEntries.Where(e => e.Values.Count == 7);
                if (sourceDiskFileEntries.Count() > 0)
                {
                    foreach (InfEntry entry in sourceDiskFileEntries)
                    {
                        // Each file is looked for first under FILEREPOSITORY in the System
                        // directory. On version 6 and later, if it is not found there,
                        // FileExistsRecursive searches the DriverStore and can update sourceFile
                        // through the ref argument.
                        string sourceFile = Path.Combine(Path.Combine(driverHelper.GetDirectoryPath((int)SpecialDirectories.System), Constants.FILEREPOSITORY), entry.Values[0]);

                        if (Environment.OSVersion.Version.Major >= 6 && File.Exists(sourceFile) == false)
                        {
                            FileExistsRecursive(Path.Combine(driverHelper.GetDirectoryPath((int)SpecialDirectories.System), Constants.DRIVER_STORE_FOLDER_NAME), entry.Values[0], ref sourceFile);
                        }

                        // Files not found in either place are skipped without any note.
                        if (File.Exists(sourceFile))
                        {
                            CopyToBackup(sourceFile, Path.Combine(backupPath, Path.GetFileName(sourceFile)));
                        }
                    }
                }


                // The catalog entry's first value is used directly as a path, not resolved against
                // any folder. It is saved under its own file name.
                InfEntry cataEntry = sourceDisksSection == null ? null : sourceDisksSection.InfEntries.FirstOrDefault(e => e.Name.ToLowerInvariant().Equals(Constants.STR_CATALOG));
                if (cataEntry != null)
                    CopyToBackup(cataEntry.Values[0], Path.Combine(backupPath, Path.GetFileName(cataEntry.Values[0])));

                // These stay null when the INF has no Version section, and are passed to
                // CopyInfSectionToBackup in that state.
                string sectionDirPath = null;
                Dictionary<string, string> sectionDirPathForSourceDiskNames = null;
                List<string> infToBeParsed = null;

                InfSection versionSection = file.InfSections.FirstOrDefault(section => section.Name.Trim().ToLowerInvariant() == Constants.VERSION);
                if (versionSection != null)
                {
                    infToBeParsed = new List<string>();
                    if (versionSection.InfEntries.FirstOrDefault(entry => entry.Name.ToLowerInvariant().Equals(Constants.DIRID)) != null)
                    {
                        // The DIRID value is split with valuesSplitter and trimmed. The first
                        // part, a numeric id, becomes a folder through GetDirectoryPath, and an
                        // optional second part is joined to it after leading backslashes are
                        // trimmed; parts after the second are ignored. A non-numeric id makes
                        // Convert.ToInt32 throw, which is caught below and stops the rest of the
                        // parse.
                        string[] dirid = versionSection.InfEntries.First(entry => entry.Name.ToLowerInvariant().Equals(Constants.DIRID)).Values[0].Split(valuesSplitter).Select(val => val.Trim()).ToArray();
                        dirid[0] = driverHelper.GetDirectoryPath(Convert.ToInt32(dirid[0]));
                        sectionDirPath = dirid.Count() == 1 ? dirid[0] : Path.Combine(dirid[0], dirid[1].TrimStart('\\'));
                        GlobalObjects.AppLogger.WriteLogVerbose(String.Format("Section Dir path: {0}", sectionDirPath));
                        infToBeParsed.Add(sectionDirPath);
                    }

                    // Each entry whose name begins with dirid_ maps that name to its own target
                    // folder, resolved the same way as DIRID.
                    IEnumerable<InfEntry> dirIdSections = versionSection.InfEntries.Where(entry => entry.Name.ToLowerInvariant().StartsWith("dirid_") == true);
                    if (dirIdSections.Count() > 0)
                    {
                        sectionDirPathForSourceDiskNames = new Dictionary<string, string>();
                        foreach (InfEntry entry in dirIdSections)
                        {
                            string[] dirid = entry.Values[0].Split(valuesSplitter).Select(val => val.Trim()).ToArray();
                            dirid[0] = driverHelper.GetDirectoryPath(Convert.ToInt32(dirid[0]));
                            // The key is the lowercased entry name wrapped in STR_COMMA on both
                            // sides. For example, DirId_A becomes STR_COMMA + dirid_a + STR_COMMA.
                            // When a key repeats, the first entry wins.
                            string key = Constants.STR_COMMA + entry.Name.ToLowerInvariant() + Constants.STR_COMMA;
                            if (sectionDirPathForSourceDiskNames.ContainsKey(key) == false)
                            {
                                if (dirid.Count() > 1)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose(String.Format("Section Dir path For files: Key={0}, value={1} subdir={2}", key, dirid[0], dirid[1]));
                                }
                                else
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose(String.Format("Section Dir path For files: Key={0}, value={1}", key, dirid[0]));
                                }
                                sectionDirPathForSourceDiskNames.Add(key, dirid.Count() > 1 ? Path.Combine(dirid[0], dirid[1].TrimStart('\\')) : dirid[0]);
                            }
                        }
                        // Distinct target folders are appended after any DIRID folder, so the
                        // DIRID folder always comes first in the list.
                        infToBeParsed.AddRange(sectionDirPathForSourceDiskNames.Select(sectionkeyvalue => sectionkeyvalue.Value).Distinct());
                    }
                }

                // Without a section name, only the INF, its source disk files and its catalog are
                // backed up.
                if (!String.IsNullOrEmpty(infSectionName))
                {
                    infSectionName = infSectionName.Trim().ToLowerInvariant();

                    // The base section is tried first. Then the architecture section (name,
                    // period, ProcessorArchitecture) is tried, and only if that copies nothing is
                    // the bare name plus period tried, because || stops at the first success. For
                    // example, install is followed by install.<arch> and then install.
                    bool copied = CopyInfSectionToBackup(file, infSectionName, backupPath, sectionDirPath, sectionDirPathForSourceDiskNames, infToBeParsed);
                    // Check for extensions too
                    bool copiedExt = (CopyInfSectionToBackup(file, infSectionName + Constants.STR_PERIOD + driverHelper.ProcessorArchitecture, backupPath,
                                                            sectionDirPath, sectionDirPathForSourceDiskNames, infToBeParsed) ||
                                       CopyInfSectionToBackup(file, infSectionName + Constants.STR_PERIOD, backupPath,
                                                               sectionDirPath, sectionDirPathForSourceDiskNames, infToBeParsed));


                    // When no install section was copied and primary is set, every source disk
                    // file is copied as a fallback.
                    if (primary && !copied && !copiedExt)
                    {
                        CopySourceDisksFilesToBackup(file, infToBeParsed, backupPath);
                    }



                }
            }
            catch (Exception ex)
            {
                // On a parse error the copies already made stay in the backup folder, and control
                // returns to BackupDriver normally.
                GlobalObjects.AppLogger.LogException("Error parsing inf.", ex);
            }
        }
    }
}
