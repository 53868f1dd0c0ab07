/*
 * Handles entry and installation of a licence key. The key is typed or pasted into ActivationKey,
 * and ActivateNow checks it before starting a BackgroundWorker. That keeps
 * UIGlobalObjects.LicMWeb.InstallActivationKey off the UI thread. bgActivation_DoWork sets
 * GlobalObjects.APP_BUSY, updates oActivateNowModel.Activate_now, disables the control and returns
 * an ESerialStats. bgActivation_RunWorkerCompleted re-enables the control, clears the key and
 * shows a dialog for that status; on success it also updates the main window's registration state.
 * The other commands open the money-back page or forward to BuyNowSliderCommand.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

using TALREVIK.Model.UC;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using TALREVIK.Views.UC;
using TALREVIK.Views.Themes.Windows;
using System.Windows.Threading;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.DUEngine.UIClasses;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// ViewModel for ActivateNow Control
    /// </summary>
    public class ActivateNowViewModel : cBaseWindowModel
    {
        #region Public Fields

        /// <summary>
        /// Replaced each time LoadLanguageStrings runs; the setter raises no change notification.
        /// </summary>
        private ActivateNowModel _ActivateNowModel = null;

        public ActivateNowModel oActivateNowModel
        {
            get { return _ActivateNowModel; }
            set { _ActivateNowModel = value; }
        }

        //Private Fields
        private BackgroundWorker bgActivation;
        /// <summary>
        /// Taken from the command parameter when ActivateNow receives one; both worker handlers
        /// disable or re-enable this control, and it keeps its last value when later calls pass
        /// null.
        /// </summary>
        private ucActivateNow oViewUserControl;
        public string sManufacturerLogo = string.Empty;
        private string _ActivationKey;
        private string _MoneyBackLogo;
        /// <summary>
        /// Starts true; PasteFromClipBoard sets it true again only when the pasted text is
        /// non-empty.
        /// </summary>
        private bool _IsActivationShow = true;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public ActivateNowViewModel()
        {
            try
            {
                // Runs before the worker exists, so the key is cleared and a fresh model is
                // created first.
                LoadLanguageStrings();
                // One worker is created per view-model and reused for every activation; the
                // handlers are attached once, here.
                bgActivation = new BackgroundWorker();
                bgActivation.DoWork += new DoWorkEventHandler(bgActivation_DoWork);
                bgActivation.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgActivation_RunWorkerCompleted);

                // Default logo path. When the current language has a short name, it is replaced
                // below by a format string filled with that name in lower case, for example "EN"
                // becomes "en".
                MoneyBackLogo = StringDecryptor.GetString("DQAwxFH4k1+AHANezV9hlABOXqOO", "f6lNx5BpVyV6iUolmzjgbpugWi/zUHpLPs8wqDee5s9oYsvMvLbZqh/a5b65QCMosh05LFeBdrFYFocVuk6nPRQHXBa8bs4Q2M4So4F8FMYSVxYQCHo5RzIEq2MZyubXAo/HirclM7nCG1TH/aqDx3ayCgSYWfdo9eL/7+kVlk0OLkdebGdvjSUVVqMuLEFJ");
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    MoneyBackLogo = string.Format(StringDecryptor.GetString("CA4AZMU1MpGWE9vXVlPXFoKNc1if", "COC8G3koymNyIE4Nu78RLB0Q7n1TRGD/"), GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }
                // Runs after the final path is chosen, so the colour change applies to the logo
                // that will be shown.
                FluidDesignUtils.ImageColorChange(MoneyBackLogo);
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("IBwsJPqa3AAznN9mV8eSyL2CzayrlAx38RGKfe86J6TyH/7izrv9YeL8zAHL0jRWi6YmerupJ3Ru3flZhks/yZZGWuM2Cy6m7hQ+a59AEqJ3B2jsv+EfSu1wrY+8fl/fVZDH01yCOj2Z2A4BhQoqDtE0GwPtvvySD8aWuHpcKpcCLes2wyFEVdEnPvIIM7TgxJ4VOY0MDF63i1DFOL1mMDlS1tInQl0tvafirHm4w0+xX5gLn4B9x8jbZKy8VPAm0eXEvdTE620mZeL8mdcG4Mp4m0ovbwaDy+PVvxXvhZGdgerlucUqF6ObVmV6sZL7WYJgIPPXZM2eyUqI8qw7Ls/DHDJL+2E0","Aa0KALDHHxG6NA70fO5L45fBJl9w+V6DZkCAomBDEXsiEZu14h55EfGzI7F5iQ//PqIbJ5sqo5p+BKViTiAHrGD9TAdHUmQ4cnMIwVVGXcPbLTjLmF2Z/ITgGIs+FyYvtL8bXg1wAD9bXyOodV15oWsRPzUayLeRi09mAMapKcN+LeSQsemRZuZ7r7FFZW6sVzLHELc6eNvhsWRzDb8oVc+coBg7x59p4dYKPVK8U5zZIRhXyYmuarj9ewyj/lqXyMcIN8wNnRMrdYPKLNkNmkuObM2TwSiwMFLPhzsZqYtsLABOhLZ15f8lAsYZxAtvqY3j4ZRP6zQ8qEK1PQ6u+IwBpHoxOhRwZzoiltsRNKbbTYWcQHFnJnXnMOBTSdl7a0D3Ux37eE4gELoKJonvFEDwhrexCO6VQuLxeF8wJk="), c);
            }
        }
        #endregion

        #region Event Handling

        public ICommand OpenMoneyBackURLCommand
        {
            // Each read of a command property builds a new DelegateCommand; none of them holds
            // state of its own.
            get { return new DelegateCommand(OpenMoneyBackURL); }
        }

        public ICommand ActivateNowCommand
        {
            get { return new DelegateCommand(ActivateNow); }
        }

        public ICommand PasteFromClipBoardCommand
        {
            get { return new DelegateCommand(PasteFromClipBoard); }
        }

        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        public string ActivationKey
        {
            get { return _ActivationKey; }
            // Cleared to empty by LoadLanguageStrings and again after each worker run.
            set { _ActivationKey = value; OnPropertyChanged(StringDecryptor.GetString("DR4gA/2bnbKPYrC15Vems0MjJ9Ws", "GErBBi1FJQwNZg4hoQf8M/r+ARVQPYOt")); }
        }

        public string MoneyBackLogo
        {
            get { return _MoneyBackLogo; }
            set { _MoneyBackLogo = value; OnPropertyChanged(StringDecryptor.GetString("DQA/6kWV6eCWHfEUVk/s9NGHNpaJ", "51L/46x0zqqJl7RkBTWt36vqXOZurvN0NmKDaUjJcscSK9Pt1wDpgR8q2MgXAlRfD8M8W5mEA9vjT745wuUewg==")); }
        }

        public bool IsActivationShow
        {
            get { return _IsActivationShow; }
            set { _IsActivationShow = value; OnPropertyChanged(StringDecryptor.GetString("DR4gA/2bnbKPZDLLn0Jmte/ZMkpdqvrb", "GErBBi1FJQwNZoLOd96jR9gtg9XK7xjM3h2rEvDUmoqSG9vUS9iWX/d3LLn8OD3L")); }
        }

        private void OpenMoneyBackURL(object obj)
        {
            try
            {
                // Called with an empty string and Unknown discount and content types.
                UIGlobalObjects.OpenMoneyBackUrl(string.Empty, eDiscount.Unknown, eUtmContentType.Unknown);
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("G2wsJPqa3AAznN9mV8eSyL2CzaviOQCkIxyDhrxT2X48oGaU","G1T8v1A9YD0FU2GmkuchIetPnJzs17yIchNuULS/3uZ/bRFjMIjNcqXY2ZUCWU5ZK0iRPX972MJ89ZodBtIKMu=="), c);
            }
        }
        #endregion

        #region >UserInterface Init
        
        /// <summary>
        /// The constructor calls this; calling it again clears the key and replaces
        /// oActivateNowModel.
        /// </summary>
        internal void LoadLanguageStrings()
        {
            try
            {
                ActivationKey = string.Empty;
                oActivateNowModel = new ActivateNowModel();
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("H2w3P/6X3AAznN9mV8eSyL2Czao0Z0gixPVDBjS9LgkpzO/mf7UXLvxYLwH5ehqZiyRQGqacvr9W6HuqHWhua+Kv26WkfJ5NqLI3XrasY3g=", "HVRJYgNAAXgGpNWQFHnvmjYHQ8Xc5PdbKWPuag7RMn8CnPRvZ+HFGimtOZ6ZJl9yzDV04qbOyVdGPq4iUoH3v49TvRNxAqx+3cMuyA3IK2w="), c);
            }
        }
        #endregion >UserInterface Init

        #region >Button Events

        private void Close(object oCommandParameter)
        {
            try
            {
                // Only a Window parameter is closed, on the application dispatcher through
                // cUIThread.UIThread; any other value is ignored.
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { ((Window)oCommandParameter).Close(); });
                }
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F2wrLf6YvgDFg/N9+MmDwAIpzrqrAIEe0FT7wjvX99JE", "Nm8pzy437pK8FQPIBxC4AMjquoLyHSvJZf1andKCZbfAxJqAE7IZ1XVI81+m0Gmch2E="), c);
            }
        }

        private void AcceptClicked(object oCommandParameter)
        {
            try
            {

                // Sets the tracking source only if none is recorded yet, so an earlier source is
                // kept.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ActivateWindow;
                }
                // Forwards the same parameter to the buy-now slider.
                BuyNowSliderCommand.Execute(oCommandParameter);
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F2wuPv2Y/AADg4TUHfWH4J+KteSgV1Dkfjvtp0rGbfDCdS4krrS+bvZ8/xsN5yKonCl1bgGg93gx03PTycevKw==", "Nm8pzy437pK8FQPIBxC4AMjquoLyHSvJZf1andKCZbfAxJqAE7IZ1XVI81+m0Gmch2E="), c);
            }
        }

        private void ActivateNow(object oCommandParameter)
        {
            try
            {
                // A click during a run is ignored, because RunWorkerAsync on a busy
                // BackgroundWorker throws InvalidOperationException.
                if (!bgActivation.IsBusy)
                {
                    if (oCommandParameter != null)
                    {
                        // The cast throws if the parameter is not a ucActivateNow; the catch below
                        // logs it and no run starts.
                        oViewUserControl = (ucActivateNow)oCommandParameter;
                    }
                    // Copied so that the worker receives the key exactly as it was at click time.
                    string sActivationKey = ActivationKey;

                    // For a null or empty key, a dialog is shown whose format argument is
                    // ValidTill as a long date string, and no run starts.
                    if (string.IsNullOrEmpty(sActivationKey))
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc()
                            , string.Format(StringLoader.GetString(StringDecryptor.GetString("AT6KA7orodCbm+NfQZcKka1kRsmnUnjnCKKSmE/8EEuS3cctLGG7XVDwvwUodK80Qewc6mcbnsCm/d4MmTt9K8NF0bMF7QDmrbr3oYxJT9s4kfuXyQa6VnvZkhDT74X1dkTh198wy/Fz")), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString())
                            , MessageDialogType.OK);
                    }
                    else
                    {
                        // The key must match a pattern, ignoring case; only then does the worker
                        // start, with the key as its argument. A key that does not match gets a
                        // dialog instead.
                        if (Regex.IsMatch(sActivationKey, StringDecryptor.GetString("FgoDUqnzzO2jPOFUrImlXvPHtSS8wO0nrfo6+jK3bVXd2sfRO171/XNSyxiuSaZbu95NaoGPE6JlBCLV4mD/uA=="), RegexOptions.IgnoreCase))
                        {
                            bgActivation.RunWorkerAsync(sActivationKey);
                        }
                        else
                        {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc()
                                , string.Format(StringLoader.GetString(StringDecryptor.GetString("AT6KA7orodCbm+NfQZcKka1kRsmnUnjnCKKSmE/8EEuS3cctLGG7XVDwvwUodK80Qewc6mcbniDJ36ZceOwEREphdWJmAI9KzrraeC+TGQQ=")), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString())
                                , MessageDialogType.OK);
                        }

                    }
                }
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F2wuPvOc2QQT3+JWux6t91P1Osdo0EeNIjGgjiKn9YL9noAAezt85608vCTpi1IF55k6rTCEn9XRb/op0zx+xY62cKMG+vuGyT85IioGBXKB3H37GBartl3P/1j3p8OfW/W8+J5s+QF2kpFH9T+/9g==", "Nm8pzy437pK8FQPIBxC4AMjquoLyHSvJZf1andKCZbfAxJqAE7IZ1XVI81+m0Gmch2E="), c);
            }
        }

        private void PasteFromClipBoard(object oCommandParameter)
        {
            try
            {
                // Trim removes surrounding whitespace, so whitespace-only clipboard text gives an
                // empty key and leaves IsActivationShow unchanged.
                ActivationKey = Convert.ToString(Clipboard.GetText()).Trim();
                if (!string.IsNullOrEmpty(ActivationKey))
                {
                    IsActivationShow = true;
                }
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F2wiJeKuoAkWmvddw4u96exo8B+vcgIaQ0eVPj9/NLC1I9DgPSObS81CzgbDdr1y+YrsCJAbzkp1/5Nrgh+LlA==", "Nm8pzy437pK8FQPIBxC4AMjquoLyHSvJZf1andKCZbfAxJqAE7IZ1XVI81+m0Gmch2E="), c);
            }
        }

        private void bgActivation_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Set at the start of each run and cleared in bgActivation_RunWorkerCompleted.
                GlobalObjects.APP_BUSY = true;
                // The model text is changed on the UI dispatcher because this handler runs on a
                // worker thread.
                cUIThread.UIThread(Application.Current.Dispatcher, () => { oActivateNowModel.Activate_now = StringLoader.GetString(StringDecryptor.GetString("HnclNfq/hv3P066xWhwfzjoM9QKWiA8AsUvyABlPncSEXGKZ")); });
                cWindowsUtils.SetEnableDisableControls(oViewUserControl, false);
                // The key passed to RunWorkerAsync in ActivateNow.
                string sActivationKey = e.Argument as string;

                // The blocking install call runs here, on the worker thread.
                CEnumServ.ESerialStats _eSerialStats = UIGlobalObjects.LicMWeb.InstallActivationKey(sActivationKey, ePro.WELRIVEL);

                // Read by bgActivation_RunWorkerCompleted; if anything above throws, the catch
                // leaves e.Result null and no result dialog follows.
                e.Result = _eSerialStats;
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F2wgBkFS3A4mic+Ib39lsZUqWOf/nnp8k49x5IHF852wIRKYjS9u2qlkQo/hTjF2GmbtKuH60UIXHbU+TegYwQ==", "Nm8pzy437pK8FQPIBxC4AMjquoLyHSvJZf1andKCZbfAxJqAE7IZ1XVI81+m0Gmch2E="), c);
            }
        }

        private void bgActivation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Re-enables the control that DoWork disabled, before any dialog appears.
                cWindowsUtils.SetEnableDisableControls(oViewUserControl, true);
                // Clears the key and resets the model text on the dispatcher, whatever the result.
                cUIThread.UIThread(Application.Current.Dispatcher, () => { ActivationKey = ""; oActivateNowModel.Activate_now = StringLoader.GetString(StringDecryptor.GetString("FhMiB/uD5tyMfZ")); });
                // Null when DoWork caught an exception, which skips every dialog below.
                if (e.Result != null)
                {
                    switch ((CEnumServ.ESerialStats)e.Result)
                    {
                        // None shows nothing.
                        case CEnumServ.ESerialStats.None:
                            break;
                        // Three statuses share the success path: a dialog, a start-menu update and
                        // a main-window refresh.
                        case CEnumServ.ESerialStats.SerialActive:
                        case CEnumServ.ESerialStats.SerialActiveSuccess:
                        case CEnumServ.ESerialStats.ActiveSerialAlrdyUsed:
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc()
                                , string.Format(StringLoader.GetString(StringDecryptor.GetString("AT6KA7orodCbm+NfQZcKka1kRsmnUnjnCKKSmE/8EEuS3cctLGG7XVDwvwUodK80Qewc6mcbniDJ36ZceOwEREphdWJmAI9KzrraeC+TGQQ=")), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString())
                                , MessageDialogType.OK);

                            GlobalObjects.oHelper.UpdateStartMenuBuyNow();
                            
                            // The inner try keeps a failure in the main-window updates from
                            // skipping OnCallMainWindowEvent below.
                            try
                            {
                                // CheckActReminder fills oCdnOrderParam through its out parameter,
                                // and the registration popup then receives it.
                                cCdnOrderParam oCdnOrderParam = null;
                                ((MainWindowViewModel)App.oMainWindowReference.DataContext).CheckActReminder(out oCdnOrderParam, true, false);
                                UIGlobalObjects.oNotificationManager.ShowRegistrationPopup(cNotificationManager.ePopupType.TrayNotifierSTPostReg, oCdnOrderParam, true, true);
                                ((MainWindowViewModel)App.oMainWindowReference.DataContext).SetRegisteredStatus();
                            }
                            catch (Exception c)
                            {
                                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("F5clNaK35D2Zph93xkki0ZEBQjY+z1YZBBEXAAvYpJwXaYGrWAFo4ilfD1TQfilU1EQSXJmkFDJZxgyfB2Tb9K8NF0bMF7QDmrbr3oYxJT9s4kfuXyQa6VnvZkhDT74X1dkTh198wy/Fz", "ABs8mwagKTVOcz4FsZVpt8TSH4NbsKCSy1Fyf7bNmNvlNCaCIVmEDOzGJi9dUl25GpE+gzZ0F5ntuhtfgkhzjfXJ/Y7gND0U9hc7yxprbBQ="), c);
                            }
                            // Reached even when the inner block failed, so the main window always
                            // gets SetActivateState on success.
                            OnCallMainWindowEvent(cEventHandler.eActivateNow.SetActivateState, null);
                            
                            break;
                        // Six failure statuses share one dialog; GetPhoneDisplayStatus chooses
                        // which of two resource keys supplies its text.
                        case CEnumServ.ESerialStats.InvalidSerial:
                        case CEnumServ.ESerialStats.ExpiredSerial:
                        case CEnumServ.ESerialStats.PCLimitExceeded:
                        case CEnumServ.ESerialStats.SerialBlkListed:
                        case CEnumServ.ESerialStats.NoConnection:
                        case CEnumServ.ESerialStats.Unknown:

                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc()
                                , StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? StringDecryptor.GetString("gVtMPtW9cjSnkG8UcI40bOCJxdy6G21A1slAm1eKAZQ23yx5OOENVXqtJ9z90C+Jg1+WhmQ=") : StringDecryptor.GetString("gVtMPtW9cjSnkG8UcI40bOCJxdy6G21A1slAm1eKAZQ1HiZZ3Kad6RIYogmbmlqXjg=="))
                                , MessageDialogType.OK);
                            break;
                        // Any other status shows nothing.
                        default:
                            break;
                    }
                }
                // Clears the flag that bgActivation_DoWork set at the start of the run.
                GlobalObjects.APP_BUSY = false;
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("BgwgrceL4hDGMv7i26alysvddr7DruJk0MIpBVUz0FyoxiMxHH4f2ULhztZkNOSnP0PCS//Z9LNnLYMkBfoK6d6ALnZifNqh2LDQDbkSUBVWnJOKR4bXiLp+A3p2y01zGEpmJyzoHLQIJxUV6jzdQA==", "8x3ksjEiUigRGCymB644Uyf48/b1/SvOFs1U3Sd5CkGZJPqEDYwA69sWLwQJatT+syTU5BTVlCE6S8ZN/67WYuAFaCAStYiAmJJah/bU1b4K2XxEzRULpPb1cZPX6iebQSMU+t8M6I9yfX3Om7GKWpIx8CxJwY2QHztBPqowEqtAJGdRVNT3XNRnZzerM0K3"), c);
            }
        }
        #endregion
    }
}
