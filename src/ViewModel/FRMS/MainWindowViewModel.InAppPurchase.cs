/*
 * Opens the in-app purchase window modally over the main window with a chosen discount and blocks
 * until it closes. GlobalObjects.APP_BUSY stays true while it is open. Afterwards the hosted
 * winHostBGDU is disposed and the references to the purchase window and its view model are
 * cleared.
 */
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.UC;
using BelbeRio.Base;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using static TALREVIK.ViewModel.FRMS.MainWindowViewModel;

namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InAppPurchase(eDiscount oDiscount)
        {
            try
            {
                GlobalObjects.APP_BUSY = true;
                owInAppPurchase = new wInAppPurchase();
                oInAppPurchaseViewModel = (InAppPurchaseViewModel)owInAppPurchase.DataContext;
                // The purchase view model's CallMainWindowEvent is wired to this view model's
                // handler before the window opens.
                oInAppPurchaseViewModel.CallMainWindowEvent += CallMainWindowEvent;
                owInAppPurchase.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                owInAppPurchase.Owner = Application.Current.MainWindow;
                oInAppPurchaseViewModel.eDiscount = oDiscount;
                // The discount is assigned before LoadinAppSDK, and both happen before ShowDialog,
                // which blocks until the window closes.
                oInAppPurchaseViewModel.LoadinAppSDK();
                owInAppPurchase.ShowDialog();
                owInAppPurchase.winHostBGDU.Dispose();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);
            }
            finally
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oInAppPurchaseViewModel = null;
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).owInAppPurchase = null;
                // The references are cleared on the view model behind App.oMainWindowReference,
                // not on this instance, and APP_BUSY is reset even after a logged exception.
                GlobalObjects.APP_BUSY = false;
            }
        }

        /// <summary>
        /// Values count up from 0: Start is 0, Progress is 1 and Complete is 2.
        /// </summary>
        public enum eClProgType
        {
            DriverInstall_Start = 0,
            DriverInstall_Progress,
            DriverInstall_Complete,
        }
    }
}
