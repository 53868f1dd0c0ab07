using System.Windows;

namespace TALREVIK.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml: the message and confirmation box cDialogNotifier.ShowDialog opens
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog()
        {
            InitializeComponent();
        }

        public MessageDialog(Window oParentWindow)
            : this()
        {
            if (oParentWindow != null)
                Owner = oParentWindow;
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
