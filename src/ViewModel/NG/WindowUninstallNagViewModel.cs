/*
 * Backs an uninstall dialog with two choices. Each choice records a result in oNotifierDlgResult,
 * fires a tracking pixel through the main window's view model, and closes the dialog through the
 * base CloseCommand. The result is stored before closing, so code that reads it after the window
 * closes sees the user's choice.
 */
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

using System.Runtime.CompilerServices;

namespace TALREVIK.ViewModel.NG
{
    public class WindowUninstallNagViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// Read by other code in the assembly once the dialog has closed.
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowUninstallNagViewModel()
        {
            // Starts as Close, so a dialog dismissed without either command reports Close.
            oNotifierDlgResult = eNotifierDlgResult.Close;
        }

        public System.Windows.Input.ICommand ActivatetoPROMonthCommand { [MethodImpl(MethodImplOptions.NoInlining)] get { return new DelegateCommand(ActivatetoPROMonth); } }
        public System.Windows.Input.ICommand JustUninstallItCommand { [MethodImpl(MethodImplOptions.NoInlining)] get { return new DelegateCommand(JustUninstallIt); } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivatetoPROMonth(object oCommandParameter)
        {
            try
            {
                // Retry marks the one-month upgrade choice.
                oNotifierDlgResult = eNotifierDlgResult.Retry;
                (App.oMainWindowReference.DataContext as TALREVIK.ViewModel.FRMS.MainWindowViewModel).FirePixelInWeb(GlobalObjects.GetOneMonthAcceptTrackUrl());
                CloseCommand.Execute(oCommandParameter);
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("ActivatetoPROMonth", ex_);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JustUninstallIt(object oCommandParameter)
        {
            try
            {
                // Continue marks going ahead with the uninstall; SILENT_APP is forced off before
                // the dialog closes.
                oNotifierDlgResult = eNotifierDlgResult.Continue;

                if (GlobalObjects.SILENT_APP)
                    GlobalObjects.SILENT_APP = false;

                (App.oMainWindowReference.DataContext as TALREVIK.ViewModel.FRMS.MainWindowViewModel).FirePixelInWeb(GlobalObjects.GetOneMonthAcceptTrackUrl());
                CloseCommand.Execute(oCommandParameter);
            }
            catch (System.Exception ex_)
            {
                GlobalObjects.AppLogger.LogException("JustUninstallIt", ex_);
            }
        }
    }
}
