/*
 * Drives a rotating promotional window that summarizes the last scan. A Windows Forms timer
 * created by the constructor fires every TIMER_PPI_CONTENT_TIMER milliseconds, and each tick
 * advances oPPIContent through four slides, wrapping back to the first. Each tick rewrites the
 * three text properties and the two sets of grid flags that the view binds to. SetLastScanStatus
 * must be called separately. It reads the last scan results to build the title, fills the driver
 * rows through LoadData, picks a language-specific logo path and loads a recolored vendor image.
 * Every method catches its own exceptions and logs them through the global logger, so a failing
 * step leaves the affected properties at their previous values.
 */
using BelbeRio.Base;
using BelbeRio.Settings;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace TALREVIK.ViewModel.NG
{
    #region Prototype 4
    public class WindowPPINagViewModel : cBaseWindowModel
    {
        #region Property

        /// <summary>
        /// Backing fields for the bindable properties below; every setter raises OnPropertyChanged
        /// with the property's name, so the view refreshes on each assignment even when the value
        /// is unchanged.
        /// </summary>
        cLastScanSettings _LastScanDetails;
        public string _Title;
        string _MoneyBackLogo;
        BitmapSource _VendorImage;
        string _strDriver1Guid;
        string _strElement1Name;
        bool _IsSecondElementVisible;
        string _strDriver2Guid;
        string _strDriver1Category;
        string _strDriver2Category;
        string _strElement2Name;
        bool _IsViewMoreVisible;
        string _HeadingText;
        /// <summary>
        /// Created in StartUpdaterAnimation; as a Windows Forms timer it raises Tick on the thread
        /// that created it, so the slide properties change on that thread.
        /// </summary>
        System.Windows.Forms.Timer ChangeGridAnimationContent;

        public cLastScanSettings LastScanDetails
        {
            get
            {
                return _LastScanDetails;
            }

            set
            {
                _LastScanDetails = value;
                OnPropertyChanged("LastScanDetails");
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string MoneyBackLogo
        {
            get
            {
                return _MoneyBackLogo;
            }

            set
            {
                _MoneyBackLogo = value;
                OnPropertyChanged("MoneyBackLogo");
            }
        }

        /// <summary>
        /// Holds the recolored vendor logo produced by UpdateVendorLogo, converted from a GDI+
        /// bitmap into a WPF image source.
        /// </summary>
        public BitmapSource VendorImage
        {
            get
            {
                return _VendorImage;
            }

            set
            {
                _VendorImage = value;
                OnPropertyChanged("VendorImage");
            }
        }

        public string strDriver1Guid
        {
            get
            {
                return _strDriver1Guid;
            }

            set
            {
                _strDriver1Guid = value;
                OnPropertyChanged("strDriver1Guid");
            }
        }

        public string strElement1Name
        {
            get
            {
                return _strElement1Name;
            }

            set
            {
                _strElement1Name = value;
                OnPropertyChanged("strElement1Name");
            }
        }

        /// <summary>
        /// Set by LoadData: true only when the last scan reported more than one outdated driver.
        /// </summary>
        public bool IsSecondElementVisible
        {
            get
            {
                return _IsSecondElementVisible;
            }

            set
            {
                _IsSecondElementVisible = value;
                OnPropertyChanged("IsSecondElementVisible");
            }
        }

        public string strDriver2Guid
        {
            get
            {
                return _strDriver2Guid;
            }

            set
            {
                _strDriver2Guid = value;
                OnPropertyChanged("strDriver2Guid");
            }
        }

        public string strDriver1Category
        {
            get
            {
                return _strDriver1Category;
            }

            set
            {
                _strDriver1Category = value;
                OnPropertyChanged("strDriver1Category");
            }
        }

        public string strDriver2Category
        {
            get
            {
                return _strDriver2Category;
            }

            set
            {
                _strDriver2Category = value;
                OnPropertyChanged("strDriver2Category");
            }
        }

        public string strElement2Name
        {
            get
            {
                return _strElement2Name;
            }

            set
            {
                _strElement2Name = value;
                OnPropertyChanged("strElement2Name");
            }
        }

        /// <summary>
        /// Set by LoadData: true only when the last scan reported more than two outdated drivers,
        /// i.e. more than the two rows shown.
        /// </summary>
        public bool IsViewMoreVisible
        {
            get
            {
                return _IsViewMoreVisible;
            }

            set
            {
                _IsViewMoreVisible = value;
                OnPropertyChanged("IsViewMoreVisible");
            }
        }

        public string HeadingText
        {
            get
            {
                return _HeadingText;
            }

            set
            {
                _HeadingText = value;
                OnPropertyChanged("HeadingText");
            }
        }

        string _FirstContent;
        string _SecondContent;
        string _ThirdContent;
        /// <summary>
        /// Interval in milliseconds for slide rotation; OpenMoneyBackLogoURL reuses it as the delay
        /// before restoring Topmost.
        /// </summary>
        public const int TIMER_PPI_CONTENT_TIMER = 5000;
        /// <summary>
        /// Current slide; starts at the enum's zero value, and ChangePPI_Tick advances it
        /// numerically by one per tick.
        /// </summary>
        cEnumsAll.ePPINagContent _oPPIContent;
        int nReapetTime = 1;

        public string FirstContent
        {
            get
            {
                return _FirstContent;
            }

            set
            {
                _FirstContent = value;
                OnPropertyChanged("FirstContent");
            }
        }

        public string SecondContent
        {
            get
            {
                return _SecondContent;
            }

            set
            {
                _SecondContent = value;
                OnPropertyChanged("SecondContent");
            }
        }

        public string ThirdContent
        {
            get
            {
                return _ThirdContent;
            }

            set
            {
                _ThirdContent = value;
                OnPropertyChanged("ThirdContent");
            }
        }

        public cEnumsAll.ePPINagContent oPPIContent
        {
            get
            {
                return _oPPIContent;
            }

            set
            {
                _oPPIContent = value;
                OnPropertyChanged("oPPIContent");
            }
        }

        /// <summary>
        /// One flag per slide; each tick clears all four before setting the one for the new slide,
        /// so after a tick at most one is true.
        /// </summary>
        bool _FristGrid;
        bool _SecondGrid;
        bool _ThirdGrid;
        bool _FourthGrid;

        public bool FristGrid
        {
            get
            {
                return _FristGrid;
            }

            set
            {
                _FristGrid = value;
                OnPropertyChanged("FristGrid");
            }
        }

        public bool SecondGrid
        {
            get
            {
                return _SecondGrid;
            }

            set
            {
                _SecondGrid = value;
                OnPropertyChanged("SecondGrid");
            }
        }

        public bool ThirdGrid
        {
            get
            {
                return _ThirdGrid;
            }

            set
            {
                _ThirdGrid = value;
                OnPropertyChanged("ThirdGrid");
            }
        }

        public bool FourthGrid
        {
            get
            {
                return _FourthGrid;
            }

            set
            {
                _FourthGrid = value;
                OnPropertyChanged("FourthGrid");
            }
        }

        /// <summary>
        /// Secondary flags set in a pattern per slide: on the Second slide only FristGrid_I is
        /// true, on Third FristGrid_I and FristGrid_II, on Fourth the first three; the wrap-around
        /// branch clears all four.
        /// </summary>
        bool _FristGrid_I;
        bool _FristGrid_II;
        bool _FristGrid_III;
        bool _FristGrid_4;

        public bool FristGrid_I
        {
            get
            {
                return _FristGrid_I;
            }

            set
            {
                _FristGrid_I = value;
                OnPropertyChanged("FristGrid_I");
            }
        }

        public bool FristGrid_II
        {
            get
            {
                return _FristGrid_II;
            }

            set
            {
                _FristGrid_II = value;
                OnPropertyChanged("FristGrid_II");
            }
        }

        public bool FristGrid_III
        {
            get
            {
                return _FristGrid_III;
            }

            set
            {
                _FristGrid_III = value;
                OnPropertyChanged("FristGrid_III");
            }
        }

        public bool FristGrid_4
        {
            get
            {
                return _FristGrid_4;
            }

            set
            {
                _FristGrid_4 = value;
                OnPropertyChanged("FristGrid_4");
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Each read returns a new DelegateCommand wrapping AcceptClicked.
        /// </summary>
        public ICommand AcceptBuyNowCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        /// <summary>
        /// Each read returns a new DelegateCommand wrapping OpenMoneyBackLogoURL.
        /// </summary>
        public ICommand OpenMoneyBackLogoURLCommand
        {
            get
            {
                return new DelegateCommand(OpenMoneyBackLogoURL);
            }
        }

        /// <summary>
        /// Records this window as the source of the action, closes the window whose data context is
        /// this instance, then clears the silent-app flag.
        /// </summary>
        private void StartClean(object oCommandParameter)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterPPINag;
                // The window is found from this view model and closed by its Name, so the lookup
                // must run before anything else relies on the window.
                cWindowsUtils.CloseSpecificWindow(cWindowsUtils.GetCorresponingWindow<WindowPPINagViewModel>(this).Name);
                if (GlobalObjects.SILENT_APP)
                {
                    GlobalObjects.SILENT_APP = false;
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->StartClean() Finding +_+ " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Records this window as the source, clears silent mode, then forwards the same command
        /// parameter to the inherited ShowApplicationCommand.
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterPPINag;
                if (GlobalObjects.SILENT_APP)
                {
                    GlobalObjects.SILENT_APP = false;
                }
                // Runs after SILENT_APP is cleared, so the application is shown in non-silent
                // state.
                ShowApplicationCommand.Execute(oCommandParameter);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->AcceptClicked() Finding +_+ " + ex.Message, ex);
            }
        }



        #endregion
        
        /// <summary>
        /// Shows the first slide's text and grid at once, then starts the timer, so the first
        /// change happens one interval later.
        /// </summary>
        public WindowPPINagViewModel()
        {
            try
            {
                FirstContent = "Windows PC<br/> Harus Cepat!";
                SecondContent = string.Format(StringLoader.GetString("PPI_Content2"));
                ThirdContent = string.Format(StringLoader.GetString("PPI_Content3"));
                FristGrid = true;
                // With the 5000 ms interval, the first tick moves to the next slide five seconds
                // after construction.
                StartUpdaterAnimation();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->WindowPPINagViewModel()Finding +_+" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Each call creates and enables a new timer wired to ChangePPI_Tick.
        /// </summary>
        internal void StartUpdaterAnimation()
        {
            try
            {
                ChangeGridAnimationContent = new System.Windows.Forms.Timer();
                ChangeGridAnimationContent.Tick += new EventHandler(ChangePPI_Tick);
                ChangeGridAnimationContent.Interval = TIMER_PPI_CONTENT_TIMER;
                // Setting Enabled to true starts the timer; Tick first fires after one full
                // Interval.
                ChangeGridAnimationContent.Enabled = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->StartUpdaterAnimation() Finding +_+ " + ex.Message, ex);

            }
        }

        /// <summary>
        /// Advances the slide: computes the next numeric enum value, wraps to First past 3, and
        /// sets text and flags for the chosen slide.
        /// </summary>
        private void ChangePPI_Tick(object sender, EventArgs e)
        {
            try
            {
                // Clearing all four slide flags first means only the branch below decides which
                // one is shown.
                FristGrid = false;
                SecondGrid = false;
                ThirdGrid = false;
                FourthGrid = false;

                int nDateSelectMin = 0;
                int nDateSelectMax = 3;
                // Example: from the initial zero value the ticks yield 1, 2, 3, then 4, which
                // exceeds nDateSelectMax and wraps, so one full cycle takes four ticks, 20 seconds
                // at 5000 ms.
                int i = (int)oPPIContent + 1;
                if (i > nDateSelectMax)
                {
                    i = nDateSelectMin;
                    // nReapetTime is set to the timer interval on wrap and to 1 on every other
                    // tick.
                    nReapetTime = TIMER_PPI_CONTENT_TIMER;
                    oPPIContent = cEnumsAll.ePPINagContent.First;
                    FristGrid = true;
                    FristGrid_I = false;
                    FristGrid_II = false;
                    FristGrid_III = false;
                    FristGrid_4 = false;
                    FirstContent = "Windows PC<br/> Harus Cepat!";
                    SecondContent = string.Format(StringLoader.GetString("PPI_Content2"));
                    ThirdContent = string.Format(StringLoader.GetString("PPI_Content3"));
                }
                else
                {
                    nReapetTime = 1;
                    oPPIContent = (cEnumsAll.ePPINagContent)i;

                    // Numeric values 1 to 3 are cast to the enum and matched by name; a value
                    // matching no named case falls to default and leaves every slide flag false.
                    switch (oPPIContent)
                    {
                        case cEnumsAll.ePPINagContent.First:
                            FirstContent = "Windows PC<br/> Harus Cepat!";
                            SecondContent = string.Format(StringLoader.GetString("PPI_Content2"));
                            ThirdContent = string.Format(StringLoader.GetString("PPI_Content3"));
                            FristGrid = true;
                            FristGrid_I = false;
                            FristGrid_II = true;
                            FristGrid_III = true;
                            FristGrid_4 = true;
                            break;
                        case cEnumsAll.ePPINagContent.Second:
                            FirstContent = "Terapkan Driver<br/> Update & Gratis.";
                            SecondContent = string.Format(StringLoader.GetString("PPI_Content5"));
                            ThirdContent = string.Format(StringLoader.GetString("PPI_Content6"));
                            SecondGrid = true;
                            FristGrid_I = true;
                            FristGrid_II = false;
                            FristGrid_III = false;
                            FristGrid_4 = false;
                            break;
                        case cEnumsAll.ePPINagContent.Third:
                            FirstContent = "Backup Driver <br/> Anda Per Perangkat.";
                            SecondContent = string.Format(StringLoader.GetString("PPI_Content8"));
                            ThirdContent = string.Format(StringLoader.GetString("PPI_Content9"));
                            ThirdGrid = true;
                            FristGrid_I = true;
                            FristGrid_II = true;
                            FristGrid_III = false;
                            FristGrid_4 = false;
                            break;
                        case cEnumsAll.ePPINagContent.Fourth:
                            FirstContent = "Tidak Yakin Driver Mana <br/> Yang Harus Anda Perbarui?";
                            SecondContent = string.Format(StringLoader.GetString("PPI_Content11"));
                            ThirdContent = string.Format(StringLoader.GetString("PPI_Content12"));
                            FourthGrid = true;
                            FristGrid_I = true;
                            FristGrid_II = true;
                            FristGrid_III = true;
                            FristGrid_4 = false;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->ChangePPI_Tick() Finding +_+ " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads the last scan details, builds the title from outdated driver and game counts,
        /// fills the driver rows, sets the logo path and the vendor image, then stores the details.
        /// </summary>
        internal void SetLastScanStatus()
        {
            cLastScanSettings oLastScanSettings = null;
            try
            {
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // Language strings are reloaded before any StringLoader lookup below, so the title
                // uses the current language.
                LoadLanguageStrings(null);
                // Title, driver rows and images are set through the application dispatcher because
                // they are bound to the view.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    int nDriverOutOfDateCount = oLastScanSettings.DriverOutdatedCount;
                    int nGameOutOfDateCount = oLastScanSettings.GameOutdatedCount;

                    // Example: 3 drivers and 2 games give the combined count 5 in PPI_NAG_UPDATE;
                    // 1 driver and 0 games use the singular driver string; 0 and 0 fall to the
                    // generic notification.
                    if (nDriverOutOfDateCount > 0 && nGameOutOfDateCount > 0)
                    {
                        Title = string.Format(StringLoader.GetString("PPI_NAG_UPDATE"), nDriverOutOfDateCount + nGameOutOfDateCount);
                    }
                    else if (nDriverOutOfDateCount > 0 && nGameOutOfDateCount == 0)
                    {
                        if (nDriverOutOfDateCount == 1)
                        {
                            Title = string.Format(StringLoader.GetString("PPI_NAG_DRIVER_UPDATE"), nDriverOutOfDateCount) + "(s)";
                        }
                        else
                        {
                            Title = string.Format(StringLoader.GetString("PPI_NAG_DRIVERS_UPDATE"), nDriverOutOfDateCount) + "(s)";
                        }
                    }
                    else if (nDriverOutOfDateCount == 0 && nGameOutOfDateCount > 0)
                    {
                        if (nGameOutOfDateCount == 1)
                        {
                            Title = string.Format(StringLoader.GetString("PPI_NAG_GAME_UPDATE"), nGameOutOfDateCount) + "(s)";
                        }
                        else
                        {
                            Title = string.Format(StringLoader.GetString("PPI_NAG_GAMES_UPDATE"), nGameOutOfDateCount) + "(s)";
                        }
                    }
                    else
                    {
                        // Reached when neither count is positive, including both zero.
                        Title = StringLoader.GetString("PPI_NAG_NOTIFICATION");
                    }
                    LoadData();
                    // Default logo path, kept when the language abbreviation is null or empty.
                    MoneyBackLogo = "/BitdUtilityUI;component/Images/NatGImage/PPI_Top_logo.png";
                    // Example: an abbreviation of "EN" becomes the path ending in
                    // PPI_Top_logo_en.png.
                    if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                    {
                        MoneyBackLogo = string.Format("/BitdUtilityUI;component/Images/NatGImage/PPI_Top_logo_{0}.png", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                    }
                    UpdateVendorLogo();
                });
                // Stored after the dispatcher call.
                LastScanDetails = oLastScanSettings;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->SetLastScanStatus() Finding +_+ " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds a resource path from a registry value, loads that image, copies its pixels into a
        /// 32-bit ARGB GDI+ bitmap, recolors it to black through the main window's view model and
        /// converts the result back to a WPF image.
        /// </summary>
        internal void UpdateVendorLogo()
        {
            try
            {
                // The registry value is the last-scan program name; replacing the vendor app name
                // with the vendor logo name inside it yields the image file name under the Images
                // folder.
                string moneyBackPartnerLogo = string.Format("/BitdUtilityUI;component/Images/{0}", GlobalObjects.GetCommonRegValue<string>(GlobalStrings.REGKEY_COMMON_REG_KEY, GlobalStrings.REGKEY_LASTSCAN_PROGNAME_s).Replace(GlobalObjects.GENERAL_SETTINGS.VendorSettings.AppName, GlobalObjects.GENERAL_SETTINGS.VendorSettings.AppLogoName));
                // The pack URI prefix makes the path resolve against the application's own
                // resources.
                System.Windows.Media.Imaging.BitmapImage Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,," + moneyBackPartnerLogo, UriKind.Absolute));

                // Four bytes per pixel: a 100 by 50 image gives a stride of 400 and a buffer of
                // 20000 bytes.
                int stride = Image.PixelWidth * 4;
                byte[] pixels = new byte[stride * Image.PixelHeight];
                Image.CopyPixels(pixels, stride, 0);

                // The GDI+ bitmap has the same size and uses 4 bytes per pixel, so the copied
                // buffer fills it row by row with the same stride.
                Bitmap bitmap = new Bitmap(Image.PixelWidth, Image.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Imaging.BitmapData bmData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.WriteOnly, bitmap.PixelFormat);

                // Copies the whole buffer into the locked bitmap memory; UnlockBits must follow
                // before the bitmap is used again.
                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bmData.Scan0, pixels.Length);
                bitmap.UnlockBits(bmData);

                System.Drawing.Color colorFound = System.Drawing.Color.Black;
                // Recoloring is delegated to the main window's view model, reached through the
                // main window's DataContext.
                bitmap = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ChangeToColor(bitmap, colorFound);

                MemoryStream ms1 = new MemoryStream();
                bitmap.Save(ms1, ImageFormat.Bmp);
                ms1.Position = 0;

                // GetHbitmap creates a GDI bitmap handle, which CreateBitmapSourceFromHBitmap
                // turns into a WPF BitmapSource for binding.
                VendorImage = Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty,
               BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->UpdateVendorLogo()Finding +_+" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Fills the heading and up to two driver rows from the main scanner's data, and toggles
        /// the second row and the "view more" flag by the outdated driver count.
        /// </summary>
        public void LoadData()
        {
            try
            {
                // The main window's DataContext must be a MainWindowViewModel, or the cast throws
                // and the catch below logs it.
                MainWindowViewModel scanViewModel = (MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext;
                // With no outdated drivers nothing is changed, so the properties keep earlier
                // values.
                if (LastScanSettings.DriverOutdatedCount > 0 && scanViewModel != null)
                {
                    int nLastDevicesCount = LastScanSettings.DriverOutdatedCount;
                    // Example: 5 outdated drivers give a heading count of 3, those beyond the two
                    // rows; counts of 1 or 2 are used unchanged.
                    if (nLastDevicesCount > 2)
                    {
                        nLastDevicesCount = nLastDevicesCount - 2;
                    }
                    HeadingText = string.Format(StringLoader.GetString("PPI_Driver_Game_Found"), nLastDevicesCount);
                    var data = scanViewModel.oMainScanner.Data;

                    if (data != null)
                    {
                        // Load First Driver
                        ScanResult oItem1 = data.FirstOrDefault(x => x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated);
                        // The first matching result is an outdated driver not marked ignored; if
                        // none matches, the first-row properties are left as they were.
                        if (oItem1 != null)
                        {
                            strDriver1Guid = oItem1.DriverFoundItem.ClassGUID;
                            strElement1Name = oItem1.DriverFoundItem.DriverName;
                            strDriver1Category = oItem1.DriverFoundItem.CategoryName;
                        }

                        // The scan count decides visibility of the second row, independently of
                        // how many matching items are in the data.
                        if (LastScanSettings.DriverOutdatedCount > 1)
                        {
                            IsSecondElementVisible = true;

                            // Load Second Driver
                            ScanResult oItem2 = data.LastOrDefault(x => x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated);
                            // The second row takes the last matching result under the same filter
                            // as the first row.
                            if (oItem2 != null)
                            {
                                strDriver2Guid = oItem2.DriverFoundItem.ClassGUID;
                                strElement2Name = oItem2.DriverFoundItem.DriverName;
                                strDriver2Category = oItem2.DriverFoundItem.CategoryName;
                            }
                        }
                        else
                        {
                            IsSecondElementVisible = false;
                        }

                        // More than two outdated drivers means more exist than the two rows can
                        // show.
                        if (LastScanSettings.DriverOutdatedCount > 2)
                        {
                            IsViewMoreVisible = true;
                        }
                        else
                        {
                            IsViewMoreVisible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs-> LoadData() Finding +_+ " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Drops the window out of topmost mode, opens the money-back link on the UI dispatcher,
        /// waits five seconds, then restores topmost mode.
        /// </summary>
        private async void OpenMoneyBackLogoURL(object oCommandParameter)
        {
            try
            {
                // Topmost is only changed when the command parameter is the Window itself; any
                // other parameter skips both toggles.
                if (oCommandParameter is Window)
                {
                    (oCommandParameter as Window).Topmost = false;
                }
                // Empty text and the Unknown discount and content values are passed to the shared
                // helper.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    UIClasses.UIGlobalObjects.OpenMoneyBackUrl("", eDiscount.Unknown, eUtmContentType.Unknown);
                });
                // The await returns control to the caller during the delay; as an async void
                // method, only exceptions inside this try are caught and logged.
                await System.Threading.Tasks.Task.Delay(TIMER_PPI_CONTENT_TIMER);
                if (oCommandParameter is Window)
                {
                    (oCommandParameter as Window).Topmost = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ViewModel/NewGenBITDUI/NagViewModels/WindowPPINagViewModel.cs->OpenMoneyBackLogoURL() Finding +_+ " + ex.Message, ex);
            }
        }
    }
    #endregion
}
