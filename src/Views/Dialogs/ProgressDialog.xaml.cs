using System.Windows;

namespace TALREVIK.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml: backup and restore progress and result
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }

        public ProgressDialog(Window oParentWindow)
            : this()
        {
            if (oParentWindow != null)
                Owner = oParentWindow;
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
