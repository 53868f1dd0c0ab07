/*
 * Code-behind for the overview page: two hyperlink handlers each open a new in-app
 * NavigationWindow on a fixed browser download page. AnimationMoveUserControl plays the
 * "MoveUserControl" storyboard so the page slides in when pages change. Failures to find or start
 * that storyboard are logged rather than thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using System.ServiceModel;
using System.Windows.Navigation;
using TALREVIK.ViewModel;
using System.Reflection;
using BelbeRio.Base;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucOverview.xaml
    /// </summary>
    public partial class ucOverview : UserControl
    {
        public ucOverview()
        {
            InitializeComponent();
        }

        private void HyperlinkMozilla_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds a new window and keeps no reference to it, so repeated clicks open
            // more windows.
            NavigationWindow objNavigationWindow = new NavigationWindow();
            Uri myUri = new Uri("https://www.mozilla.org/en-US/firefox/new", UriKind.Absolute);

            // Setting Source makes the NavigationWindow load the page inside the application
            // instead of handing it to the system browser.
            objNavigationWindow.Source = myUri;
            objNavigationWindow.Show();
        }

        private void HyperlinkChrome_Click(object sender, RoutedEventArgs e)
        {
            NavigationWindow objNavigationWindow = new NavigationWindow();
            Uri myUri = new Uri("https://www.google.com/chrome/?brand=YTUH&gclid=EAIaIQobChMIoaWC24H804QIVVYBCh2iIgSuEAAYASAAEgJLLfD_BwE&gclsrc=aw.ds", UriKind.Absolute);

            objNavigationWindow.Source = myUri;
            objNavigationWindow.Show();

        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
        }

        // Change the pages with a sliding animation
        internal void AnimationMoveUserControl()
        {
            // FindResource throws if no resource with this key exists up the tree, and the cast
            // throws if it is not a Storyboard; both are caught so the page still shows, just
            // without animation.
            try
            {
                ((Storyboard)FindResource("MoveUserControl")).Begin(this);
            }
            catch (Exception objException)
            {
                GlobalObjects.AppLogger.LogException($"{Assembly.GetExecutingAssembly()}->{MethodBase.GetCurrentMethod()}", objException);

            }

        }
    }
}
