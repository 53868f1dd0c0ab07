/*
 * A popup that shows an offer in a browser control. The offer's settings choose the popup's size
 * and how it slides in. The second constructor passes the offer and its shown-state to the view
 * model, applies size and slide direction, and attaches Loaded. Loaded then places the window and
 * fills the control. It either navigates to the offer's URL or fetches markup on a background
 * thread and loads it on the UI thread.
 */
using System.Windows;
using System.Windows.Media.Animation;
using BelbeRio.Upgrader;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.Views.TrayNG
{   
    public partial class WindowTrayNotifierWeb : Window
    {
        /// <summary>
        /// Set only by the second constructor, which is also the only one that attaches Loaded, so
        /// Loaded never sees it null.
        /// </summary>
        Notifier oOffer;

        public WindowTrayNotifierWeb()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Online offer from the update XML: sized and slid in as its ViewNotifySettings say, showing NotifierViewUrl
        /// </summary>
        public WindowTrayNotifierWeb(Notifier oOffer, NotifiyShown oOfferShown) : this()
        {
            this.oOffer = oOffer;
            ((TALREVIK.ViewModel.TrayNG.WindowTrayNotifierWebViewModel)this.DataContext).SetOffer(oOffer, oOfferShown);

            // The size is replaced only when both values are positive; otherwise the size from the
            // markup stays. It is applied before the switch because the slide ends depend on Width
            // and Height.
            if (oOffer.ViewNotifySettings != null && oOffer.ViewNotifySettings.Width > 0 && oOffer.ViewNotifySettings.Height > 0)
            {
                this.Width = oOffer.ViewNotifySettings.Width;
                this.Height = oOffer.ViewNotifySettings.Height;
            }

            // An offer without settings slides in from the right.
            eNotifyDisplayStyle oStyle = (oOffer.ViewNotifySettings != null) ? oOffer.ViewNotifySettings.NotifyDisplayStyle : eNotifyDisplayStyle.RightToLeft;
            switch (oStyle)
            {
                case eNotifyDisplayStyle.BottomToTop:
                    // Retargets the animation to Top so the window rises from the bottom; for a
                    // 1040-high area and a 200-high window, the range is 1040 to 840.
                    Storyboard.SetTargetProperty(this.daName, new PropertyPath(Window.TopProperty));
                    this.daName.From = SystemParameters.WorkArea.Height;
                    this.daName.To = SystemParameters.WorkArea.Height - this.Height;
                    break;
                case eNotifyDisplayStyle.ConterScreen:
                    // From and To are equal, so the animated value stays at the centred horizontal
                    // position; for 1920 and a 400-wide window, both are 760.
                    this.daName.From = (SystemParameters.WorkArea.Width - this.Width) / 2;
                    this.daName.To = this.daName.From;
                    break;
                default:
                    this.daName.From = SystemParameters.WorkArea.Width;
                    this.daName.To = SystemParameters.WorkArea.Width - this.Width;
                    break;
            }
            this.Loaded += WindowTrayNotifierWeb_Loaded;
        }

        private void WindowTrayNotifierWeb_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Centring is worked out again from the settings; with no settings, the window
                // goes to the bottom-right corner, matching the right-to-left slide.
                bool bCenter = (oOffer.ViewNotifySettings != null) && (oOffer.ViewNotifySettings.NotifyDisplayStyle == eNotifyDisplayStyle.ConterScreen);
                // For a 1920x1040 area and a 400x300 window, centring gives 760 and 370, and the
                // corner gives 1520 and 740.
                this.Left = bCenter ? (SystemParameters.WorkArea.Width - this.Width) / 2 : SystemParameters.WorkArea.Width - this.Width;
                this.Top = bCenter ? (SystemParameters.WorkArea.Height - this.Height) / 2 : SystemParameters.WorkArea.Height - this.Height;

                // With no settings, or with LoadAsPage set, the control navigates to the URL; an
                // empty URL leaves it blank.
                if (oOffer.ViewNotifySettings == null || oOffer.ViewNotifySettings.LoadAsPage)
                {
                    if (!string.IsNullOrEmpty(oOffer.NotifierViewUrl))
                        this.wbOffer.Navigate(oOffer.NotifierViewUrl);
                }
                else
                {
                    // the offer's markup is fetched off the UI thread and shown as it is
                    TALREVIK.ViewModel.TrayNG.WindowTrayNotifierWebViewModel oViewModel = (TALREVIK.ViewModel.TrayNG.WindowTrayNotifierWebViewModel)this.DataContext;
                    // As a background thread, it does not keep the process alive at exit; an empty
                    // page result loads nothing.
                    new System.Threading.Thread(delegate ()
                    {
                        string sPage = oViewModel.GetOfferPage();
                        if (!string.IsNullOrEmpty(sPage))
                            this.Dispatcher.UIThreadAsync(delegate ()
                            {
                                // This runs after the outer try has been left, so it logs its own
                                // failures.
                                try { this.wbOffer.NavigateToString(sPage); }
                                catch (System.Exception ex) { BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayNotifierWeb::Loaded", ex); }
                            });
                    }) { IsBackground = true }.Start();
                }
            }
            catch (System.Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("WindowTrayNotifierWeb::Loaded", ex);
            }
        }
    }
}
