/*
 * Installs and removes one bundled TrueType font for the whole machine. InstallFontFile decides
 * whether the file in the Windows Fonts folder needs writing. ReplaceFontFile then writes the
 * font's registry value, copies the file from the application startup folder and loads it into the
 * current session, clearing a common registry flag so the work is not repeated. UnInstallFontFile
 * reverses this: it unloads the font, deletes the matching font files from the Fonts folder and
 * removes the registry values. All paths and names are static fields filled once by the static
 * constructor, and each method logs and swallows its own exceptions.
 */
using BelbeRio.Base;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace BelbeRio.Utility
{
    public static class InstallAppFont
    {
        private static string sFontName;
        private static string sFontValueName;
        private static string sFontFileName;
        private static string sFontSourcePath;
        private static string sFontDestinationPath;
        /// <summary>
        /// Wildcard used only by UnInstallFontFile, so it matches every .ttf whose name starts with
        /// SourceSansPro-, not just the regular file that is installed.
        /// </summary>
        private static string sFontForSearch;

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int RemoveFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        /// <summary>
        /// Fields start empty so that a failing lookup leaves later fields empty rather than null.
        /// For example, a throwing startup-path call leaves both paths empty, and Path.Combine
        /// later yields just the bare file name.
        /// </summary>
        static InstallAppFont()
        {
            sFontName = string.Empty;
            sFontValueName = string.Empty;
            sFontFileName = string.Empty;
            sFontSourcePath = string.Empty;
            sFontDestinationPath = string.Empty;
            sFontForSearch = string.Empty;

            try
            {
                sFontForSearch = "SourceSansPro-*.ttf";
                sFontName = "Source Sans Pro Regular (TrueType)";
                sFontValueName = "Source Sans Pro Regular (TrueType)";
                sFontFileName = "SourceSansPro-Regular.ttf";
                sFontSourcePath = GlobalObjects.GetApplicationStartupPath();
                // The destination is %windir%\Fonts. If windir is unset, Path.Combine throws on
                // the null and the catch leaves this path empty.
                sFontDestinationPath = Path.Combine(Environment.GetEnvironmentVariable("windir"), "Fonts");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InstallAppFont", ex);
            }
        }
        /// <summary>
        /// Reinstalls when the font is missing from the Fonts folder, or when it is present and the
        /// settings-changed flag reads true; otherwise it does nothing.
        /// </summary>
        public static void InstallFontFile()
        {
            try
            {
                // True is passed as the second argument of the read. ReplaceFontFile writes the
                // flag back to false once the font has been handled.
                bool b = GlobalObjects.GetCommonRegValue<bool>(CommonProductRegKeys.CommonUpdFontSettingsChanged, true);

                string DestFullName = Path.Combine(sFontDestinationPath, sFontFileName);
                if (File.Exists(DestFullName) == false)//ไม่มีในระบบ ติดตั้งใหม่
                {
                    ReplaceFontFile(DestFullName);
                }
                else if (b)//มีในระบบ ให้ติดตั้งใหม่เมื่อค่า setting เปลี่ยน
                {
                    ReplaceFontFile(DestFullName);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InstallFontFile", ex);
            }            
        }
        /// <summary>
        /// The order is registry value, then file copy, then flag reset, then session load. Any
        /// throw in that sequence, such as a locked destination while the font is in use, drops to
        /// the fallback. The fallback sets the source file's attributes to Normal and retries the
        /// copy; if that also fails, the existing destination is just loaded with AddFontResource.
        /// The flag is cleared on both fallback paths, so the flag alone will not trigger another
        /// attempt. A missing source file only writes a verbose log.
        /// </summary>
        private static void ReplaceFontFile(string sDestination)
        {
            try
            {
                string sSourceFile = Path.Combine(sFontSourcePath, sFontFileName);
                if (File.Exists(sSourceFile))
                {                   
                    try
                    {
                        AddFontRegistry();
                        // Overwrite is true so a reinstall replaces an existing file of the same
                        // name.
                        File.Copy(sSourceFile, sDestination, true);
                        GlobalObjects.SetCommonRegValue<bool>(CommonProductRegKeys.CommonUpdFontSettingsChanged, false, RegistryValueKind.DWord);
                        // Loading the copied file makes the font usable in the current session.
                        AddFontResource(sDestination);
                    }
                    catch (Exception)  //if file on using can't copy insted we add font normally to memory or this user win
                    {
                        try
                        {
                            File.SetAttributes(sSourceFile, FileAttributes.Normal);
                            File.Copy(sSourceFile, sDestination, true);
                        }
                        catch (Exception) { AddFontResource(sDestination); }
                        GlobalObjects.SetCommonRegValue<bool>(CommonProductRegKeys.CommonUpdFontSettingsChanged, false, RegistryValueKind.DWord);
                    }

                }
                else
                    GlobalObjects.AppLogger.WriteLogVerbose("Install Font File: Source file not found!");

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InstallFontFile", ex);
            }
        }

        /// <summary>
        /// Errors are logged here rather than thrown, so a registry failure such as no write access
        /// to LocalMachine does not stop ReplaceFontFile from copying the file.
        /// </summary>
        private static void AddFontRegistry()
        {
            RegistryKey keyDest = null;
            try
            {
                // When GetPlatform returns 0, the value is also written through the X86 registry
                // view; the default view is written in every case. A key that cannot be opened
                // comes back null and is skipped.
                if (NativeWin32Calls.GetPlatform() == 0)
                {
                    keyDest = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86).
                        OpenSubKey(CommonProductRegKeys.CommonUpdFontRegistryPath, true);
                    if (keyDest != null)
                    {
                        // The value data is the bare file name, not a full path.
                        keyDest.SetValue(sFontValueName, sFontFileName);
                        keyDest.Close();
                    }
                }

                keyDest = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.Default).
                        OpenSubKey(CommonProductRegKeys.CommonUpdFontRegistryPath, true);
                if (keyDest != null)
                {
                    keyDest.SetValue(sFontValueName, sFontFileName);
                    keyDest.Close();
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AddFontRegistry", ex);
            }
        }

        /// <summary>
        /// Unloading comes first so the font file is less likely to be held open when it is
        /// deleted.
        /// </summary>
        public static void UnInstallFontFile()
        {
            try
            {
                RemoveFontResource(Path.Combine(sFontDestinationPath, sFontFileName));
                //ลบน Source Font ต่างๆที่เรา install ไปในระบบ กันเอาไปจากระบบเราแล้วทิ้งให้ไม่สะอาด
                var filesToDelete = Directory.GetFiles(sFontDestinationPath, sFontForSearch, SearchOption.TopDirectoryOnly).ToList();
                // A failed deletion is logged and the loop moves to the next file. If GetFiles
                // itself throws, for example on an empty destination path, the outer catch skips
                // RemoveFontRegistry.
                foreach (var file in filesToDelete)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Delete resource font file:"+file + " occurred error!", ex);
                    }

                }

                RemoveFontRegistry();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UnInstallFontFile", ex);
            }
        }
        /// <summary>
        /// Uses the same view selection as AddFontRegistry. Existence is checked first because the
        /// one-argument DeleteValue throws when the value is absent, which would abort before the
        /// default view is cleaned.
        /// </summary>
        private static void RemoveFontRegistry()
        {
            RegistryKey keyDest = null;
            try
            {
                if (NativeWin32Calls.GetPlatform() == 0)
                {
                    keyDest = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86).
                        OpenSubKey(CommonProductRegKeys.CommonUpdFontRegistryPath, true);
                    if (keyDest != null)
                    {
                        if (keyDest.GetValue(sFontValueName, null) != null)
                            keyDest.DeleteValue(sFontValueName);
                      
                        keyDest.Close();
                    }
                }

                keyDest = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.Default).
                       OpenSubKey(CommonProductRegKeys.CommonUpdFontRegistryPath, true);
                if (keyDest != null)
                {
                    if (keyDest.GetValue(sFontValueName, null) != null)
                        keyDest.DeleteValue(sFontValueName);

                    keyDest.Close();
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveFontRegistry", ex);
            }
            finally
            {
                keyDest = null;
            }
        }

    }
}
