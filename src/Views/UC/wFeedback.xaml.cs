/*
 * Opens the feedback window centred on screen; its content and bindings come from its XAML.
 */
using System.Windows;
using System.ServiceModel;
using TALREVIK.ViewModel;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for wFeedback.xaml
    /// </summary>
    public partial class wFeedback : Window
    {
        public wFeedback()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it overrides any startup location given in the
            // XAML.
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
