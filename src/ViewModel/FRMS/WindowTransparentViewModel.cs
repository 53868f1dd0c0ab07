/*
 * Window view model that shows a child window either modally or modelessly and logs any failure;
 * it also carries a field for a notifier dialog result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using TALREVIK.Views.Dialogs;
using TALREVIK.ViewModel;
using TALREVIK.ViewModel.NG;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.UC;
using BelbeRio.Base;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.NG;

namespace TALREVIK.ViewModel.FRMS
{
    public class WindowTransparentViewModel : cBaseNotifierModel
    {
        internal eNotifierDlgResult oNotifierDlgResult;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowChildDialog(Window oWindow, bool bShowDialog = true)
        {
            try
            {
                // With true the call blocks until oWindow closes; with false it returns as soon as
                // the window is shown.
                if (bShowDialog)
                {
                    oWindow.ShowDialog();
                }
                else
                {
                    oWindow.Show();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);

            }
        }

    }
}
