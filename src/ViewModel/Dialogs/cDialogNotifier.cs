/*
 * Shows the application's modal dialogs and popups over the main window and returns what the user
 * chose. The two ShowDialog overloads build a MessageDialog, fill its MessageDialogViewModel with
 * title and text, and read its oMessageDialogResult. ShowBlurDialog routes a dialog name through
 * ShowDlg, which picks and sets up a WindowPopupNag or feedback window and reads its
 * oNotifierDlgResult. Each entry point first calls Nag_CenterScreen to bring the main window back
 * onto the work area, then does its window work through cUIThread.UIThread on the application
 * dispatcher, blurring the parent while the dialog is up. Exceptions are logged, and the caller
 * then gets the starting None or Unknown result.
 */
using TALREVIK.ViewModel.NG;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.UC;
using TALREVIK.Views.Dialogs;
using TALREVIK.Views.NG;
using BelbeRio.Base;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Effects;
using static TALREVIK.ViewModel.FRMS.MainWindowViewModel;

namespace TALREVIK.ViewModel.Dialogs
{
    /// <summary>
    /// Has only static members and keeps no state between calls; each result lives in a local that
    /// the dialog delegate writes.
    /// </summary>
    public class cDialogNotifier
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MessageDialogResult ShowDialog(string sTitle, string sDescription, MessageDialogType oDialogType, Window oParentWindow = null)
        {
            // Stays None unless the delegate reaches the line that copies the view model's result,
            // so None is what a failed or skipped dialog returns.
            MessageDialogResult oMessageDialogResult = MessageDialogResult.None;
            MessageDialogViewModel oMessageDialogViewModel = null;
            try
            {
                Nag_CenterScreen();
                // The result is written inside the delegate and read after UIThread returns, so
                // the return value is the dialog's answer only if the delegate has finished by
                // then.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // With no parent given, the main window becomes the owner; the cast needs it
                    // to be a Views.FRMS.MainWindow, and any other type throws
                    // InvalidCastException.
                    if (oParentWindow == null)
                    {
                        oParentWindow = (Views.FRMS.MainWindow)Application.Current.MainWindow;
                    }
                    // The blur is set before the modal dialog opens and cleared after ShowDialog
                    // returns, so the parent stays blurred for as long as the dialog blocks.
                    oParentWindow.Effect = new BlurEffect();

                    MessageDialog obj = new MessageDialog(oParentWindow);
                    // The view model is taken from the dialog's DataContext, so the dialog's
                    // constructor must already have set it to a MessageDialogViewModel for this
                    // cast to work.
                    oMessageDialogViewModel = (MessageDialogViewModel)obj.DataContext;
                    oMessageDialogViewModel.SetDialogType(sTitle, sDescription, oDialogType);
                    obj.ShowDialog();
                    // ShowDialog blocks until the dialog closes, so the view model's result is
                    // final when it is copied here.
                    oMessageDialogResult = oMessageDialogViewModel.oMessageDialogResult;

                    oParentWindow.Effect = null;
                });
                return oMessageDialogResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);
                return oMessageDialogResult;
            }
            finally
            {
                oMessageDialogViewModel = null;
            }
        }

        /// <summary>
        /// Same flow as the overload above; the only difference is that sDescriptionChild is passed
        /// as extra text to the four-argument SetDialogType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MessageDialogResult ShowDialog(string sTitle, string sDescription, string sDescriptionChild, MessageDialogType oDialogType, Window oParentWindow = null)
        {
            MessageDialogResult oMessageDialogResult = MessageDialogResult.None;
            MessageDialogViewModel oMessageDialogViewModel = null;
            try
            {
                Nag_CenterScreen();
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (oParentWindow == null)
                    {
                        oParentWindow = (Views.FRMS.MainWindow)Application.Current.MainWindow;
                    }
                    oParentWindow.Effect = new BlurEffect();

                    MessageDialog obj = new MessageDialog(oParentWindow);
                    oMessageDialogViewModel = (MessageDialogViewModel)obj.DataContext;
                    oMessageDialogViewModel.SetDialogType(sTitle, sDescription, sDescriptionChild, oDialogType);
                    obj.ShowDialog();
                    oMessageDialogResult = oMessageDialogViewModel.oMessageDialogResult;

                    oParentWindow.Effect = null;
                });
                return oMessageDialogResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);
                return oMessageDialogResult;
            }
            finally
            {
                oMessageDialogViewModel = null;
            }
        }


        /// <summary>
        /// Blurs the main window itself rather than a chosen parent, and leaves the choice and
        /// setup of the window to ShowDlg; bShowDialog and Tag pass through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static eNotifierDlgResult ShowBlurDialog(eNotifierDialogName oNotifierDialogName, bool bShowDialog = true, object Tag = null)
        {
            // Unknown is returned when ShowDlg sets no result, when the delegate does not run, or
            // when an exception is logged.
            eNotifierDlgResult oNotifierDlgResult = eNotifierDlgResult.Unknown;
            try
            {
                Nag_CenterScreen();
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.MainWindow.Effect = new BlurEffect();
                    // ShowDlg catches its own exceptions, so control reaches the next line and the
                    // blur is removed even when the popup fails.
                    oNotifierDlgResult = ShowDlg(oNotifierDialogName, bShowDialog, Tag);
                    Application.Current.MainWindow.Effect = null;
                });
                return oNotifierDlgResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);
                return oNotifierDlgResult;
            }
        }

        /// <summary>
        /// Maps each eNotifierDialogName to a configured window, shows it with
        /// Application.Current.MainWindow as owner, and copies the result from the window's view
        /// model once it closes. Settings and names without a case leave the result Unknown. It
        /// runs inside ShowBlurDialog's dispatcher delegate and works on windows directly, with no
        /// dispatcher call of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static eNotifierDlgResult ShowDlg(eNotifierDialogName oNotifierDialogName, bool bShowDialog, object _Tag)
        {
            eNotifierDlgResult oNotifierDlgResult = eNotifierDlgResult.Unknown;
            try
            {
                // Nag_CenterScreen runs again even though ShowBlurDialog already called it, so the
                // main window is checked just before its size and position are used.
                Nag_CenterScreen();

                switch (oNotifierDialogName)
                {
                    // Settings opens no window here and returns Unknown.
                    case eNotifierDialogName.Settings:
                        break;
                    case eNotifierDialogName.FeedBack:
                        // The feedback window's result is never read, so this case returns Unknown
                        // however the window is closed.
                        wFeedback owFeedback = null;
                        try
                        {
                            owFeedback = new wFeedback();
                            owFeedback.Owner = Application.Current.MainWindow;
                            // Sized to 90 percent of the main window's rendered size: a 1000 by
                            // 800 main window gives a 900 by 720 feedback window.
                            owFeedback.Height = Application.Current.MainWindow.ActualHeight * 90 / 100;
                            owFeedback.Width = Application.Current.MainWindow.ActualWidth * 90 / 100;
                            // Only this case uses bShowDialog. False opens a modeless window and
                            // control returns at once, while every other case opens its window
                            // modally.
                            if (bShowDialog)
                            {
                                owFeedback.ShowDialog();
                            }
                            else
                            {
                                owFeedback.Show();
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            owFeedback = null;
                        }
                        break;
                    case eNotifierDialogName.InstallNotice:
                        WindowPopupNagViewModel oWindowPopupNagViewModel_I = null;
                        try
                        {
                            WindowPopupNag owInstallTrustedNag = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagViewModel_I = (WindowPopupNagViewModel)owInstallTrustedNag.DataContext;
                            // Every popup case below uses the same WindowPopupNag class and
                            // differs only in the ePopupNagType and data set on the view model
                            // before ShowDialog.
                            oWindowPopupNagViewModel_I.ePopupNagType = cUIEnum.ePopupNAGS.INSTALL_NOTICE;
                            owInstallTrustedNag.Owner = Application.Current.MainWindow;
                            owInstallTrustedNag.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_I.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagViewModel_I = null;
                        }
                        break;
                    case eNotifierDialogName.TrustedPublisher:
                        WindowPopupNag oWindowPopupNag_T = null;
                        try
                        {
                            oWindowPopupNag_T = new WindowPopupNag(Application.Current.MainWindow);
                            WindowPopupNagViewModel oWindowPopupNagViewModel_T = (WindowPopupNagViewModel)oWindowPopupNag_T.DataContext;
                            oWindowPopupNagViewModel_T.ePopupNagType = cUIEnum.ePopupNAGS.TRUSTED_PUBLISHER;
                            // Tag is needed here because it is turned into text for
                            // RemainingDriverCount; a null Tag throws, the catch below logs it,
                            // and the result stays Unknown.
                            oWindowPopupNagViewModel_T.RemainingDriverCount = _Tag.ToString();
                            oWindowPopupNag_T.Owner = Application.Current.MainWindow;
                            // The timer is started before ShowDialog because ShowDialog blocks
                            // until the popup closes; it is handed the window instance itself.
                            oWindowPopupNagViewModel_T.StartTimer(oWindowPopupNag_T);
                            oWindowPopupNag_T.ShowDialog();

                            oNotifierDlgResult = oWindowPopupNagViewModel_T.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNag_T = null;
                        }
                        break;
                    case eNotifierDialogName.DriverDetailPopup:
                        WindowPopupNagViewModel oWindowPopupNagViewModel_D = null;
                        try
                        {
                            WindowPopupNag oWindowDriverDetailPopupNag = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagViewModel_D = (WindowPopupNagViewModel)oWindowDriverDetailPopupNag.DataContext;
                            oWindowPopupNagViewModel_D.ePopupNagType = cUIEnum.ePopupNAGS.DRIVER_ITEM_DETAIL;
                            // Tag is passed unchanged to SetDriverDetailsPopupData; the
                            // component-detail and single-item cases below use the same setter
                            // with their own popup types.
                            oWindowPopupNagViewModel_D.SetDriverDetailsPopupData(_Tag);
                            oWindowDriverDetailPopupNag.Owner = Application.Current.MainWindow;
                            oWindowDriverDetailPopupNag.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_D.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagViewModel_D = null;
                        }
                        break;
                    case eNotifierDialogName.ComponentDetailPopup:
                        WindowPopupNagViewModel oWindowPopupNagViewModel_CompoentDetail = null;
                        try
                        {
                            WindowPopupNag oWindowComponentDetailPopupNag = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagViewModel_CompoentDetail = (WindowPopupNagViewModel)oWindowComponentDetailPopupNag.DataContext;
                            oWindowPopupNagViewModel_CompoentDetail.ePopupNagType = cUIEnum.ePopupNAGS.COMPONENT_ITEM_DETAIL;
                            oWindowPopupNagViewModel_CompoentDetail.SetDriverDetailsPopupData(_Tag);
                            oWindowComponentDetailPopupNag.Owner = Application.Current.MainWindow;
                            oWindowComponentDetailPopupNag.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_CompoentDetail.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagViewModel_CompoentDetail = null;
                        }
                        break;
                    // Both single-item names share this block and get the same SINGLE_DRV_UPDATE
                    // popup type.
                    case eNotifierDialogName.SingleDrvDetailPopup:
                    case eNotifierDialogName.SingleCmponentDetailPopup:
                        WindowPopupNagViewModel oWindowPopupNagSingever = null;
                        try
                        {
                            WindowPopupNag oWindowPopupNagSingeverCls = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagSingever = (WindowPopupNagViewModel)oWindowPopupNagSingeverCls.DataContext;
                            oWindowPopupNagSingever.ePopupNagType = cUIEnum.ePopupNAGS.SINGLE_DRV_UPDATE;
                            oWindowPopupNagSingever.SetDriverDetailsPopupData(_Tag);
                            oWindowPopupNagSingeverCls.Owner = Application.Current.MainWindow;
                            oWindowPopupNagSingeverCls.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagSingever.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagSingever = null;
                        }
                        break;
                    // The scan-complete popup takes no Tag data.
                    case eNotifierDialogName.ScanCompletePopup:
                        WindowPopupNagViewModel oWindowPopupNagViewModel_Compolete = null;
                        try
                        {
                            WindowPopupNag oWindowComponentDetailPopupNag = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagViewModel_Compolete = (WindowPopupNagViewModel)oWindowComponentDetailPopupNag.DataContext;
                            oWindowPopupNagViewModel_Compolete.ePopupNagType = cUIEnum.ePopupNAGS.NAG_AFTER_SCANCOMPLETE;
                            oWindowComponentDetailPopupNag.Owner = Application.Current.MainWindow;
                            oWindowComponentDetailPopupNag.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_Compolete.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagViewModel_Compolete = null;
                        }
                        break;
                    case eNotifierDialogName.DetectingProblem:
                        WindowPopupNag wDetectingProblem = null;
                        WindowPopupNagViewModel oWindowPopupNagViewModel_D1 = null;
                        try
                        {
                            wDetectingProblem = new WindowPopupNag(Application.Current.MainWindow);
                            oWindowPopupNagViewModel_D1 = (WindowPopupNagViewModel)wDetectingProblem.DataContext;
                            oWindowPopupNagViewModel_D1.ePopupNagType = cUIEnum.ePopupNAGS.DetectingProblem;
                            // Here Tag goes to SetTrouble_DetectingProblem instead of the
                            // detail-data setter.
                            oWindowPopupNagViewModel_D1.SetTrouble_DetectingProblem(_Tag);
                            wDetectingProblem.Owner = Application.Current.MainWindow;
                            wDetectingProblem.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_D1.oNotifierDlgResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            oWindowPopupNagViewModel_D1 = null;
                        }
                        break;
                    case eNotifierDialogName.ActivateNowCustom:
                        WindowPopupNag wActiveNow = null;
                        try
                        {
                            // Other open windows are closed first, before the new popup is created
                            // with the main window as owner.
                            cWindowsUtils.CloseOtherOpenWindows();

                            wActiveNow = new WindowPopupNag(Application.Current.MainWindow);
                            WindowPopupNagViewModel oWindowPopupNagViewModel_ActiveNow = (WindowPopupNagViewModel)wActiveNow.DataContext;
                            oWindowPopupNagViewModel_ActiveNow.ePopupNagType = cUIEnum.ePopupNAGS.ActivateNowCustom;
                            // bDiscountShow is set before ActivateNowCustom receives Tag.
                            oWindowPopupNagViewModel_ActiveNow.bDiscountShow = true;
                            oWindowPopupNagViewModel_ActiveNow.ActivateNowCustom(_Tag);

                            wActiveNow.Owner = Application.Current.MainWindow;
                            wActiveNow.ShowDialog();
                            oNotifierDlgResult = oWindowPopupNagViewModel_ActiveNow.oNotifierDlgResult;
                            // Only BuyNowWithDiscount starts the payment flow, with
                            // App.oDiscountCoupon and the PremiumPlus plan; any other answer is
                            // just returned to the caller.
                            if (oNotifierDlgResult == eNotifierDlgResult.BuyNowWithDiscount)
                            {
                                TALREVIK.UIClasses.UIGlobalObjects.DecidePaymentFlow("", App.oDiscountCoupon, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(ex);
                        }
                        finally
                        {
                            wActiveNow = null;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Covers Nag_CenterScreen and anything outside the per-case handlers, so errors
                // are logged here rather than passed to the caller.
                GlobalObjects.AppLogger.LogException(ex);
            }

            return oNotifierDlgResult;
        }

       

        /// <summary>
        /// Moves the main window to the centre of the work area when its top-left corner lies off
        /// that area, or lies so far right or down that the window would not fit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Nag_CenterScreen()
        {

            Window oMainWindow = null;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // The inner catch logs errors raised inside the delegate, such as a main
                    // window that is not a Views.FRMS.MainWindow; the outer catch covers the
                    // dispatch call itself.
                    try
                    {
                        oMainWindow = (Views.FRMS.MainWindow)Application.Current.MainWindow;
                        double w = oMainWindow.ActualWidth;
                        double h = oMainWindow.ActualHeight;
                        // Example: a 1920 by 1040 work area at 0,0 and a 1000 by 700 window allow
                        // Left up to 920 and Top up to 340. Left 1200 fails that test, so the
                        // window moves to Left (1920 - 1000) / 2 = 460 and Top (1040 - 700) / 2 =
                        // 170.
                        if (oMainWindow.Left < 0 || oMainWindow.Top < 0 || (oMainWindow.Left > (SystemParameters.WorkArea.Width - w) ||
                            oMainWindow.Top > (SystemParameters.WorkArea.Height - h)))
                        {
                            oMainWindow.Left = ((SystemParameters.WorkArea.Width - w) / 2) + SystemParameters.WorkArea.Left;
                            oMainWindow.Top = ((SystemParameters.WorkArea.Height - h) / 2) + SystemParameters.WorkArea.Top;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ex);
            }
            finally
            {
                oMainWindow = null;
            }
        }
    }
}
