using System.Windows;
using TALREVIK.ViewModel.Dialogs;

namespace TALREVIK.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for UpgraderDialog.xaml: downloads and installs the updates cWindowsUtils.ShowUpdator hands over
    /// </summary>
    public partial class UpgraderDialog : Window
    {
        public UpgraderDialog()
        {
            InitializeComponent();
        }

        // the view model was given its UpgradeManager before ShowDialog: start the download once the window shows
        private void UpgraderDialog_Loaded(object sender, RoutedEventArgs e)
        {
            ((UpgraderViewModel)DataContext).StartUpgradeAsync();
        }
    }
}
