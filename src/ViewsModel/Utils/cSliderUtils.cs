using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TALREVIK.ViewsModel.Utils
{
    /// <summary>
    /// cSliderUtils: slides a nag/page user control in over the main window (from the bottom or the top) and out again.
    /// The control is hosted in the main window's Panel named SliderHost, or in its root Panel when there is none.
    /// </summary>
    public static class cSliderUtils
    {
        public enum eDiplayMargin
        {
            None,
            TopMarginOnly,
            TopBottomMargin
        }

        private const string C_SLIDER_HOST = "SliderHost";

        /// <summary>
        /// In device-independent units; these reserve room above and below the control.
        /// </summary>
        private const double C_TOP_MARGIN = 40.0;

        private const double C_BOTTOM_MARGIN = 30.0;

        private static readonly Duration oSlideDuration = new Duration(TimeSpan.FromMilliseconds(400.0));

        /// <summary>
        /// Only one control is tracked at a time, and the flags below follow it.
        /// </summary>
        private static UserControl oLoadedControl;

        /// <summary>A slider nag is open (shown or sliding in).</summary>
        internal static bool bIsSliderNagOpen;

        /// <summary>A slide animation is running.</summary>
        internal static bool bIsSliderOpen;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Panel GetSliderHost()
        {
            Window oWindow = App.oMainWindowReference;
            if (oWindow == null)
            {
                return null;
            }
            // If the window content is not a Panel either, the result is null and nothing opens.
            return (oWindow.FindName(C_SLIDER_HOST) as Panel) ?? (oWindow.Content as Panel);
        }

        /// <summary>
        /// Opens the control in the slider, or closes it when it is the one loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenCloseSliderNag(UserControl oUserControl, bool bIsBottom, eDiplayMargin oDisplayMargin = eDiplayMargin.None, object oDataContext = null, bool bIsClearExisting = false)
        {
            if (oUserControl == null)
            {
                return;
            }
            Panel oHost = GetSliderHost();
            if (oHost == null)
            {
                return;
            }
            // Passing the loaded control again toggles it: it slides out, or with bIsClearExisting
            // it is removed at once.
            if (oHost.Children.Contains(oUserControl))
            {
                if (bIsClearExisting)
                {
                    CloseSliderWithoutAnimation(oUserControl);
                }
                else
                {
                    Slide(oHost, oUserControl, bIsBottom, false);
                }
                return;
            }
            // Without bIsClearExisting an earlier control stays in the host, but tracking moves to
            // the new one.
            if (bIsClearExisting && oLoadedControl != null)
            {
                CloseSliderWithoutAnimation(oLoadedControl);
            }
            // A null data context keeps the control's existing one.
            if (oDataContext != null)
            {
                oUserControl.DataContext = oDataContext;
            }
            switch (oDisplayMargin)
            {
                case eDiplayMargin.TopMarginOnly:
                    oUserControl.Margin = new Thickness(0.0, C_TOP_MARGIN, 0.0, 0.0);
                    break;
                case eDiplayMargin.TopBottomMargin:
                    oUserControl.Margin = new Thickness(0.0, C_TOP_MARGIN, 0.0, C_BOTTOM_MARGIN);
                    break;
                default:
                    oUserControl.Margin = new Thickness(0.0);
                    break;
            }
            if (oHost is Grid)
            {
                // Spans every row and column so it covers the whole grid; a grid with no
                // definitions reports 0, hence the Max with 1.
                Grid.SetRowSpan(oUserControl, Math.Max(1, ((Grid)oHost).RowDefinitions.Count));
                Grid.SetColumnSpan(oUserControl, Math.Max(1, ((Grid)oHost).ColumnDefinitions.Count));
            }
            // Keeps it above every sibling in the host.
            Panel.SetZIndex(oUserControl, short.MaxValue);
            oHost.Children.Add(oUserControl);
            oLoadedControl = oUserControl;
            bIsSliderNagOpen = true;
            Slide(oHost, oUserControl, bIsBottom, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Slide(Panel oHost, UserControl oUserControl, bool bIsBottom, bool bIsOpen)
        {
            // Moves by the host's height, or the work area's height before layout. Bottom is
            // positive and top negative, so a 600-high host opening from the bottom animates Y
            // from 600 to 0.
            double dDistance = (oHost.ActualHeight > 0.0) ? oHost.ActualHeight : SystemParameters.WorkArea.Height;
            if (!bIsBottom)
            {
                dDistance = -dDistance;
            }
            // The control starts already off-screen, so it never shows in place for a frame.
            TranslateTransform oTransform = new TranslateTransform(0.0, bIsOpen ? dDistance : 0.0);
            oUserControl.RenderTransform = oTransform;
            DoubleAnimation oAnimation = new DoubleAnimation(bIsOpen ? dDistance : 0.0, bIsOpen ? 0.0 : dDistance, oSlideDuration);
            // When closing, the control is removed only after it has slid out.
            oAnimation.Completed += delegate
            {
                bIsSliderOpen = false;
                if (!bIsOpen)
                {
                    CloseSliderWithoutAnimation(oUserControl);
                }
            };
            bIsSliderOpen = true;
            if (!bIsOpen)
            {
                // The nag counts as closed as soon as the slide-out starts.
                bIsSliderNagOpen = false;
            }
            oTransform.BeginAnimation(TranslateTransform.YProperty, oAnimation);
        }

        /// <summary>
        /// The control now loaded in the slider, or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UserControl GetLoadedControlInSlider()
        {
            Panel oHost = GetSliderHost();
            if (oHost == null || oLoadedControl == null || !oHost.Children.Contains(oLoadedControl))
            {
                return null;
            }
            return oLoadedControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseSliderWithoutAnimation(UserControl oUserControl)
        {
            if (oUserControl == null)
            {
                return;
            }
            // Removed from whatever Panel holds it, which need not be the slider host.
            Panel oHost = oUserControl.Parent as Panel;
            if (oHost != null)
            {
                oHost.Children.Remove(oUserControl);
            }
            oUserControl.RenderTransform = Transform.Identity;
            // The flags are cleared only when the tracked control is the one closed.
            if (oLoadedControl == oUserControl)
            {
                oLoadedControl = null;
                bIsSliderNagOpen = false;
                bIsSliderOpen = false;
            }
        }

        /// <summary>
        /// Sets the loaded control back in place after the main window is maximised or restored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MaximizeRestore(UserControl oUserControl)
        {
            if (oUserControl == null || oUserControl != GetLoadedControlInSlider())
            {
                return;
            }
            TranslateTransform oTransform = oUserControl.RenderTransform as TranslateTransform;
            if (oTransform != null)
            {
                // Removing the animation lets the local value Y = 0 take effect; otherwise the
                // animated value would override it.
                oTransform.BeginAnimation(TranslateTransform.YProperty, null);
                oTransform.Y = 0.0;
            }
            bIsSliderOpen = false;
            oUserControl.UpdateLayout();
        }
    }
}
