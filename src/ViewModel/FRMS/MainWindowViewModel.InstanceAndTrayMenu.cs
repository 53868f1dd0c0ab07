/*
 * Sets up language and country defaults, runs one-time install tracking and the after-install
 * page, handles messages passed in from other instances, and builds the tray icon and its context
 * menu for the main window view model. LoadLanguages fills the shared language list and picks the
 * current language; LoadMissingLangID reads that list, so it must run afterwards.
 * LoadCountrySetting uses GetCountryNameFromCountryCode to build GlobalObjects.sCountryNames.
 * Instance messages are moved onto the UI thread, where the first parameter chooses between
 * exiting, changing screens and jumping to a page. CreateShellTray creates notifyIconShellTray;
 * until it has run, ShowMainWindow fails on that null field and only logs the error.
 */
using TALREVIK.UIClasses;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.CustomControls;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using BelbeRio.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;


namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Appends the English entry to the shared GENERAL_SETTINGS language list and then sets
        /// CurrentLanguage from it. Each call appends another entry, so calling it twice leaves
        /// duplicates; the lookups below use FirstOrDefault, so the first match wins. A null list
        /// or any other failure is logged and leaves CurrentLanguage unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadLanguages()
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Add(new LanguageSettings
                {
                    eLangId = cEnumsAll.LangId.English,
                    HasVoiceOver = true,
                    IniFileName = StringDecryptor.Get(114518),
                    FullName = StringDecryptor.Get(114552),
                    ShortNameAbv = StringDecryptor.Get(105102),
                    Name = StringDecryptor.Get(114552),
                    sLangIconPath = StringDecryptor.Get(114570)
                });
                // The match on the stored abbreviation ignores case because the third argument of
                // string.Compare is true. If no entry matches, CurrentLanguage becomes null rather
                // than falling back.
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.LangAbv))
                {
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = (from langSettings in GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings
                                                                      where string.Compare(langSettings.ShortNameAbv, GlobalObjects.GENERAL_SETTINGS.LangAbv, true) == 0
                                                                      select langSettings).FirstOrDefault();
                }
                else
                {
                    // With no stored abbreviation, this uses the same key as the English entry's
                    // ShortNameAbv above, so English is chosen whenever that entry is in the list.
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = (from langSettings in GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings
                                                                      where string.Compare(langSettings.ShortNameAbv, StringDecryptor.Get(105102), true) == 0
                                                                      select langSettings).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(114666), ex);
            }
        }
        /// <summary>
        /// Forces English as the saved language, but only when the product's machine-wide registry
        /// key exists, the value read below is missing, and the language list is not empty. It must
        /// run after LoadLanguages, because with an empty list nothing happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadMissingLangID()
        {
            RegistryKey registryKey = null;
            try
            {
                // The subkey name is a format string filled with the product name plus the
                // computer name. OpenSubKey with one argument opens the key read-only and returns
                // null when the key is absent, and in that case the method does nothing.
                registryKey = Registry.LocalMachine.OpenSubKey(string.Format(StringDecryptor.Get(114738), (object)GlobalObjects.GetProductNameWihComputerName()));
                if (registryKey != null)
                {
                    // The registry value is only tested for presence here; its contents are never
                    // read. The LangID it stands for comes from GENERAL_SETTINGS instead.
                    if (registryKey.GetValue(StringDecryptor.Get(114766)) == null && GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings != null && GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Count<LanguageSettings>() > 0)
                    {
                        LanguageSettings languageSettings = (from setting in GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings
                                                             where setting.eLangId == cEnumsAll.LangId.English
                                                             select setting).FirstOrDefault();
                        if (languageSettings != null)
                        {
                            // LangID stores the enum's numeric value, and CurrentLanguage is
                            // looked up again by that same id, so the two settings stay consistent
                            // before they are saved.
                            GlobalObjects.GENERAL_SETTINGS.LangID = (int)languageSettings.eLangId;
                            GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = (from setting in GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings
                                                                              where setting.eLangId == languageSettings.eLangId
                                                                              select setting).FirstOrDefault();
                            // Persists the changed LangID and CurrentLanguage. Without this call
                            // the fallback would only last for the current session.
                            GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                        }
                    }
                    registryKey.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(114782), ex);
            }
            finally
            {
                registryKey = null;
            }
        }
        /// <summary>
        /// Builds the display string GlobalObjects.sCountryNames from the detected country name and
        /// a one-entry list of known countries. Any failure is logged, and in that case
        /// sCountryNames keeps its previous value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCountrySetting()
        {
            List<CountrySettings> list = null;
            try
            {
                // The list holds a single default entry, and its code and name also serve as the
                // fallbacks used further down.
                list = new List<CountrySettings>();
                list.Add(new CountrySettings
                {
                    sCoutnryCode = StringDecryptor.Get(105284),
                    sCountryName = StringDecryptor.Get(114862)
                });
                // The detected code is first matched against the list without regard to case. Only
                // a code that is not in the list is resolved through the .NET culture data.
                string sCountryCode = GlobalObjects.GetCountryCode(true);
                string countryNameFromCountryCode = "";
                CountrySettings countrySetting = null;
                try
                {
                    // This inner try/catch means a lookup failure is logged without aborting the
                    // method. The name then stays empty and is replaced by the default name below.
                    try
                    {
                        countrySetting = (from country in list
                                          where string.Compare(country.sCoutnryCode, sCountryCode, true) == 0
                                          select country).FirstOrDefault();
                        if (countrySetting == null)
                        {
                            countryNameFromCountryCode = GetCountryNameFromCountryCode(sCountryCode);
                        }
                        else
                        {
                            countryNameFromCountryCode = countrySetting.sCountryName;
                        }
                    }
                    catch (Exception exception)
                    {
                        GlobalObjects.AppLogger.LogException(StringDecryptor.Get(114892), exception);
                    }
                }
                finally
                {
                    countrySetting = null;
                }
                // A missing code or name is replaced by the default entry's values. This ensures
                // the format call below never receives an empty country name.
                if (string.IsNullOrEmpty(sCountryCode))
                {
                    sCountryCode = StringDecryptor.Get(105284);
                }
                if (string.IsNullOrEmpty(countryNameFromCountryCode))
                {
                    countryNameFromCountryCode = StringDecryptor.Get(114862);
                }
                // Removes an entry only when its code matches the detected code but its name
                // differs from the resolved name. Entries with another code are always kept. For
                // example, a detected code that differs from the default code keeps the single
                // entry, so the result pairs the detected name with the default name.
                list.RemoveAll((CountrySettings country) => {
                    if (!string.Equals(country.sCoutnryCode, sCountryCode, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                    return !string.Equals(country.sCountryName, countryNameFromCountryCode, StringComparison.OrdinalIgnoreCase);
                });
                // The first placeholder gets the detected name and the second gets the remaining
                // list names joined by the separator string.
                GlobalObjects.sCountryNames = string.Format(StringDecryptor.Get(115006), (object)countryNameFromCountryCode, (object)string.Join(StringDecryptor.Get(115026), (
                    from country in list
                    select country.sCountryName).ToArray<string>()));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115034), ex);
            }
            finally
            {
                list = null;
            }
        }
        /// <summary>
        /// Resolves a two-letter region code to its English country name, or returns "" when
        /// nothing matches or the search fails. It walks every specific culture, turns each LCID
        /// into a RegionInfo, and returns the EnglishName of the first region whose
        /// TwoLetterISORegionName matches while ignoring case. For example, "de" matches the region
        /// "DE" and gives "Germany". A null or empty code matches no region and so gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCountryNameFromCountryCode(string sCountryCode)
        {
            string str = "";
            try
            {
                RegionInfo regionInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                    .Select<CultureInfo, RegionInfo>((CultureInfo culture) => {
                        RegionInfo cultureRegion;
                        // Some culture LCIDs cannot be turned into a RegionInfo. This catch maps
                        // them to null so that one bad culture does not stop the search, and the
                        // filter below skips those nulls.
                        try
                        {
                            cultureRegion = new RegionInfo(culture.LCID);
                        }
                        catch
                        {
                            cultureRegion = null;
                        }
                        return cultureRegion;
                    })
                    .FirstOrDefault<RegionInfo>((RegionInfo region) => {
                        if (region == null)
                        {
                            return false;
                        }
                        return string.Equals(region.TwoLetterISORegionName, sCountryCode, StringComparison.OrdinalIgnoreCase);
                    });
                if (regionInfo != null)
                {
                    str = regionInfo.EnglishName;
                }
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115116), exception);
            }
            return str;
        }
        /// <summary>
        /// Opens or silently loads the install URL stored in the common registry area, at most
        /// once. It then always requests the install-tracking URL, whether or not that flag was
        /// already set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TrackInstallForSilent()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(StringDecryptor.Get(115220), new object[0]);
                // The flag defaults to 0. Both a missing value and 0 mean the URL has not been
                // handled yet.
                int commonRegValue = GlobalObjects.GetCommonRegValue<int>(StringDecryptor.Get(115296), 0);
                string sUrl = GlobalObjects.GetCommonRegValue<string>(StringDecryptor.Get(115314), "");
                GlobalObjects.AppLogger.WriteLogVerbose(string.Concat(StringDecryptor.Get(115348), sUrl), new object[0]);
                if (!string.IsNullOrEmpty(sUrl) && commonRegValue == 0)
                {
                    // The stored URL is passed through BuildUrl before use. The same call with the
                    // same arguments appears in LaunchAfterInstallPage.
                    sUrl = GlobalObjects.BuildUrl(sUrl, false, 0, StringDecryptor.Get(2746), "", false, "");
                    // When the after-install page is meant to stay hidden, the URL is loaded in an
                    // invisible WebBrowser. Otherwise it is opened through
                    // UIGlobalObjects.OpenAnyUrl.
                    if (GlobalObjects.IsHideAfterInstallPage())
                    {
                        FirePixelInWeb(sUrl, true);
                    }
                    else
                    {
                        UIGlobalObjects.OpenAnyUrl(sUrl, false);
                    }
                    // Writing 1 as a DWORD is what stops later calls from opening the URL again.
                    // If an exception happens before this line, the flag stays 0 and the next call
                    // tries again.
                    GlobalObjects.SetCommonRegValue<int>(StringDecryptor.Get(115296), 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
                // This runs on every call, outside the flag check, so the tracking request is sent
                // even after the URL has already been handled.
                FirePixelInWebhttps(GlobalObjects.GetInstallTrackURL());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115410), ex);
            }
        }
        /// <summary>
        /// Starts the stored install URL with Process.Start, but only when a second registry flag,
        /// separate from the one in TrackInstallForSilent, equals exactly 1. A missing value gives
        /// 0, so nothing is launched. This method never resets that flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LaunchAfterInstallPage()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(StringDecryptor.Get(115456), new object[0]);
                int commonRegValue = GlobalObjects.GetCommonRegValue<int>(StringDecryptor.Get(115562), 0);
                string sUrl = GlobalObjects.GetCommonRegValue<string>(StringDecryptor.Get(115314), "");
                GlobalObjects.AppLogger.WriteLogVerbose(string.Concat(StringDecryptor.Get(115580), sUrl), new object[0]);
                if (!string.IsNullOrEmpty(sUrl) && commonRegValue == 1)
                {
                    sUrl = GlobalObjects.BuildUrl(sUrl, false, 0, StringDecryptor.Get(2746), "", false, "");
                    // Process.Start with a URL hands it to the shell, which opens it in the
                    // default handler for that address.
                    System.Diagnostics.Process.Start(sUrl);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115638), ex);
            }
        }
        /// <summary>
        /// Loads a URL in the background in one of two ways. With bIsWithWebBrowser false, it runs
        /// the URL through NativeWin32Calls.StartProcessUnElevated on a thread-pool thread, so the
        /// caller does not wait. With true, it navigates a WebBrowser that is created on the
        /// calling thread and never shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FirePixelInWeb(string sUrl, bool bIsWithWebBrowser = true)
        {
            try
            {
                if (!bIsWithWebBrowser)
                {
                    ThreadPool.QueueUserWorkItem((object state) => {
                        IntPtr openProcessHandle = IntPtr.Zero;
                        try
                        {
                            // Any handle returned here is closed in the finally block, including
                            // when the call fails partway. A zero handle is skipped.
                            openProcessHandle = NativeWin32Calls.StartProcessUnElevated(sUrl, 1);
                        }
                        catch (Exception exception)
                        {
                            GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115712), exception);
                        }
                        finally
                        {
                            if (openProcessHandle != IntPtr.Zero)
                            {
                                NativeWin32Calls.CloseHandle(openProcessHandle);
                            }
                        }
                    });
                }
                else
                {
                    // WebBrowser is an ActiveX-based control and needs an STA thread. If this runs
                    // on another thread, the exception is caught by the outer handler and logged
                    // together with the URL.
                    WebBrowser webBrowser = new WebBrowser();
                    webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(oBrowser_DocumentCompleted);
                    // Suppressing script errors stops the hidden page from showing script error
                    // dialogs to the user.
                    webBrowser.ScriptErrorsSuppressed = true;
                    webBrowser.Navigate(sUrl);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(115686), (object)sUrl), ex);
            }
        }
        /// <summary>
        /// Sends a single request to sWebURL and waits for the response on the calling thread.
        /// HttpWebRequest sends a GET unless told otherwise. A failed connection or an error status
        /// makes GetResponse throw, and that exception is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FirePixelInWebhttps(string sWebURL)
        {
            try
            {
                HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(sWebURL)).GetResponse();
                HttpStatusCode statusCode = response.StatusCode;
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115738), exception);
            }
        }
        /// <summary>
        /// Attached by FirePixelInWeb to the hidden browser's DocumentCompleted event. It does
        /// nothing when the page finishes loading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Blocks the calling thread for the number of minutes stored in the common registry value.
        /// A value that is zero, negative or missing means no delay. For example, 5 gives 5 * 1000
        /// * 60 = 300000 ms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDelay()
        {
            try
            {
                int commonRegValue = GlobalObjects.GetCommonRegValue<int>(StringDecryptor.Get(115810), 0);
                if (commonRegValue > 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(StringDecryptor.Get(115824), new object[] { commonRegValue });
                    Thread.Sleep(commonRegValue * 1000 * 60);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115878), ex);
            }
        }
        /// <summary>
        /// Resets the tray tooltip to the product description and clears the minimized-to-tray flag
        /// before showing the main window and any dialog window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMainWindow()
        {
            try
            {
                this.notifyIconShellTray.Text = GlobalObjects.GetProductNameDesc();
                GlobalObjects.AppMinimizedToShellTray = false;
                cWindowsUtils.ShowMainWindowAndDialogWindowAlso();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.Get(115898), ex);
            }
        }
        /// <summary>
        /// Handles the parameter list passed in from another instance and runs the handling on the
        /// WPF UI thread through cUIThread.UIThread. Only the first parameter, made uppercase,
        /// picks the action. Exit closes the skin form, removes the tray icon and ends the process.
        /// Two tokens switch the main window to the Scan or Settings overview, and two others go
        /// through GotoPageFromSpotlight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InstaneManager_MessageReceived(List<string> lsParams)
        {
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () => {
                    if (lsParams.Count != 0 && lsParams.Count > 0)
                    {
                        // A null first parameter becomes "" so that ToUpper cannot throw.
                        // Comparing the uppercased value means the tokens are matched without
                        // regard to case.
                        string item = lsParams[0] ?? "";
                        if (item.ToUpper() == StringDecryptor.Get(52196))
                        {
                            if (cSkinManager.CurrentWindowSkin != null && cSkinManager.CurrentWindowSkin is cWindowSkinCollection)
                            {
                                cWindowSkinCollection skinCollection = (cWindowSkinCollection)cSkinManager.CurrentWindowSkin;
                                if (skinCollection.oBaseForm != null)
                                {
                                    // The skin form is closed on its own dispatcher because it may
                                    // belong to a different thread from the one running this
                                    // lambda.
                                    skinCollection.oBaseForm.Dispatcher.Invoke(() => {
                                        skinCollection.oBaseForm.Close();
                                    });
                                }
                            }
                            // The tray icon is disposed before shutdown so that it does not stay
                            // in the notification area after the process ends. Environment.Exit
                            // then ends the process even if Shutdown has not finished.
                            notifyIconShellTray.Dispose();
                            System.Windows.Application.Current.Shutdown();
                            Environment.Exit(0);
                            return;
                        }
                        if (item.ToUpper() == StringDecryptor.Get(116016))
                        {
                            // The window is shown and the nag window closed before the screen
                            // changes. The screen change goes through GlobalObjects.CMainWindow,
                            // which may be null, rather than through this instance.
                            ShowMainWindow();
                            cWindowsUtils.ClosePPINagWindow();
                            MainWindowViewModel cMainWindow = GlobalObjects.CMainWindow;
                            if (cMainWindow != null)
                            {
                                cMainWindow.ChangeScreen(cEnumsAll.eMainScreen.Scan, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null, true);
                            }
                        }
                        else if (item.ToUpper() == StringDecryptor.Get(116040))
                        {
                            ShowMainWindow();
                            cWindowsUtils.ClosePPINagWindow();
                            MainWindowViewModel mainWindowModel = GlobalObjects.CMainWindow;
                            if (mainWindowModel != null)
                            {
                                mainWindowModel.ChangeScreen(cEnumsAll.eMainScreen.Settings, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null, true);
                            }
                        }
                        else
                        {
                            if (item.ToUpper() == StringDecryptor.Get(51636))
                            {
                                ShowMainWindow();
                                // GotoPageFromSpotlight receives only the uppercased token. This
                                // branch ignores any further parameters.
                                List<string> spotlightParams = new List<string>()
                                {
                                    item.ToUpper()
                                };
                                MainWindowViewModel spotlightWindowModel = GlobalObjects.CMainWindow;
                                if (spotlightWindowModel != null)
                                {
                                    spotlightWindowModel.GotoPageFromSpotlight(spotlightParams);
                                }
                            }
                            if (item.ToUpper() == StringDecryptor.Get(51658))
                            {
                                ShowMainWindow();
                                List<string> pageParams = new List<string>()
                                {
                                    item.ToUpper()
                                };
                                // Only the second parameter is forwarded, and only if it exists
                                // and is not null. Any parameters after it are dropped.
                                if (lsParams.Count > 1 && lsParams[1] != null)
                                {
                                    pageParams.Add(lsParams[1]);
                                }
                                MainWindowViewModel pageWindowModel = GlobalObjects.CMainWindow;
                                if (pageWindowModel != null)
                                {
                                    pageWindowModel.GotoPageFromSpotlight(pageParams);
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(115972), new object[0]), exception);
            }
            finally
            {
                // The shared argument list is cleared whether or not the handling succeeded, so
                // the same arguments are not processed twice.
                List<string> currentArgs = GlobalObjects.CURARGS_LIST;
                if (currentArgs != null)
                {
                    currentArgs.Clear();
                }
            }
        }
        /// <summary>
        /// Reports whether the schedule-scan token is present. With no argument, it searches the
        /// process's command-line parameters. With an argument, it compares that argument to the
        /// token exactly, so case matters. Errors are logged and the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsScheduleScanParam(string sParam = "")
        {
            bool flag = false;
            try
            {
                if (string.IsNullOrEmpty(sParam))
                {
                    if (GlobalObjects.GetCommandLineParams().Contains(StringDecryptor.Get(81356)))
                    {
                        flag = true;
                    }
                }
                else if (sParam == StringDecryptor.Get(81356))
                {
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(116078), new object[0]), exception);
            }
            return flag;
        }
        /// <summary>
        /// Builds the tray icon and its context menu and makes the icon visible. The menu items
        /// are, in order: the product name, full scan, backup, restore, settings, support and exit.
        /// Each item's caption comes from StringLoader, and each item is wired to the matching
        /// click handler in this class. This must run before ShowMainWindow or the instance message
        /// handler use notifyIconShellTray.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateShellTray()
        {
            try
            {
                // NativeWin32Calls.RefreshTaskbarArea is called three times in a row before the
                // new icon is created.
                for (int i = 0; i < 3; i++)
                {
                    NativeWin32Calls.RefreshTaskbarArea();
                }
                this.notifyIconShellTray = new NotifyIcon();
                this.notifyIconShellTray.Icon = Properties.Resources.application;
                this.notifyIconShellTray.BalloonTipClicked += new EventHandler(this.oNotifyIcon_BalloonTipClicked);
                // A double-click on the icon and a click on a balloon tip are handled separately
                // from the context menu.
                this.notifyIconShellTray.DoubleClick += new EventHandler(this.oNotifyIcon_DoubleClick);
                this.oContextMenuShellTray = new ContextMenuStrip();
                // The professional renderer takes its colors from ContextMenuCustomColor. Hiding
                // the image margin removes the empty icon column on the left of the menu.
                this.oContextMenuShellTray.Renderer = new ToolStripProfessionalRenderer(new ContextMenuCustomColor());
                this.oContextMenuShellTray.ShowImageMargin = false;
                cToolStripMenuItem shellTrayMenuItem = new cToolStripMenuItem(true, false, false, false);
                shellTrayMenuItem.Text = GlobalObjects.GetProductName();
                shellTrayMenuItem.Click += new EventHandler(this.oMenuItem_App_Click);
                this.oContextMenuShellTray.Items.Add(shellTrayMenuItem);
                cToolStripMenuItem fullScanMenuItem = new cToolStripMenuItem(false, false, false, true);
                fullScanMenuItem.sFontSting = StringDecryptor.Get(17280);
                fullScanMenuItem.Click += new EventHandler(this.oMenuItem_RunFullScan_Click);
                fullScanMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116162));
                this.oContextMenuShellTray.Items.Add(fullScanMenuItem);
                cToolStripMenuItem backupMenuItem = new cToolStripMenuItem(false, false, false, false);
                backupMenuItem.sFontSting = StringDecryptor.Get(116198);
                backupMenuItem.Click += new EventHandler(this.oMenuItem_Backup_Click);
                backupMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116204));
                this.oContextMenuShellTray.Items.Add(backupMenuItem);
                cToolStripMenuItem restoreMenuItem = new cToolStripMenuItem(false, false, false, false);
                restoreMenuItem.sFontSting = StringDecryptor.Get(116254);
                restoreMenuItem.Click += new EventHandler(this.oMenuItem_Restore_Click);
                restoreMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116260));
                this.oContextMenuShellTray.Items.Add(restoreMenuItem);
                cToolStripMenuItem settingsMenuItem = new cToolStripMenuItem(false, false, false, false);
                settingsMenuItem.sFontSting = StringDecryptor.Get(40900);
                settingsMenuItem.Click += new EventHandler(this.oMenuItem_Setting_Click);
                settingsMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116312));
                this.oContextMenuShellTray.Items.Add(settingsMenuItem);
                cToolStripMenuItem supportMenuItem = new cToolStripMenuItem(false, false, false, false);
                supportMenuItem.sFontSting = StringDecryptor.Get(116366);
                supportMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116372));
                supportMenuItem.Click += new EventHandler(this.oMenuItem_Support_Click);
                supportMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                // The support item opens its drop-down below and to the left of the item.
                supportMenuItem.DropDownDirection = ToolStripDropDownDirection.BelowLeft;
                this.oContextMenuShellTray.Items.Add(supportMenuItem);
                cToolStripMenuItem exitMenuItem = new cToolStripMenuItem(false, false, false, false);
                exitMenuItem.sFontSting = StringDecryptor.Get(40856);
                exitMenuItem.Click += new EventHandler(this.oMenuItem_Exit_Click);
                exitMenuItem.Text = StringLoader.GetString(StringDecryptor.Get(116400));
                this.oContextMenuShellTray.Items.Add(exitMenuItem);
                // The menu is attached before the icon is made visible, so the icon never appears
                // without its menu.
                this.notifyIconShellTray.ContextMenuStrip = this.oContextMenuShellTray;
                this.notifyIconShellTray.Visible = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(116420), new object[0]), ex);
            }
        }
        /// <summary>
        /// Draws a dark gray line and then a white line. Point(int) packs x into the low 16 bits
        /// and y into the high 16 bits, so Point(0) is (0,0) and Point(1) is (1,0). The first line
        /// therefore runs from (0,0) to (0,0), and the second from (0,1) to (1,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LineSeparator_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphic = e.Graphics;
            graphic.DrawLine(Pens.DarkGray, new Point(0, 0), new Point(0));
            graphic.DrawLine(Pens.White, new Point(0, 1), new Point(1));
        }
        /// <summary>
        /// Handles the product-name item at the top of the tray menu by bringing the main window
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oMenuItem_App_Click(object sender, EventArgs e)
        {
            try
            {
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(116496), new object[0]), ex);
            }
        }
        /// <summary>
        /// Starts a full scan from the tray menu, but only when the app is idle and no reboot
        /// cleaning is pending. In those two blocked cases, the window is shown first so that the
        /// OK dialog has a visible owner. Otherwise the nag window and other windows are closed
        /// before switching to the Scan overview.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oMenuItem_RunFullScan_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        ShowMainWindow();
                        TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(StringDecryptor.Get(116580)), TALREVIK.ViewModel.Dialogs.MessageDialogType.OK, null);
                    }
                    else
                    {
                        cWindowsUtils.ClosePPINagWindow();
                        ShowMainWindow();
                        cWindowsUtils.CloseOtherWindows(StringDecryptor.Get(51726), true);
                        // Unlike the instance message path, this switches the screen on this view
                        // model itself rather than through GlobalObjects.CMainWindow.
                        ChangeScreen(cEnumsAll.eMainScreen.Scan, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null, false);
                    }
                }
                else
                {
                    ShowMainWindow();
                    TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(StringDecryptor.Get(116648)), TALREVIK.ViewModel.Dialogs.MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(116702), new object[0]), ex);
            }
        }
        /// <summary>
        /// Applies the same busy and reboot-cleaning checks and uses the same dialog texts as the
        /// full-scan item, then opens the Settings overview. Unlike the full-scan item, this does
        /// not close the nag window first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void oMenuItem_Setting_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        ShowMainWindow();
                        TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(StringDecryptor.Get(116580)), TALREVIK.ViewModel.Dialogs.MessageDialogType.OK, null);
                    }
                    else
                    {
                        ShowMainWindow();
                        cWindowsUtils.CloseOtherWindows(StringDecryptor.Get(51726), true);
                        ChangeScreen(cEnumsAll.eMainScreen.Settings, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null, false);
                    }
                }
                else
                {
                    ShowMainWindow();
                    TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(StringDecryptor.Get(116648)), TALREVIK.ViewModel.Dialogs.MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(StringDecryptor.Get(116802), new object[0]), ex);
            }
        }
    }
}
