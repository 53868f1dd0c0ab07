using System.Windows;

namespace TALREVIK.Views.FRMS
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
