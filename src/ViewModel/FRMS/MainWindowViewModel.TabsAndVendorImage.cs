/*
 * Runs on the main window's view model to handle work after the update check, the vendor logo and
 * the menu and tab commands. When the update-check worker finishes, it applies notification
 * settings and reads command-line switches. Those switches decide whether to arm the notifier
 * timer and set the discount coupon, or to show a dialog for registered users. A background worker
 * gathers system details and starts an image fetch. When the fetch completes, it stores the logo
 * name, and UpdateVendorLogo loads that logo, recolours it to the theme accent with ChangeToColor,
 * and gives it to the cleaning and scan view models. The command properties bind window and tab
 * actions, and the tab handlers pick the screen passed to ChangeScreen; ScanTab chooses between
 * the scan and result screens using the last saved scan details. The event, mouse and tab handlers
 * each catch and log their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.UC;
using System.ComponentModel;

using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.Splash;
using TALREVIK.Views.Themes.Windows;
using System.Windows.Input;

using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {

        #region BackGround Work

        /// <summary>
        /// Handles completion of the update-check worker; e is never read, so this runs the same
        /// way whether the check succeeded, failed or was cancelled. The outer try covers
        /// SetNotificationSettings, and the inner try covers argument handling with its own log
        /// message.
        /// </summary>
        private void bgCheckForUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try so the finally block can clear it whatever path is taken.
            List<string> sCommandLine = null;
            try
            {
                // Runs before any argument handling; if it throws, the outer catch logs the error
                // and no command-line switch is processed.
                SetNotificationSettings();
                try
                {
                    //Process Command Line Arguments
                    sCommandLine = new List<string>(BelbeRio.Base.GlobalObjects.GetCommandLineParams());
                    // Either of two switches leads into the timer setup; each switch is compared
                    // as a whole list entry, not as a substring.
                    if (sCommandLine.Contains(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(82588)) || sCommandLine.Contains(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(17918)))
                    {
                        // Timer setup is done only for unregistered copies; a registered copy
                        // leaves the timer and the discount coupon untouched.
                        if (!BelbeRio.Base.GlobalObjects.LicManager.regDetails.IsRegistered)
                        {
                            // One notifier object is fetched here, and the tag, discount, interval
                            // and enable flags below are all read from it, so they stay consistent
                            // with each other.
                            BelbeRio.NagBase.cNagNotifier oNagNotifier = oNagBase.GetTimerNagNotifier();
                            TimerNagNotifier.Tag = oNagBase.GetNagTimerTag(oNagNotifier);
                            AssignAppDiscount(oNagBase.GetApplicationDiscount(oNagNotifier));
                            // The interval is set before Enabled is switched on below, so the
                            // timer never starts with a stale interval.
                            TimerNagNotifier.Interval = oNagBase.SetNagTimerInterval(oNagNotifier.TimerStartTime);
                            if (oNagNotifier.IsNagTimerEnable)
                            {
                                // A positive threshold limits the timer to young installs. For
                                // example, with threshold 7, DaysInstalled 3 passes and the timer
                                // may be enabled; with DaysInstalled 7 or more, Enabled is not
                                // assigned and keeps its previous value.
                                if (oNagNotifier.TimerThresholdDay > 0)
                                {
                                    if (BelbeRio.Base.GlobalObjects.LicManager.regDetails.DaysInstalled < oNagNotifier.TimerThresholdDay)
                                    {
                                        // Evaluates to false only when SkipNotifierIfVM is set and
                                        // the hardware reports a virtual machine; every other
                                        // combination enables the timer.
                                        TimerNagNotifier.Enabled = !BelbeRio.Base.GlobalObjects.SkipNotifierIfVM || !BelbeRio.Base.GlobalObjects.oHardwareDetails.IsVirtualMachine;
                                    }
                                }
                                else
                                {
                                    // A threshold of zero or below means there is no age limit, so
                                    // the same VM rule alone decides.
                                    TimerNagNotifier.Enabled = !BelbeRio.Base.GlobalObjects.SkipNotifierIfVM || !BelbeRio.Base.GlobalObjects.oHardwareDetails.IsVirtualMachine;
                                }
                            }
                        }
                    }
                    // This check is independent of the block above: a third switch together with a
                    // Registered status shows a message dialog, whatever happened to the timer.
                    if (sCommandLine.Contains(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(103990)) && BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Registered)
                    {
                        // A null parent window is passed, so the dialog is not tied to an owner
                        // window by this call.
                        cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(),//Title
                            BelbeRio.Base.StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(109674)),
                            MessageDialogType.OK, //Message Type
                            null //Parent window
                            );
                    }
                }
                catch (Exception ex)
                {
                    BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(109742), ex);
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(109894), ex);
            }
            finally
            {
                // Clears the only reference to the argument list once processing ends, on both the
                // normal and the exception path.
                sCommandLine = null;
            }

        }



        /// <summary>
        /// Maps the notifier's discount value onto App.oDiscountCoupon. Any value without a case
        /// below leaves the coupon as it was.
        /// </summary>
        private void AssignAppDiscount(BelbeRio.NagBase.eAppDiscount oAppDiscount)
        {
            try
            {
                switch (oAppDiscount)
                {
                    // None does not clear the coupon; it picks a coupon based on install age. For
                    // example, DaysInstalled 3 gives Dis_20, and DaysInstalled 4 gives Dis_50.
                    case BelbeRio.NagBase.eAppDiscount.None:
                        if (BelbeRio.Base.GlobalObjects.LicManager.regDetails.DaysInstalled > 3)
                        {
                            App.oDiscountCoupon = eDiscount.Dis_50;
                        }
                        else
                        {
                            App.oDiscountCoupon = eDiscount.Dis_20;
                        }
                        break;

                    // The remaining cases copy each percentage one-to-one into the matching
                    // eDiscount member.
                    case BelbeRio.NagBase.eAppDiscount.Discount_10:
                        App.oDiscountCoupon = eDiscount.Dis_10;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_20:
                        App.oDiscountCoupon = eDiscount.Dis_20;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_25:
                        App.oDiscountCoupon = eDiscount.Dis_25;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_40:
                        App.oDiscountCoupon = eDiscount.Dis_40;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_50:
                        App.oDiscountCoupon = eDiscount.Dis_50;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_60:
                        App.oDiscountCoupon = eDiscount.Dis_60;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_75:
                        App.oDiscountCoupon = eDiscount.Dis_75;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_80:
                        App.oDiscountCoupon = eDiscount.Dis_80;
                        break;

                    case BelbeRio.NagBase.eAppDiscount.Discount_90:
                        App.oDiscountCoupon = eDiscount.Dis_90;
                        break;

                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110010), ex);
            }
        }


        /// <summary>
        /// Runs on the worker thread. The null check on oGetSystemImage means only the first run
        /// creates the fetcher and starts a fetch; later runs do nothing.
        /// </summary>
        private void bgDownloadSystemImage_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (oGetSystemImage == null)
                {
                    // Hardware details are gathered only when they are missing or have an empty OS
                    // string, which avoids a repeat of the full system query.
                    if (BelbeRio.Base.GlobalObjects.oHardwareDetails == null || string.IsNullOrEmpty(BelbeRio.Base.GlobalObjects.oHardwareDetails.OS))
                    {
                        BelbeRio.Base.GlobalObjects.oHardwareDetails = new BelbeRio.Utility.cHardwareManager().GetAllSystemDetails();
                    }

                    oGetSystemImage = new BelbeRio.Utility.cGetSystemImage();
                    // The completion handler is attached before GetSetSystemImage is called, so a
                    // completion raised during that call is still received.
                    oGetSystemImage.ImgDownloadComplete += oGetSystemImage_ImgDownloadComplete;
                    oGetSystemImage.GetSetSystemImage();
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110090), ex);
            }

        }

        /// <summary>
        /// Completion callback of the image fetcher. It may arrive off the UI thread, so it only
        /// stores the logo name here and defers all imaging to the dispatcher.
        /// </summary>
        void oGetSystemImage_ImgDownloadComplete(string sSystemManufacturerLogo, string sSystemImage)
        {
            try
            {
                // Stores the logo name after a substring replacement; UpdateVendorLogo later
                // inserts it into a URI format. A null argument throws here and is logged by the
                // outer catch.
                sManufacturerLogo = sSystemManufacturerLogo.Replace(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(98886), PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(98898));
                // UpdateVendorLogo creates WPF bitmaps and sets bound image properties, so it is
                // marshalled to the application dispatcher.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        UpdateVendorLogo();
                    }
                    catch (Exception ex)
                    {
                        // This inner catch logs failures raised inside the delegate wherever the
                        // dispatcher runs it; both catches use the same log message number.
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110192), ex);
                    }
                });
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110192), ex);
            }


        }

        #endregion
 
		/// <summary>
		/// Returns a new bitmap of the same size in which every pixel takes the RGB of c and keeps
		/// its own alpha. The source bitmap is neither changed nor disposed, so the caller still
		/// owns it.
		/// </summary>
		public System.Drawing.Bitmap ChangeToColor(System.Drawing.Bitmap bmp, System.Drawing.Color c)
        {
            var newBitmap = new System.Drawing.Bitmap(bmp.Width, bmp.Height);
            using (var g = System.Drawing.Graphics.FromImage(newBitmap))
            {
                // The channels are scaled to the 0..1 range that ColorMatrix works in. For
                // example, c = (255, 128, 0) gives rr = 1, gg ≈ 0.502 and bb = 0.
                var rr = c.R / 255f;
                var gg = c.G / 255f;
                var bb = c.B / 255f;
                // The first three rows are all zero, which removes the source RGB; the fourth row
                // copies alpha through unchanged; the last row adds rr, gg and bb as constants. So
                // an opaque source pixel becomes exactly c's RGB, a transparent one stays
                // transparent, and c.A is ignored.
                var cm = new System.Drawing.Imaging.ColorMatrix(new[] { new[] { 0, 0, 0, 0, 0.0f }, new[] { 0, 0, 0, 0, 0.0f }, new[] { 0, 0, 0, 0, 0.0f }, new[] { 0, 0, 0, 1.0f, 0f }, new[] { rr, gg, bb, 0, 1f } });
                var ia = new System.Drawing.Imaging.ImageAttributes();
                ia.SetColorMatrix(cm);
                g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, System.Drawing.GraphicsUnit.Pixel, ia);
            }
            return newBitmap;
        }


        /// <summary>
        /// Converts a WPF bitmap to a GDI+ bitmap by encoding it as BMP into a memory stream and
        /// decoding that stream.
        /// </summary>
        System.Drawing.Bitmap BitmapImage2Bitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                System.Windows.Media.Imaging.BmpBitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // A GDI+ bitmap built from a stream needs that stream to stay open, so a copy is
                // returned that no longer depends on outStream, which the using block disposes.
                return new System.Drawing.Bitmap(bitmap);
            }
        }
        #region Methods

        /// <summary>
        /// Loads the vendor logo from a URI built with a format string, recolours it to the theme
        /// accent, and gives the result to both the cleaning and scan view models. Any failure is
        /// logged, and the previous images are left in place.
        /// </summary>
        internal void UpdateVendorLogo()
        {
            try
            {
                // When sManufacturerLogo is null or empty, a fixed fallback name is placed into
                // the URI instead.
                BitmapImage btmImage = new BitmapImage(new Uri(String.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(98772), string.IsNullOrEmpty(sManufacturerLogo) ? PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(54670) : sManufacturerLogo)));
                // Four bytes per pixel are assumed. For example, a 64 x 32 image gives a stride of
                // 256 and a 8192-byte buffer.
                int stride = btmImage.PixelWidth * 4;
                byte[] pixels = new byte[stride * btmImage.PixelHeight];
                btmImage.CopyPixels(pixels, stride, 0);
                // A 32bpp ARGB bitmap has a GDI+ row stride of exactly width times 4, so the
                // packed buffer can be copied in one block to Scan0.
                System.Drawing.Bitmap img = new System.Drawing.Bitmap(btmImage.PixelWidth, btmImage.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Imaging.BitmapData imgData = img.LockBits(new System.Drawing.Rectangle(0, 0, img.Width, img.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, img.PixelFormat);
                Marshal.Copy(pixels, 0, imgData.Scan0, pixels.Length);
                // The bits must be unlocked before the bitmap is drawn from in ChangeToColor.
                img.UnlockBits(imgData);
                // Only R, G and B of the accent colour affect the result, because ChangeToColor
                // ignores the alpha channel.
                System.Drawing.Color c = System.Drawing.Color.FromArgb(TALREVIK.Views.Themes.Windows.FluidDesignUtils._cControlStyle.AccentImageColor.Color.A, TALREVIK.Views.Themes.Windows.FluidDesignUtils._cControlStyle.AccentImageColor.Color.R, TALREVIK.Views.Themes.Windows.FluidDesignUtils._cControlStyle.AccentImageColor.Color.G, TALREVIK.Views.Themes.Windows.FluidDesignUtils._cControlStyle.AccentImageColor.Color.B);
                // Replaces img with the recoloured copy; the unrecoloured bitmap is no longer
                // referenced after this line.
                img = ChangeToColor(img, c);
                MemoryStream strm1 = new MemoryStream();
                img.Save(strm1, ImageFormat.Bmp);
                strm1.Position = 0;
                // A single BitmapSource is created from a GDI handle and assigned to both view
                // models through a chained assignment, so both hold the same instance.
                oCleaningViewModel.VendorImage = oScanViewModel.VendorImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(img.GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(98910), ex);
            }
        }





        /// <summary>
        /// Does anything only when Show_Splash is set. It blocks the calling thread for two
        /// seconds, then closes the splash screen, and only after that shows the main window.
        /// </summary>
        internal void CloseSplash()
        {
            try
            {

                if (Show_Splash)
                {
                    Thread.Sleep(2000);
                    cSplash.CloseSplashScreen();
                    ShowMainWindow();
                }
            }
            catch (Exception ex)
            {
                // Uses a one-argument string.Format, so the message text passes through unchanged
                // unless it contains format braces.
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(string.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110308)), ex);
            }
        }

        #region Command

        /// <summary>
        /// Each command property builds a new DelegateCommand every time it is read, so a binding
        /// gets its own instance. Properties that pass no predicate rely on DelegateCommand's
        /// default for CanExecute.
        /// </summary>
        public ICommand MinimizeCommand
        {
            get
            {
                return new DelegateCommand(Minimize);
            }
        }
        public ICommand MaximizeCommand
        {
            get
            {
                return new DelegateCommand(Maximize);
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new DelegateCommand(Close);
            }
        }
        public ICommand MenuCommand
        {
            get
            {
                // The predicate ignores its argument and returns true, so this command is always
                // executable; the same pattern is used by the commands below that pass one.
                return new DelegateCommand(ShowScreen, param =>
                {
                    return true;
                });
            }
        }
        public ICommand BackButtonCommand
        {
            get
            {
                return new DelegateCommand(BackButton, param =>
                {
                    return true;
                });
            }
        }
        public ICommand StopScanCommand
        {
            get
            {
                return new DelegateCommand(StopScan);
            }
        }
        public ICommand RemoveCommand
        {
            get
            {
                return new DelegateCommand(Remove);
            }
        }
        public ICommand ShowSettingsCommand
        {
            get
            {
                return new DelegateCommand(ShowSettings, param =>
                {
                    return true;
                });
            }
        }
        public ICommand ShowManMenuTabCommand
        {
            get
            {
                return new DelegateCommand(ShowManTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand RecommendedCommand
        {
            get
            {
                return new DelegateCommand(RecommendedClick, delegate
                    {
                        return true;
                    });
            }
        }

        public ICommand ActivateNowCommand
        {
            get
            {
                return new DelegateCommand(ActivateNowClick, delegate
                    {
                        return true;
                    });
            }
        }
        public ICommand OverviewTabCommand
        {
            get
            {
                return new DelegateCommand(OverviewTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand ScanTabCommand
        {
            get
            {
                return new DelegateCommand(ScanTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand BackupTabCommand
        {
            get
            {
                return new DelegateCommand(BackupTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand RestoreTabCommand
        {
            get
            {
                return new DelegateCommand(RestoreTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand ActivateNowTabCommand
        {
            get
            {
                return new DelegateCommand(ActivateNowTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand SettingsTabCommand
        {
            get
            {
                return new DelegateCommand(SettingsTab, param =>
                {
                    return true;
                });
            }
        }
        public ICommand HideSettingOnMouseClickCommand
        {
            get
            {
                return new DelegateCommand(HideSettingOnMouseClick, param =>
                {
                    return true;
                });
            }
        }
        public ICommand TabButtonLeftMouseDownCommand
        {
            get
            {
                return new DelegateCommand(TabButtonLeftMouseDown, param =>
                {
                    return true;
                });
            }
        }
        public ICommand TabButtonLeftMouseMoveCommand
        {
            get
            {
                return new DelegateCommand(TabButtonLeftMouseMove, param =>
                {
                    return true;
                });
            }
        }
        public ICommand SearchTextDriverCommand
        {
            get
            {
                return new DelegateCommand(SearchTextDriverName, param =>
                {
                    return true;
                });
            }
        }
        public ICommand SearchTextContentCommand
        {
            get
            {
                return new DelegateCommand(SearchScanResult, param =>
                {
                    return true;
                });
            }
        }
        public ICommand UpgradeToProCommand
        {
            get
            {
                return new DelegateCommand(UpgradeToProTab, param =>
                {
                    return true;
                });
            }
        }

        public ICommand OpenBuyNowFromTitleCommand
        {
            get
            {
                return new DelegateCommand(OpenBuyNowFromTitle, param =>
                {
                    return true;
                });
            }
        }
        public ICommand OpenBuyNowFromGiftCommand
        {
            get
            {
                return new DelegateCommand(OpenBuyNowFromGift, param =>
                {
                    return true;
                });
            }
        }
        #endregion
        /// <summary>
        /// The command argument is ignored. The handler starts the payment flow for the PremiumPlus
        /// plan, with an empty first argument and Unknown discount and content type.
        /// </summary>
        public void SearchTextDriverName(object obj)
        {
            try
            {

                UIGlobalObjects.DecidePaymentFlow(string.Empty, eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110376), ex);
            }

        }

        /// <summary>
        /// Stores the mouse X position within the main window as an offset from 125, the midpoint
        /// of a 0..250 band. For example, X 200 gives 75, X 50 gives -75, and X 125, X 300 or X -5
        /// all give 0.
        /// </summary>
        private void TabButtonLeftMouseDown(object obj)
        {
            try
            {
                System.Windows.Point p = Mouse.GetPosition(Application.Current.MainWindow);
                int iCurrentMainMenuMouseX = (int)p.X;
                int iPreviousMainMenuMouseX = 125;

                // Positions outside the band reset the offset to 0. Inside the band, all three
                // later branches give X - 125, with the equal case giving 0 either way.
                if (iCurrentMainMenuMouseX > 250 || iCurrentMainMenuMouseX < 0)
                {
                    xMousePos = 0;
                }
                else if (iCurrentMainMenuMouseX > iPreviousMainMenuMouseX)
                {
                    xMousePos = iCurrentMainMenuMouseX - iPreviousMainMenuMouseX;
                }
                else if (iCurrentMainMenuMouseX == iPreviousMainMenuMouseX)
                {
                    xMousePos = 0;
                }
                else
                {
                    xMousePos = iCurrentMainMenuMouseX - iPreviousMainMenuMouseX;
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110462), ex);
            }
        }

        /// <summary>
        /// Uses the same band and offset rule as TabButtonLeftMouseDown but writes xMouseMovePos,
        /// so the press offset and the move offset are kept separately.
        /// </summary>
        private void TabButtonLeftMouseMove(object obj)
        {
            try
            {
                System.Windows.Point p = Mouse.GetPosition(Application.Current.MainWindow);
                int iCurrentMainMenuMouseX = (int)p.X;
                int iPreviousMainMenuMouseX = 125;


                if (iCurrentMainMenuMouseX > 250 || iCurrentMainMenuMouseX < 0)
                {
                    xMouseMovePos = 0;
                }
                else if (iCurrentMainMenuMouseX > iPreviousMainMenuMouseX)
                {
                    xMouseMovePos = iCurrentMainMenuMouseX - iPreviousMainMenuMouseX;
                }
                else if (iCurrentMainMenuMouseX == iPreviousMainMenuMouseX)
                {
                    xMouseMovePos = 0;
                }
                else
                {
                    xMouseMovePos = iCurrentMainMenuMouseX - iPreviousMainMenuMouseX;
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110552), ex);
            }
        }

        /// <summary>
        /// Overview Menu Tab Button 
        /// </summary>
        /// <param name="obj"></param>
        private void OverviewTab(object obj)
        {
            try
            {
                // Clicking the tab that is already shown does nothing, which avoids reloading the
                // Overview screen.
                if (MainMenuClickedTabIndex != BelbeRio.Base.cEnumsAll.eMainMenuTabs.Overview)
                {
                    ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Overview, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110642), ex);
            }
        }

        /// <summary>
        /// Scan Menu Tab Button 
        /// </summary>
        /// <param name="obj"></param>
        private void ScanTab(object obj)
        {
            try
            {
                // Saved results are reloaded only when the list exists but is empty; a null Data
                // skips this, and the later null checks then send the user to the Scan screen.
                if (oMainScanner.Data != null && oMainScanner.Data.Count == 0)
                {
                    LoadLastScanResults();
                }

                if (MainMenuClickedTabIndex != BelbeRio.Base.cEnumsAll.eMainMenuTabs.Scan)
                {
                    // If the last scan recorded errors, the result screen opens. With zero errors
                    // and at least one outdated driver item, it opens the result screen, unless
                    // the saved scan status is marked Rescan, in which case it opens Scan. Every
                    // other case opens Scan.
                    if (BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                    {
                        ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.ScanResult, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                    }
                    else
                    {
                        // GetLastScanDetails is read a second time here. A negative error count
                        // fails this test and falls through to the Scan screen.
                        if (BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount == 0 && oMainScanner.Data != null)
                        {
                            if (oMainScanner.Data.Count(mst => mst.DriverFoundItem != null && mst.DriverFoundItem.IsOutdated) > 0)
                            {
                                bool bIsRescan = false;
                                BelbeRio.Settings.ScanStatus oScanStatus = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                                if (oScanStatus != null)
                                {
                                    // A missing scan status leaves bIsRescan false, so the result
                                    // screen is chosen.
                                    bIsRescan = Convert.ToBoolean(oScanStatus.Rescan);
                                }

                                if (bIsRescan)
                                {
                                    ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Scan, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                                }
                                else
                                {
                                    ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.ScanResult, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                                }
                            }
                            else
                            {
                                ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Scan, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                            }
                        }
                        else
                        {
                            ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Scan, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110710), ex);
            }
        }

        /// <summary>
        /// Backup Menu Tab Button 
        /// </summary>
        /// <param name="obj"></param>
        private void BackupTab(object obj)
        {
            try
            {
                // Unlike Overview and Scan, this handler and the ones below do not check the
                // current tab, so ChangeScreen runs even when this screen is already shown.
                ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Backup, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110770), ex);
            }
        }

        /// <summary>
        /// Restore Menu Tab Button 
        /// </summary>
        /// <param name="obj"></param>
        private void RestoreTab(object obj)
        {
            try
            {
                ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Restore, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(110834), ex);
            }
        }

        /// <summary>
        /// Settings Menu Tab Button 
        /// </summary>
        /// <param name="obj"></param>
        private void SettingsTab(object obj)
        {
            try
            {
                ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Settings, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
            }
            catch (Exception ex)
            {
                // SettingsTab and ActivateNowTab log with the same message number, so their log
                // entries carry the same text.
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(72766), ex);
            }
        }


        /// <summary>
        /// Activate Now Menu Tab Button 
        /// Custom Activation Key
        /// </summary>
        /// <param name="obj"></param>
        private void ActivateNowTab(object obj)
        {
            try
            {
                // Opens the ActivateNowCustom screen rather than a screen named only ActivateNow.
                ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.ActivateNowCustom, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(72766), ex);
            }
        }

        #endregion
    }
}
