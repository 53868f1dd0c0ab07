/*
 * cInAppPayment opens the in-app purchase window for a given discount. It does this through the
 * main window's view model, marshalled onto the WPF dispatcher thread. ShowInApp forwards to
 * ShowInAppWindows, whose delegate first brings up the main window and then the in-app window.
 * Exceptions raised while scheduling are logged, not rethrown.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using System;
using System.Windows;

namespace BelbeRio.Utility
{
    public class cInAppPayment
    {
        internal void ShowInApp(eDiscount oDiscount)
        {
            try
            {
                this.ShowInAppWindows(oDiscount, "");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InApp", ex);
            }
        }

        private void ShowInAppWindows(eDiscount oDiscount, string sThanksURL = "")
        {
            try
            {
                GlobalObjects.oSSLTLSUtils.IsOpenInInternetExplorer();
                // The view model is reached through App.oMainWindowReference.DataContext, so the
                // main window must exist with a MainWindowViewModel as its context. ShowMainWindow
                // runs before ShowInAppWindows.
                cUIThread.UIThread(Application.Current.Dispatcher, (() =>
                {
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ShowMainWindow();
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ShowInAppWindows(oDiscount, "");
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ShowWebWindows", ex);
            }
        }
    }
}
