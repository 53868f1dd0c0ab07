/*
 * Hosts a Windows Forms WebBrowser inside a WPF window to show a checkout page and report when it
 * has loaded. LoadInAPP checks the browser emulation setting, navigates to the URL and starts a
 * five-second polling timer. Once the page reaches Complete, the timer reveals the hidden host and
 * raises InAppLoaded(true); after repeated misses it raises InAppLoaded(false) instead. Script
 * errors are silenced on each navigation through reflection on the browser's COM object. Page
 * script reaches the application through HtmlInteropInternalTestClass, which relays a JSON string
 * to the subscriber of its event.
 */
using BelbeRio.Base;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using TALREVIK.ViewModel.Utils;
using System.Windows.Forms;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for wInAppPurchase.xaml
    /// </summary>
    public partial class wInAppPurchase : Window
    {
        /// <summary>
        /// This is public so the caller can subscribe to its delsendInAppDataEve event before the
        /// page script calls it.
        /// </summary>
        public HtmlInteropInternalTestClass cHtmlInteropInternalTestClass;
        private Timer TimerCheckReadyState;

        public delegate void delInAppLoaded(bool isLoaded);
        /// <summary>
        /// Raised from the timer: true the first time a page completes, false when polling gives
        /// up.
        /// </summary>
        public event delInAppLoaded InAppLoaded;

        public delegate void delInAppSubmit(bool isLoaded);
        public event delInAppSubmit InAppSubmit;

        /// <summary>
        /// Set on the first successful load and not cleared by LoadInAPP, so a later load that
        /// completes shows the host without raising InAppLoaded(true) again.
        /// </summary>
        bool bFlag = false;
        int nRetryCount = 0;

        public int internetExplorerMajorVersion = 10;

        public wInAppPurchase()
        {
            InitializeComponent();

            cHtmlInteropInternalTestClass = new HtmlInteropInternalTestClass();

            TimerCheckReadyState = new System.Windows.Forms.Timer();

            this.TimerCheckReadyState.Tick += new System.EventHandler(this.TimerCheckReadyState_Tick);
            this.TimerCheckReadyState.Enabled = false;
            this.TimerCheckReadyState.Interval = 5000; //5 seconds
            // The host stays hidden until the timer sees a completed page.
            wfhinApp.Visibility = System.Windows.Visibility.Hidden;
        }
        public wInAppPurchase(Window oParentWindow)
            : this()
        {
            // Without a parent, the window is owned by, and sized like, the main window reference
            // kept by App.
            if (oParentWindow != null)
            {
                this.Owner = oParentWindow;
                this.Width = oParentWindow.Width;
                this.Height = oParentWindow.Height;
            }
            else
            {
                this.Owner = App.oMainWindowReference;
                this.Width = App.oMainWindowReference.Width;
                this.Height = App.oMainWindowReference.Height;
            }
        }

        private Boolean submit_onclick(mshtml.IHTMLEventObj pEvtObj)
        {
            return true;
        }

        private void winHost_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                HideScriptErrors(winHostBGDU, true);
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("In-App - Purchase - winHost_Navigating", ex);
            }
        }
        public void HideScriptErrors(System.Windows.Forms.WebBrowser wb, bool Hide)
        {

            try
            {
                // The managed WebBrowser keeps its underlying IWebBrowser2 COM object in this
                // private field; if the field is absent or the object is not created yet, the
                // method returns with nothing changed.
                System.Reflection.FieldInfo fieldInfo = typeof(System.Windows.Forms.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fieldInfo == null)
                {
                    return;
                }
                object objComWebBrowser = fieldInfo.GetValue(wb);
                if (objComWebBrowser == null)
                {
                    return;
                }
                // Setting Silent on the COM object suppresses the browser's script error dialogs
                // when Hide is true.
                objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("In-App - Purchase - winHost_Navigating", ex);
            }
        }

        private void setupObjectForScripting(object sender, RoutedEventArgs e)
        {
            // Exposes the interop object to page script as window.external, which requires its
            // class to be ComVisible.
            winHostBGDU.ObjectForScripting = cHtmlInteropInternalTestClass;
        }

        public void LoadInAPP(string url)
        {
            try
            {
                RunEmulator();
                UpdatePreview(InternetExplorerBrowserEmulation.GetBrowserEmulationVersion(), url, true);
                TimerCheckReadyState.Enabled = true;
                // Resetting the counter after enabling the timer is safe, because a Forms timer
                // Tick runs on this UI thread and cannot fire until this method returns to the
                // message loop.
                nRetryCount = 0;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UC Simple Install - LoadInAPP", ex);
            }
        }

        public void RunEmulator()
        {
            try
            {
                BrowserEmulationVersion currentMode = InternetExplorerBrowserEmulation.GetBrowserEmulationVersion();
                BrowserEmulationVersion modeBrowser = (BrowserEmulationVersion)internetExplorerMajorVersion;
                // The parameterless setter is called only when the current mode differs from the
                // cast value, which is 10 by default.
                if (InternetExplorerBrowserEmulation.GetBrowserEmulationVersion() != modeBrowser)
                {
                    InternetExplorerBrowserEmulation.SetBrowserEmulationVersion();
                }
            }
            catch (Exception x)
            { GlobalObjects.AppLogger.LogException("UC Simple Install - RunEmulator", x); }
        }

        private void UpdatePreview(BrowserEmulationVersion version, string sCheckoutUrl, bool isFree)
        {
            try
            {
                // An empty or null URL starts no navigation and leaves the earlier page state for
                // the timer to judge; a malformed URL throws in the Uri constructor and is logged.
                if (!string.IsNullOrEmpty(sCheckoutUrl))
                    winHostBGDU.Navigate(new Uri(sCheckoutUrl));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UC SImple Install - UpdatePreview", ex);
            }
        }

        // Every 5 seconds while the checkout page loads: shown once complete, given up after 6 tries (30 seconds)
        private void TimerCheckReadyState_Tick(object sender, EventArgs e)
        {
            try
            {
                if (winHostBGDU.ReadyState == WebBrowserReadyState.Complete)
                {
                    TimerCheckReadyState.Enabled = false;
                    // The host is shown on every completed load, even when bFlag holds back the
                    // event.
                    wfhinApp.Visibility = System.Windows.Visibility.Visible;
                    if (!bFlag)
                    {
                        bFlag = true;
                        if (InAppLoaded != null)
                            InAppLoaded(true);
                    }
                }
                else if (++nRetryCount >= 6)
                {
                    TimerCheckReadyState.Enabled = false;
                    if (InAppLoaded != null)
                        InAppLoaded(false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("In-App - Purchase - TimerCheckReadyState_Tick", ex);
            }
        }

    }//End of Class
    [ComVisible(true)]
    public class HtmlInteropInternalTestClass
    {
        public delegate void delsendInAppData(string sItem);
        public event delsendInAppData delsendInAppDataEve;

        public void sendInAppData(string sJsonData)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("sendInAppData Str Data start");
                // With no subscriber the event is null, so this call throws and the catch logs it,
                // and the JSON string reaches no one.
                delsendInAppDataEve(sJsonData);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("HtmlInteropInternalTestClass - Exception in sendInAppData", ex);
            }
        }
    }
}
